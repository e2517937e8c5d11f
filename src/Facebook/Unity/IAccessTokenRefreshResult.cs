/*
 * Result of an access token refresh, carrying the resulting AccessToken.
 */
namespace Facebook.Unity
{
  public interface IAccessTokenRefreshResult : IResult
  {
    AccessToken AccessToken { get; }
  }
}
