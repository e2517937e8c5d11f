/*
 * Reports gameplay, shop, tutorial, social and promotion events through Unity Analytics. Only one
 * instance is kept: the first to run Awake becomes Instance and survives scene loads, and later
 * copies destroy their own GameObject. Each public method sends one Analytics.CustomEvent, named
 * from AnalyticsParameters.AnalyticsEventType, with a dictionary keyed by other
 * AnalyticsParameters strings, sometimes left empty. Several methods share one event name and
 * differ only in the parameter key or value they send.
 */
namespace UnityEngine.Analytics
{
    using System.Collections.Generic;

    public class AnalyticsManager : MonoBehaviour
    {
        private static AnalyticsManager _instance = null;

        /// <summary>
        /// 아날로그 매니저 instance
        /// </summary>
        public static AnalyticsManager Instance
        {
            // Returns null until some AnalyticsManager has run Awake, so callers running in other
            // Awake methods may see null.
            get
            {
                return _instance;
            }
        }

        private void Awake()
        {
            // A duplicate destroys its whole GameObject, which also removes any other components
            // on it. The check works across scenes because the static field outlives the scene
            // that set it.
            if (_instance == null)
            {
                _instance = this;
                DontDestroyOnLoad(this.gameObject);
            }
            else
            {
                Destroy(this.gameObject);
            }
        }

        //랜덤 상자 관련
        public void OnLuckyWheelVideoAdsClicked()
        {
            // An empty dictionary sends the event name with no parameters.
            Analytics.CustomEvent(AnalyticsParameters.AnalyticsEventType.LuckyWheelVideoAdsClicked,
                new Dictionary<string, object>
            {
                
            });
        }

        //돌리기 클릭
        public void OnLuckyWheelRotated()
        {
            Analytics.CustomEvent(AnalyticsParameters.AnalyticsEventType.LuckyWheelRotated,
                new Dictionary<string, object>
            {
                
            });
        }

        // 획득한 아이템 종류
        public void OnLuckyWheelItemPicked(string itemType, int amount)
        {
            // The item type itself becomes the parameter name, so OnLuckyWheelItemPicked("Coin",
            // 50) sends a parameter named Coin with value 50, and each item type appears under its
            // own key.
            Analytics.CustomEvent(AnalyticsParameters.AnalyticsEventType.LuckyWheelItemsPicked,
                new Dictionary<string, object>
                {
                    {itemType, amount }
                });
        }

        // 크로스 프로모션(Toon TacTics)
        public void OnToonTacTicsClicked()
        {
            // The three cross-promotion click methods send the same event and key, and tell the
            // targets apart only by the value.
            Analytics.CustomEvent(AnalyticsParameters.AnalyticsEventType.CrossPromotionCliked,
                new Dictionary<string, object>
                {
                    { AnalyticsParameters.CrossPromotion.CrossPromotionType, AnalyticsParameters.CrossPromotion.ToonTacTics }
                });
        }
        // 크로스 프로모션(Loki Poki)
        public void OnLokyPokyClicked()
        {
            Analytics.CustomEvent(AnalyticsParameters.AnalyticsEventType.CrossPromotionCliked,
                new Dictionary<string, object>
                {
                    { AnalyticsParameters.CrossPromotion.CrossPromotionType, AnalyticsParameters.CrossPromotion.LokiPoki }
                });
        }
        // 크로스 프로모션(Little Three Kingdom
        public void OnLittleThreeKingdomCliked()
        {
            Analytics.CustomEvent(AnalyticsParameters.AnalyticsEventType.CrossPromotionCliked,
                new Dictionary<string, object>
                {
                    { AnalyticsParameters.CrossPromotion.CrossPromotionType, AnalyticsParameters.CrossPromotion.L3K }
                });
        }

        // CrossPromotionAppeared
        public void OnCrossPromotionAppeared()
        {
            Analytics.CustomEvent(AnalyticsParameters.AnalyticsEventType.CrossPromotionAppeared,
                new Dictionary<string, object>
                {

                });
        }

