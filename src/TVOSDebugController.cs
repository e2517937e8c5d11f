/*
 * Empty MonoBehaviour with no fields or methods of its own.
 */
using UnityEngine;
using LitJson;

public class TVOSDebugController : MonoBehaviour
{
}
