/*
 * Holds serialized references to a tutorial controller and a remote prefab, and has no behaviour
 * of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class FTUETVOSControl : MonoBehaviour
{
    [SerializeField]
    private FTUETutorialController tutorialController;
    [SerializeField]
    private GameObject siriRemotePrefab;
}
