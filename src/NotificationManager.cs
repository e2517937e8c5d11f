/*
 * Scene singleton that creates and shows all score notifications and holds their shared timing
 * settings. The two main-game banners are spawned once at Start and reused, so showing one just
 * replays it; each end-game popup is spawned fresh under this object and built by its Create call.
 * Every show method plays a sound first.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class NotificationManager : MonoBehaviour
{

    public Canvas UICanvas;

    [SerializeField]
    private GameObject maingamePassBestScorePrefab;
    [SerializeField]
    private GameObject maingameHasBeatFriendPrefab;

    [SerializeField]
    private GameObject endgameLeftBestScorePrefab;
    [SerializeField]
    private GameObject endgameLeftFriendScorePrefab;
    [SerializeField]
    private GameObject endgameFriendHasPassedYourScorePrefab;

    private MainGamePassBestScoreNotification _maingamePassBestScore;
    private MainGameHasBeatedFriendNotification _maingameHasBeatFriend;

    private static NotificationManager _instance;
    /// <summary>
    /// Seconds for end-game popups to scale in and to scale out.
    /// </summary>
    public float durationFading = 0.25f;
    /// <summary>
    /// Seconds a notification stays fully shown before hiding or handing over.
    /// </summary>
    public float delayTimeShow  = 1f;
    /// <summary>
    /// World units per second for main-game banners; their 5-unit slide lasts 5 / speedMove
    /// seconds.
    /// </summary>
    public float speedMove = 80f;

    public static NotificationManager Instance
    {
        get
        {
            // Falls back to searching the scene when accessed before Awake has run or after the
            // stored instance has been destroyed.
            if (_instance == null)
            {
                _instance = FindObjectOfType<NotificationManager>();
            }
            return _instance;
        }
    }

    void Awake()
    {
        if (_instance == null)
        {
            //If I am the first instance, make me the Singleton
            _instance = this;
        }
        else
        {
            // A second manager removes itself, so every caller reaches the first one.
            if(this != _instance)
            {
                Destroy(gameObject);
            }
        }
    }

    void Start()
    {
        LoadNotificationOnStart();
    }

    public void OnShowNotificationPassYourBestScore()
    {
        MySoundManager.Instance.PlaySFXNotificationMainGame();
        // The banner exists only after Start has spawned it; before that the sound plays but
        // nothing is shown.
        if (_maingamePassBestScore != null)
        {
            _maingamePassBestScore.ShowNotification();
        }
    }

    public void OnShowNotificationLeftYourBestScore(int remainScore)
    {
        MySoundManager.Instance.PlaySFXNotificationBestScoreComeOn();
        // The popup is parented to this object; its Create then places it at screen centre and
        // starts the animation.
        GameObject notificationObj = ObjectPoolExtensions.Spawn(endgameLeftBestScorePrefab, transform);
        EndGameLeftBestScoreNotification notification = notificationObj.GetComponent<EndGameLeftBestScoreNotification>();
        notification.Create(remainScore);
    }

    public void OnShowNotificationHaveBeatedFriend(Sprite avatar, string name)
    {
        MySoundManager.Instance.PlaySFXNotificationMainGame();
        if (_maingameHasBeatFriend != null)
        {
            _maingameHasBeatFriend.ShowNotification(avatar, name);
        }
    }
    
    public void OnShowNotificationLeftFriendScore(Sprite avatar, string name, int score, int remainScore)
    {
        MySoundManager.Instance.PlaySFXNotificationEndGame();
        GameObject notificationObj = ObjectPoolExtensions.Spawn(endgameLeftFriendScorePrefab, transform);
        EndGameLeftFriendBestScoreNotification notification = notificationObj.GetComponent<EndGameLeftFriendBestScoreNotification>();
        notification.Create(avatar, name, score, remainScore);
    }

    public void OnShowNotificationFriendHasPassedYourScore(Sprite avatar, string name, int score)
    {
        MySoundManager.Instance.PlaySFXNotificationEndGame();
        GameObject notificationObj = ObjectPoolExtensions.Spawn(endgameFriendHasPassedYourScorePrefab, transform);
        EndGameFriendHasPassBestScoreNotification notification = notificationObj.GetComponent<EndGameFriendHasPassBestScoreNotification>();
        notification.Create(avatar, name ,score);
    }

    void LoadNotificationOnStart()
    {
        // Spawned 20 units to the left and left there; Create only stores this object as the
        // parent and computes positions, and nothing moves until the banner is shown.
        _maingamePassBestScore              = ObjectPoolExtensions.Spawn(maingamePassBestScorePrefab, 20f * Vector3.left).GetComponent<MainGamePassBestScoreNotification>();
        _maingamePassBestScore.Create(transform);

        _maingameHasBeatFriend              = ObjectPoolExtensions.Spawn(maingameHasBeatFriendPrefab, 20f * Vector3.left).GetComponent<MainGameHasBeatedFriendNotification>();
        _maingameHasBeatFriend.Create(transform);
    }
}
