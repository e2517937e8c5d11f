/*
 * Holds two serialized settings, a scroll speed and a shop-parent flag, on an object that requires
 * a ScrollRect.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class ShopAutoScrollToItemSelected : MonoBehaviour
{
    [SerializeField] private float scrollSpeed = 10f;
    [SerializeField] private bool isShopParent = true;
}
