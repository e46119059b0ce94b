// Stand-in for the ConsoliAds ad SDK (ConsoliAds, namespace ConsoliDLL): no ad service is reached.
// It prints what it would show, and reports each rewarded video as watched to whoever registered
// for RewardedVideoCompleted.
using UnityEngine;

namespace ConsoliDLL
{
    public delegate void RewardedVideoCompleted();
}

public class ConsoliAds : MonoBehaviour
{
    public static ConsoliAds Instance;
    public static event ConsoliDLL.RewardedVideoCompleted onRewardedVideoCompleted;

    void Awake()
    {
        if (Instance && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void ShowInterstitial(int sceneIndex) => print("Ad: interstitial " + sceneIndex);
    public void ShowBanner(int sceneIndex) => print("Ad: banner " + sceneIndex);
    public void HideBanner() => print("Ad: banner hidden");
    public void LogScreen(string message) => print("Ad log: " + message);

    public void ShowRewardedVideo(int sceneIndex)
    {
        print("Ad: rewarded video " + sceneIndex + " watched");
        onRewardedVideoCompleted?.Invoke();
    }
}
