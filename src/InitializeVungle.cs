using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Hands a watched Vungle ad on to the scene's GamePlay, as a finished Unity ad is.
/// </summary>
public class InitializeVungle : MonoBehaviour {
    /// <summary>
    /// Set by GamePlay when it plays a rewarded Vungle ad.
    /// </summary>
    public static bool rewardedAd;

    void Start()
    {
        // The handler is static, so a reloaded scene still listens only once.
        Vungle.onAdFinished -= AdFinished;
        Vungle.onAdFinished += AdFinished;
    }

    static void AdFinished(bool watched)
    {
        if (watched && rewardedAd)
        {
            rewardedAd = false;
            GameObject.Find("GamePlay").GetComponent<GamePlay>().HandleShowResult(ShowResult.Finished);
        }
    }
}
