using UnityEngine;

public class RewardText : MonoBehaviour
{

    public AdsGift adsGiftController;

    private void OnEnable()
    {
        transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// This is for animation event. When the text animation is finished
    /// Disable it. And continue the wheel spinning
    /// </summary>
    public void OnAnimationPlayed()
    {
        // Called by an animation event; the object is hidden first and then the gift controller
        // resumes.
        gameObject.SetActive(false);

        adsGiftController.OnRewardTextDisappeard();
    }
}
