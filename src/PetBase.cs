/*
 * Holds one pet's type, prefab, coin price and hidden unlocked flag.
 */
using UnityEngine;

[System.Serializable]
public class PetBase
{
    public PetType petType;

    [HideInInspector]
    public bool IsUnLocked;

    public GameObject petPrefab;

    public int coinUnlock;
}
