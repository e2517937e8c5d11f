/*
 * Fires the countdown triggers on this object's Animator and reports their end to MainGameManager:
 * true after the start-game countdown, false after a revival. The start-game countdown also passes
 * a fixed float array to the countdown sound.
 */
using UnityEngine;

public class CoundownNotification : MonoBehaviour
{
    private Animator _ownerAnim;

    public void Awake()
    {
        _ownerAnim = GetComponent<Animator>();
        _ownerAnim.enabled = true;
    }

    public void PlayAnimationStartGame()
    {
        MySoundManager.Instance.PlaySFXCoundown(new float[] { 0.5f, 0.9f, 1.3f });
        _ownerAnim.SetTrigger(AnimatorParameterHelper.CoundownNotificationStartGame);
    }

    public void PlayAnimationRevival()
    {
        _ownerAnim.SetTrigger(AnimatorParameterHelper.CoundownNotificationRevival);
    }

    public void OnAnimationStartGameDidFinished()
    {
        MainGameManager.Instance.FinishedCoundownNotification(true);
    }

    public void OnAnimationRevivalDidFinished()
    {
        MainGameManager.Instance.FinishedCoundownNotification(false);
    }

    public void OnAnimationPlayClapperBoard()
    {
        MySoundManager.Instance.PlaySFXClapperBoard();
    }
}
