/*
 * Connects two ad services to the game's events. Google Mobile Ads supplies an interstitial,
 * loaded on readyPlayAd and shown on showPlayAd. It also supplies a rewarded video for boxes,
 * loaded at start and reloaded after each close. Unity Ads supplies the rewarded video for fish:
 * playRewardFishAd shows it when it is ready, and a finished view grants 70 fish. Each reward
 * updates App state, fires refresh and save events for other listeners, and stores a cooldown end
 * time in App.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.Advertisements;


using GoogleMobileAds.Api;
using System;


public class UnityAd : MonoBehaviour {
    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideo;      
    private RewardBasedVideoAd ad;  
    private string appId;
    private string unitId;
    private string deviceId;

    private const string android_game_id = "YOUR_ANDROID_GAME_ID";
    private const string ios_game_id = "YOUR_IOS_GAME_ID";
    /// <summary>
    /// Unity Ads placement checked with IsReady and shown by ShowRewardedAd.
    /// </summary>
    private const string rewarded_video_id = "rewardfish50";

    private bool isTest = true;
    // Start is called before the first frame update
    void Start() {                
        appId = "YOUR_ADMOB_APP_ID";        
        EventManager.StartListening("readyPlayAd", readyPlayAd);
        EventManager.StartListening("showPlayAd", showPlayAd);   
        EventManager.StartListening("playRewardBoxAd", playRewardBoxAd);    
        EventManager.StartListening("playRewardFishAd", playRewardFishAd);    


        Debug.Log("appId:" + appId + " deviceID:" + App.getInstance.device_id);        
        MobileAds.Initialize(appId);
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        // The rewarded-video singleton gets its handlers before the first load is requested, so
        // the result of that load reaches them.
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;                              
        RequestRewardBasedVideo();

        initUnityAd();        
    }

    void initUnityAd() {
        // Unity Ads starts with the iOS game id on iPhone and with the Android id on any other
        // platform.
        Advertisement.Initialize(Application.platform == RuntimePlatform.IPhonePlayer ? ios_game_id : android_game_id);
    }

    /// <summary>
    /// Grants the fish reward by adding 70 fish, notifying the HUD and save listeners, and setting
    /// the cooldown end to five minutes from now. UIController.showBoxPopup compares that time with
    /// the clock before it offers the reward again. makeRewardFish then spawns the fish animation.
    /// </summary>
    void resultRewardFish() {                       
        EventManager.TriggerEvent("hideRewardBoxPopup");        
        App.getInstance.fish += 70;
        EventManager.TriggerEvent("refreshFish");
        EventManager.TriggerEvent("saveData");
        App.getInstance.unityad_reward_last_date = DateTime.Now;
        App.getInstance.unityad_reward_last_date =  App.getInstance.unityad_reward_last_date.AddMinutes(5);
        EventManager.TriggerEvent("nonBGClick");
        EventManager.TriggerEvent("makeRewardFish");
    }

    public void ShowRewardedAd() {
        // When the placement is not ready, nothing is shown and no result callback runs.
        if (Advertisement.IsReady(rewarded_video_id)) {
            // Reward Ad 실행
            ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show(rewarded_video_id, options);
        }
    }

    void HandleShowResult(ShowResult result) {
        // Ad Reward 실행 결과 Handler
        switch (result) {
        case ShowResult.Finished: // 정상적으로 Ad가 실행된 경우
            Debug.Log("The ad was successfully shown.");
            resultRewardFish();
            break;
        case ShowResult.Skipped: // 사용자에 의해 AD가 건너뛰어진 경우(보상없음)
            Debug.Log("The ad was skipped before reaching the end.");            
            break;
        // A failure only logs; like a skip, it grants nothing.
        case ShowResult.Failed:
            Debug.LogError("The ad failed to be shown.");
            break;
        }
    }

    
    void playRewardFishAd() {
        Debug.Log("- PLAY FISH AD");
        ShowRewardedAd();                
    }

    /// <summary>
    /// When no video has loaded, as after a failed load, a new one is requested for the next try.
    /// </summary>
    void playRewardBoxAd() {
        Debug.Log("- PLAY BOX AD");
        if (rewardBasedVideo.IsLoaded()) {                        
            rewardBasedVideo.Show();
        } else {
            RequestRewardBasedVideo();
        }
    }   

    /// <summary>
    /// interstitial is created by RequestInterstitial, so readyPlayAd has to run before this. When
    /// no ad has loaded, nonPlayAd tells listeners to carry on without it, and is_ready_ad is
    /// cleared either way.
    /// </summary>
    void showPlayAd() {                            
        Debug.Log("showPlayAd");
        Debug.Log("AD LOAD:" + interstitial.IsLoaded());
        
        if (interstitial.IsLoaded()) {
            interstitial.Show();
        } else {
            EventManager.TriggerEvent("nonPlayAd");                                    
        }         
        App.getInstance.is_ready_ad = false; 
    }
         

    void readyPlayAd() {
        Debug.Log("readyPladAd");            
        RequestInterstitial();             
    }

    
    /// <summary>
    /// When App.ad_test is set, the request marks device_id as a test device.
    /// </summary>
    private void RequestRewardBasedVideo()
    {
        Debug.Log("- AD BOX");        
        
        string rewardBasedVideoAdUnitId = "YOUR_REWARDED_AD_UNIT_ID";
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        Debug.Log("- REWARD BOX AD TEST:" + App.getInstance.ad_test);
        if (App.getInstance.ad_test)
        {
            request = new AdRequest.Builder().AddTestDevice(App.getInstance.device_id).Build();
        }

        // Load the rewarded video ad with the request.
        rewardBasedVideo.LoadAd(request, rewardBasedVideoAdUnitId);
    }
    
    
    /// <summary>
    /// Each call replaces the interstitial, destroying the previous one first. is_ready_ad becomes
    /// true as soon as loading starts, before the ad has finished loading.
    /// </summary>
    private void RequestInterstitial() {
        string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
        // Clean up the old ad before loading a new one.
        if (interstitial != null)
        {
            interstitial.Destroy();
        }

        interstitial = new InterstitialAd(adUnitId);

        // Create an empty ad request.
        
        AdRequest request = new AdRequest.Builder().Build();
        Debug.Log("AD TEST:" + App.getInstance.ad_test);
        if (App.getInstance.ad_test) {            
            request =  new AdRequest.Builder().AddTestDevice(App.getInstance.device_id).Build();
        }

        // Load the interstitial with the request.
        interstitial.LoadAd(request);
        App.getInstance.is_ready_ad = true; 
    }


    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args) {
        Debug.Log("HandleRewardBasedVideoLoaded event received");
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log(
            "HandleRewardBasedVideoFailedToLoad event received with message: "
                             + args.Message);
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        Debug.Log("HandleRewardBasedVideoOpened event received");
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        Debug.Log("HandleRewardBasedVideoStarted event received");
    }

    /// <summary>
    /// Closing a rewarded video requests the next one, so a fresh video can load before the next
    /// playRewardBoxAd.
    /// </summary>
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        Debug.Log("HandleRewardBasedVideoClosed event received");
        
        RequestRewardBasedVideo();
    }

    /// <summary>
    /// Only an amount that truncates to exactly 1, such as 1 or 1.9, fires hideRewardBoxPopup and
    /// addRewardBox. Any amount, including one that grants nothing, sets admob_reward_last_date to
    /// ten minutes from now.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args) {
        string type = args.Type;
        double amount = args.Amount;
        int amt = (int) amount;
        Debug.Log("- REWARD value :" + amt);
        if (amt == 1) {
            EventManager.TriggerEvent("hideRewardBoxPopup");            
            EventManager.TriggerEvent("addRewardBox");          

        }
        App.getInstance.admob_reward_last_date = DateTime.Now;
        App.getInstance.admob_reward_last_date =  App.getInstance.admob_reward_last_date.AddMinutes(10);
        Debug.Log("HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " + type);
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        Debug.Log("HandleRewardBasedVideoLeftApplication event received");
    }

}
