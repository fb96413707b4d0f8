/*
 * Records which popup and item a clicked lock belongs to in global state, then requests a rewarded
 * video, ignoring clicks while an unlock runs.
 */
using UnityEngine;

public class LockButton : MonoBehaviour
{
    public void UnlockItem()
    {
        if (AdsManager.unlockingInProgress)
        {
            return;
        }
        GlobalVariables.popUpName = transform.parent.parent.parent.parent.parent.name;
        GlobalVariables.itemToUnlock = transform.parent.GetSiblingIndex();
        StartUnlockForVideo();
    }

    void StartUnlockForVideo()
    {
        AdsManager.Instance.ShowVideoReward(GlobalVariables.ID_VideoReward);
    }
}
