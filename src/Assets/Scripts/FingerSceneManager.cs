/*
 * Runs the single-finger scene: painting setup, decorations and the return to the hand scene.
 * Per-finger data is kept in GlobalVariables so the hand scene can read it after the level loads.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class FingerSceneManager : MonoBehaviour
{
    public PaintSetUp paintSetUp;
    public ContentDataAsset nailShapeSprites;
    public GameObject decoPrefab;
    public Transform decosHolder;
    private GameObject clone;

    void Start()
    {
        // GlobalVariables.currentNailShape picks the shape, so it must index inside
        // nailShapeSprites.content.
        paintSetUp.InitializePaint(nailShapeSprites.content[GlobalVariables.currentNailShape]);
    }

    //-----------------------------------Decorations

    public void InstantiateDeco(int buttonIndex)
    {
        clone = Instantiate(decoPrefab, decosHolder.position, Quaternion.identity) as GameObject;
        clone.transform.SetParent(decosHolder);
        // buttonIndex indexes the group the open pop-up last stored, so it must be below that
        // group's item count.
        clone.GetComponent<Image>().sprite = GlobalVariables.currentSelectionGroup.content[buttonIndex];

        // Each finger's list is created on the first decoration and then appended to. The
        // transform values are recorded right after parenting, while they are still the
        // holder-relative start values.
        if (GlobalVariables.nailDecoDataPerFinger[GlobalVariables.currentFingerIndex] == null)
        {
            GlobalVariables.nailDecoDataPerFinger[GlobalVariables.currentFingerIndex] = new List<NailDecorationData>();
        }
        GlobalVariables.nailDecoDataPerFinger[GlobalVariables.currentFingerIndex].Add(new NailDecorationData
        {
            decoPosition = clone.transform.localPosition,
            decoSizeDelta = clone.GetComponent<RectTransform>().sizeDelta,
            decoSprite = clone.GetComponent<Image>().sprite,
            decoRotation = clone.transform.localRotation
        });
    }

    public void BackToHand()
    {
        // The painted texture is stored before the level load, because GlobalVariables, being
        // static, still holds it in the hand scene.
        GlobalVariables.nailTextures[GlobalVariables.currentFingerIndex] = paintSetUp.paintEngine.tex;
        Application.LoadLevel("GameplayHand");
    }
}
