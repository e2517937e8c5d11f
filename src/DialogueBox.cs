/*
 * Shows a line of text in a panel by fading both in, fades them out on close, and can slide the
 * box with a MoveAction that Update steps each frame. ChangeText and CloseDialogueBox each start
 * two coroutines side by side, one for the Text and one for the Image, and each moves alpha from
 * its current value toward a target. A new pair of fades does not stop an earlier pair, and
 * OnDisable stops all of them.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DialogueBox : MonoBehaviour
{
    public Image textPanel;
    public Text dialogueText;

    private MoveAction _moveAction;

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    private void Start()
    {
        // The panel starts fully transparent, so the box is hidden until the first ChangeText.
        _moveAction = null;
        var alpha = textPanel.color;
        alpha.a = 0f;
        textPanel.color = alpha;
    }

    public void Update()
    {
        // MoveAction.Update returns true once the move is done, and the action is then dropped so
        // later frames skip it.
        if (_moveAction != null && _moveAction.Update(Time.deltaTime))
        {
            _moveAction = null;
        }
    }

    public void ChangeText(string newText)
    {
        // Both alphas are set to zero first, so each new line fades in from invisible whatever
        // state the box was in.
        var textAlpha = dialogueText.color;
        textAlpha.a = 0f;
        dialogueText.color = textAlpha;

        var panelAlpha = textPanel.color;
        panelAlpha.a = 0f;
        textPanel.color = panelAlpha;

        dialogueText.text = newText;
        MySoundManager.Instance.PlaySFXTutorialTextAppear();
        StartCoroutine(FadeText(dialogueText, 1, 1f));
        StartCoroutine(FadeImage(textPanel, 1f, 1f));
    }

    public void CloseDialogueBox(float duration = 0.5f)
    {
        StartCoroutine(FadeText(dialogueText, duration, 0f));
        StartCoroutine(FadeImage(textPanel, duration, 0f));
    }

    public void MoveBy(Vector3 deltaPos, float speed)
    {
        // The duration is distance divided by speed, so moving by (3, 4, 0) at speed 10 takes 0.5
        // seconds.
        float duration = Vector3.Magnitude(deltaPos) / speed;
        _moveAction = MoveAction.MoveBy(deltaPos, duration, null, ActionDir.Forward);
        _moveAction.Target = gameObject;
        _moveAction.Play();
    }

    private IEnumerator FadeText(Text targetText, float duration, float endAlpha)
    {
        if (targetText == null)
            yield break;

        var textCol = targetText.color;
        float alpha = textCol.a;
        // t rises by deltaTime/duration each frame: with duration 0.5 at 60 fps that is about
        // 0.033 per frame, so about 30 frames.
        for (float t = 0f; t < 1; )
        {
            if (targetText == null)
                yield break;

            textCol.a = Mathf.SmoothStep(alpha, endAlpha, t);
            targetText.color = textCol;
            yield return null;
            t += Time.deltaTime / duration;
        }
    }

    private static IEnumerator FadeImage(Image targetImg, float duration, float endAlpha)
    {
        if (targetImg == null)
            yield break;

        var imgCol = targetImg.color;
        float alpha = imgCol.a;
        for (float t = 0f; t < 1; )
        {
            if (targetImg == null)
                yield break;

            imgCol.a = Mathf.SmoothStep(alpha, endAlpha, t);
            targetImg.color = imgCol;
            yield return null;
            t += Time.deltaTime / duration;
        }
    }
}
