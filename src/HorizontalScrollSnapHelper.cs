using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Snaps the shop's horizontal ScrollRect to a whole page. Each child of the content is one page;
/// the ScrollRect moves the content while dragging, and on release the content glides to the
/// nearest page. It runs on unscaled time because the shop pauses the game.
/// </summary>
[RequireComponent(typeof(ScrollRect))]
public class HorizontalScrollSnapHelper : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    // Each frame of the glide covers SnapSpeed × unscaledDeltaTime of the remaining distance.
    private const float SnapSpeed = 10f;

    private ScrollRect _scrollRect;
    private int _currentPage;
    private float _targetPosition;
    private bool _isSnapping;

    void Awake()
    {
        _scrollRect = GetComponent<ScrollRect>();
    }

    void Update()
    {
        if (!_isSnapping)
        {
            return;
        }

        float position = Mathf.Lerp(_scrollRect.horizontalNormalizedPosition, _targetPosition, Mathf.Clamp01(SnapSpeed * Time.unscaledDeltaTime));
        if (Mathf.Abs(position - _targetPosition) < 0.001f)
        {
            position = _targetPosition;
            _isSnapping = false;
        }
        _scrollRect.horizontalNormalizedPosition = position;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // The drag takes over from any glide still running.
        _isSnapping = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // The ScrollRect moves the content itself.
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        _scrollRect.StopMovement();
        int lastPage = PageCount() - 1;
        int page = lastPage > 0 ? Mathf.RoundToInt(_scrollRect.horizontalNormalizedPosition * lastPage) : 0;
        SnapTo(page, false);
    }

    /// <summary>
    /// Glides to the other page: from the first page to the last and from any other back to the
    /// first.
    /// </summary>
    public void OnSwitchContent()
    {
        SnapTo(_currentPage == 0 ? PageCount() - 1 : 0, false);
    }

    /// <summary>
    /// Jumps straight to the page holding the pet list.
    /// </summary>
    public void SetPetContent()
    {
        SnapTo(PageOf(ShopManager.Instance.shopController.petScrollView.transform), true);
    }

    /// <summary>
    /// Jumps straight to the page holding the player list.
    /// </summary>
    public void SetPlayerContent()
    {
        SnapTo(PageOf(ShopManager.Instance.shopController.playerScrollView.transform), true);
    }

    private int PageCount()
    {
        return _scrollRect.content.childCount;
    }

    /// <summary>
    /// The index of the content child that holds the given transform, or 0 when none does.
    /// </summary>
    private int PageOf(Transform target)
    {
        Transform content = _scrollRect.content;
        while (target != null && target.parent != content)
        {
            target = target.parent;
        }

        if (target != null)
        {
            for (int i = 0; i < content.childCount; i++)
            {
                if (content.GetChild(i) == target)
                {
                    return i;
                }
            }
        }

        return 0;
    }

    private void SnapTo(int page, bool isImmediate)
    {
        int lastPage = PageCount() - 1;
        _currentPage = Mathf.Clamp(page, 0, Mathf.Max(0, lastPage));
        _targetPosition = lastPage > 0 ? (float)_currentPage / lastPage : 0f;

        _scrollRect.StopMovement();
        if (isImmediate)
        {
            _isSnapping = false;
            _scrollRect.horizontalNormalizedPosition = _targetPosition;
        }
        else
        {
            _isSnapping = true;
        }
    }
}
