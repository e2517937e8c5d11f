/*
 * Moves its object by a per-call velocity without physics, casting evenly spaced rays from the
 * shrunken box collider to stop at surfaces in collisionMask. Only vertical movement is checked
 * and applied: Move refreshes the ray origins, clears collisionInfo, clips velocity.y against hits
 * and translates with x set to zero, while the rays are still shifted by velocity.x. Start must
 * run before Move, because it sets the ray spacing.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class ControllerNonPhysic2D : MonoBehaviour
{

    public LayerMask collisionMask;
    public int horizontalRayCount = 4;
    public int verticalRayCount = 4;

    private const float _skinWidth = 0.001f;

    private float _horizontalRaySpacing;
    private float _verticalRaySpacing;

    private BoxCollider2D _boxCollider2D;
    private RaycastOrigins _raycastOrigins;
    public CollisionInfo collisionInfo;

    void Start()
    {
        _boxCollider2D = GetComponent<BoxCollider2D>();
        CalculateRaySpacing();
    }

    void CalculateRaySpacing()
    {
        Bounds bounds = _boxCollider2D.bounds;
        // Shrinking the bounds by the skin on every side keeps the ray origins just inside the
        // collider.
        bounds.Expand(_skinWidth * -2);

        // At least two rays per side keeps the divisor nonzero; for example, a collider 1 unit
        // wide with 4 vertical rays gives (1 − 0.002)/3 ≈ 0.333 between rays.
        horizontalRayCount = Mathf.Clamp(horizontalRayCount, 2, int.MaxValue);
        verticalRayCount = Mathf.Clamp(verticalRayCount, 2, int.MaxValue);

        _horizontalRaySpacing = bounds.size.y / (horizontalRayCount - 1);
        _verticalRaySpacing = bounds.size.x / (verticalRayCount - 1);
    }

    public void Move(Vector3 velocity)
    {
        UpdateRaycastOrigins();
        collisionInfo.Reset();

        if (velocity.y != 0)
        {
            VerticalCollisions(ref velocity);
        }

        Vector3 finalVelocity = velocity;
        finalVelocity.x = 0;
        transform.Translate(finalVelocity);
    }

    void VerticalCollisions(ref Vector3 velocity)
    {
        float directionY = velocity.y >= 0 ? 1f : -1f;
        float moveDistance = (directionY >= 0) ? velocity.y : -velocity.y;
        // The skin is added back so a ray still reaches a surface the body already touches; for
        // example, moving down 0.5 casts rays 0.501 long, and a hit at 0.201 cuts velocity.y to
        // −0.2.
        float rayLength = moveDistance + _skinWidth;

        Vector2 rayOrigin = (directionY == -1) ? _raycastOrigins.bottomLeft : _raycastOrigins.topLeft;
        rayOrigin.x += velocity.x;

        for (int i = 0; i < verticalRayCount; i++)
        {
            RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.up * directionY, rayLength, collisionMask);
            rayOrigin.x += _verticalRaySpacing;

            if (hit)
            {
                // Shortens the move so the body stops at the skin gap from the surface; the later
                // rays are shortened too, so the nearest hit of all the rays decides.
                velocity.y = ((hit.distance - _skinWidth) * directionY);
                rayLength = hit.distance;

                collisionInfo.below = directionY == -1;
                collisionInfo.above = directionY == 1;
            }
        }
    }

    private void UpdateRaycastOrigins()
    {
        Bounds bounds = _boxCollider2D.bounds;
        bounds.Expand(_skinWidth * -2);

        Vector3 min = bounds.min;
        Vector3 max = bounds.max;

        _raycastOrigins.bottomLeft.x = min.x;
        _raycastOrigins.bottomLeft.y = min.y;

        _raycastOrigins.bottomRight.x = max.x;
        _raycastOrigins.bottomRight.y = min.y;

        _raycastOrigins.topLeft.x = min.x;
        _raycastOrigins.topLeft.y = max.y;

        _raycastOrigins.topRight.x = max.x;
        _raycastOrigins.topRight.y = max.y;
    }

    public struct CollisionInfo
    {
        public bool above, below;
        public bool left, right;

        public void Reset()
        {
            above = below = false;
            left = right = false;
        }
    }
    private struct RaycastOrigins
    {
        public Vector2 topLeft, topRight;
        public Vector2 bottomLeft, bottomRight;
    }
}
