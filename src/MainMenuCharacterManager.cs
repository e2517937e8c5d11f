/*
 * Randomly switches the main-menu characters between normal and fast running. Update adds elapsed
 * time until it reaches an interval taken from fastRunTimeValues. It then picks a new interval and
 * rolls the mode. SetRunMode writes the mode to both the character animator and the play button's
 * animator, so the two animations stay in step.
 */
using UnityEngine;

public class MainMenuCharacterManager : MonoBehaviour
{
    private Animator _animator;
    private Animator _playButtonAnimator;
    public GameObject playButtonReference;
    /// <summary>
    /// Must hold at least one value: ResetTimer indexes it with Random.Range(0, Length), which
    /// gives 0 on an empty array and throws.
    /// </summary>
    public float[] fastRunTimeValues;
    private float _currentFastRunTime;
    private float _counter;
    [Range(0, 1)] public float runThreshold = 0.2f;

    void Start()
    {
        _animator = GetComponent<Animator>();
        _playButtonAnimator = playButtonReference.GetComponent<Animator>();
        ResetTimer();
    }

    void ResetTimer()
    {
        _counter = 0;
        // Integer Random.Range excludes its upper bound, so every element can be chosen and the
        // index stays in range.
        _currentFastRunTime = fastRunTimeValues[Random.Range(0, fastRunTimeValues.Length)];
    }

    void Update()
    {
        _counter += Time.deltaTime;
        if (_counter >= _currentFastRunTime)
        {
            ResetTimer();
            // Random.Value lies in [0, 1], so fast run is chosen only when the roll is at most
            // runThreshold. With 0.2, a roll of 0.15 gives fast run and 0.6 gives normal run, so
            // about one interval in five runs fast; the mode holds until the next roll.
            if (Random.value > runThreshold)
            {
                SetRunMode(false);
            }
            else
            {
                SetRunMode(true);
            }
        }
    }

    public void SetRunMode(bool isFastRun)
    {
        _animator.SetBool(AnimatorParameterHelper.CharactersFastRun, isFastRun);
        _playButtonAnimator.SetBool(AnimatorParameterHelper.CharactersFastRun, isFastRun);
    }
}
