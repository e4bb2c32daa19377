// Stand-in for the Vungle ads service, which is not rebuilt here: no ad is shown. An ad is
// available unless a test says not, and a played ad is reported watched to the end on the next
// frame, through onAdFinished.
using System;
using UnityEngine;

public static class Vungle
{
    public static bool available = true;
    // Reports whether the ad was watched to the end.
    public static event Action<bool> onAdFinished;

    public static bool isAdvertAvailable() => available;

    public static void playAd(bool rewarded, string tag, int option)
    {
        new GameObject("Vungle Ad").AddComponent<PlayingAd>();
    }

    class PlayingAd : MonoBehaviour
    {
        void Update()
        {
            Destroy(gameObject);
            onAdFinished?.Invoke(true);
        }
    }
}
