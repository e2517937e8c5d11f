/*
 * Pet kinds numbered from Default = 0. Count is last, so it equals 6, the number of entries before
 * it.
 */
using UnityEngine;

[System.Serializable]
public enum PetType
{
    Default = 0,
    SuperDog,
    Trooper,
    Donkey,
    Beast,
    IronDog,
    Count,
}
