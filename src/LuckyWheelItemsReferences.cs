/*
 * Creates the end-game ads gift from a prefab under this object at giftPosition, configures its
 * AdsGift script, and hands both the object and the script to the end-game transition script.
 */
using BraroNia.InfinityRoad.Data;
using UnityEngine;

/// <summary>
/// Mainly saving all the objects so that later the controller scripts can use these
/// </summary>
public class LuckyWheelItemsReferences : MonoBehaviour
{
    public static readonly string AdsGiftLayer = "AdsGift";
    public static readonly string DefaultLayer = "Default";

    public Camera uiCamera;
    public GameObject heartObject;

    [HideInInspector]
    public GameObject adsGiftObject;
    public GameObject plusTwentyObject;
    [HideInInspector]
    public AdsGift adsGiftScript;
    public GameObject adsGiftPrefabs;
    public GameObject tvosGiftPrefabs;
    public GameObject buttonFucusPrefab;
    public GameObject buttonFocusContainer;

    [HideInInspector]
    public GameObject tvosGiftObject;
    [HideInInspector]
    public TVOSGiftReferences tvosGiftReferences;


    public EndGameTransition endGameTranistionScript;

    public MainGameDisplay mainGameDisplayScript;
    [HideInInspector]
    public GiftPanelController giftPanelController;

    public Vector3 giftPosition;
    public Vector3 tvosGiftPositon;

    
	void Start ()
    {
        // Insantiate the gift item
        adsGiftObject = Instantiate(adsGiftPrefabs);
        // Parented first, so the following localPosition places the gift relative to this object.
        adsGiftObject.transform.SetParent(gameObject.transform);
        adsGiftObject.transform.localPosition = giftPosition;

        // Cache the ads gift controller script

        adsGiftScript = adsGiftObject.GetComponent<AdsGift>();
        adsGiftScript.SetType(false);
        // The gift gets the plus-twenty object, the end-game menu type and a link to the
        // transition script, which in turn receives the gift below, so each side can reach the
        // other.
        adsGiftScript.itemPlus20 = plusTwentyObject;
        adsGiftScript.menuType = AdsGift.MenuType.EndGame;
        adsGiftScript.endGameTransitionScript = endGameTranistionScript;

        endGameTranistionScript.adsGift = adsGiftObject;
        endGameTranistionScript.adsGiftScript = adsGiftScript;
    }
}
