/*
 * Forwards viewer reaction requests, as animator parameter IDs, to the BackgroundAnimLooping on
 * the same GameObject; the near and far variants send the same parameters and differ only in name.
 */
using UnityEngine;

public class BackgroundPlayAnimation : MonoBehaviour
{
    private BackgroundAnimLooping _animLooping;

    /// <summary>
    /// The looping component is fetched in Start, so these methods must not be called before Start
    /// has run.
    /// </summary>
    private void Start()
    {
        _animLooping = GetComponent<BackgroundAnimLooping>();
    }

    public void PlayNearViewerHappyAnimation()
    {
        _animLooping.PlayAnimation(AnimatorParameterHelper.ViewerHappy);
    }

    public void PlayNearViewerDisappointmentAnimation()
    {
        _animLooping.PlayAnimation(AnimatorParameterHelper.ViewerDisappointed);
    }

    public void PlayNearViewerViewAnimation()
    {
        _animLooping.PlayAnimation(AnimatorParameterHelper.ViewerView);
    }

    public void PlayFarViewerViewAnimation()
    {
        _animLooping.PlayAnimation(AnimatorParameterHelper.ViewerView);
    }

    public void PlayFarViewerHappyAnimation()
    {
        _animLooping.PlayAnimation(AnimatorParameterHelper.ViewerHappy);
    }
}
