/*
 * Runs the game's scripts on the host loop and checks what a player would see, one behaviour per
 * test. Before every test, the constructor resets the static state the tests share (saved prefs,
 * leaderboards, store purchases and platform) and then reloads scene 0. The assembly attribute
 * runs tests one at a time for the same reason. Time passes through Engine.Run, hits through
 * Engine.Touch, and taps through Input.touches around a zero-length frame. Effects that only
 * print, such as ads, links and leaderboards, are checked by capturing the console.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    static UIManager ui => UIManager.instance;
    static AudioSource audio => SoundManager.instance.audioSource;
    /// <summary>
    /// UIManager keeps its Configs private, so reflection reads the current instance's copy, which
    /// lets a test flip flags before acting.
    /// </summary>
    static Configs cf => (Configs)typeof(UIManager).GetField("cf", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ui);
    static string Panels => string.Join(" ", new[] { ui.gameStartPanel, ui.gamePlayPanel, ui.gameOverPanel, ui.shopPanel, ui.supportPanel, ui.giftBoxPanel, ui.cheatPanel }.Where(p => p.activeSelf).Select(p => p.name));

    public GameTests()
    {
        // Prefs are cleared before loading, so the new scripts start from empty saved data.
        PlayerPrefs.DeleteAll();
        Social.boards.Clear();
        AppStore.bought.Clear();
        Application.platform = RuntimePlatform.LinuxPlayer;
        Engine.scenes[0] = Scene.Build;
        Engine.Load(0);
    }

    static GameObject Find(string name) => Engine.objects.First(g => g.name == name);
    static int Saved(string key) => PlayerPrefs.GetInt(key, -1);
    static (bool, int) NoAdsButtonAndShowAds => (ui.noAdsBtn.activeSelf, Saved("ShowAds"));

    static string Output(Action action)
    {
        var before = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        // The old writer is restored even when the action throws, so later output still reaches
        // the console.
        try { action(); } finally { Console.SetOut(before); }
        return output.ToString();
    }

    [Fact]
    public void LaunchShowsTitleStartPanelAndSavedState()
    {
        Assert.Equal("Arrow Master", ui.gameTitleFirstWordText.text + " " + ui.gameTitleSecondWordText.text);
        Assert.Equal("Start", Panels);
        Assert.Equal(("0", false), (ui.coinsText.text, audio.mute));
        Assert.Equal(("menu", true, true), (audio.clip.name, audio.loop, audio.isPlaying));

        // Setting prefs and then reloading shows that startup reads the saved coins and the mute
        // flag.
        PlayerPrefs.SetInt("Coins", 12);
        PlayerPrefs.SetInt("Mute", 1);
        Engine.Load(0);
        Assert.Equal(("12", true, ui.soundOffSprite), (ui.coinsText.text, audio.mute, ui.soundImage.sprite));
    }

    [Fact]
    public void StartButtonStartsTheGameAfterItsAnimation()
    {
        ui.StartButtonDidTap();
        // Fourteen frames reach 1.4 seconds with no change and the fifteenth reaches 1.5, so the
        // switch to gameplay is expected in between.
        Engine.Run(1.4f);
        Assert.Equal("Start", Panels);
        Engine.Run(0.1f);
        Assert.Equal("Gameplay", Panels);
        Assert.Equal("等级 1", ui.levelText.text);
        Assert.Equal(("gameplay", true), (audio.clip.name, audio.isPlaying));
    }

    [Fact]
    public void OffsetCoinsEarnsAndSpends()
    {
        ui.OffsetCoins(5);
        ui.OffsetCoins(-7);
        // Adding 5 and then -7 leaves -2: coins may go negative, and the value is both shown and
        // saved.
        Assert.Equal(("-2", -2), (ui.coinsText.text, Saved("Coins")));
        Assert.True(ui.coinPanelAnimator.GetBool("enlarge"));
    }

    [Fact]
    public void ArrowFiresAndAnIncomingArrowSticksOnlyAfterTheBox()
    {
        var arrow = Find("Arrow").GetComponent<ArrowManager>();
        var incoming = Find("Incoming").GetComponent<Collider2D>();
        var body = incoming.GetComponent<Rigidbody2D>();
        arrow.Fire();
        Assert.Equal(new Vector2(0, 4), arrow.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal("fire", audio.played.Last().name);
        var sprite = new Sprite();
        arrow.SetArrowSprite(sprite);
        Assert.Same(sprite, arrow.GetComponent<SpriteRenderer>().sprite);

        // Every touch is expected to play the hit sound, four in all. A circle touch before the
        // box changes nothing, and the box makes the incoming arrow kinematic and stops it. The
        // next two circle touches leave it parented to the arrow, with the circle disabled and one
        // coin earned.
        Engine.Touch(incoming, arrow.circleCollider2D);
        Assert.Null(incoming.transform.parent);
        body.velocity = new Vector2(0, -3);
        Engine.Touch(incoming, arrow.boxCollider2D);
        Assert.Equal((RigidbodyType2D.Kinematic, Vector2.zero), (body.bodyType, body.velocity));
        Engine.Touch(incoming, arrow.circleCollider2D);
        Engine.Touch(incoming, arrow.circleCollider2D);
        Assert.Same(arrow.transform, incoming.transform.parent);
        Assert.False(arrow.circleCollider2D.enabled);
        Assert.Equal("1", ui.coinsText.text);
        Assert.Equal(4, audio.played.Count(c => c.name == "hit"));

        // With the circle enabled again but Star Particle inactive, another touch earns no further
        // coin.
        arrow.circleCollider2D.enabled = true;
        Find("Star Particle").SetActive(false);
        Engine.Touch(incoming, arrow.circleCollider2D);
        Assert.Equal("1", ui.coinsText.text);
    }

    [Fact]
    public void SoundButtonTogglesMuteIconAndSavedFlag()
    {
        ui.SoundButtonDidTap();
        Assert.Equal((true, ui.soundOffSprite, 1), (audio.mute, ui.soundImage.sprite, Saved("Mute")));
        ui.SoundButtonDidTap();
        Assert.Equal((false, ui.soundOnSprite, 0), (audio.mute, ui.soundImage.sprite, Saved("Mute")));
    }

    [Fact]
    public void ShopOpensReturnsAndShakes()
    {
        ui.ShopButtonDidTap();
        Assert.Equal("Shop", Panels);
        ui.BackButtonDidTap();
        Assert.Equal("Start", Panels);
        ui.ShopButtonDidTap();
        ui.CloseShopPanelButtonDidTap();
        // Closing the shop is delayed: the shop is still open after 0.9 seconds and back at the
        // start panel by 1.0.
        Engine.Run(0.9f);
        Assert.Equal("Shop", Panels);
        Engine.Run(0.1f);
        Assert.Equal("Start", Panels);

        var shopAnimator = ui.shopPanel.GetComponent<Animator>();
        ui.WarmNotEnoughCoins();
        Assert.True(ui.coinPanelAnimator.GetBool("shake"));
        Assert.False(shopAnimator.GetBool("shakeRewardVideoToCoinsPanel"));
        // The coin panel shakes at once, but the shop's reward panel shakes only once 0.8 seconds
        // have passed.
        Engine.Run(0.8f);
        Assert.True(shopAnimator.GetBool("shakeRewardVideoToCoinsPanel"));
    }

    [Fact]
    public void SupportPanelOpensAndClosesAndLeaderboardShows()
    {
        ui.SupportButtonDidTap();
        Assert.Equal("Support", Panels);
        ui.CloseSupportPanelButtonDidTap();
        Engine.Run(1);
        Assert.Equal("Start", Panels);
        Leaderboard.instance.ReportScore(9);
        // ReportScore fills Social's board for the levels id, and the leaderboard button prints
        // it.
        Assert.Equal("Leaderboard YOUR_LEADERBOARD_ID: 9\n", Output(ui.LeaderboardButtonDidTap));
    }

    [Theory]
    [InlineData(RuntimePlatform.Android, "Open https://play.example.com/arrow\nShare https://play.example.com/arrow\n")]
    [InlineData(RuntimePlatform.IPhonePlayer, "Open https://apps.example.com/arrow\nShare https://apps.example.com/arrow\n")]
    [InlineData(RuntimePlatform.LinuxPlayer, "Rating worked!\nSharing worked!\n")]
    public void RatingAndShareFollowThePlatformAndLikeOpensFacebook(RuntimePlatform platform, string expected)
    {
        Application.platform = platform;
        // Phones open and share their own store link, other platforms print a message instead, and
        // Like opens the same page on every platform.
        Assert.Equal(expected + "Open https://facebook.example.com/arrow\n", Output(() => { ui.RatingButtonDidTap(); ui.ShareButtonDidTap(); ui.LikeButtonDidTap(); }));
    }

    [Fact]
    public void GameOverStopsTheLoopAndShowsAndReportsTheBestScore()
    {
        // Score is the saved value that the game-over screen shows as best and reports to the
        // levels board.
        PlayerPrefs.SetInt("Score", 7);
        ui.ShowGameOverScreen();
        Assert.Equal((false, "gameover"), (audio.isPlaying, audio.played.Last().name));
        Assert.True(ui.gameOverPanel.activeSelf);
        Assert.Equal("最高得分 7", ui.bestText.text);
        Assert.Equal(7, Social.boards[GPGSIds.leaderboard_levels]);
    }

    [Theory]
    [InlineData(null, false, true)]
    [InlineData(0, false, false)]
    [InlineData(-1, false, true)]
    [InlineData(0, true, true)]
    public void GiftBoxShowsOnADaysFirstGameOverOrAlways(int? savedDaysAgo, bool always, bool shown)
    {
        // A saved date of yesterday, or no saved date, shows the gift box, while today's date
        // hides it unless AlwaysShowGiftBox is set. When the box is shown, it appears between 1.4
        // and 1.5 seconds.
        if (savedDaysAgo != null)
        {
            PlayerPrefs.SetString("RewardedDate", DateTime.Now.AddDays(savedDaysAgo.Value).ToShortDateString());
        }
        cf.AlwaysShowGiftBox = always;
        ui.ShowGameOverScreen();
        Engine.Run(1.4f);
        Assert.False(ui.giftBoxPanel.activeSelf);
        Engine.Run(0.1f);
        Assert.Equal(shown, ui.giftBoxPanel.activeSelf);
    }

    [Fact]
    public void EveryThirdGameOverOnPhonesShowsAnInterstitial()
    {
        // On a desktop platform nothing is counted, so PlayedGames stays unsaved.
        Assert.DoesNotContain("interstitial", Output(ui.ShowGameOverScreen));
        Assert.Equal(-1, Saved("PlayedGames"));
        Application.platform = RuntimePlatform.Android;
        // Two Android game overs save a count of 2, and the third shows the ad and resets the
        // count to 0.
        Assert.DoesNotContain("interstitial", Output(() => { ui.ShowGameOverScreen(); ui.ShowGameOverScreen(); }));
        Assert.Equal(2, Saved("PlayedGames"));
        Assert.Contains("Ad shown: interstitial", Output(ui.ShowGameOverScreen));
        Assert.Equal(0, Saved("PlayedGames"));
    }

    static void TurnsAdsOffOnlyOnceBought(Action tap)
    {
        tap();
        Assert.Equal((true, -1), NoAdsButtonAndShowAds);
        // Marks the product bought so the store reports success for it.
        AppStore.bought.Add(Purchaser.instance.noAdsProductId);
        tap();
        Assert.Equal((false, 0), NoAdsButtonAndShowAds);
    }

    [Fact]
    public void RemoveAdsDoesNothingUnpaidAndTurnsAdsOffOnceBought()
    {
        TurnsAdsOffOnlyOnceBought(ui.RemoveNoAdsButtonDidTap);
        Application.platform = RuntimePlatform.Android;
        // With ads off, even three Android game overs neither show an ad nor count.
        Assert.DoesNotContain("interstitial", Output(() => { for (int i = 0; i < 3; i++) ui.ShowGameOverScreen(); }));
        Assert.Equal(-1, Saved("PlayedGames"));
    }

    [Fact]
    public void RestoreTurnsAdsOffOnlyForABoughtProduct()
    {
        TurnsAdsOffOnlyOnceBought(ui.RestoreIAP);
    }

    [Fact]
    public void RewardVideoEarnsItsCoins()
    {
        // AdNetwork finishes every ad at once, so the reward lands without waiting.
        ui.RewardVideoIntoCoinsButtonDidTap();
        Assert.Equal(("25", 25), (ui.coinsText.text, Saved("Coins")));
    }

    [Fact]
    public void SmallButtonsDoWhatTheySay()
    {
        ui.GiftBoxButtonDidTap();
        Assert.True(ui.giftBoxPanel.GetComponent<Animator>().GetBool("showHolaPanel"));
        ui.UpdateLevelText(4);
        Assert.Equal("等级 4", ui.levelText.text);
        ui.HideIAPRestorationButton();
        ui.HideNoAdsButton();
        Assert.False(ui.iapRestorationButton.activeSelf || ui.noAdsBtn.activeSelf);
    }

    [Fact]
    public void RestartTintsTheSkyAndRebuildsTheScene()
    {
        var before = ui;
        // A fresh material is used so that a tint left by an earlier test cannot pass the check
        // below.
        RenderSettings.skybox = new Material();
        ui.OffsetCoins(3);
        ui.RestartButtonDidTap();
        // The scene is still the old one at 0.9 seconds and rebuilt by 1.0; coins survive through
        // the saved prefs.
        Engine.Run(0.9f);
        Assert.Same(before, ui);
        Engine.Run(0.1f);
        Assert.NotSame(before, ui);
        Assert.Contains(RenderSettings.skybox.GetColor("_Tint"), GameManager.instance.skyboxColors);
        Assert.Equal(("Start", "3"), (Panels, ui.coinsText.text));
    }

    [Fact]
    public void FifthTapOfOneFingerTogglesTheCheatPanelAndClearPersistenceEmptiesSavedData()
    {
        void Tap(params Touch[] touches)
        {
            // The touch exists for one zero-length frame only, so no later frame sees it.
            Input.touches = touches;
            Engine.Frame(0);
            Input.touches = new Touch[0];
        }
        var fifth = new Touch { tapCount = 5, phase = TouchPhase.Ended };
        Tap(fifth);
        Assert.True(ui.cheatPanel.activeSelf);
        Tap(new Touch { tapCount = 4, phase = TouchPhase.Ended });
        // Four taps, or two fingers at once, both leave the panel as it was; another fifth tap
        // hides it.
        Tap(fifth, fifth);
        Assert.True(ui.cheatPanel.activeSelf);
        Tap(fifth);
        Assert.False(ui.cheatPanel.activeSelf);
        cf.EnableCheatPanel = false;
        Tap(fifth);
        Assert.False(ui.cheatPanel.activeSelf);

        ui.OffsetCoins(4);
        ui.ClearPersistence();
        Assert.Equal(-1, Saved("Coins"));
    }

    [Serializable]
    public class Item { public string name; }

    [Fact]
    public void JsonHelperRoundTripsAnArray()
    {
        Assert.Equal("bow", JsonHelper.FromJson<Item>(JsonHelper.ToJson(new[] { new Item { name = "bow" } })).Single().name);
    }

    [Fact]
    public void TypeButtonChangeKeepsTheAdType()
    {
        // The constructor does not reset ButtonManager, so the test sets the ad type itself before
        // checking that a button change keeps it.
        ButtonManager.Instance.m_AdsType = AdvertisingType.Vidio;
        ButtonManager.Instance.TypeButtonChange(ButtonType.B3);
        Assert.Equal((ButtonType.B3, AdvertisingType.Vidio), (ButtonManager.Instance.m_BtnType, ButtonManager.Instance.m_AdsType));
    }
}
