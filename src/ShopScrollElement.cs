/*
 * Decides at the start of each drag on a vertical list whether the gesture is horizontal; if so it
 * disables its own ScrollRect for that drag and passes the events to scrollCover, otherwise it
 * plays the vertical scroll sound and leaves the list to scroll.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/*
* The script help us block event drag when has another horizontal scroll in shop popup.
*/

[RequireComponent(typeof(ScrollRect))]
public class ShopScrollElement : MonoBehaviour,
    IDragHandler,
    IBeginDragHandler,
    IEndDragHandler
{

    /* MEMBER VARIABLES */
    private ScrollRect _ownerScroll;
	private ShopControllerPopup _shopController;
    private Vector2 _deltaDrag = Vector2.zero;
    public ShopScrollCover scrollCover;

    /* CONSTRUCTORS */

    void Awake()
    {
        _ownerScroll    = GetComponent<ScrollRect>();
		// Needs ShopManager to exist when this object wakes.
		_shopController = ShopManager.Instance.shopController;
    }


    /* CORE LOGIC */

    public void OnBeginDrag(PointerEventData eventData)
    {
        _deltaDrag.x = Mathf.Abs(eventData.delta.x);
        _deltaDrag.y = Mathf.Abs(eventData.delta.y);

        // The first drag delta fixes the direction for the whole drag: (12, -3) goes horizontal,
        // while (2, 9) or a tie such as (4, 4) stays vertical.
        if (_deltaDrag.x > _deltaDrag.y)
        {
            _ownerScroll.StopMovement();
            _ownerScroll.enabled = false;
            scrollCover.OnBeginDrag(eventData);
        }
		else
		{
			_shopController.VerticleScrollSoundFX();
		}
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (_deltaDrag.x > _deltaDrag.y)
        {
            scrollCover.OnDrag(eventData);
        }
    }


    public void OnEndDrag(PointerEventData eventData)
    {
        if (_deltaDrag.x > _deltaDrag.y)
        {
            _ownerScroll.StopMovement();
            _ownerScroll.enabled = true;
            scrollCover.OnEndDrag(eventData);
        }
    }
}
