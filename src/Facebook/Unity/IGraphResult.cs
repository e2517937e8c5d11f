/*
 * Graph call result that adds a list form of the result and a Texture2D.
 */
namespace Facebook.Unity
{
  using System.Collections.Generic;
  using UnityEngine;

  public interface IGraphResult : IResult
  {
    IList<object> ResultList { get; }

    Texture2D Texture { get; }
  }
}
