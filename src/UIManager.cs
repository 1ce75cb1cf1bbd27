/*
 * Drives the menu and in-game UI. On Start it loads the Configs asset, shows only the start panel,
 * restores the coin count and mute state from PlayerPrefs and caches the panel Animators. Most
 * close and start buttons run coroutines that set an Animator's isHidden flag, wait a fixed delay
 * so the hide animation can play, and then run a callback that swaps the active panels or starts
 * the game. Coins, mute, best score, the last reward date and the played-game count persist in
 * PlayerPrefs under PrefConst names. ShowGameOverScreen runs the end-of-round steps, and
 * restarting reloads scene 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {

    /// <summary>
    /// Set by the first UIManager to wake, so other scripts can reach it without holding a
    /// reference.
    /// </summary>
    public static UIManager instance;

    public Text gameTitleFirstWordText;
    public Text gameTitleSecondWordText;

    public Text coinsText;
    public Text levelText;
    public Text bestText;
    public Image soundImage;

    public GameObject gameStartPanel;
    public GameObject gamePlayPanel;
    public GameObject gameOverPanel;
    public GameObject shopPanel;
    public GameObject cheatPanel;
    public GameObject iapRestorationButton;
    public GameObject noAdsBtn;
    public GameObject supportPanel;
    public GameObject giftBoxPanel;

    Animator gameStartPanelAnimator;
    Animator supportPanelAnimator;
    Animator shopPanelAnimator;
    Animator gameOverPanelAnimator;
    Animator giftBoxPanelAnimator;
    Animator gamePlayPanelAnimator;
    public Animator coinPanelAnimator;

    public Sprite soundOnSprite;
    public Sprite soundOffSprite;

    /// <summary>
    /// Assigned in Start, so every method that reads settings from it depends on Start having run
    /// first.
    /// </summary>
    private Configs cf;

    private void Awake()
    {
        // Unity's overloaded null check treats a destroyed instance as null, so after a scene
        // reload the new UIManager takes over this slot.
        if (instance == null)
        {
            instance = this;
        }
    }

    // Use this for initialization
    void Start () 
    {
        // A Configs asset must exist under a Resources folder; otherwise cf is null and the next
        // line throws.
        cf = Resources.Load<Configs> ("Configs");
        SetGameTitleFromConfigFile ();
        ShowOnlyStartPanel();
        LoadCoinsFromPlayerPref();
        LoadSoundStateFromPlayerPref();
        SoundManager.instance.PlayGameMenuAudioLoop();
        GetAnimators();
    }

    void SetGameTitleFromConfigFile()
    {
        gameTitleFirstWordText.text = cf.GameTitleFirstWord;
        gameTitleSecondWordText.text = cf.GameTitleSecondWord;
    }

    void GetAnimators()
    {
        gameStartPanelAnimator = gameStartPanel.GetComponent<Animator>();
        supportPanelAnimator = supportPanel.GetComponent<Animator>();
        shopPanelAnimator = shopPanel.GetComponent<Animator>();
        gameOverPanelAnimator = gameOverPanel.GetComponent<Animator>();
        giftBoxPanelAnimator = giftBoxPanel.GetComponent<Animator>();
        gamePlayPanelAnimator = gamePlayPanel.GetComponent<Animator>();
    }
         
    /// <summary>
    /// The cheat panel is left as it is, because it is toggled separately by taps.
    /// </summary>
    void ShowOnlyStartPanel()
    {
        gameStartPanel.SetActive (true);
        gamePlayPanel.SetActive (false);
        gameOverPanel.SetActive (false);
        supportPanel.SetActive (false);
        shopPanel.SetActive (false);
        giftBoxPanel.SetActive (false);
    }
    
    // Update is called once per frame
    void Update ()
    {
        ShowCheatPanelIfPlayerTapScreen5Times();
    }

    void ShowCheatPanelIfPlayerTapScreen5Times()
    {
        // A touchCount of 1 ignores multi-finger touches. tapCount counts quick repeated taps of
        // that one finger, so the panel toggles only when the fifth tap is released. A sixth tap
        // reports 6 and does not toggle it back.
        if(Input.touchCount == 1)
        {
            Touch myTouch = Input.GetTouch(0);
            
            if (myTouch.tapCount == 5 && myTouch.phase == TouchPhase.Ended && cf.EnableCheatPanel) 
            {
                cheatPanel.SetActive (!cheatPanel.activeSelf);
            }
        }
    }

    public void ClearPersistence()
    {
        // Wipes every stored key, including coins, mute and the reward date; the texts already on
        // screen are not refreshed here.
        PlayerPrefs.DeleteAll ();
        Debug.Log ("Cleared all persistent data");
    }

    /// <summary>
    /// Swaps panels instantly with no animation, unlike the close path through
    /// CloseShopPanelButtonDidTap.
    /// </summary>
    public void ShowShop()
    {
        gameStartPanel.SetActive (false);
        shopPanel.SetActive (true);
    }

    public void BackButtonDidTap()
    {
        gameStartPanel.SetActive (true);
        shopPanel.SetActive (false);
    }

    //Shop panel
    IEnumerator AnimateNotEnoughCoins()
    {
        // Shakes the coin counter first, then 0.8 seconds later shakes the shop's reward-video
        // element to point at a way to earn coins.
        coinPanelAnimator.SetTrigger ("shake");
        yield return new WaitForSeconds (0.8f);
        shopPanelAnimator.SetTrigger ("shakeRewardVideoToCoinsPanel");
    }

    public void WarmNotEnoughCoins()
    {
        StartCoroutine (AnimateNotEnoughCoins());
    }

    public void RewardVideoIntoCoinsButtonDidTap()
    {
        // The callback reports whether the video was watched, and coins are granted only when it
        // is true.
        AdNetwork.Show("rewardedVideo", (bool watched) =>
        {
            if (watched)
            {
                OffsetCoins(cf.RewardVideoCoins);
            }
        });
    }

    public void CloseShopPanelButtonDidTap()
    {
        StartCoroutine (AnimateHideShopPanel(()=>
        {
            shopPanel.SetActive (false);
            gameStartPanel.SetActive (true);
        }));
    }

    IEnumerator AnimateHideShopPanel(System.Action callback)
    {
        // Deactivating the panel stops its Animator, so the callback waits one second to let the
        // hide animation play.
        shopPanelAnimator.SetBool ("isHidden", true);
        yield return new WaitForSeconds (1f);
        callback();
    }

    public void HideIAPRestorationButton()
    {
        iapRestorationButton.SetActive (false);
    }

    public void RestoreIAP()
    {
        Purchaser.instance.RestorePurchases();
    }
        
    void LoadCoinsFromPlayerPref()
    {
        int coins = PlayerPrefs.GetInt (PrefConst.Coins.ToString (), 0);
        coinsText.text = "" + coins;
    }

    public void OffsetCoins(int amount)
    {
        // Reads the stored total rather than the on-screen text, so PlayerPrefs stays the source
        // of truth. A negative amount spends coins: for example, 120 offset by -50 stores 70.
        int coins = PlayerPrefs.GetInt (PrefConst.Coins.ToString (), 0);
        coins += amount;
        coinsText.text = "" + coins;
        PlayerPrefs.SetInt (PrefConst.Coins.ToString (), coins);
        coinPanelAnimator.SetTrigger("enlarge");
    }

    public void SupportButtonDidTap()
    {
        supportPanel.SetActive (true);
        gameStartPanel.SetActive (false);
    }

    public void RatingButtonDidTap()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            Application.OpenURL(cf.GooglePlayLink);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Application.OpenURL(cf.AppStoreLink);
        }
        else
        {
            // Editor and desktop builds fall through to this log.
            print("Rating worked!");
        }
    }
    //SOUND

    void LoadSoundStateFromPlayerPref()
    {
        // PlayerPrefs has no bool type, so a nonzero int means muted; a missing key reads as 0, so
        // sound is on.
        bool isMuted = PlayerPrefs.GetInt(PrefConst.Mute.ToString(), 0) != 0;

        soundImage.sprite = isMuted ? soundOffSprite : soundOnSprite;
        SoundManager.instance.audioSource.mute = isMuted;
    }

    public void SoundButtonDidTap()
    {
        // Flips the stored value rather than audioSource.mute, so the preference, the icon and the
        // audio stay in step.
        bool isMuted = PlayerPrefs.GetInt(PrefConst.Mute.ToString(), 0) != 0;

        isMuted = !isMuted;

        soundImage.sprite = isMuted ? soundOffSprite : soundOnSprite;
        SoundManager.instance.audioSource.mute = isMuted;
        PlayerPrefs.SetInt(PrefConst.Mute.ToString(), isMuted ? 1 : 0);
    }
       
    public void ShopButtonDidTap()
    {
        ShowShop ();
    }

    public void StartButtonDidTap()
    {
        // The game starts only after the 1.5-second hide wait. Gameplay music and the play panel
        // follow StartGame.
        StartCoroutine (AnimateHideStartPanel(()=> {
            gameStartPanel.SetActive(false);
            GameManager.instance.StartGame ();
            SoundManager.instance.PlayGamePlayAudioLoop();
            gamePlayPanel.SetActive (true);
        }));
    }

    IEnumerator AnimateHideStartPanel(System.Action callback)
    {
        gameStartPanelAnimator.SetBool ("isHidden", true);
        yield return new WaitForSeconds (1.5f);
        callback();
    }

    public void CloseSupportPanelButtonDidTap()
    {
        StartCoroutine (AnimateHideSupportPanel(()=> {
            supportPanel.SetActive(false);
            gameStartPanel.SetActive(true);
        }));
    }

    IEnumerator AnimateHideSupportPanel(System.Action callback)
    {
        supportPanelAnimator.SetBool ("isHidden", true);
        yield return new WaitForSeconds (1f);
        callback();
    }

    public void UpdateLevelText(int level)
    {
        // Prefixes the number with a fixed label and a space: for example, level 3 gives the label
        // followed by " 3".
        levelText.text ="等级 "+ level;
    }

    public void LeaderboardButtonDidTap()
    {
        Leaderboard.instance.ShowLeaderboard ();
    }

    public void LikeButtonDidTap()
    {
        Application.OpenURL (cf.FacebookPageLink);
    }

    public void ShareButtonDidTap()
    {
        // Each platform shares its own store link, and other platforms only log.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            NativeUtils.ShareUrl(cf.AppStoreLink);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            NativeUtils.ShareUrl(cf.GooglePlayLink );
        }
        else
        {
            print("Sharing worked!");
        }
    }

    //NoAds

    public void HideNoAdsButton()
    {
        noAdsBtn.SetActive (false);
    }

    public void RemoveNoAdsButtonDidTap()
    {
        Purchaser.instance.BuyNoAds();
    }

    //GiftBox

    public void GiftBoxButtonDidTap()
    {
        // Reversed by the hideHolaPanel trigger when the game-over panel hides.
        giftBoxPanelAnimator.SetBool ("showHolaPanel", true);
    }


    //GAME OVER

    void UpdateBestScore()
    {
        // The stored best score is reported to the leaderboard each time the game-over screen
        // opens, even if it did not change.
        int bestScore = PlayerPrefs.GetInt (PrefConst.Score.ToString(), 0);
        Leaderboard.instance.ReportScore (bestScore);
        bestText.text ="最高得分 "+ bestScore;
    }

    //GIFT
    void CheckToShowGiftBoxDaily()
    {
        // Allows one gift a calendar day. An empty stored date means this is the first time, so
        // the gift is always shown.
        bool isAbleGetReward = false;

        string last = PlayerPrefs.GetString (PrefConst.RewardedDate.ToString (), ""); 
        if (last == "") {
            isAbleGetReward = true; 
        } else {
            DateTime existRewardDate = DateTime.Parse (last);
            // Formatting to a short date and parsing it back drops the time of day, so the compare
            // works by calendar day. The stored date and today parse with the same culture
            // formatting.
            DateTime nowDate = DateTime.Parse (DateTime.Now.ToShortDateString ());
            // Yesterday's stored date against today gives 1, which shows the gift; the same day
            // gives 0, which does not.
            isAbleGetReward = DateTime.Compare (nowDate, existRewardDate) == 1; 
        }

        // Today is stored even when no gift is shown, so later checks on the same day compare
        // equal dates.
        PlayerPrefs.SetString (PrefConst.RewardedDate.ToString (), DateTime.Now.ToShortDateString ());

        // The AlwaysShowGiftBox setting overrides the daily limit.
        if (isAbleGetReward || cf.AlwaysShowGiftBox) 
        {
            StartCoroutine(ShowGiftBoxPanel());
        }
    }

    IEnumerator ShowGiftBoxPanel()
    {
        yield return new WaitForSeconds (1.5f);
        giftBoxPanel.SetActive (true);
    }

    //INTERSTITIAL
    void CheckToShowInterstitialAds()
    {
        // Only mobile players count games or see interstitials.
        if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android) {
            return;
        }

        // A missing ShowAds key reads as 1, so ads stay on until that key holds another value.
        int showAds = PlayerPrefs.GetInt (PrefConst.ShowAds.ToString (), 1);

        if (showAds == 1) 
        {
            int played = PlayerPrefs.GetInt (PrefConst.PlayedGames.ToString (), 0) + 1;
            // ShowInterstitialAdsBasedOnPlayedGames must be nonzero, because it is the divisor
            // here. With 3, the stored count goes 0 to 1 to 2, and the third game over gives 3 % 3
            // == 0, which resets the count to 0 and shows an ad.
            if (played % cf.ShowInterstitialAdsBasedOnPlayedGames == 0) 
            {
                PlayerPrefs.SetInt (PrefConst.PlayedGames.ToString (), 0);
                AdNetwork.Show("interstitial", null);
            } 
            else {
                PlayerPrefs.SetInt (PrefConst.PlayedGames.ToString (), played);
            }
        }
    }

    public void ShowGameOverScreen()
    {
        // Stops the looping music first, so the game-over sound plays alone.
        SoundManager.instance.Stop ();
        SoundManager.instance.PlayGameOverAudio ();
        gameOverPanel.SetActive (true);
        UpdateBestScore ();
        // The gift and ad checks run after the panel is active, so any delayed gift panel appears
        // over it.
        CheckToShowGiftBoxDaily ();
        CheckToShowInterstitialAds ();
    }

    public void RestartButtonDidTap()
    {
        StartCoroutine(AnimateHideGameOverPanel(()=> {
            // Reloading build index 0 rebuilds the scene, so Start runs again and shows the start
            // panel.
            UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        }));
    }

    IEnumerator AnimateHideGameOverPanel(System.Action callback)
    {
        // Starts every hide animation together and optionally changes the skybox color, then waits
        // one second before the reload.
        gameOverPanelAnimator.SetBool ("isHidden", true);
        giftBoxPanelAnimator.SetTrigger ("hideGiftBoxButton");
        giftBoxPanelAnimator.SetTrigger ("hideHolaPanel");
        gamePlayPanelAnimator.SetTrigger ("HideLevelText");

        if (cf.UseSkyboxColorChanger) {
            GameManager.instance.ChangeSkyboxColor ();
        }
        yield return new WaitForSeconds (1f);
        callback();
    }

}
