// Stand-in for the Tapdaq ads SDK (global class Tapdaq): as the SDK does, it loads an interstitial on
// its own a moment after launch, once the device is online, which raises
// hasInterstitialsAvailableForOrientation; showing one prints that it was shown. No ad appears. Not the
// real SDK.
using System;
using UnityEngine;

public class Tapdaq
{
    private static Action<string> _interstitialsAvailable;

    private static bool _interstitialAvailable;

    private static TapdaqLoader _loader;

    /// <summary>The first listener of a launch starts the SDK's loading.</summary>
    public static event Action<string> hasInterstitialsAvailableForOrientation
    {
        add
        {
            _interstitialsAvailable += value;
            if (_loader == null)
            {
                _interstitialAvailable = false;
                GameObject sdk = new GameObject("TapdaqSDK");
                UnityEngine.Object.DontDestroyOnLoad(sdk);
                _loader = sdk.AddComponent<TapdaqLoader>();
            }
        }
        remove
        {
            _interstitialsAvailable -= value;
        }
    }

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
    /// The native side: interstitials loaded for the orientation ("1" is landscape), which raises
    /// hasInterstitialsAvailableForOrientation.
    /// </summary>
    public static void InterstitialsLoaded(string orientation)
    {
        _interstitialAvailable = true;
        if (_interstitialsAvailable != null)
        {
            _interstitialsAvailable(orientation);
        }
    }
}

/// <summary>The SDK's loading: one landscape interstitial, a second after launch, once online.</summary>
public class TapdaqLoader : MonoBehaviour
{
    private const float LoadSeconds = 1f;

    private float _elapsed;

    private void Update()
    {
        _elapsed += Time.unscaledDeltaTime;
        if (_elapsed >= LoadSeconds && Application.internetReachability != NetworkReachability.NotReachable)
        {
            enabled = false;
            Tapdaq.InterstitialsLoaded("1");
        }
    }
}
