/*
 * Result of an app request, holding the request ID and the recipient IDs.
 */
namespace Facebook.Unity
{
  using System.Collections.Generic;

  public interface IAppRequestResult : IResult
  {
    string RequestID { get; }

    IEnumerable<string> To { get; }
  }
}
