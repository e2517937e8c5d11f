/*
 * Plays particle effects in two layers: a background system, switched on and off by activating its
 * GameObject or paused and resumed in place, and a random loop. While randomizing, Update counts
 * elapsed time and, each time a delay drawn from delayValues has passed, plays one randomly chosen
 * system from randormParticles. The loop runs only while the end-game transition cached from
 * AchievementManager is active and reports IsNewBest. Start and stop requests are ignored while
 * this object is inactive, and OnEnable clears the flag and draws a fresh delay.
 */
using UnityEngine;

public class AchievementParticles : MonoBehaviour {

    /// <summary>
    /// The background particle, such as glitter particle.
    /// </summary>
    public ParticleSystem backgroundParticle;

    /// <summary>
    /// The randormParticles.
    /// </summary>
    public ParticleSystem[] randormParticles;

    /// <summary>
    /// The delay timer.
    /// </summary>
    public float[] delayValues;

    /// <summary>
    /// The current delay time.
    /// </summary>
    private float _currentDelayTime;

    /// <summary>
    /// The delay counter.
    /// </summary>
    private float _delayCounter;

    private bool _isRandominzing;

    private EndGameTransition _endGameTransition;

    public void PlayAllParticles()
    {
        this.PlayBackgroundParticle();
        this.StartRandomizing();
    }

    public void StopAllParticles()
    {
        this.StopBackgroundParticle();
        this.StopRandommizing();
    }

    public void PauseAllParticles()
    {
        this.backgroundParticle.Pause();
        this.StopRandommizing();
    }

    public void ResumeAllParticles()
    {
        this.backgroundParticle.Play();
        this.StartRandomizing();
    }

    public void PlayBackgroundParticle()
    {
        backgroundParticle.gameObject.SetActive(true);
    }

    public void StopBackgroundParticle()
    {
        backgroundParticle.gameObject.SetActive(false);
    }

    public void StartRandomizing()
    {
        if (!gameObject.activeSelf) {
            return;
        }

        // Update plays nothing while this reference is null, so randomizing depends on
        // AchievementManager.Instance being set.
        this._endGameTransition = AchievementManager.Instance.endGameTransition;
        _isRandominzing = true;
    }

    public void StopRandommizing()
    {
        // Ignoring a stop while inactive is harmless here, because OnEnable clears the flag again
        // on the next enable.
        if (!gameObject.activeSelf) {
            return;
        }

        this._endGameTransition = null;
        _isRandominzing = false;
    }

    private void OnEnable()
    {
        _isRandominzing = false;
        this.ResetTimer();
    }

    private void ResetTimer()
    {
        // delayValues must hold at least one entry; the integer Random.Range excludes its upper
        // bound, so {0.5, 1, 2} yields index 0 to 2.
        _currentDelayTime = delayValues[Random.Range(0, delayValues.Length)];
        _delayCounter = 0f;
    }

    private void Update()
    {
        if (!_isRandominzing ||
            this._endGameTransition == null ||
            !this._endGameTransition.gameObject.activeSelf ||
            !this._endGameTransition.IsNewBest) {
            return;
        }

        _delayCounter += Time.deltaTime;
        if (_delayCounter >= _currentDelayTime) {
            // The next delay is drawn before playing, so a null array or empty slot only skips
            // this cycle's effect.
            this.ResetTimer();
            if (randormParticles != null) {
                int index = Random.Range(0, randormParticles.Length);
                if (randormParticles[index] != null) {
                    randormParticles[index].Play();
                }
            }
        }
    }
}
