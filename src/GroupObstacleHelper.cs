/*
 * Fills in the group's width when none was assigned, measuring it from the local x positions of
 * the group's children.
 */
using UnityEngine;
// This Script support calculate position storeted on GroupObstableController
public class GroupObstacleHelper : MonoBehaviour
{
    [Header("Assign group obstacle's width")]
    public float groupObstacleWidth;

    [Header("Transform of double spring")]
    public Transform doubleSpringTransform;

    /// <summary>
    /// calculate width Of GroupObstablce
    /// </summary>
    public void Awake()
    {
        // Computes only when the inspector width is 0 or less; doubleSpringTransform is also found
        // only in this case, and the last tagged child wins.
        if (groupObstacleWidth <= 0)
        {
            float minX = float.MaxValue;
            // Starting maxX at 0 keeps it non-negative; with no children, minX is reset to 0 below
            // and the width comes out as 0.
            float maxX = 0;
            for (int i = 0; i < transform.childCount; i++)
            {
                var item = transform.GetChild(i);

                if(item.CompareTag(TagManagement.ObstacleJumpDoubleTag))
                {
                    doubleSpringTransform = item;
                }

                if (minX > item.localPosition.x)
                {
                    minX = item.localPosition.x;
                }
                if (maxX < item.localPosition.x)
                {
                    maxX = item.localPosition.x;
                }
                DynamicObstacle dynamicObstacle = item.GetComponent<DynamicObstacle>();
                // A rail's length is compared as is, not added to its x: a rail of length 6 at x 2
                // beside a child at x -1 gives a width of 6 - (-1) = 7.
                if (dynamicObstacle != null && maxX < dynamicObstacle.length)
                {
                    maxX = dynamicObstacle.length;
                }
            }
            // As for maxX, the width always reaches the group's own origin, local x = 0.
            if (minX > 0)
            {
                minX = 0;
            }
            groupObstacleWidth = maxX - minX;
        }
    }
}
