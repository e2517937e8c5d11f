/*
 * Makes its own RectTransform follow the RectTransform passed to SetTarget by copying the target's
 * world position every frame. Until both references are set, Update does nothing.
 */
using UnityEngine;

public class Linker : MonoBehaviour {

    private RectTransform _targetRectTransform = null ;
    private RectTransform _rectTransform = null ;

    private void Start()
    {
        _rectTransform = gameObject.GetSafeComponent<RectTransform>() ;
    }
    private void Update()
    {
        if(_rectTransform == null || _targetRectTransform == null) return ;

        if(_rectTransform.position != _targetRectTransform.position)
        {
            _rectTransform.position = _targetRectTransform.position ;
        }
    }

    public void SetTarget(RectTransform targetRect)
    {
        _targetRectTransform = targetRect ;
    }
}
