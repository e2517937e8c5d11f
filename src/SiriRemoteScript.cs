/*
 * Makes sure the animator on this object is enabled when the object wakes.
 */
using UnityEngine;

public class SiriRemoteScript : MonoBehaviour
{
    Animator _siriRemoteAnimator;

    void Awake()
    {
        _siriRemoteAnimator = GetComponent<Animator>();
        _siriRemoteAnimator.enabled = true;
    }
}
