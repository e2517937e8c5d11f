/*
 * Delegate types for ad view, interstitial and native ad events. The public ones take nothing or
 * an error string. The internal External variants add an int uniqueId as their first parameter.
 * The handler validation callback reports a single success flag.
 */
namespace AudienceNetwork
{
  public delegate void FBAdViewBridgeCallback();

  public delegate void FBAdViewBridgeErrorCallback(string error);

  /// <summary>
  /// The uniqueId parameter is the only difference from the matching public signature, so it must
  /// be passed first.
  /// </summary>
  internal delegate void FBAdViewBridgeErrorExternalCallback(int uniqueId, string error);

  internal delegate void FBAdViewBridgeExternalCallback(int uniqueId);

  public delegate void FBInterstitialAdBridgeCallback();

  public delegate void FBInterstitialAdBridgeErrorCallback(string error);

  internal delegate void FBInterstitialAdBridgeErrorExternalCallback(int uniqueId, string error);

  internal delegate void FBInterstitialAdBridgeExternalCallback(int uniqueId);

  public delegate void FBNativeAdBridgeCallback();

  public delegate void FBNativeAdBridgeErrorCallback(string error);

  internal delegate void FBNativeAdBridgeErrorExternalCallback(int uniqueId, string error);

  internal delegate void FBNativeAdBridgeExternalCallback(int uniqueId);

  public delegate void FBNativeAdHandlerValidationCallback(bool success);
}
