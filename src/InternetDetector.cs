/*
 * Polls Application.internetReachability from Update about every three seconds while autoRun is
 * set, and acts only when the value differs from the last one seen. Each change is reduced to
 * connected or not and passed to OnInternetConnected, which stores it in
 * GameManager.InternetConnection and adjusts ads for the current GameManager scene type. When
 * connected, it fetches any missing interstitial or incentivized ad for the "default" tag, and in
 * the end-game scene it also flags the end-game transition and shows the banner. When
 * disconnected, it destroys the banner in the main-game and end-game scenes.
 */
using UnityEngine;

/// <summary>
/// 인터넷 감지
/// </summary>
public class InternetDetector : MonoBehaviour 
{
    /// <summary>
    /// 이전 인터넷 상태
    /// </summary>
    private NetworkReachability _oldInternetConnnection;
    /// <summary>
    /// 현재 인터넷 상태
    /// </summary>
    private NetworkReachability _currentInternetConnection;
    /// <summary>
    /// 타이머 체크
    /// </summary>
    private float _timeCounter;
    /// <summary>
    /// 인터넷 감지 자동
    /// </summary>
    public bool autoRun = true;
    /// <summary>
    /// 타이머 체크 값
    /// </summary>
    private float _timerValue = 3.0f;

    private void Update()
    {
        // 인터넷 감지
        if(autoRun)
        {
            // The counter must rise above _timerValue before a check runs, so at 3 seconds and 60
            // fps about 181 frames pass between checks; the counter returns to 0 only after a
            // check.
            if(_timeCounter <= _timerValue)
            {
                _timeCounter += Time.deltaTime;
                return;
            }

            _currentInternetConnection = Application.internetReachability;

            // _oldInternetConnnection starts at NotReachable, the enum default, so a device that
            // starts offline raises nothing on the first check, while one that starts online
            // reports connected.
            if(_currentInternetConnection != _oldInternetConnnection)
            {
                _oldInternetConnnection = _currentInternetConnection;

                if(_currentInternetConnection == NetworkReachability.NotReachable)
                {
                    OnInternetConnected(false);
                    
                }
                else
                {
                    OnInternetConnected(true);
                }

            }

            _timeCounter = 0;
        }
    }

    /// <summary>
    /// 인터넷 연결됨/안됨에 따른 체크
    /// </summary>
    /// <param name="connected"></param>
    private void OnInternetConnected(bool connected)
    {
        GameManager.InternetConnection = connected;

        if (connected)
        {
            if (!HZManager.IsInterstitialAdAvailable("default"))
            {
                HZManager.Instance.FetchAd(HZManager.AdType.Interstitial, "default");
            }
            if(!HZManager.IsIncentivizedAdAvailable("default"))
            {
                HZManager.Instance.FetchAd(HZManager.AdType.Incentivized, "default");
            }

            switch(GameManager.Instance.sceneType)
            {
                case GameManager.SceneType.MainMenu:
                    {
                    }
                    break;
                case GameManager.SceneType.MainGame:
                    {
                    }
                    break;
                case GameManager.SceneType.EndGame:
                    {
                        EndGamePopup.Instance.endgameTrasition.IsInternetConnected = true;
                        HZManager.Instance.ShowBanner(MainGameManager.EndGameBannerTag);
                    }
                    break;
            }
        }
        else
        {
            switch(GameManager.Instance.sceneType)
            {
                case GameManager.SceneType.MainMenu:
                    {
                        
                    }
                    break;
                case GameManager.SceneType.MainGame:
                    {
                        HZManager.Instance.DestroyBanner();
                    }
                    break;
                case GameManager.SceneType.EndGame:
                    {
                        EndGamePopup.Instance.endgameTrasition.IsInternetConnected = false;
                        HZManager.Instance.DestroyBanner();
                    }
                    break;
            }
        }
    }
}
