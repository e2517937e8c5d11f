using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tuning of the run: the pet's speed, the player's jump, the swing rope, the obstacle spacing, the
/// levels and the score each obstacle gives. Distances are in world units and times in seconds.
/// </summary>
public class CharacterManager : MonoBehaviour
{
    private static CharacterManager _instance;

    public static CharacterManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<CharacterManager>();
            }
            return _instance;
        }
    }

    [Header("Movement")]
    // Pet speed at the start of a run, in units per second; it rises by one step per level up to
    // maxSpeedMovement.
    public float speedMovement = 4f;
    public float maxSpeedMovement = 7f;

    [Header("Jump")]
    // Height and time to the top of a plain jump: 2 units in 0.5 s give a gravity of -16 and a
    // take-off speed of 8.
    public float jumpMaxHeight = 2f;
    public float timeToJumpApex = 0.5f;
    // Take-off speed factors for a normal spring, a double spring and a release from the rope.
    public float jumpSpringNormalFactor = 1.2f;
    public float jumpSpringDoubleFactor = 1.5f;
    public float jumpSpinFactor = 1f;

    [Header("Swing rope")]
    // The spin factor starts at maxSpeedSpinFactor and drops by 1 per second; the player falls
    // when it reaches 1, so 3 gives two seconds on the rope.
    public float maxSpeedSpinFactor = 3f;
    // Degrees per second turned for each unit of spin factor.
    public float spinStepAngle = 180f;
    // World speed factor after leaving the rope.
    public float speedSpinFactor = 1.2f;

    [Header("Obstacles")]
    // Random gap added to the last group's width before the next group.
    public float minDistanceSpawnObstacle = 5f;
    public float maxDistanceSpawnObstacle = 8f;
    // Seconds between level changes.
    public float timeSegmentIncreaseLevel = 15f;
    // One entry per level, in order.
    public List<LevelObstacles> levelObstacles = new List<LevelObstacles>();

    [Header("Score")]
    // A clean pass doubles these; the score sprites cover 1, 2, 3, 5, 10 and doubled 2, 4, 6, 10, 20.
    public int scoreOverStaticNormalSpring = 1;
    public int scoreOverStaticDoubleSpring = 2;
    public int scoreOverDynamicSpring = 3;
    public int scoreOverRingFire = 5;
    public int scoreOverSwingRope = 10;
    // Lucky wheel spins given for each rank gained on the leaderboard.
    public int bonusSpinIncreaseRank = 1;

    [Header("Theatre light")]
    public Color[] lightTheatreColors = new Color[]
    {
        new Color(1f, 0.85f, 0.6f),
        new Color(0.6f, 0.8f, 1f),
        new Color(1f, 0.6f, 0.8f),
        new Color(0.7f, 1f, 0.7f)
    };
    public float timeDelayChangeTheatreColor = 2f;

    void Awake()
    {
        _instance = this;
    }
}
