/*
 * Builds scene 0's objects in code, one GameObject per manager script, with its fields set as the
 * Inspector would set them. Engine.Load(0) then sends Awake to every new script in the order
 * created here, and Start to them afterwards. Each referenced text, image, panel and animator
 * lives on its own named object, which lets Program and the tests find them by name.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>Builds scene 0 as the scene file would, with the Inspector's wiring.</summary>
public static class Scene
{
    static T Make<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    /// <summary>
    /// Each panel carries an Animator because the tests read animation flags from the shop and gift
    /// box panels; only the cheat panel starts hidden.
    /// </summary>
    static GameObject Panel(string name, bool active = true)
    {
        var panel = new GameObject(name);
        panel.AddComponent<Animator>();
        panel.SetActive(active);
        return panel;
    }

    public static void Build()
    {
        var sound = Make<SoundManager>("SoundManager");
        sound.audioSource = sound.gameObject.AddComponent<AudioSource>();
        sound.gameMenuClip = new AudioClip { name = "menu" };
        sound.gamePlayClip = new AudioClip { name = "gameplay" };
        sound.fireClip = new AudioClip { name = "fire" };
        sound.hitClip = new AudioClip { name = "hit" };
        sound.gameOverClip = new AudioClip { name = "gameover" };

        Make<GameManager>("GameManager").skyboxColors = new[] { new Color(0.2f, 0.4f, 0.8f), new Color(0.9f, 0.5f, 0.2f), new Color(0.3f, 0.7f, 0.4f) };
        Make<Leaderboard>("Leaderboard");
        Make<Purchaser>("Purchaser");

        var ui = Make<UIManager>("UI");
        ui.gameTitleFirstWordText = Make<Text>("TitleFirstWord");
        ui.gameTitleSecondWordText = Make<Text>("TitleSecondWord");
        ui.coinsText = Make<Text>("Coins");
        ui.levelText = Make<Text>("Level");
        ui.bestText = Make<Text>("Best");
        ui.soundImage = Make<Image>("SoundButton");
        ui.soundOnSprite = new Sprite { name = "sound on" };
        ui.soundOffSprite = new Sprite { name = "sound off" };
        ui.gameStartPanel = Panel("Start");
        ui.gamePlayPanel = Panel("Gameplay");
        ui.gameOverPanel = Panel("GameOver");
        ui.shopPanel = Panel("Shop");
        ui.supportPanel = Panel("Support");
        ui.giftBoxPanel = Panel("GiftBox");
        ui.cheatPanel = Panel("Cheat", false);
        // The restore and no-ads buttons are bare objects with no components, since only their
        // active flag is ever read.
        ui.iapRestorationButton = new GameObject("RestoreButton");
        ui.noAdsBtn = new GameObject("NoAdsButton");
        ui.coinPanelAnimator = Make<Animator>("CoinPanel");

        var arrow = Make<ArrowManager>("Arrow");
        arrow.boxCollider2D = arrow.gameObject.AddComponent<BoxCollider2D>();
        arrow.circleCollider2D = arrow.gameObject.AddComponent<CircleCollider2D>();
        arrow.gameObject.AddComponent<Rigidbody2D>();
        arrow.gameObject.AddComponent<SpriteRenderer>();
        arrow.shopManager = Make<ShopManager>("Shop Manager");

        // The incoming arrow is only a box collider with a body, which is Dynamic and at rest by
        // default; its child Star Particle is the object the arrow test switches off.
        var incoming = Make<BoxCollider2D>("Incoming");
        incoming.gameObject.AddComponent<Rigidbody2D>();
        new GameObject("Star Particle").transform.SetParent(incoming.transform);
    }
}
