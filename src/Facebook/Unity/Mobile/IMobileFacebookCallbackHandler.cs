/*
 * Extends IFacebookCallbackHandler with three mobile completion handlers. Each handler receives
 * one string message.
 */
namespace Facebook.Unity.Mobile
{
  internal interface IMobileFacebookCallbackHandler : IFacebookCallbackHandler
  {
    void OnAppInviteComplete(string message);

    void OnFetchDeferredAppLinkComplete(string message);

    void OnRefreshCurrentAccessTokenComplete(string message);
  }
}
