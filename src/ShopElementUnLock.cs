/*
 * Shows a shop entry's unlock price and makes its buy button green when the player's coins cover
 * the price, red otherwise. Start takes the price from the player entry, falling back to the pet
 * entry. Update re-evaluates only while the component is enabled and the coin total has changed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopElementUnLock : MonoBehaviour
{
    [SerializeField] private Text coinUnLockText;
    [SerializeField] private Image canBuyImg;
    [SerializeField] private Sprite redButtonSprite;
    [SerializeField] private Sprite greenButtonSprite;
    [SerializeField] private ShopPlayerEntry playerEntry;
    [SerializeField] private ShopPetEntry petEntry;

    private int _totalCoin;

    private int _coinUnLock;
    private bool _isUpdate;

    public bool CanUnLockCharacter { get; private set; }

    void Awake()
    {
        CanUnLockCharacter = false;
    }

    void OnEnable()
    {
        _isUpdate = true;
    }

    void OnDisable()
    {
        _isUpdate = false;
    }

    void Start()
    {
        // Zero means no price has been set; if both entries are null the price stays zero, so any
        // coin total can unlock.
        if (_coinUnLock == 0)
        {
            if (playerEntry != null)
            {
                _coinUnLock = playerEntry.CoinToUnlock;
            }
            else if (petEntry != null)
            {
                _coinUnLock = petEntry.CoinToUnlock;
            }
        }

        coinUnLockText.text = _coinUnLock.ToStringLookup();

        ChangeBuySprite();
    }

    void Update()
    {
        if (_isUpdate)
        {
            if (_totalCoin != GameManager.TotalCoin)
            {
                ChangeBuySprite();
            }
        }
    }

    void ChangeBuySprite()
    {
        _totalCoin = GameManager.TotalCoin;
        // Example: 150 coins against a price of 150 can unlock; 149 coins cannot.
        CanUnLockCharacter = _totalCoin >= _coinUnLock;
        if (CanUnLockCharacter)
        {
            canBuyImg.sprite = greenButtonSprite;
        }
        else
        {
            canBuyImg.sprite = redButtonSprite;
        }
    }
}
