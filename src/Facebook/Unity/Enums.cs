/*
 * Enums for the platform, the HTTP verb, the OG action type and the share dialog mode.
 */
namespace Facebook.Unity
{
  public enum FacebookUnityPlatform
  {
    Unknown,
    Android,
    IOS,
    WebGL,
    WebPlayer
  }

  public enum HttpMethod
  {
    GET,
    POST,
    DELETE,
  }

  public enum OGActionType
  {
    SEND,
    ASKFOR,
    TURN,
  }

  /// <summary>
  /// The numbers 0 to 3 are fixed explicitly, so the members can be reordered without changing
  /// their values.
  /// </summary>
  public enum ShareDialogMode
  {
    AUTOMATIC = 0,
    NATIVE = 1,
    WEB = 2,
    FEED = 3,
  }
}
