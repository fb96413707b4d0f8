/*
 * Rebuilds the hand screen on Start from static GlobalVariables state: skin sprite, nail shape
 * masks, nail textures, decoration replicas, saved rings and bracelet. UI button handlers then
 * change that state and write it back to GlobalVariables, so choices survive the scene change that
 * SelectFinger triggers. Copy mode is a two-step selection: the first tapped nail becomes the
 * source, and each later tap copies its texture and decorations onto the tapped nail. A coroutine
 * plays a tap-here hint after five seconds without a mouse press, because Update keeps resetting
 * its counter. Locked nail shapes are loaded from, and saved to, PlayerPrefs as one digit per
 * shape.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using UnityEngine.UI;
using AdvancedMobilePaint;

public class HandSceneManager : MonoBehaviour
{

    [Header("Hand")]
    public Sprite[] handSprites;
    public Image handImageHolder;
    public Animator tapHereAnimator;
    [Header("Nails")]
    public Sprite defaultNailSprite;
    public RawImage[] nailImageHolders;
    public ContentDataAsset nailShapeSprites;
    public Image[] nailShapeMaskHolders;
    public GameObject decoReplicaPrefab;
    public Transform[] decosHolders;
    public Transform nailShapesContentHolder;
    [Header("Accessories")]
    public Image braceletImageHolder;
    public Image[] ringsImageHoolders;
    public Animator ringsAnimator;
    [Header("SelectionPopUp")]
    public Transform selectionButtonsHolder;
    public Sprite xSprite;
    [Header("Copy Nails")]
    public Transform copyNailsLayer;
    public Image copyButtonBg;
    public Transform tapHereArrowsHolder;
    //---------------------------------------------Nails
    private Texture2D defaultNailTex;
    /// <summary>
    /// Scratch fields overwritten on every InstantiateDeco call; they hold only the most recent
    /// replica and its data.
    /// </summary>
    private GameObject clone;
    private NailDecorationData currentDeco;
    //--------------------------------------------Copy
    private bool copyMode;
    /// <summary>
    /// True once a source nail has been picked in copy mode; selectedNailIndex is only meaningful
    /// while this is set.
    /// </summary>
    private bool nailSelected;
    private int selectedNailIndex;
    //--------------------------------------------Accessories
    public static int indexOfXSprite;
    //--------------------------------------------Timer
    float timer = 5.0f;

    void Start()
    {
        // Must run before SetNailTextures, which falls back to this texture for any nail without a
        // saved one.
        defaultNailTex = PaintUtils.ConvertSpriteToTexture2D(defaultNailSprite);
        handImageHolder.sprite = handSprites[GlobalVariables.currentSkin];
        SetNailShape();
        SetNailTextures();
        InstantiateAllDecos();
        SetSavedRings();
        if (GlobalVariables.currentBracelet != null)
        {
            braceletImageHolder.sprite = GlobalVariables.currentBracelet;
            braceletImageHolder.gameObject.SetActive(true);
        }
        else
        {
            braceletImageHolder.gameObject.SetActive(false);
        }
        // Started by name so that ToggleCopyNailsMode can stop it with StopCoroutine("Timer").
        StartCoroutine("Timer");
        LockNailShapes();
        copyNailsLayer.gameObject.SetActive(false);
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            timer = 5.0f;
        }
    }
    //-----------------------------------Nails

    public void SetNailShape()
    {
        for (int i = 0; i < nailShapeMaskHolders.Length; i++)
        {
            // Every nail uses the same shape; currentNailShape must be a valid index into content.
            nailShapeMaskHolders[i].sprite = nailShapeSprites.content[GlobalVariables.currentNailShape];
        }
    }

    public void SelectNailShape(int buttonIndex)
    {
        // A value of 1 marks a locked shape, and taps on it are ignored; buttonIndex must lie
        // within lockedItems.
        if (nailShapeSprites.lockedItems[buttonIndex] == 1)
        {
            return;
        }
        GlobalVariables.currentNailShape = buttonIndex;
        SetNailShape();
    }

    public void SelectFinger(int fingerIndex)
    {
        GlobalVariables.currentFingerIndex = fingerIndex;
        // The finger index travels through GlobalVariables because this scene is unloaded.
        Application.LoadLevel("GameplayFinger");
    }

    public void ResetNailShapesAndTextures()
    {
        // Destroy only takes effect after the current frame, so childCount stays the same while
        // this loop walks the children by index.
        for (int a = 0; a < decosHolders.Length; a++)
        {
            for (int b = 0; b < decosHolders[a].childCount; b++)
            {
                Destroy(decosHolders[a].GetChild(b).gameObject);
            }
            if (GlobalVariables.nailDecoDataPerFinger[a] != null)
            {
                GlobalVariables.nailDecoDataPerFinger[a].Clear();
            }
        }
        // Once a texture is nulled, SetNailTextures shows the default texture for that nail.
        // SetNailShape reapplies the current shape, since currentNailShape is not changed here.
        for (int i = 0; i < GlobalVariables.nailTextures.Length; i++)
        {
            if (GlobalVariables.nailTextures[i] != null)
            {
                GlobalVariables.nailTextures[i] = null;
            }
        }
        SetNailShape();
        SetNailTextures();
    }

    void SetNailTextures()
    {
        for (int i = 0; i < nailImageHolders.Length; i++)
        {
            // nailTextures is indexed in parallel with nailImageHolders, so it needs at least as
            // many entries.
            if (GlobalVariables.nailTextures[i] != null)
            {
                nailImageHolders[i].texture = GlobalVariables.nailTextures[i];
            }
            else
            {
                nailImageHolders[i].texture = defaultNailTex;
            }
        }
    }

    void InstantiateAllDecos()
    {
        // Hard-coded to five fingers; decosHolders and nailDecoDataPerFinger need at least five
        // entries.
        for (int a = 0; a < 5; a++)
        {
            if (GlobalVariables.nailDecoDataPerFinger[a] != null)
            {
                for (int b = 0; b < GlobalVariables.nailDecoDataPerFinger[a].Count; b++)
                {
                    InstantiateDeco(a, b);
                }
            }
        }
    }

    void InstantiateDeco(int fingerIndex, int decoIndex)
    {
        currentDeco = GlobalVariables.nailDecoDataPerFinger[fingerIndex][decoIndex];
        // SetParent keeps the world position, which is then overwritten by the saved local
        // position. Scale is reset to one so the holder's scale does not distort the replica.
        clone = Instantiate(decoReplicaPrefab, transform.position, Quaternion.identity) as GameObject;
        clone.transform.SetParent(decosHolders[fingerIndex]);
        clone.transform.localPosition = currentDeco.decoPosition;
        clone.transform.localScale = Vector3.one;
        clone.GetComponent<RectTransform>().sizeDelta = currentDeco.decoSizeDelta;
        clone.GetComponent<Image>().sprite = currentDeco.decoSprite;
        clone.transform.localRotation = currentDeco.decoRotation;
    }

    //------------------------------------Accessories

    public void SetBracelet(int buttonIndex)
    {
        // Pressing the bracelet already worn removes it. For example, wearing item 2 makes button
        // 2 show X; pressing 2 again hides the bracelet and restores button 2's own sprite.
        if (braceletImageHolder.sprite == GlobalVariables.currentSelectionGroup.content[buttonIndex])
        {
            selectionButtonsHolder.GetChild(indexOfXSprite).GetComponent<Image>().sprite = GlobalVariables.currentSelectionGroup.content[indexOfXSprite];
            braceletImageHolder.sprite = null;
            braceletImageHolder.gameObject.SetActive(false);
            GlobalVariables.currentBracelet = null;
            return;
        }
        braceletImageHolder.sprite = GlobalVariables.currentSelectionGroup.content[buttonIndex];
        GlobalVariables.currentBracelet = GlobalVariables.currentSelectionGroup.content[buttonIndex];
        braceletImageHolder.gameObject.SetActive(true);

        // Restores the previously marked button before marking the new one, so only one button
        // shows X at a time.
        selectionButtonsHolder.GetChild(indexOfXSprite).GetComponent<Image>().sprite = GlobalVariables.currentSelectionGroup.content[indexOfXSprite];
        selectionButtonsHolder.GetChild(buttonIndex).GetComponent<Image>().sprite = xSprite;
        indexOfXSprite = buttonIndex;
    }

    public void SetSavedRings()
    {
        for (int i = 0; i < GlobalVariables.savedRings.Length; i++)
        {
            if (GlobalVariables.savedRings[i] != null)
            {
                // Child 0 of each ring holder shows the ring worn on that finger. The holder's own
                // Image is shown only during ring selection, so it is hidden here.
                ringsImageHoolders[i].transform.GetChild(0).GetComponent<Image>().sprite = GlobalVariables.savedRings[i];
                ringsImageHoolders[i].transform.GetChild(0).GetComponent<Image>().enabled = true;
            }
            else
            {
                ringsImageHoolders[i].transform.GetChild(0).GetComponent<Image>().enabled = false;
            }
            ringsImageHoolders[i].enabled = false;
        }
    }

    public void SelectRing(int buttonIndex)
    {
        GlobalVariables.selectedRing = GlobalVariables.currentSelectionGroup.content[buttonIndex];
        // Shows the selected ring as a preview on every finger with no worn ring, and hides the
        // preview on fingers that already wear one.
        for (int i = 0; i < ringsImageHoolders.Length; i++)
        {
            ringsImageHoolders[i].sprite = GlobalVariables.selectedRing;
            if (ringsImageHoolders[i].transform.GetChild(0).GetComponent<Image>().enabled == false)
            {
                ringsImageHoolders[i].enabled = true;
            }
            else
            {
                ringsImageHoolders[i].enabled = false;
            }
        }
        ringsAnimator.Play("RingsSelect");
    }

    public void SetSelectedRing(int fingerIndex)
    {
        // Saves the ring for that finger so SetSavedRings restores it on the next Start.
        GlobalVariables.savedRings[fingerIndex] = GlobalVariables.selectedRing;
        ringsImageHoolders[fingerIndex].enabled = false;
        ringsImageHoolders[fingerIndex].transform.GetChild(0).GetComponent<Image>().sprite = GlobalVariables.selectedRing;
        ringsImageHoolders[fingerIndex].transform.GetChild(0).GetComponent<Image>().enabled = true;
    }

    public void ClearRing(int fingerIndex)
    {
        // Toggles per finger: if the finger already wears the selected ring, the ring is removed
        // and the preview is shown again. Otherwise the finger's ring is replaced by the selected
        // one.
        if (ringsImageHoolders[fingerIndex].transform.GetChild(0).GetComponent<Image>().sprite == GlobalVariables.selectedRing)
        {
            GlobalVariables.savedRings[fingerIndex] = null;
            ringsImageHoolders[fingerIndex].enabled = true;
            ringsImageHoolders[fingerIndex].transform.GetChild(0).GetComponent<Image>().enabled = false;
        }
        else
        {
            GlobalVariables.savedRings[fingerIndex] = GlobalVariables.selectedRing;
            ringsImageHoolders[fingerIndex].transform.GetChild(0).GetComponent<Image>().sprite = GlobalVariables.selectedRing;
        }
    }

    public void ExitRingSelection()
    {
        if (Tattoo.currentTattoo != null)
        {
            Tattoo.currentTattoo.DeselectTattoo();
        }
        for (int i = 0; i < ringsImageHoolders.Length; i++)
        {
            // Hides every preview; worn rings on child 0 stay visible.
            ringsImageHoolders[i].enabled = false;
        }
        ringsAnimator.Play("RingsIdle");
    }

    //-----------------------------------AlphaLocked

    IEnumerator Timer()
    {
        // Polls every half second. Because Update resets timer on each press, the loop ends only
        // after five seconds without input. The hint then plays once and the coroutine finishes.
        while (timer > 0)
        {
            yield return new WaitForSeconds(0.5f);
            timer -= 0.5f;
        }
        tapHereAnimator.Play("TapHere");
    }

    void LockNailShapes()
    {
        if (PlayerPrefs.HasKey(nailShapeSprites.name.ToLower()))
        {
            // The saved string holds one digit per shape, so "0011" becomes [0,0,1,1]. A non-digit
            // character makes int.Parse throw a FormatException.
            char[] s = PlayerPrefs.GetString(nailShapeSprites.name.ToLower()).ToCharArray();
            nailShapeSprites.lockedItems = new int[s.Length];
            for (int i = 0; i < s.Length; i++)
            {
                int j = int.Parse(s[i].ToString());
                nailShapeSprites.lockedItems[i] = j;
            }
        }

        // The last child is skipped. For each other child, the first grandchild is shown when its
        // shape is locked, so lockedItems needs at least childCount - 1 entries.
        for (int i = 0; i < nailShapesContentHolder.childCount - 1; i++)
        {
            if (nailShapeSprites.lockedItems[i] == 1)
            {
                nailShapesContentHolder.GetChild(i).GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                nailShapesContentHolder.GetChild(i).GetChild(0).gameObject.SetActive(false);
            }
        }
    }

    public void SaveLockedNailShapes()
    {
        string s = "";
        // Builds the same digit-per-item string that LockNailShapes parses back.
        for (int i = 0; i < nailShapeSprites.lockedItems.Length; i++)
        {
            s += nailShapeSprites.lockedItems[i].ToString();
        }
        PlayerPrefs.SetString(nailShapeSprites.name.ToLower(), s);
        PlayerPrefs.Save();
    }

    //--------------------------------------Copy

    public void ToggleCopyNailsMode()
    {
        if (copyMode)
        {
            copyNailsLayer.gameObject.SetActive(false);
            copyMode = false;
            copyButtonBg.enabled = false;
            // Clears the source highlight when copy mode is left.
            tapHereArrowsHolder.GetChild(selectedNailIndex).GetComponent<Image>().color = Color.white;
        }
        else
        {
            // Entering copy mode cancels the idle countdown and shows the hint at once.
            StopCoroutine("Timer");
            tapHereAnimator.Play("TapHere");
            copyNailsLayer.gameObject.SetActive(true);
            copyMode = true;
            copyButtonBg.enabled = true;
        }
        // Each toggle drops any pending source selection, so a new copy always starts with picking
        // a source.
        nailSelected = false;
    }

    public void CopyNailButton(int buttonIndex)
    {
        if (nailSelected)
        {
            // Tapping the source nail again cancels the selection.
            if (selectedNailIndex == buttonIndex)
            {
                tapHereArrowsHolder.GetChild(buttonIndex).GetComponent<Image>().color = Color.white;
                nailSelected = false;
                return;
            }

            if (GlobalVariables.nailTextures[selectedNailIndex] != null)
            {
                // The holder shows the source texture, but the stored value is a copy made by
                // Instantiate, so the two nails do not share one Texture2D object.
                nailImageHolders[buttonIndex].texture = GlobalVariables.nailTextures[selectedNailIndex];
                GlobalVariables.nailTextures[buttonIndex] = Instantiate(GlobalVariables.nailTextures[selectedNailIndex]);
            }
            else
            {
                nailImageHolders[buttonIndex].texture = defaultNailTex;
                GlobalVariables.nailTextures[buttonIndex] = null;
            }

            // nailSelected stays true, so the same source can be copied onto several nails in a
            // row.
            CopyDecos(buttonIndex, selectedNailIndex);

        }
        else
        {
            // The first tap picks the source and removes the highlight from the previous index,
            // which starts at 0.
            tapHereArrowsHolder.GetChild(selectedNailIndex).GetComponent<Image>().color = Color.white;
            tapHereArrowsHolder.GetChild(buttonIndex).GetComponent<Image>().color = Color.green;
            selectedNailIndex = buttonIndex;
            nailSelected = true;
        }
    }

    void CopyDecos(int currentNail, int copyNail)
    {
        // As in ResetNailShapesAndTextures, the deferred Destroy keeps the indices valid while the
        // loop runs.
        for (int i = 0; i < decosHolders[currentNail].childCount; i++)
        {
            Destroy(decosHolders[currentNail].GetChild(i).gameObject);
        }

        // ToList gives the target its own list, so later edits to one list do not change the
        // other. A null source list leaves the target null, which means no decorations.
        GlobalVariables.nailDecoDataPerFinger[currentNail] = GlobalVariables.nailDecoDataPerFinger[copyNail]?.ToList();

        if (GlobalVariables.nailDecoDataPerFinger[currentNail] != null)
        {
            for (int i = 0; i < GlobalVariables.nailDecoDataPerFinger[currentNail].Count; i++)
            {
                InstantiateDeco(currentNail, i);
            }
        }
    }
}
