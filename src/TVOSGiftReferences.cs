using UnityEngine;

/// <summary>
/// Marks the tvOS gift object. The lucky wheel and the main menu only hold a reference to it.
/// </summary>
public class TVOSGiftReferences : MonoBehaviour
{
}
