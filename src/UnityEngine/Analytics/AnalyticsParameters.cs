/*
 * Groups the strings that AnalyticsManager sends: AnalyticsEventType holds event names, and the
 * other nested classes hold parameter keys and values for particular events. Editing a string
 * changes what is reported, so data before and after the edit would sit under different names.
 */
namespace UnityEngine.Analytics
{
    public class AnalyticsParameters
    {
        /// <summary>
        /// Event names. Some are shared by several AnalyticsManager methods, such as
        /// CrossPromotionCliked for all three promotion clicks and Tutorial for both tutorial
        /// steps.
        /// </summary>
        [System.Serializable]
        public class AnalyticsEventType
        {
            //랜덤 상자
            public static readonly string LuckyWheelItemsPicked = "Lucky Wheel Item Picked";
            public static readonly string LuckyWheelVideoAdsClicked = "Lucky Wheel Video Ads Clicked";
            public static readonly string LuckyWheelRotated = "Lucky Wheel Rotated";
            //Remove Ads on Main Menu & Ingame
            public static readonly string RemoveAds = "Remove Ads";
            //cross promotion
            public static readonly string CrossPromotionCliked = "Cross Promotion Clicked";
            public static readonly string CrossPromotionAppeared = "Cross Promotion Appeared";
            // Game Play
            public static readonly string GamePlay = "Game Play";
            // Facebook Connected Success
            public static readonly string FacebookConnected = "Facebook Connected";
            // Tutorial
            public static readonly string Tutorial = "Tutorial";
            // Facebook Friend
            public static readonly string NumberOfFacebookFriendChanged = "Number Of Facebook Friend Changed";
            // Player Died On Obstacle
            public static readonly string PlayerDiedOnObstacle = "Player Died On Obstacle";
            // Spin Empty
            public static readonly string NumberOfSpinEmpty = "Number Of Spin Is Empty";
            // Unlock Character
            public static readonly string ShopUnlockCharacter = "Shop Unlock Character";
            // Double Coins Clicked
            public static readonly string DoubleCoinsClicked = "Double Coins Clicked";
        }

        /// <summary>
        /// Names for lucky wheel reward items; AnalyticsManager takes the item type as a
        /// caller-supplied string rather than reading these.
        /// </summary>
        [System.Serializable]
        public class LuckyWheel
        {
            public static readonly string HeartItem = "Heart";
            public static readonly string SpinItem = "Spin";
            public static readonly string CoinItem = "Coin";
        }

        /// <summary>
        /// CrossPromotionType is the key, and the other three strings are the values
        /// AnalyticsManager pairs with it.
        /// </summary>
        [System.Serializable]
        public class CrossPromotion
        {
            public static readonly string CrossPromotionType = "Cross Promotion Type";
            public static readonly string ToonTacTics = "Toon TacTics";
            public static readonly string LokiPoki = "Loki Poki";
            public static readonly string L3K = "L3K";
        }

        /// <summary>
        /// Parameter keys. NumberOfSpinEmpty here is a key whose text differs from the event name
        /// held in the field of the same name above.
        /// </summary>
        [System.Serializable]
        public class GamePlay
        {
            //User's Best Score
            public static readonly string UserBestScore = "User's Best Score";
            // Number Of Spin Is Zero
            public static readonly string NumberOfSpinEmpty = "Number Of Spin Is Zero";
        }

        [System.Serializable]
        public class Tutorial
        {
            /// <summary>
            /// Type is the key sent with the Tutorial event, and the other two strings are its
            /// values.
            /// </summary>
            public static readonly string TutorialType = "Type";
            public static readonly string TutorialLuckyWheel = "Tutorial Lucky Wheel";
            public static readonly string TutorialFacebook = "Tutorial Facebook";
        }

        /// <summary>
        /// Unlike the readonly constants above, the fields in this class and the next two are plain
        /// static fields, so assigning them at runtime changes the key used by every later event.
        /// </summary>
        [System.Serializable]
        public class FacebookParameters
        {
            // Number Of Facebook Friends
            public static string NumberOfFacebookFriend = "Number Of Facebook Friend";
        }

        [System.Serializable]
        public class PlayerParameters
        {
            // Player Died On Obstacle 
            public static string PlayerDiedOnObstacle = "Obstacle Name";
        }

        [System.Serializable]
        public class ShopParameters
        {
            // Shop User Unlock Player
            public static string ShopUnlockPlayer = "Player Type";
            // Shop User Unlock Pet
            public static string ShopUnlockPet = "Pet Type";
        }
    }
}
