/*
 * Builds a TintAction once in Awake. When the min and max end colors differ, each channel is drawn
 * separately with Random.Range between them; for example, min (0,0,0) and max (1,0.5,0) give red
 * 0–1, green 0–0.5 and blue 0.
 */
using UnityEngine;

public class TintActionScript : ActionScript
{
    public bool isRelative;
    public EaseType easeType;
    public ActionDir actionDirection;
    public Vector3 minEndColor = Vector3.zero;
    public Vector3 maxEndColor = Vector3.zero;
    public float duration = 1.0f;

    private void Awake()
    {
        _action = TintAction.Create(
            minEndColor == maxEndColor ?
            minEndColor :
            new Vector3(
                Random.Range(minEndColor.x, maxEndColor.x),
                Random.Range(minEndColor.y, maxEndColor.y),
                Random.Range(minEndColor.z, maxEndColor.z)),
                isRelative, 
                duration, 
                Ease.FromType(easeType), 
                actionDirection);
    }
}
