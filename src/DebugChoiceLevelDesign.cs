/*
 * Holds a Dropdown reference and an integer LevelDesign set in the inspector.
 */
using UnityEngine;

using UnityEngine.UI;

public class DebugChoiceLevelDesign : MonoBehaviour 
{
    public Dropdown ownerDropdown;

    public int LevelDesign;
}
