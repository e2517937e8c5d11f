/*
 * Player kinds numbered from Default = 0. Count is last, so it equals 6, the number of entries
 * before it.
 */
using UnityEngine;

[System.Serializable]
public enum PlayerType
{
    Default = 0,
    SuperPig,
    Trooper,
    TigerPans,
    Beast,
    IronPig,
    Count,
}
