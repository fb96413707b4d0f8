/*
 * Static state that outlives scene loads. The five-entry arrays are indexed by finger, 0 to 4,
 * through currentFingerIndex.
 */
using UnityEngine;
using System.Collections.Generic;

public class GlobalVariables
{
    public static int currentSkin;
    public static int currentNailShape;
    public static int currentFingerIndex;
    public static Sprite currentBracelet;
    public static Sprite selectedRing;
    public static Sprite[] savedRings = new Sprite[5];
    public static Texture2D[] nailTextures = new Texture2D[5];
    public static List<NailDecorationData>[] nailDecoDataPerFinger = new List<NailDecorationData>[5];
    public static ContentDataAsset currentSelectionGroup;
    public static string popUpName;
    public static int itemToUnlock;
    public static string ID_VideoReward = "VideoReward";
}
