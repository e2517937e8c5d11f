/*
 * Mirrors a toggle's on state onto this object's Image visibility. Both start off in Awake, and
 * the toggle is polled every frame for changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopElementHighlight : MonoBehaviour
{
    [SerializeField] private Toggle ownerChoice;
    private Image _ownerImg;
    private bool _choice;

    void Awake()
    {
        _choice = false;
        _ownerImg = GetComponent<Image>();
        _ownerImg.enabled = _choice;
        ownerChoice.isOn = _choice;
    }

    void Update()
    {
        if (_choice != ownerChoice.isOn)
        {
            _choice = ownerChoice.isOn;
            _ownerImg.enabled = _choice;
        }
    }
}
