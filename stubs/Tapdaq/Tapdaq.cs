// Stand-in for the Tapdaq ads SDK (global class Tapdaq): interstitials become available only when a
// test or the host says they loaded (Tapdaq.InterstitialsLoaded), and showing one prints that it was
// asked; no ad is shown. Not the real SDK.
using System;
using UnityEngine;

public class Tapdaq
{
    public static event Action<string> hasInterstitialsAvailableForOrientation;

    private static bool _interstitialAvailable;

    public static void ShowInterstitial()
    {
        if (!_interstitialAvailable)
        {
            Debug.Log("Tapdaq: no interstitial is loaded.");
            return;
        }
        _interstitialAvailable = false;
        Debug.Log("Tapdaq: an interstitial was shown.");
    }

    /// <summary>
    /// Test hook standing for the native side: interstitials loaded for the orientation ("1" is
    /// landscape), which raises hasInterstitialsAvailableForOrientation.
    /// </summary>
    public static void InterstitialsLoaded(string orientation)
    {
        _interstitialAvailable = true;
        if (hasInterstitialsAvailableForOrientation != null)
        {
            hasInterstitialsAvailableForOrientation(orientation);
        }
    }
}
