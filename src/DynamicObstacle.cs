/*
 * Builds a horizontal rail of rope sprites between two anchors once in Awake, then each frame
 * slides a wheel back and forth along it. As the wheel moves, it spins, the spring follows it and
 * a shadow moves underneath. CreateRail rounds the rail length up to a whole number of rope
 * sprites, and that rounded value, _amplitude, sets both the wheel's travel limits in Update and
 * the size of the box trigger. OnEnable rewinds the motion state so a reused obstacle starts at
 * the left end again. Player contact with the trigger goes to PlayerManager unless the player is
 * already dead.
 */
using UnityEngine;

public class DynamicObstacle : MonoBehaviour
{
    public GameObject ropePrefabs;
    public GameObject anchorPrefabs;
    public Sprite ropeSprite;
    public GameObject spring;
    public float length = 6;
    public float speed = 2;
    public GameObject wheel;
    public Transform shadowObstaclePrefab;

    private Transform _shadowObstacle;

    float _direction;
    float _time;
    float _deltaMove;

    private Vector3 _initSpringDeltaPos;
    /// <summary>
    /// Snapshot of transform.localScale taken in OnEnable; it stays Vector3.one until then.
    /// DynamicSpringJumper scales its collider size by it.
    /// </summary>
    private Vector3 _localScale = Vector3.one;

    public Vector3 LocalObstacleScale
    {
        get
        {
            return _localScale;
        }
    }
    
    // Use this for initialization
    void Awake()
    {
        // Provisional value; CreateRail, called next, replaces it with the length rounded up to
        // whole rope sprites.
        _amplitude = length;
        // Must be set before CreateRail, which uses it to place the spring relative to the wheel.
        _initSpringDeltaPos = new Vector3(-0.05f, -0.325f, 0);
        CreateRail();
    }

    public void OnEnable()
    {
        _time = 0;
        _direction = 1;
        _deltaMove = 0;
        _currentSpeed = 0;
        _localScale = transform.localScale;
        
        // x = 0 is below the 0.35 lower limit, so the first Update lands in the lower-bound branch
        // and the clamp snaps the wheel to 0.35.
        wheel.transform.localPosition = new Vector3(_deltaMove, 0.3f, 0);

        if(_shadowObstacle != null)
        {
            _shadowObstacle.localPosition = Vector3.zero;
            _shadowObstacle.localScale = Vector3.one;
            var pos = wheel.transform.position;
            pos.y = -0.2f;
            _shadowObstacle.position = pos;
        }
    }

    private float _currentSpeed = 0;
    float _amplitude;

    // Update is called once per frame
    void Update()
    {
        if (EndGamePopup.Instance.gameObject.activeSelf)
        {
            return;
        }
        _time += Time.deltaTime;
        // Lerp clamps its factor to 1, so after each turn the speed ramps from 0 to full in
        // 1/_amplitude seconds; with _amplitude 6.4 that is about 0.16 s.
        _currentSpeed = Mathf.Lerp(0, speed, _amplitude * 1 * _time);
        _deltaMove += _direction * _currentSpeed * Time.deltaTime;
        float offsetHalf = 0.35f;
        // Keeps the wheel 0.35 units from each end; with _amplitude 6.4 it travels between 0.35
        // and 6.05.
        float maxMove = _amplitude - offsetHalf;
        float minMove = offsetHalf;
        // On reaching either limit the direction flips and the speed ramp restarts from zero, so
        // the wheel eases out of each turn.
        if (_deltaMove >= maxMove)
        {
            _time = 0;
            _direction = -1f;
            _currentSpeed = 0;
        }
        else if (_deltaMove <= minMove)
        {
            _time = 0;
            _direction = 1f;
            _currentSpeed = 0;
        }

        var pos = wheel.transform.localPosition;
        // The clamp undoes any overshoot from the step above before the wheel is moved.
        _deltaMove = Mathf.Clamp(_deltaMove, minMove, maxMove);
        pos.x = _deltaMove;
        wheel.transform.localPosition = pos;

        // Spin rate is 120 degrees per second per unit of speed, with its sign following the
        // travel direction; it is zero on a turning frame because the speed was just reset.
        wheel.transform.Rotate(Vector3.back, 120 * _currentSpeed * _direction * Time.deltaTime, Space.Self);

        spring.transform.localPosition = wheel.transform.localPosition + _initSpringDeltaPos;

        if(_shadowObstacle != null)
        {
            var newPos = _shadowObstacle.localPosition;
            newPos.x = pos.x;
            _shadowObstacle.localPosition = newPos;
        }
    }

