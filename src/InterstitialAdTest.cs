/*
 * Keeps one persistent interstitial ad loaded and shows it on request. Start publishes the
 * component through Instance, keeps its object across scene loads and begins the first load. Each
 * load replaces the previous ad object and wires its callbacks: a finished load sets isLoaded, and
 * a close runs the game-over follow-up, then requests the next ad. When callers set FromGame_Over,
 * the next close or unavailable show calls RCCCarCamera.Instance.Congras_Open once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using AudienceNetwork;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;
using UnityEngine.Networking;

public class InterstitialAdTest : MonoBehaviour
{

    public static InterstitialAdTest Instance;
    private InterstitialAd interstitialAd;
    string url_icon_ads;
    bool SetData;
    public bool isLoaded;

    [HideInInspector]
    public bool FromGame_Over = false;


    void Start()
    {
        Instance = this;


        url_icon_ads = "http://apps.example/artwork_apps/api/AdvertiseNewApplications/15/" + Application.identifier;




        // Keeps this object, and so the ad and its callbacks, alive across scene changes such as
        // NextScene's load.
        DontDestroyOnLoad(gameObject);

        FromGame_Over = false;


        LoadInterstitial();
    }


    // UI Callback Methods

    public void LoadInterstitial()
    {
        print("Loading interstitial ad...");

        // The ad object being replaced is released first.
        if (this.interstitialAd != null)
        {
            this.interstitialAd.Dispose();
        }

        this.interstitialAd = new InterstitialAd(
           "YOUR_PLACEMENT_ID"
           );

        // Register for ad events
        this.interstitialAd.Register(this.gameObject);

        // Set delegates to get notified on various events
        this.interstitialAd.InterstitialAdDidLoad = () => {
            Debug.Log("Interstitial ad loaded.aaaaa");

            // ShowInterstitial attempts a show only after this callback has run.
            isLoaded = true;

            print("Ad loaded.Click show to present!");
        };



        this.interstitialAd.InterstitialAdDidFailWithError = (error) => {

            Debug.Log("Interstitial ad failed to load with error: " + error);
            print("Interstitial ad failed to load. Check console for details.");
        };

        this.interstitialAd.InterstitialAdWillLogImpression = () => {
            Debug.Log("Interstitial ad logged impression.");
        };


        this.interstitialAd.InterstitialAdDidClick = () => {
            Debug.Log("FB Interstitial ad clicked.");
        };



        this.interstitialAd.InterstitialAdDidClose = () => {
            Debug.Log("FB Interstitial ad closed.");

            // The follow-up runs before the reload, while FromGame_Over still holds the caller's
            // request.
            AdsCloseFun();

            LoadInterstitial();
        };

        // Initiate the request to load the ad.
        this.interstitialAd.LoadAd();
    }



    public void AdsCloseFun()
    {
        if (FromGame_Over)
        {
            // Clearing the flag before the call makes the follow-up happen once per request.
            FromGame_Over = false;

            RCCCarCamera.Instance.Congras_Open();
        }
    }



    public void ShowInterstitial()
    {

        // ShowAds defaults to 1, so ads show unless that preference holds another value.
        if (PlayerPrefs.GetInt("ShowAds", 1) == 1 && isLoaded)
        {
            print("FaceBook Ads Shown.......111111111111");


            // Cleared before Show, so a repeated call takes the other branch until the next load
            // completes.
            isLoaded = false;



            this.interstitialAd.Show();


            print("FaceBook Ads Shown.......222222222222");
        }
        else
        {
            print("FaceBook Ads is not Loaded , Request this....");

            // With no ad shown, the follow-up runs at once rather than waiting for a close.
            if (FromGame_Over)
            {
                FromGame_Over = false;
                RCCCarCamera.Instance.Congras_Open();
            }

            // The new load disposes the ad object still held, even one whose load is pending.
            LoadInterstitial();
        }

    }




    private static FBInterstitialAdBridgeErrorCallback onLoadFailure;
    private static FBInterstitialAdBridgeCallback onVideoComplete;
    private static FBInterstitialAdBridgeCallback onLoadSuccess;


    private void OnDestroy()
    {
        if (this.interstitialAd != null)
        {
            this.interstitialAd.Dispose();
        }
        Debug.Log("InterstitialAdTest was destroyed!");
    }



    public void NextScene()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("AdViewScene");
    }

    /// <summary>
    /// Data holder whose lists start empty, so entries can be added without null checks.
    /// </summary>
    public class ParseJsonData_icon_ads
    {
        public string Status;
        public List<string> thumb_image = new List<string>();
        public List<string> Applink = new List<string>();
        public List<Sprite> icon = new List<Sprite>();
    }
}
