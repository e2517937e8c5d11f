/*
 * Builds a FadeAction in Awake from inspector fields, picking the end alpha at random between min
 * and max unless they are equal; ActionScript's Start then plays it.
 */
using BaseActionExample.Eases;

using UnityEngine;

public class FadeActionScript : ActionScript
{
    public float minEndAlpha;
    public float maxEndAlpha;
    public bool isRelative;
    public float duration = 1.0f;
    public EaseType easeType;
    public ActionDir actionDirection;

    private void Awake()
    {
        _action = FadeAction.Create(minEndAlpha == maxEndAlpha ? minEndAlpha : Random.Range(minEndAlpha, maxEndAlpha), isRelative, duration, Ease.FromType(easeType), actionDirection);
    }
}
