/*
 * Builds a MoveAction once in Awake from inspector fields into the inherited _action; later field
 * edits have no effect.
 */
using UnityEngine;

public class MoveActionScript : ActionScript
{
    public bool isRelative;
    public EaseType easeType;
    public ActionDir actionDirection;
    public Vector3 endPosition = Vector3.zero;
    public float duration = 1.0f;

    private void Awake()
    {
        _action = MoveAction.Create(endPosition, isRelative, duration, Ease.FromType(easeType), actionDirection);
    }
}
