/*
 * Serializable record of persisted player progress: score and play counters, one-time tutorial and
 * popup flags, Facebook and leaderboard state, selected and unlocked characters and pets, coins
 * and the no-ads flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[System.Serializable]
public class UserData
{
	public int highScore;
	public int numberOfSpin = 0;
	public int numberOfTimesPlay = 0;
	public int numberOfRevival = 0;
	public int numberOfDied = 0;
	public int numberOfNewBest = 0;

	public bool showedRatingPopup = false;

	public bool isTutLuckyWheelPlayed = false;
	public bool isTutFacebookPlayed = false;
	public bool isIncreaseSpinFBTutorial = false;
	public int numberOfShowFTUE = 0;

	public System.DateTime lastDateTime;
	public System.DateTime lastShowTime;
	public int numberOfCrossPromotionShow;

	public int numberOfFacebookFriend = 0;
	public bool analyticsFacebookConnected = false;
	public bool isLogedInFacebook = false;

	public int lastRankIndex = 0;
	public int claimTotalSpin = 0;

	public int playerType = 0;
	public int petType = 0;

	public int totalCoin = 0;
	public bool noAdsActive = false;

	/// <summary>
	/// A freshly constructed instance leaves these arrays and recordUserEntries null, while the
	/// scalar fields start at zero or false.
	/// </summary>
	public bool[] playerTypeListUnlocks;
	public bool[] petTypeListUnlocks;

	public LeaderboardRecordData[] recordUserEntries;
}
