/*
 * Drives a podium sequence through its Animator. A 2D collision makes the colliding body
 * kinematic, moves targetTransform onto the podium, starts AttachPosition and fires the collided
 * trigger, while OnMoved, OnCongratulatorAppeared and OnCongatulated fire later triggers, events
 * and fades. Below the max level the next-level canvas is shown and faded in, then faded out;
 * OnDisable stops the attachment and hides the canvas.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

public class PodiumController : MonoBehaviour {

    public UnityEvent podiumAppearedEvent;
    public UnityEvent congratulatedEvent;

    private Animator _animator;

    // For attached curve moving
    public Transform targetTransform;
    public AnimationCurve attachedCurve;
    public float totalDistance;
    public float totalTime;
    private float _elapsedTime;
    private float _normalTime;
    private float _distance;
    private Vector3 _startedPos;

    public AchievementParticles achievementParticles;
    public GameObject nextLevelCanvas;
    public CurveFader nextLevelCurveFader;

    private void Start()
    {
        _animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Trigger this method when the podium animation is played finished.
    /// </summary>
    public void OnPodiumAppeared() {
        podiumAppearedEvent.Invoke();
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        // Expects the colliding object to have a Rigidbody2D; making it kinematic stops physics
        // from moving it.
        other.gameObject.GetComponent<Rigidbody2D>().isKinematic = true;
        targetTransform.position = transform.position;
        // Started by name so the string StopCoroutine calls can end it.
        StartCoroutine("AttachPosition");
        _animator.SetTrigger (AnimatorParameterHelper.PodiumCollided);
    }

    /// <summary>
    /// Shows the congratulator.
    /// </summary>
    private void ShowCongratulator()
    {
        podiumAppearedEvent.Invoke();
    }

    public void OnMoved()
    {
        _animator.SetTrigger (AnimatorParameterHelper.PodiumStarted);
    }

    public void OnCongratulatorAppeared()
    {
        if (AchievementManager.Instance.Level < AchievementManager.Instance.MaxLevel) {
            nextLevelCanvas.SetActive (true);
            nextLevelCurveFader.StartFading (0f, 255f, 0.5f, true);
        }
        achievementParticles.PlayAllParticles();
        _animator.SetTrigger (AnimatorParameterHelper.PodiumCongratulated);

        StopCoroutine("AttachPosition");
    }

    public void OnCongatulated()
    {
        if (AchievementManager.Instance.Level < AchievementManager.Instance.MaxLevel) {
            nextLevelCurveFader.StartFading (255f, 0f, 0.5f, false);
        }
        congratulatedEvent.Invoke();
    }

    IEnumerator AttachPosition()
    {
        _elapsedTime = 0f;
        _distance = 0f;

        _startedPos = targetTransform.position;

        while (_elapsedTime < totalTime)
        {
            _elapsedTime += Time.deltaTime;
            _normalTime = _elapsedTime/totalTime;

            _distance = attachedCurve.Evaluate (_normalTime) * totalDistance;

            Vector3 newPos = targetTransform.position;
            // Only y is driven; x and z are read each frame, so other movement of the target is
            // kept. Example: start y 2, curve value 0.5 and totalDistance 3 give y 3.5.
            newPos.y = _startedPos.y + _distance;

            targetTransform.position = newPos;

            yield return null;
        }
    }

    void OnDisable() {
        StopCoroutine("AttachPosition");

        if (nextLevelCanvas != null) {
            nextLevelCanvas.SetActive (false);
        }
    }
}