        // UserBestScore
        public void SendUserBestScore(int userBestScore = 0)
        {
            // With no argument, the best score is sent as 0.
            Analytics.CustomEvent(AnalyticsParameters.AnalyticsEventType.GamePlay,
                new Dictionary<string, object>
                {
                    { AnalyticsParameters.GamePlay.UserBestScore,  userBestScore}
                });
        }

        // EmptyNumberOfSpin
        public void OnEmptyNumberOfSpin()
        {
            // The value sent is always the literal 0; the event name carries the meaning.
            Analytics.CustomEvent(AnalyticsParameters.AnalyticsEventType.NumberOfSpinEmpty,
                new Dictionary<string, object>
                {
                    {AnalyticsParameters.GamePlay.NumberOfSpinEmpty, 0 }
                });
        }

        // FacebookConnected
        public void OnFacebookConnected()
        {
            Analytics.CustomEvent(AnalyticsParameters.AnalyticsEventType.FacebookConnected,
                new Dictionary<string, object>
                {
                    
                });
        }

        //NumberOfFacebookFriend
        public void SendNumberOfFacebookFriend(int friendCount)
        {
            // Sends the count exactly as given; no earlier count is kept here to compare against.
            Analytics.CustomEvent(AnalyticsParameters.AnalyticsEventType.NumberOfFacebookFriendChanged,
                new Dictionary<string, object>
                {
                    { AnalyticsParameters.FacebookParameters.NumberOfFacebookFriend, friendCount}
                });
        }

        // TutorialLuckyWheelPassed
        public void OnTutorialLuckyWheelPassed()
        {
            // Both tutorial methods share the Tutorial event and differ only in the TutorialType
            // value.
            Analytics.CustomEvent(AnalyticsParameters.AnalyticsEventType.Tutorial,
            new Dictionary<string, object>
            {
                { AnalyticsParameters.Tutorial.TutorialType, AnalyticsParameters.Tutorial.TutorialLuckyWheel}
            });
        }

        // TutorialFacebookPassed
        public void OnTutorialFacebookPassed()
        {
            Analytics.CustomEvent(AnalyticsParameters.AnalyticsEventType.Tutorial,
            new Dictionary<string, object>
            {
                { AnalyticsParameters.Tutorial.TutorialType, AnalyticsParameters.Tutorial.TutorialFacebook}
            });
        }

        //Player Died On Obstacle
        public void OnPlayerDiedOnObstacle()
        {
            // Reads MainGameManager.Instance at call time, so it must run while that instance
            // exists or the member access throws.
            Analytics.CustomEvent(AnalyticsParameters.AnalyticsEventType.PlayerDiedOnObstacle,
            new Dictionary<string, object>
            {
                { AnalyticsParameters.PlayerParameters.PlayerDiedOnObstacle, MainGameManager.Instance.GetPlayerDiedOnObstacle()}
            });
        }

        // Unlock PlayerType
        public void OnUnlockPlayerType(PlayerType type)
        {
            // Player and pet unlocks share one event but use separate keys; the enum value is
            // boxed into the dictionary as an object.
            Analytics.CustomEvent(AnalyticsParameters.AnalyticsEventType.ShopUnlockCharacter,
            new Dictionary<string, object>
            {
                { AnalyticsParameters.ShopParameters.ShopUnlockPlayer, type}
            });
        }

        // Unlock PetType
        public void OnUnlockPetType(PetType type)
        {
            Analytics.CustomEvent(AnalyticsParameters.AnalyticsEventType.ShopUnlockCharacter,
            new Dictionary<string, object>
            {
                { AnalyticsParameters.ShopParameters.ShopUnlockPet, type}
            });
        }

        // pgmPopUp(추가코인 받기)
        public void OnDoubleCoinsClicked()
        {
            Analytics.CustomEvent(AnalyticsParameters.AnalyticsEventType.DoubleCoinsClicked,
            new Dictionary<string, object>
            {

            });
        }

        // State_Menu(광고 제거)
        public void OnRemoveAds()
        {
            Analytics.CustomEvent(AnalyticsParameters.AnalyticsEventType.RemoveAds,
            new Dictionary<string, object>
            {

            });
        }
    }
}
