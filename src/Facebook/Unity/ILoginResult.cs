/*
 * Result of a login attempt, exposing the AccessToken it produced.
 */
namespace Facebook.Unity
{
  public interface ILoginResult : IResult
  {
    AccessToken AccessToken { get; }
  }
}
