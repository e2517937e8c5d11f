/*
 * Sets up an Obstacle as the double kind on Awake: it runs the shared init, then sets a base size
 * of 173 by 190 scaled by the local x and y scale.
 */
using UnityEngine;

/// <summary>
/// Obstacle Double, it useful for double jumping
/// </summary>
public class ObstacleDoubleJump : Obstacle
{
    void Awake()
    {
        InitObstacle();
        #region Init export composite attribute
        this._obstacleType = Obstacle.ObstacleType.Double;

        Vector3 initSize = new Vector3(173f, 
            190f, 
            1.0f);

        this._size = new Vector3(initSize.x * base.transform.localScale.x,
            initSize.y * base.transform.localScale.y,
            initSize.z);

        #endregion
    }
}
