/*
 * Sells a single non-consumable no-ads product through Unity IAP from one instance that persists
 * across scenes. Start asks the store to initialize once; the store hands back its controller and
 * extension provider through OnInitialized, and these go into static fields that IsInitialized
 * checks. BuyNoAds checks connectivity and login, then BuyProductID disables main-menu input,
 * shows a full-screen overlay and the native activity indicator, and starts the purchase.
 * ProcessPurchase or OnPurchaseFailed later hides the overlay and re-enables input, and a
 * successful no-ads purchase sets GameManager.NoAdsActive and saves user data.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;

public class PurchaseManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Store-independent product id, used both when registering the product and when matching
    /// purchases in ProcessPurchase; the two ids below map it to the Apple and Google stores.
    /// </summary>
    private static string _kNoAds = "NoAdsProduct";
    private static string _kAppleNoAds = "com.calmerogames.piggyshow.noads";
    private static string _kGooglePlayNoAds = "com.calmerogames.piggyshow.noads";

    private static PurchaseManager _instance = null;
    /// <summary>
    /// Falls back to a scene search when Instance is read before any Awake has registered an
    /// instance, and marks the found object to survive scene loads.
    /// </summary>
    public static PurchaseManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<PurchaseManager>();

                DontDestroyOnLoad(_instance.gameObject);
            }

            return _instance;
        }
    }

    /// <summary>
    /// Keeps the first PurchaseManager that wakes and destroys the GameObject of any later one, so
    /// a single manager survives scene changes.
    /// </summary>
    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;

            DontDestroyOnLoad(gameObject);
        }
        else
        {
            if(this != _instance)
            {
                Destroy(gameObject);
            }
        }
    }

    private void Start()
    {
        // The controller is static, so a manager created after the store has already initialized
        // does not initialize it again.
        if (_storeController == null)
        {
            InitializePurchasing();
        }

        // Deactivates any overlay left over and stops the native activity indicator; passing false
        // keeps the overlay object for reuse.
        HideNoAdsIndicator(false);
    }

    private void Update()
    {
        
    }

    void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // The product is registered under the generic id and mapped to each store's own id.
        builder.AddProduct(_kNoAds, ProductType.NonConsumable, new IDs()
        {
            { _kAppleNoAds, AppleAppStore.Name},
            { _kGooglePlayNoAds, GooglePlay.Name}
        });

        // Initialization is asynchronous: the store reports back through OnInitialized or
        // OnInitializeFailed on this listener, and IsInitialized stays false until OnInitialized
        // has run.
        UnityPurchasing.Initialize(this, builder);
    }

    public GameObject internetConnectionPopupPrefab;
    [SerializeField] private GameObject noAdsBlackOverlayIndicatorPrefab;
    private GameObject _noAdsIndicator;
    /// <summary>
    /// Each failed check shows its popup and returns without touching the store or disabling input.
    /// </summary>
    public void BuyNoAds()
    {
        MySoundManager.Instance.PlaySFXTapButton();
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            internetConnectionPopupPrefab.Spawn();
        }
        else if(!GameCenterManager.IsLogged)
        {
            GameCenterManager.Instance.ShowPopupServiceUnavailable();
        }
        else
        {
            BuyProductID(_kNoAds);
        }
    }


    void BuyProductID(string productId)
    {
        // Input is disabled first, so every path that does not start a purchase (uninitialized
        // store, missing or unavailable product, exception) re-enables it below; on the purchase
        // path input stays off until ProcessPurchase or OnPurchaseFailed runs.
        MainMenuUIManager.Instance.DisableUserInput();
        try
        {
            if (IsInitialized())
            {
                Product product = _storeController.products.WithID(productId);
                if (product != null && product.availableToPurchase)
                {
                    // The overlay is spawned once and stretched over the main menu's parent using
                    // full anchors and zero offsets; later purchases only reactivate it.
                    if (_noAdsIndicator == null)
                    {
                        _noAdsIndicator = noAdsBlackOverlayIndicatorPrefab.Spawn();
                        _noAdsIndicator.transform.SetParent(MainMenuUIManager.Instance.transform.parent);
                        _noAdsIndicator.transform.localPosition = Vector3.zero;
                        _noAdsIndicator.transform.localScale = Vector3.one;

                        RectTransform rectTransform = _noAdsIndicator.GetSafeComponent<RectTransform>();
                        rectTransform.anchorMin = Vector2.zero;
                        rectTransform.anchorMax = Vector2.one;
                        rectTransform.offsetMin = Vector2.zero;
                        rectTransform.offsetMax = Vector2.zero;
                    }
                    else
                    {
                        _noAdsIndicator.SetActive(true);
                    }

                    // The native spinner runs alongside the overlay and is stopped by
                    // HideNoAdsIndicator.
                    Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
                    Handheld.StartActivityIndicator();

                    _storeController.InitiatePurchase(product);   
                }
                else
                {
                    HideNoAdsIndicator(false);
                    MainMenuUIManager.Instance.EnableUserInput();
                }
            }
            else
            {
                HideNoAdsIndicator(false);
                MainMenuUIManager.Instance.EnableUserInput();
            }
        }
        catch (Exception)
        {
            HideNoAdsIndicator(false);
            MainMenuUIManager.Instance.EnableUserInput();
        }
    }

    bool IsInitialized()
    {
        return _storeController != null && _storeExtensionProvider != null;
    }

    /// <summary>
    /// True recycles the overlay and clears the reference so the next purchase spawns a new one;
    /// false only deactivates it. The activity indicator is stopped either way, even when no
    /// overlay exists.
    /// </summary>
    private void HideNoAdsIndicator(bool isDestroy)
    {
        if(_noAdsIndicator!=null)
        {
            if(isDestroy)
            {
                _noAdsIndicator.Recycle();
                _noAdsIndicator = null;
            }
            else
            {
                _noAdsIndicator.SetActive(false);
            }
        }

        Handheld.StopActivityIndicator();
    }

    /// <summary>
    /// Static so the store handles outlive any single PurchaseManager instance.
    /// </summary>
    private static IStoreController _storeController;
    private static IExtensionProvider _storeExtensionProvider; 


    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        _storeController = controller;
        _storeExtensionProvider = extensions;
    }
    

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing has failed to initialize. Check InitializationFailureReason for more information.
    }


    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        // A product purchase attempt did not succeed. Check PurchaseFailureReason for more information.  

        HideNoAdsIndicator(false);
        // The null check covers scenes without a main menu.
        if(MainMenuUIManager.Instance != null)
        {
            MainMenuUIManager.Instance.EnableUserInput();
        }
    }

    /// <summary>
    /// Matches the purchased id ordinally against the generic no-ads id. On a match it sets the
    /// flag, saves, plays the success sound and notifies the main menu; any other product plays the
    /// failure sound. The overlay is recycled on success and only deactivated otherwise.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        bool purchaseDone = false;

        // The no-ads product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, _kNoAds, StringComparison.Ordinal))
        {
            purchaseDone = true;
            GameManager.NoAdsActive = true;
            UserDataHelper.SaveData();

            MySoundManager.Instance.PlaySFXShopBuySuccess();

            if(MainMenuUIManager.Instance != null)
            {
                MainMenuUIManager.Instance.OnBuyNoAdsSucceed();
            }
        }
        else
        {
            // Or ... an unknown product has been purchased by this user.
            purchaseDone = false;

            MySoundManager.Instance.PlaySFXShopBuyFails();
        }

        HideNoAdsIndicator(purchaseDone);
        if(MainMenuUIManager.Instance != null)
        {
            MainMenuUIManager.Instance.EnableUserInput();
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }
}
