/*
 * Base behaviour for a shop character entry that is either locked, showing the unlock widget and
 * lock overlay, or unlocked, showing a selection checkbox. OnButtonClickHandle acts only once the
 * shop popup is ready, selecting an unlocked entry or trying to buy a locked one. While the entry
 * is unlocked, Update follows the checkbox and, whenever the selection changes, turns the avatar
 * animator on or off and swaps the shadow sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopEntryBase : MonoBehaviour
{
    [SerializeField] protected ShopControllerPopup shopController;
    public Transform lockAvatar;
    public Image shadowAvatarImg;
    public Toggle checkBox;
    public ShopElementUnLock elementLockScript;
    [SerializeField] protected Animator avatarAnimator;
    [SerializeField] protected Toggle shopElementHighlight;
    public ShopElementControl shopElementControl;

    public bool IsUnLocked { get; set; }

    public int CoinToUnlock { get; protected set; }
    public int characterIndexUI;
    public float positionY;
    protected RectTransform _ownerRecttransform;
    protected Sprite[] _shadowAvatarSprites;
    bool _isSellected;

    void Awake()
    {
        _ownerRecttransform = GetComponent<RectTransform>();
        // Places the entry at its serialized vertical offset.
        _ownerRecttransform.anchoredPosition3D = new Vector3(0f, positionY, 0f);

        checkBox.isOn = false;

        _isSellected = false;
    }

    void OnEnable()
    {
        InitShopElement();
    }

    void OnDisable()
    {
        _isSellected = false;
        if (avatarAnimator != null)
        {
            avatarAnimator.enabled = _isSellected;
        }
        UpdateAvatarShadow();
    }

    void Update()
    {
        if (IsUnLocked)
        {
            if (_isSellected != checkBox.isOn)
            {
                _isSellected = checkBox.isOn;
                if (avatarAnimator != null)
                {
                    avatarAnimator.enabled = _isSellected;
                }
                UpdateAvatarShadow();
            }
        }
    }

    protected virtual void InitShopElement()
    {
        checkBox.gameObject.SetActive(IsUnLocked);
        elementLockScript.gameObject.SetActive(!IsUnLocked);

        lockAvatar.gameObject.SetActive(!IsUnLocked);

        _isSellected = false;
        // Shadow sprites are taken from the shop controller on first enable; UpdateAvatarShadow
        // uses index 0 when selected and index 1 otherwise, so the array needs at least two
        // sprites.
        if (_shadowAvatarSprites == null)
        {
            _shadowAvatarSprites = shopController.shadowAvatarSprites;
        }
        UpdateAvatarShadow();
    }

    public virtual void BuyCharacter()
    {
        // A locked entry unlocks only if the unlock widget reports enough coins; on success it
        // swaps the visible widgets and checks the box, which Update then turns into a selection.
        if (!IsUnLocked)
        {
            if (elementLockScript.CanUnLockCharacter)
            {
                IsUnLocked = true;
                checkBox.gameObject.SetActive(IsUnLocked);
                elementLockScript.gameObject.SetActive(!IsUnLocked);
                lockAvatar.gameObject.SetActive(!IsUnLocked);

                MySoundManager.Instance.PlaySFXShopBuySuccess();

                checkBox.isOn = true;
            }
            else
            {
                MySoundManager.Instance.PlaySFXShopBuyFails();
            }
        }
        else
        {
            // An entry that is already unlocked plays the failure sound.
            MySoundManager.Instance.PlaySFXShopBuyFails();
        }
    }

    public void OnButtonClickHandle()
    {
        if (shopController.IsReady)
        {
            if (IsUnLocked)
            {
                OnChoiceCharacter();
            }
            else
            {
                BuyCharacter();
            }
        }
    }

    protected void OnChoiceCharacter()
    {
        // Tapping an entry that is already checked does nothing, so the selection sound plays only
        // on a change.
        if (!checkBox.isOn)
        {
            checkBox.isOn = true;
            MySoundManager.Instance.PlaySFXShopCharacterSelected();
        }
    }

    protected void UpdateAvatarShadow()
    {
        shadowAvatarImg.sprite = _isSellected ? _shadowAvatarSprites[0] : _shadowAvatarSprites[1];
    }
}
