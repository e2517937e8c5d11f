/*
 * Internal contract with two settings calls: register a test device ID and set a URL prefix.
 */
namespace AudienceNetwork
{
  internal interface IAdSettingsBridge
  {
    void addTestDevice(string deviceID);

    void setUrlPrefix(string urlPrefix);
  }
}
