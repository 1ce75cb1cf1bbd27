using System;
using UnityEngine;

public class Purchaser : MonoBehaviour
{
    public static Purchaser instance;

    private System.Action<bool, string> _boughtCallback;

    /// <summary>
    /// Only the first instance is kept and survives scene loads; later copies stay but are not
    /// registered.
    /// </summary>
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

    }

    public void RestorePurchases()
    {
        
    }
}
