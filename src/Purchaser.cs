/*
 * Keeps the first instance as a static reference that survives scene loads, and sends buy and
 * restore requests for the no-ads product to AppStore with one shared callback created in Start. A
 * successful result for that product stores 0 under the ShowAds preference and hides the no-ads
 * button.
 */
using System;
using UnityEngine;

public class Purchaser : MonoBehaviour
{
    public static Purchaser instance;

    public string noAdsProductId = "no_ads";

    private System.Action<bool, string> _boughtCallback;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    void Start()
    {
        _boughtCallback = (bool success, string productId) =>
        {
            if (success && productId == noAdsProductId)
            {
                PlayerPrefs.SetInt(PrefConst.ShowAds.ToString(), 0);
                UIManager.instance.HideNoAdsButton();
            }
        };
    }

    public void BuyNoAds()
    {
        AppStore.Buy(noAdsProductId, _boughtCallback);
    }

    public void RestorePurchases()
    {
        AppStore.Restore(_boughtCallback);
    }
}
