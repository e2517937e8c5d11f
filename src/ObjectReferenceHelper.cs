/*
 * Gives scripts one shared scene object that holds inspector-assigned references to main-game
 * panels and controllers, reached through the static Instance property. The property finds the
 * object in the scene on first use if Awake has not yet stored it, and Awake keeps the first
 * instance and destroys the whole GameObject of any later duplicate.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class ObjectReferenceHelper : MonoBehaviour
{
    [Header("Object spawn runtime")] [SerializeField]
    private GameObject debugModePrefab;

    [Header("Refecence in MainGame")] public GameObject controlPlayerPanel;
    public GameObject endGamePanel;
    public GameObject crossPromotionPanel;
    public EndGameTransition endGameTransition;
    public LuckyWheelController luckyWheelController;

    private static ObjectReferenceHelper _instance = null;

    public static ObjectReferenceHelper Instance
    {
        get
        {
            if (_instance == null)
            {
                // FindObjectOfType returns null when no such component is active, so Instance can
                // still be null here.
                _instance = (ObjectReferenceHelper)FindObjectOfType(typeof(ObjectReferenceHelper));
            }

            return _instance;
        }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            if (this != _instance)
            {
                Destroy(this.gameObject);
            }
        }
    }

    void Start()
    {
    }
}
