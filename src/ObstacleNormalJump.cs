/*
 * Sets up an Obstacle as the normal kind on Awake: it runs the shared init, then sets a base size
 * of 136 by 165 scaled by the local x and y scale.
 */
using UnityEngine;

/// <summary>
/// Obstacle Normal, it useful for normal jumping
/// </summary>
public class ObstacleNormalJump : Obstacle
{
    void Awake()
    {
        InitObstacle();
        #region Init export composite attribute
        this._obstacleType = Obstacle.ObstacleType.Normal;

        Vector3 initSize = new Vector3(136f, 
            165f, 
            1.0f);

        this._size = new Vector3(initSize.x * base.transform.localScale.x,
            initSize.y * base.transform.localScale.y,
            initSize.z);

        #endregion
    }

    
}
