/*
 * Empty MonoBehaviour. RequireComponent makes Unity add a MeshRenderer to its object if one is
 * missing.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class MeshRendererSortingLayer : MonoBehaviour {

}
