/*
 * Shows the main game score on a UI Text and pulses it. Update polls MainGameManager.Score each
 * frame and rewrites the text only when the value changes, then advances any running pulse.
 * ShowScore refreshes the text at once and either sets the small resting scale at game start or
 * plays a sequence that grows to 3.6, holds, and shrinks back to 0.9.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreMainGameEffect : MonoBehaviour {

    private static Vector3 _minScale = new Vector3(0.9f, 0.9f, 1f);
    private static Vector3 _maxScale = new Vector3(3.6f, 3.6f, 1f);

    private const float _scaleInDuration = 0.5f;
    private const float _scaleOutDuration = 0.2f;
    private const float _delayDuration = 0.3f;

    private Text _scoreDisplay;
    private SequenceAction _showAction;

    private int _currentScore;

	// Use this for initialization
	public void Awake () {
        _scoreDisplay = GetComponent<Text>();
        _scoreDisplay.text = _currentScore.ToStringLookup();
	}

    public void OnEnable()
    {
        // Each enable starts at the resting scale with no pulse, dropping any pulse left running
        // before the object was disabled.
        transform.localScale = _minScale;
        _showAction = null;
    }
	
	// Update is called once per frame
	void Update ()
	{
	    if (_currentScore != MainGameManager.Score)
	    {
	        _currentScore = MainGameManager.Score;
	        _scoreDisplay.text = _currentScore.ToStringLookup();
	    }

        if (_showAction != null)
        {
            var isDone = _showAction.Update(Time.deltaTime);
            if (isDone)
            {
                _showAction = null;
            }
        }
	}

    public void ShowScore(bool startGame)
    {
        _currentScore = MainGameManager.Score;
        _scoreDisplay.text = _currentScore.ToStringLookup();


        if (startGame)
        {
            transform.localScale = _minScale;
        }
        else
        {
            var scaleInAction = ScaleAction.ScaleTo(_maxScale, _scaleInDuration, Ease.SineInOut, ActionDir.Forward);

            var delayAction = DelayAction.Create(_delayDuration);

            var scaleOutAction = ScaleAction.ScaleTo(_minScale, _scaleOutDuration, Ease.SineInOut, ActionDir.Forward);

            // The pulse runs 0.5 s growing, 0.3 s holding and 0.2 s shrinking, 1.0 s in total; a
            // new call replaces any pulse still running.
            _showAction = SequenceAction.Create(scaleInAction, delayAction, scaleOutAction);
            _showAction.Target = gameObject;
            _showAction.Play();
        }
    }
}
