/*
 * Generic callback whose onResult receives a result type constrained to implement Result.
 */
namespace Com.Google.Android.Gms.Common.Api
{
  public interface ResultCallback<R> where R : Result
  {
    void onResult(R result);
  }
}
