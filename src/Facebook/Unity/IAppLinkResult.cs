/*
 * Result of an app link fetch: the URL, the target URL, the ref, and a dictionary of extras.
 */
namespace Facebook.Unity
{
  using System.Collections.Generic;

  public interface IAppLinkResult : IResult
  {
    string Url { get; }

    string TargetUrl { get; }

    string Ref { get; }

    IDictionary<string, object> Extras { get; }
  }
}
