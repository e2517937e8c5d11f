/*
 * Persists the player progress kept in GameManager to one binary file under GameManager.DataPath.
 * SaveData copies each GameManager value into a UserData object and serializes it with
 * BinaryFormatter; LoadData reads it back and rebuilds the leaderboard entries, taking their
 * avatars from separate PNG files. ResetData writes defaults both into GameManager and to the
 * file, and LoadData calls it when no file exists, so a first launch ends with a default save on
 * disk. The three methods copy the same fields by hand and must be changed together.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System;
using System.Runtime.Serialization.Formatters.Binary;

public class UserDataHelper
{
    /// <summary>
    /// Each public method builds the same path from DataPath, a slash and this name.
    /// </summary>
    const string fileName = "UserData.dat";

    //file config save data

    public static void SaveData()
    {
        StringBuilder sBuilder = new StringBuilder();
        sBuilder.AppendFormat("{0}/{1}", GameManager.DataPath, fileName);
        string filePath = sBuilder.ToString();

        // Fields are copied one by one: a new GameManager value is persisted only if it is also
        // added to LoadData and ResetData.
        UserData myDataHolder = new UserData();

        myDataHolder.highScore = GameManager.HighScore;
        myDataHolder.numberOfSpin = GameManager.NumberOfSpin;
        myDataHolder.numberOfTimesPlay = GameManager.NumberOfTimesPlay;
        myDataHolder.numberOfRevival = GameManager.NumberOfRevival;
        myDataHolder.numberOfDied = GameManager.NumberOfDied;
        myDataHolder.numberOfNewBest = GameManager.NumberOfNewBest;
        myDataHolder.showedRatingPopup = GameManager.RatingPopupShowed;
        myDataHolder.isTutLuckyWheelPlayed = GameManager.TutorialLuckyWheelShowed;
        myDataHolder.isTutFacebookPlayed = GameManager.TutorialFacebookShowed;
        myDataHolder.isIncreaseSpinFBTutorial = GameManager.FacebookTutorialIncreasedNumberOfSpin;
        myDataHolder.numberOfShowFTUE = GameManager.NumberOfFTUEShowTimes;
        myDataHolder.lastDateTime = GameManager.Instance.LastDateTime;
        myDataHolder.lastShowTime = GameManager.Instance.LastShowTime;
        myDataHolder.numberOfCrossPromotionShow = GameManager.Instance.NumberOfCrossPromotionShow;
        myDataHolder.lastRankIndex = GameManager.LastRankIndex;
        myDataHolder.claimTotalSpin = GameManager.ClaimSpinOnLeaderboard;
        myDataHolder.numberOfFacebookFriend = GameManager.NumberOfFacebookFriend;
        myDataHolder.analyticsFacebookConnected = GameManager.AnalyticsFacebookConnected;
        myDataHolder.isLogedInFacebook = GameManager.IsLogedInFacebook;
        // Enums are stored as int, so reordering PlayerType or PetType members changes what older
        // saves load as.
        myDataHolder.playerType = (int)GameManager.CurrentPlayerType;
        myDataHolder.petType = (int)GameManager.CurrentPetType;
        myDataHolder.totalCoin = GameManager.TotalCoin;
        myDataHolder.noAdsActive = GameManager.NoAdsActive;
        //Lucky Wheel and Leader board
        myDataHolder.playerTypeListUnlocks = GameManager.Instance.ListPlayerTypeUnLocks;
        myDataHolder.petTypeListUnlocks = GameManager.Instance.ListPetTypeUnLocks;
        // ToArray takes a snapshot of the live leaderboard list for serialization.
        myDataHolder.recordUserEntries = GameManager.Instance.localUserRecordDatas.ToArray();

        BinaryFormatter bf = new BinaryFormatter();
        // File.Create overwrites any existing save; the using block closes the stream even if
        // Serialize throws.
        using (FileStream file = File.Create(filePath))
        {
            bf.Serialize(file, myDataHolder);
        }
    }

    public static void LoadData()
    {
        StringBuilder sBuilder = new StringBuilder();
        sBuilder.AppendFormat("{0}/{1}", GameManager.DataPath, fileName);
        string filePath = sBuilder.ToString();

        // A missing file leads to ResetData, which sets defaults and writes a new file.
        if (File.Exists(filePath))
        {
            UserData myDataHolder = null;

            BinaryFormatter bf = new BinaryFormatter();
            using (FileStream file = File.Open(filePath, FileMode.Open))
            {
                // A read or cast failure throws here, before anything is assigned, so GameManager
                // keeps its current values.
                myDataHolder = (UserData)bf.Deserialize(file);
            }

            GameManager.HighScore = myDataHolder.highScore;
            GameManager.NumberOfSpin = myDataHolder.numberOfSpin;
            GameManager.NumberOfTimesPlay = myDataHolder.numberOfTimesPlay;
            GameManager.NumberOfRevival = myDataHolder.numberOfRevival;
            GameManager.NumberOfDied = myDataHolder.numberOfDied;
            GameManager.NumberOfNewBest = myDataHolder.numberOfNewBest;
            GameManager.RatingPopupShowed = myDataHolder.showedRatingPopup;
            GameManager.NumberOfFacebookFriend = myDataHolder.numberOfFacebookFriend;
            GameManager.TutorialLuckyWheelShowed = myDataHolder.isTutLuckyWheelPlayed;
            GameManager.TutorialFacebookShowed = myDataHolder.isTutFacebookPlayed;
            GameManager.NumberOfFTUEShowTimes = myDataHolder.numberOfShowFTUE;
            GameManager.AnalyticsFacebookConnected = myDataHolder.analyticsFacebookConnected;
            GameManager.IsLogedInFacebook = myDataHolder.isLogedInFacebook;
            GameManager.FacebookTutorialIncreasedNumberOfSpin = myDataHolder.isIncreaseSpinFBTutorial;
            GameManager.Instance.LastDateTime = myDataHolder.lastDateTime;
            GameManager.Instance.LastShowTime = myDataHolder.lastShowTime;
            GameManager.Instance.NumberOfCrossPromotionShow = myDataHolder.numberOfCrossPromotionShow;
            GameManager.LastRankIndex = myDataHolder.lastRankIndex;
            GameManager.ClaimSpinOnLeaderboard = myDataHolder.claimTotalSpin;
            // The stored ints are cast back to the enums without a range check.
            GameManager.CurrentPlayerType = (PlayerType)myDataHolder.playerType;
            GameManager.CurrentPetType = (PetType)myDataHolder.petType;
            GameManager.TotalCoin = myDataHolder.totalCoin;
            GameManager.NoAdsActive = myDataHolder.noAdsActive;
            //Lucky Wheel and Leader board
            GameManager.Instance.ListPetTypeUnLocks = myDataHolder.petTypeListUnlocks;
            GameManager.Instance.ListPlayerTypeUnLocks = myDataHolder.playerTypeListUnlocks;
            // Entries are restored only when both the saved array and the live list exist;
            // otherwise the live list keeps its current contents.
            if (myDataHolder.recordUserEntries != null && GameManager.Instance.localUserRecordDatas != null)
            {
                GameManager.Instance.localUserRecordDatas.Clear();
                Texture2D texture2D = null;
                LeaderboardRecordData data = null;
                for (int i = 0; i < myDataHolder.recordUserEntries.Length; i++)
                {
                    data = myDataHolder.recordUserEntries[i];
                    //Load User avatar
                    StringBuilder pathAvatarSBuilder = new StringBuilder();
                    // No separator is added here, unlike the save path: rank 3 gives DataPath +
                    // UserAvatarFileName + "3.png".
                    pathAvatarSBuilder.AppendFormat("{0}{1}{2}.png", GameManager.DataPath, GameManager.UserAvatarFileName, data.rank);
                    texture2D = LoadFromFile(pathAvatarSBuilder.ToString());
                    // A missing avatar file leaves data.useravatar as it was deserialized.
                    if (texture2D != null)
                    {
                        data.useravatar = texture2D.ToSprite();
                    }
                    GameManager.Instance.localUserRecordDatas.Add(data);
                }

            }
        }
        else
        {
            ResetData();
        }
    }

    /// <summary>
    /// initReset true, the default and what LoadData uses, starts with 5 spins; false starts with
    /// 0, and every other value is the same.
    /// </summary>
    public static void ResetData(bool initReset = true)
    {
        StringBuilder sBuilder = new StringBuilder();
        sBuilder.AppendFormat("{0}/{1}", GameManager.DataPath, fileName);
        string filePath = sBuilder.ToString();

        int highScore = 0;
        int spin = initReset ? 5 : 0;
        int numberOfTimesPlay = 0;
        int numberOfRevival = 0;
        int numberOfDied = 0;
        bool showedRatingPopup = false;
        bool tutLuckyWheel = false;
        bool tutFacebook = false;
        bool increateSpinFacebookTut = false;
        // Both timestamps start at the current local time.
        DateTime lastDateTime = DateTime.Now;
        DateTime lastShowTime = DateTime.Now;
        int numberOfShowCrossPromotion = 5;
        int lastRankIndex = int.MaxValue;
        int numberOfFacebookFriend = 0;
        bool analyticsFbConnected = false;
        bool isLogedInFacebook = false;
        int totalCoin = 0;
        bool noAdsActive = false;

        // Only the first entry is unlocked. Each list below gets its own Clone, so GameManager's
        // arrays, the saved arrays and this template never alias one another.
        bool[] defaultUnlocks = new bool[]{true, false, false, false, false, false};


        GameManager.HighScore = highScore;
        GameManager.NumberOfSpin = spin;
        GameManager.NumberOfTimesPlay = numberOfTimesPlay;
        GameManager.NumberOfRevival = numberOfRevival;
        GameManager.NumberOfDied = numberOfDied;
        GameManager.NumberOfNewBest = numberOfDied;
        GameManager.RatingPopupShowed = showedRatingPopup;
        GameManager.TutorialLuckyWheelShowed = tutLuckyWheel;
        GameManager.TutorialFacebookShowed = tutFacebook;
        GameManager.FacebookTutorialIncreasedNumberOfSpin = increateSpinFacebookTut;
        GameManager.NumberOfFTUEShowTimes = 0;
        GameManager.Instance.LastDateTime = lastDateTime;
        GameManager.Instance.LastShowTime = lastShowTime;
        GameManager.Instance.NumberOfCrossPromotionShow = numberOfShowCrossPromotion;
        GameManager.LastRankIndex = lastRankIndex;
        GameManager.ClaimSpinOnLeaderboard = 0;
        GameManager.NumberOfFacebookFriend = numberOfFacebookFriend;
        GameManager.AnalyticsFacebookConnected = analyticsFbConnected;
        GameManager.IsLogedInFacebook = isLogedInFacebook;
        GameManager.CurrentPlayerType = PlayerType.Default;
        GameManager.CurrentPetType = PetType.Default;
        GameManager.TotalCoin = totalCoin;
        GameManager.NoAdsActive = noAdsActive;
        //Lucky Wheel and Leader board
        GameManager.Instance.ListPetTypeUnLocks = defaultUnlocks.Clone() as bool[];
        GameManager.Instance.ListPlayerTypeUnLocks = defaultUnlocks.Clone() as bool[];
        // Clearing before the ToArray below makes the saved leaderboard empty as well.
        GameManager.Instance.localUserRecordDatas.Clear();

        // Save 
        UserData myData = new UserData();
        // This block mirrors the GameManager assignments above; keep the two in step when adding
        // fields.
        myData.highScore = highScore;
        myData.numberOfSpin = spin;
        myData.numberOfTimesPlay = numberOfTimesPlay;
        myData.numberOfRevival = numberOfRevival;
        myData.numberOfDied = numberOfDied;
        myData.numberOfNewBest = numberOfDied;
        myData.showedRatingPopup = showedRatingPopup;
        myData.isTutLuckyWheelPlayed = tutLuckyWheel;
        myData.isTutFacebookPlayed = tutFacebook;
        myData.isIncreaseSpinFBTutorial = increateSpinFacebookTut;
        myData.numberOfShowFTUE = 0;
        myData.lastDateTime = lastDateTime;
        myData.lastShowTime = lastShowTime;
        myData.numberOfCrossPromotionShow = numberOfShowCrossPromotion;
        myData.lastRankIndex = lastRankIndex;
        myData.claimTotalSpin = 0;
        myData.recordUserEntries = GameManager.Instance.localUserRecordDatas.ToArray();
        myData.numberOfFacebookFriend = numberOfFacebookFriend;
        myData.analyticsFacebookConnected = analyticsFbConnected;
        myData.isLogedInFacebook = isLogedInFacebook;
        myData.playerType = (int)PlayerType.Default;
        myData.petType = (int)PetType.Default;
        myData.totalCoin = totalCoin;
        myData.noAdsActive = noAdsActive;
        myData.petTypeListUnlocks = defaultUnlocks.Clone() as bool[];
        myData.playerTypeListUnlocks = defaultUnlocks.Clone() as bool[];

        BinaryFormatter bf = new BinaryFormatter();
        // Overwrites any existing save with the defaults.
        using (FileStream file = File.Create(filePath))
        {
            bf.Serialize(file, myData);
        }
    }

    private static Texture2D LoadFromFile(string path)
    {
        if (File.Exists(path))
        {
            // LoadImage replaces the 2x2 size with the size of the decoded image.
            Texture2D tex = new Texture2D(2, 2);
            tex.LoadImage(File.ReadAllBytes(path));
            return tex;
        }
        return null;
    }

}
