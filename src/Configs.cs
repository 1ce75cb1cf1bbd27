/*
 * Holds settings only, as public fields filled by a loader; the tests flip its flags in place on
 * UIManager's loaded copy to change behaviour.
 */
using UnityEngine;

/// <summary>
/// Game settings, loaded by UIManager from Resources/Configs.
/// </summary>
public class Configs : ScriptableObject
{
    public string GameTitleFirstWord;
    public string GameTitleSecondWord;
    public bool EnableCheatPanel;
    public string GooglePlayLink;
    public string AppStoreLink;
    public string FacebookPageLink;
    public bool AlwaysShowGiftBox;
    public int ShowInterstitialAdsBasedOnPlayedGames;
    public bool UseSkyboxColorChanger;
    public int RewardVideoCoins;
}