    /// <summary>
    /// Creates the rail.
    /// </summary>
    private void CreateRail()
    {
        int sortingOrder = -15;
        float spriteSizeX = ropeSprite.bounds.size.x;
        // Rounds up so the ropes cover at least length: length 6 and a sprite 0.8 wide give 8
        // ropes and an _amplitude of 6.4.
        int ropeCount = Mathf.CeilToInt(length / spriteSizeX);
        _amplitude = ropeCount * spriteSizeX;
        Vector3 piecePosition = Vector3.zero;
        Quaternion pieceRotation = Quaternion.identity;
        // Draw order from back to front: ropes at -16, anchors at -15, wheel at -14.
        wheel.GetComponent<SpriteRenderer>().sortingOrder = sortingOrder + 1;
        GameObject anchor = Instantiate(anchorPrefabs);
        anchor.transform.SetParent(transform);
        anchor.transform.localPosition = piecePosition;
        anchor.transform.localRotation = pieceRotation;
        anchor.transform.localScale = Vector3.one;
        anchor.layer = gameObject.layer;
        anchor.GetComponent<SpriteRenderer>().sortingOrder = sortingOrder;
        for (int i = 0; i < ropeCount; i++)
        {
            // Each rope is placed at the centre of its slot by advancing half a width before and
            // half a width after. This leaves piecePosition at the far end, ready for the second
            // anchor.
            piecePosition.x += ropeSprite.bounds.extents.x;
            GameObject rope = Instantiate(ropePrefabs);
            rope.transform.SetParent(transform);
            rope.transform.localPosition = piecePosition;
            rope.transform.localRotation = pieceRotation;
            rope.transform.localScale = Vector3.one;
            rope.layer = gameObject.layer;
            piecePosition.x += ropeSprite.bounds.extents.x;
            rope.GetComponent<SpriteRenderer>().sortingOrder = sortingOrder -1;
        }

        GameObject anchor2 = Instantiate(anchorPrefabs);
        anchor2.transform.SetParent(transform);
        anchor2.transform.localPosition = piecePosition;
        anchor2.transform.localRotation = pieceRotation;
        anchor2.transform.localScale = Vector3.one;
        anchor2.layer = gameObject.layer;
        anchor2.GetComponent<SpriteRenderer>().sortingOrder = sortingOrder;

        // _deltaMove is still 0 here, so the wheel starts at the rail's left end.
        wheel.transform.localPosition = new Vector3(_deltaMove, 0.3f, 0);
        spring.transform.localPosition = wheel.transform.localPosition + _initSpringDeltaPos;

        BoxCollider2D boxCollider2D = gameObject.GetComponent<BoxCollider2D>();

        if (boxCollider2D == null)
        {
            boxCollider2D = gameObject.AddComponent<BoxCollider2D>();
        }
        // An offset of half the amplitude centres the box over the rail from x = 0 to _amplitude,
        // and the size widens it by 0.15 on each side.
        boxCollider2D.offset = new Vector2(0.5f * _amplitude, -0.45f);
        boxCollider2D.size = new Vector2(_amplitude + 0.3f, 0.4f);

        // Update later copies the wheel's local x into the shadow's local x to keep it under the
        // wheel.
        _shadowObstacle = Instantiate(shadowObstaclePrefab);
        _shadowObstacle.SetParent(transform);
        _shadowObstacle.localScale = Vector3.one;
        var pos = wheel.transform.position;
        pos.y = -0.175f;
        _shadowObstacle.position = pos;
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        // A null PlayerManager or a dead player drops the contact.
        PlayerManager playerManager = MainGameManager.Instance.playerManager;
        if(playerManager != null)
        {
            if (playerManager.IsPlayerDied)
            {
                return;
            }

            if (collision.CompareTag(TagManagement.PlayerTag))
            {
                playerManager.PlayerHitBodyDynamicObstacle(transform);
            }
        }
    }
}
