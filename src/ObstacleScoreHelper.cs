/*
 * Awards score once per enable when the player leaves this trigger. The amount comes from
 * CharacterManager and depends on the parent's IsDoubleSpring. It is doubled and marked critical,
 * with a viewer animation, when the player passed without touching the parent's trigger. The score
 * is added to MainGameManager.Score, and a score effect appears 0.5 above the parent at z 0.
 */
using UnityEngine;
using NORLETECUnityLibrary;

public class ObstacleScoreHelper : MonoBehaviour
{
    private PlayerManager _playerManager;
    private ObstacleParent _obstacleParent;

    private int _scoreNormalSpring = 0;
    private int _scoreDoubleSpring = 0;
    private bool _isAddedScore = false;

    private int _playerInstanceId = 0;

    void Awake()
    {
        // Sits under an ObstacleParent or under one of its children; the parent is looked up from
        // this transform's parent upward.
        _obstacleParent = base.transform.parent.GetComponentInParent<ObstacleParent>();
    }

    // Use this for initialization
    void Start()
    {
        // Read once in Start and only while the field is still zero; later enables reuse the
        // values.
        if (_scoreNormalSpring == 0)
        {
            _scoreNormalSpring = CharacterManager.Instance.scoreOverStaticNormalSpring;
        }
        if (_scoreDoubleSpring == 0)
        {
            _scoreDoubleSpring = CharacterManager.Instance.scoreOverStaticDoubleSpring;
        }
    }

    void OnEnable()
    {
        base.transform.rotation = Quaternion.identity;
        _playerManager = MainGameManager.Instance.playerManager;
        // If no player manager exists, the id keeps its last value, zero at first, which matches
        // nothing.
        if (_playerManager != null)
        {
            _playerInstanceId = _playerManager.gameObject.GetInstanceID();
        }
        // Re-arms the one-time award for this enable.
        _isAddedScore = false;
    }

    void OnDisable()
    {
        _playerManager = null;
    }

    public void OnTriggerExit2D(Collider2D collision)
    {
        if (!_isAddedScore)
        {
            if (_playerManager != null)
            {
                // When _playerManager is null this check is skipped and only the id comparison
                // below decides.
                if (_playerManager.IsPlayerDied)
                {
                    return;
                }
            }

            if (collision.gameObject.GetInstanceID() == _playerInstanceId)
            {
                // Set before scoring, so a second exit during the same enable awards nothing.
                _isAddedScore = true;
                int score = _obstacleParent.IsDoubleSpring ? _scoreDoubleSpring : _scoreNormalSpring;

                bool isFXScoreCrit = false;
                if (!_obstacleParent.IsCollisionWithPlayer)
                {
                    isFXScoreCrit = true;
                    // Example: a normal spring worth 10 gives 20 when the player never touched the
                    // parent.
                    score *= 2;
                    BackgroundManager.Instance.PlayViewerHappyAnimation();
                }

                // A zero score adds nothing and shows no effect.
                if (score > 0)
                {
                    // Update player score
                    MainGameManager.Score += score;

                    // Play VFX animation
                    Vector3 effectPosition = _obstacleParent.transform.position;
                    effectPosition.y += 0.5f;
                    effectPosition.z = 0;
                    ScoreFXManager.Instance.CreateScoreFX(effectPosition, score, isFXScoreCrit);
                }
            }
        }
    }
}
