/*
 * Creates a ScrollAction once in Awake from the inspector speed vector.
 */
using UnityEngine;

public class ScrollActionScript : ActionScript
{
    public Vector3 speed = Vector3.one;

    private void Awake()
    {
        _action = ScrollAction.Create(speed);
    }
}
