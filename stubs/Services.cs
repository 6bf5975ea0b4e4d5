// Stand-in for the ads facade (API) and the billing facade (UnityIap): services that are not rebuilt.
// No ad is ever shown and no rewarded video is ever ready; every purchase is answered unpaid, unless a
// test's own code sets UnityIap.TestPaid (nothing in the game or the start does).
using System;
using UnityEngine;

public static class API
{
    // No interstitial is available: the game goes on at once, as when an ad cannot be shown.
    public static void ShowFull(Action onClosed = null) => onClosed?.Invoke();

    public static bool CheckHasVideo() => false;

    // There is no video to watch, so the reward never comes.
    public static void ShowVideo(Action onRewarded) { }
}

public class UnityIap : MonoBehaviour
{
    public static UnityIap Instance { get; private set; }

    // For tests only: returns true for a product key to have that purchase answered as paid.
    public static Func<string, bool> TestPaid;

    void Awake() => Instance = this;

    public void BuyNonConsumable(string key, Action onSuccess, Action onFail) => Buy(key, onSuccess, onFail);

    public void BuyConsumable(string key, Action onSuccess, Action onFail) => Buy(key, onSuccess, onFail);

    static void Buy(string key, Action onSuccess, Action onFail)
    {
        if (TestPaid != null && TestPaid(key))
        {
            onSuccess?.Invoke();
            return;
        }
        Debug.Log($"UnityIap: no store here; the purchase of '{key}' is not paid.");
        onFail?.Invoke();
    }
}
