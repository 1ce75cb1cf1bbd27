/*
 * UIManager turns these names into PlayerPrefs keys with ToString(), so renaming a member orphans
 * its stored value.
 */
using UnityEngine;

public enum PrefConst
{
    Coins,
    Score,
    ShopItems,
    Mute,
    ShowAds,
    RewardedDate,
    PlayedGames
}
