/*
 * Fades a CanvasGroup from 0 to 1 over durationFading seconds each time the object is enabled.
 * ignoreTouchDuringFading stays active until alpha reaches 1, and then panelFadeInFinished is
 * invoked. ClosePanel fades back to 0 at the same rate and then deactivates the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(CanvasGroup))]
public class PanelFadingHelper : MonoBehaviour
{
    private CanvasGroup _canvasGroup;
    /// <summary>
    /// Seconds for a full fade; the default 4 changes alpha by 0.25 per second in either direction.
    /// </summary>
    public float durationFading = 4.0f;
    public GameObject ignoreTouchDuringFading;
    public UnityEvent panelFadeInFinished;

    private float _alpha;
    /// <summary>
    /// When true, Update's fade-in stops. It is set once the fade-in completes, on disable, and
    /// when closing starts.
    /// </summary>
    private bool _finished;

    public void Awake()
    {
        _canvasGroup = GetComponent<CanvasGroup>();
        _canvasGroup.alpha = 0;
        _finished = false;
        _alpha = 0f;
        ignoreTouchDuringFading.SetActive(true);
    }

    public void OnEnable()
    {
        _alpha = 0f;
        _canvasGroup.alpha = 0;
        _finished = false;
        ignoreTouchDuringFading.SetActive(true);
    }

    public void OnDisable()
    {
        StopAllCoroutines();
        _finished = true;
    }

    public void ClosePanel()
    {
        // A coroutine cannot start on an inactive object, so closing an already inactive panel is
        // a no-op.
        if (!gameObject.activeSelf)
        {
            return;
        }
        StartCoroutine(OnClosePanel());
    }

    private void Update()
    {
        if (_finished)
        {
            return;
        }
        float speed = 1 / durationFading;
        _alpha += speed * Time.deltaTime;
        _alpha = Mathf.Clamp01(_alpha);

        _canvasGroup.alpha = _alpha;
        if (_alpha >= 1)
        {
            _finished = true;
            ignoreTouchDuringFading.SetActive(false);
            if (panelFadeInFinished != null)
            {
                panelFadeInFinished.Invoke();
            }
        }
    }

    /// <summary>
    /// Fades out from the current alpha, so closing during a fade-in ends it and fades out from
    /// where it got to. Deactivating ends with OnDisable.
    /// </summary>
    private IEnumerator OnClosePanel()
    {
        _finished = true;
        _alpha = _canvasGroup.alpha;
        ignoreTouchDuringFading.SetActive(true);
        float speed = 1 / durationFading;
        while (_alpha > 0f)
        {
            _alpha -= speed * Time.deltaTime;
            _alpha = Mathf.Clamp01(_alpha);

            _canvasGroup.alpha = _alpha;
            yield return null;
        }

        ignoreTouchDuringFading.SetActive(false);
        gameObject.SetActive(false);
    }
}
