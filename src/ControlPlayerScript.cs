/*
 * Control hooks that BackgroundRayrace calls on layout and unlayout; both bodies are empty.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ControlPlayerScript : MonoBehaviour
{
    public void OnRegisteredControlEvent()
    {
    }

    public void OnUnregisteredControlEvent()
    {
    }
}
