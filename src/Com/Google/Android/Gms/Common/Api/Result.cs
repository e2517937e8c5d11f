/*
 * Interface for any result that exposes a Status through getStatus.
 */
namespace Com.Google.Android.Gms.Common.Api
{
  public interface Result
  {
    Status getStatus();
  }
}
