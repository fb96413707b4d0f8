/*
 * Routes a popup button's index to the paint, hand or tattoo handler matching the current
 * selection group's name, then closes the popup. Start looks up only the handlers of the loaded
 * scene, GameplayFinger or GameplayHand, and leaves the others null.
 */
using UnityEngine;

public class SelectionManager : MonoBehaviour {
    private PaintSetUp paintSetUpManager;
    private FingerSceneManager fingerSceneManager;
    private HandSceneManager handSceneManager;
    private TattooControll tattooControll;
    private int number;

    void Start()
    {
        if (Application.loadedLevelName == "GameplayFinger")
        {
            paintSetUpManager = GameObject.Find("PaintSetUpManager").GetComponent<PaintSetUp>();
            fingerSceneManager = GameObject.Find("FingerSceneManager").GetComponent<FingerSceneManager>();
        }
        else if (Application.loadedLevelName == "GameplayHand")
        {
            tattooControll = GameObject.Find("Canvas/TattooControll").GetComponent<TattooControll>();
            handSceneManager = GameObject.Find("HandSceneManager").GetComponent<HandSceneManager>();
        }
    }



    public void SelectionButtonClick(int buttonIndex)
    {
        // Selection reads the index from this field rather than a parameter, so calling it
        // directly reuses the last clicked index.
        number = buttonIndex;
        Selection();
    }

    public void Selection()
    {
        int buttonIndex = number;
        // Lowercasing makes matching case-insensitive, e.g. a group named "Stickers" becomes
        // "stickers" and goes to DrawSticker.
        switch (GlobalVariables.currentSelectionGroup.name.ToLower())
        {
            case "tattoos":
                tattooControll.InstantiateTattoo(buttonIndex);
                break;
            case "rings":
                handSceneManager.SelectRing(buttonIndex);
                break;
            case "bracelets":
                handSceneManager.SetBracelet(buttonIndex);
                break;
            case "glitterynailpolish":
                paintSetUpManager.SetGlitteryNailPolish(buttonIndex);
                break;
            case "stickers":
                paintSetUpManager.DrawSticker(buttonIndex);
                break;
            case "patterns":
                paintSetUpManager.SetPattern(buttonIndex);
                break;
            case "decals":
            // Decals and rhinestones share the same deco instantiation path.
            case "rhinestones":
                fingerSceneManager.InstantiateDeco(buttonIndex);
                break;
			 // Unknown group names only log a message, and the popup is still closed below.
			 default:
				  Debug.Log("Nepostojeci string!");
				  break;

		}
        // Runs after every branch, so the popup closes whatever was selected.
        GameObject.Find("Canvas").GetComponent<MenuManager>().ClosePopUpMenu(gameObject);
	}
 
}
