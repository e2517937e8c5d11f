/*
 * Defines an inspector-editable data asset listing player and pet entries; each player entry pairs
 * a type and prefab with a coin unlock cost.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "CharacterPrefsData", menuName = "Data/Character Data")]
public class CharacterPrefsScriptableObject : ScriptableObject
{
    //Configurable settings are exposed in the Unity inspector.
    [Header("List Player")]
    public PlayerBase[] listPlayerTypes;

    [Header("List Pet")]
    public PetBase[] listPetTypes;
}

[System.Serializable]
public class PlayerBase
{
    public PlayerType playerType;

    /// <summary>
    /// Hidden from the inspector, so the unlocked state is set from code rather than edited in the
    /// asset.
    /// </summary>
    [HideInInspector]
    public bool IsUnLocked;

    public GameObject playerPrefab;

    public int coinUnlock;
}
