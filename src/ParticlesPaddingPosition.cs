/*
 * On enable, sets local position to paddingPosition[Level - 1] when the level is positive.
 */
using UnityEngine;

public class ParticlesPaddingPosition : MonoBehaviour
{
    public Vector3[] paddingPosition;

    void OnEnable()
    {
        int level = AchievementManager.Instance.Level;
        if (level > 0)
            transform.localPosition = paddingPosition [level - 1];
    }
}
