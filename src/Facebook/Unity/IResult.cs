/*
 * Base result contract: an error string, the parsed dictionary, the raw text and a cancelled flag.
 * Every result interface in this namespace extends it.
 */
namespace Facebook.Unity
{
  using System.Collections;
  using System.Collections.Generic;
  using UnityEngine;

  public interface IResult
  {
    string Error { get; }

    IDictionary<string, object> ResultDictionary { get; }

    string RawResult { get; }

    bool Cancelled { get; }
  }
}
