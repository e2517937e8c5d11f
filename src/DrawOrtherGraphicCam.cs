/*
 * Empty component whose RequireComponent attribute forces a Camera alongside it.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent (typeof(Camera))]
public class DrawOrtherGraphicCam : MonoBehaviour
{
}
