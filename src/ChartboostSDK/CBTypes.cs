/*
 * Enums for click errors, level types and status bar behavior.
 */
namespace ChartboostSDK
{
  public enum CBClickError
  {
    UriInvalid,
    UriUnrecognized,
    AgeGateFailure,
    Internal,
  }

  /// <summary>
  /// The values are set explicitly starting at 1, so reordering the members keeps their numbers.
  /// </summary>
  public enum CBLevelType
  {
    HIGHEST_LEVEL_REACHED = 1,
    CURRENT_AREA = 2,
    CHARACTER_LEVEL = 3,
    OTHER_SEQUENTIAL = 4,
    OTHER_NONSEQUENTIAL = 5,
  }

  public enum CBStatusBarBehavior
  {
    Ignore,
    RespectButtons,
    Respect,
  }
}
