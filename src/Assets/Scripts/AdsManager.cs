/*
 * Unlocks a locked nail shape after a rewarded video. Awake publishes the instance through a
 * static field. ShowVideoReward raises unlockingInProgress and hands VideoRewardEnded to the ad
 * network as its callback. The callback clears the flag and finds the hand manager by object name.
 * It unlocks GlobalVariables.itemToUnlock only if the video paid out and the pop-up that asked for
 * it was the nail-shape group.
 */
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance;
    public static bool unlockingInProgress;

    void Awake()
    {
        Instance = this;
    }

    public void ShowVideoReward(string id)
    {
        unlockingInProgress = true;
        AdNetwork.ShowRewardedVideo(id, VideoRewardEnded);
    }

    void VideoRewardEnded(bool rewarded)
    {
        unlockingInProgress = false;
        HandSceneManager handSceneManager = GameObject.Find("HandSceneManager").GetComponent<HandSceneManager>();
        if (rewarded && handSceneManager.nailShapeSprites.name == GlobalVariables.popUpName)
        {
            // Setting the entry to 0 unlocks it. Child 0 of each shape button is its lock icon,
            // and hiding it shows the shape as free.
            handSceneManager.nailShapeSprites.lockedItems[GlobalVariables.itemToUnlock] = 0;
            handSceneManager.SaveLockedNailShapes();
            handSceneManager.nailShapesContentHolder.GetChild(GlobalVariables.itemToUnlock).GetChild(0).gameObject.SetActive(false);
        }
    }
}
