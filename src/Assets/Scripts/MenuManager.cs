/*
 * Fills the selection pop-up's buttons with the sprites of the group picked by index. It stores
 * that group in GlobalVariables.currentSelectionGroup so that a later button press can look up
 * content[buttonIndex].
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    public ContentDataAsset[] selectionGroups;
    public GameObject selectionPopUp;
    public Transform selectionButtonsHolder;

    public void ShowSelectionPopUp(int groupIndex)
    {
        GlobalVariables.currentSelectionGroup = selectionGroups[groupIndex];
        for (int i = 0; i < selectionButtonsHolder.childCount; i++)
        {
            // Buttons beyond the group's item count are hidden. For example, four sprites and six
            // buttons leave buttons 4 and 5 inactive.
            bool shown = i < GlobalVariables.currentSelectionGroup.content.Length;
            selectionButtonsHolder.GetChild(i).gameObject.SetActive(shown);
            if (shown)
            {
                selectionButtonsHolder.GetChild(i).GetComponent<Image>().sprite = GlobalVariables.currentSelectionGroup.content[i];
            }
        }
        selectionPopUp.SetActive(true);
    }

    public void ClosePopUpMenu(GameObject menu)
    {
        menu.SetActive(false);
    }
}
