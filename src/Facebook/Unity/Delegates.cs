/*
 * Delegates for typed result callbacks, changes to Unity's visibility, and completion of
 * initialization.
 */
namespace Facebook.Unity
{
  public delegate void FacebookDelegate<T>(T result) where T : IResult;

  public delegate void HideUnityDelegate(bool isUnityShown);

  public delegate void InitDelegate();
}
