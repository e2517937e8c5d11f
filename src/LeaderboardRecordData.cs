/*
 * Holds one leaderboard row; the avatar sprite is kept out of serialization.
 */
using System;
using UnityEngine;

[Serializable]
public class LeaderboardRecordData
{
    public int rank;
    public string username;
    public int score;

    [NonSerialized]
    public Sprite useravatar;
}
