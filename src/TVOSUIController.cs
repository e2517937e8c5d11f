/*
 * Only holds an EventSystem reference set in the inspector.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TVOSUIController : MonoBehaviour
{
    public EventSystem eventSystemScript;
}
