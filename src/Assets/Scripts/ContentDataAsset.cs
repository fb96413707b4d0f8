/*
 * A named group of sprites, with optional per-item lock flags.
 */
using UnityEngine;

public class ContentDataAsset : ScriptableObject
{
    public Sprite[] content;
    public int[] lockedItems;
}
