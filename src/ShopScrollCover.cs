/*
 * Relays drag events from ShopScrollElement to this object's ScrollRect and snap helper, so a
 * horizontal drag that starts on an inner vertical list still moves the outer horizontal scroll.
 * It implements no handler interfaces, so it receives drags only through these calls.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/*
* The script help us block event drag when has another horizontal scroll in shop popup.
*/

[RequireComponent(typeof(ScrollRect))]
[RequireComponent(typeof(HorizontalScrollSnapHelper))]
public class ShopScrollCover : MonoBehaviour
{

    /* MEMBER VARIABLES */

    private ScrollRect			_ownerScroll;
    private HorizontalScrollSnapHelper _horizontalScrollSnap;



    /* CONSTRUCTORS */

    void Awake()
    {
        _ownerScroll		    = GetComponent<ScrollRect>();
        _horizontalScrollSnap	= GetComponent<HorizontalScrollSnapHelper>();
    }


    /* CORE LOGIC */

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Begin, drag and end are each passed to both components in the same order.
        _ownerScroll.OnBeginDrag(eventData);
        _horizontalScrollSnap.OnBeginDrag(eventData);
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        _ownerScroll.OnEndDrag(eventData);
        _horizontalScrollSnap.OnEndDrag(eventData);
    }
    public void OnDrag(PointerEventData eventData)
    {
        _ownerScroll.OnDrag(eventData);
        _horizontalScrollSnap.OnDrag(eventData);
    }
}
