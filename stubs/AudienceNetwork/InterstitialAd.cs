// Stand-in for the Audience Network ad SDK's interstitial (not the SDK): no ad service is
// reached. An ad loads at once, and a shown ad is closed on the next frame, as a person would.
// It prints what it does.
using UnityEngine;

namespace AudienceNetwork
{
    public delegate void FBInterstitialAdBridgeCallback();
    public delegate void FBInterstitialAdBridgeErrorCallback(string error);

    public class InterstitialAd
    {
        readonly string placementId;
        bool loaded;

        public FBInterstitialAdBridgeCallback InterstitialAdDidLoad, InterstitialAdWillLogImpression, InterstitialAdDidClick, InterstitialAdDidClose;
        public FBInterstitialAdBridgeErrorCallback InterstitialAdDidFailWithError;

        public InterstitialAd(string placementId) { this.placementId = placementId; }

        public void Register(GameObject gameObject) { }

        public void LoadAd()
        {
            loaded = true;
            Debug.Log("Ad stand-in: interstitial " + placementId + " loaded");
            InterstitialAdDidLoad?.Invoke();
        }

        public bool Show()
        {
            if (!loaded)
                return false;
            loaded = false;
            Debug.Log("Ad stand-in: interstitial " + placementId + " shown");
            InterstitialAdWillLogImpression?.Invoke();
            Engine.Post(() =>
            {
                Debug.Log("Ad stand-in: interstitial " + placementId + " closed");
                InterstitialAdDidClose?.Invoke();
            });
            return true;
        }

        public void Dispose() { Debug.Log("Ad stand-in: interstitial " + placementId + " disposed"); }
    }
}
