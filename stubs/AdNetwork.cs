// A stand-in for the ad network: a rewarded video ends at once, unrewarded unless a test sets rewardNextVideo.
public static class AdNetwork
{
    public static bool rewardNextVideo;

    public static void ShowRewardedVideo(string id, System.Action<bool> videoEnded) => videoEnded(rewardNextVideo);
}
