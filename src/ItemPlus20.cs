/*
 * Shows the +20 item at a target position. When its animation ends, it hides the item and reports
 * whichever reward flag is set to EndGameTransition, clearing that flag; with neither flag set it
 * only hides.
 */
using UnityEngine;

public class ItemPlus20 : MonoBehaviour
{
    public EndGameTransition endGameTransition;
    public Transform targetTransform;

    public bool rewardFacebookConnected;
    public bool rewardTutorialLuckyWheel;

    void OnEnable()
    {
        gameObject.transform.position = targetTransform.position;
    }

    public void OnAnimPlayed()
    {
        gameObject.SetActive(false);

        if (rewardFacebookConnected)
        {
            rewardFacebookConnected = false;
            endGameTransition.OnRewardFacebookConnected();
        }
        else if (rewardTutorialLuckyWheel)
        {
            rewardTutorialLuckyWheel = false;
            endGameTransition.OnRewardTutorialLuckyWheel();
        }
    }
}
