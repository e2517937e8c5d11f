/*
 * Runs the double-coins visuals: a blur animator flag plus one particle system at a time, advanced
 * by hand with unscaled time so it keeps moving regardless of Time.timeScale, and swapped for a
 * randomly chosen one every delayTime seconds.
 */
using UnityEngine;

public class DoubleCoinsEffectController : MonoBehaviour
{
    public Animator blurEffect;
    public ParticleSystem[] randomParticle;
    public float delayTime = 2.0f;

    private float _elapsedTime;
    private float _deltaTime;
    private bool _randomizing = false;
    private int _index;

    void Update()
    {
        if (!_randomizing)
            return;

        _deltaTime = Time.unscaledDeltaTime;
        // restart is false, so this adds one frame to the current system instead of restarting it.
        randomParticle[_index].Simulate(_deltaTime, true, false);
        _elapsedTime += _deltaTime;
        if (_elapsedTime < delayTime)
            return;

        _elapsedTime = 0;
        _index = Random.Range(0, randomParticle.Length);
        // restart defaults to true here, so the newly picked system starts over from the
        // beginning.
        randomParticle[_index].Simulate(_deltaTime);
    }

    public void PlayAllEffects()
    {
        blurEffect.SetBool(AnimatorParameterHelper.DoubleCoinsBlurEffect, true);
        _randomizing = true;
    }

    public void StopAllEffects()
    {
        blurEffect.SetBool(AnimatorParameterHelper.DoubleCoinsBlurEffect, false);
        _randomizing = false;
    }
}
