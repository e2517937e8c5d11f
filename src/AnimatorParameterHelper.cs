/*
 * Precomputes integer IDs for Animator parameter names with Animator.StringToHash, so callers such
 * as the player state-machine behaviours can pass a cached int to SetBool or SetFloat instead of
 * hashing a string on every call. Each field is a static readonly value, and nothing in the class
 * touches an Animator itself. The hash depends only on the string, so fields built from the same
 * name hold the same ID. Which controller's parameter such an ID affects depends only on the
 * Animator it is passed to.
 */
using UnityEngine;

/// <summary>
/// Static readonly fields are initialised before the class is first used, so each StringToHash call
/// runs once rather than on every access.
/// </summary>
public class AnimatorParameterHelper {
    
    [Header("Player Parameters")]
    public static readonly int PlayerJumper = Animator.StringToHash("Jumped") ;
    /// <summary>
    /// Same name as PetLanding, so both fields hold the same ID.
    /// </summary>
    public static readonly int PlayerLanding = Animator.StringToHash("Landing") ;
    public static readonly int PlayerSpring = Animator.StringToHash("Spring") ;
    public static readonly int PlayerStandDoubleSpring = Animator.StringToHash("StandDoubleSpring") ;

    /// <summary>
    /// The four death variants use separate names and so get separate IDs; PlayerDiedOnRing hashes
    /// RingFireDied.
    /// </summary>
    public static readonly int PlayerDied = Animator.StringToHash("Died") ;
    public static readonly int PlayerDiedOnRing = Animator.StringToHash("RingFireDied") ;
    public static readonly int PlayerDiedOnObstacle = Animator.StringToHash("ObstacleDied") ;
    public static readonly int PlayerGroundDied = Animator.StringToHash("GroundDied") ;
    public static readonly int PlayerRevival = Animator.StringToHash("Revival") ;
    /// <summary>
    /// Height and RandomChoice are written with SetFloat; PlayerLandingStateMachine sets them to
    /// 100 and 0 on entering its state.
    /// </summary>
    public static readonly int PlayerHeight = Animator.StringToHash("Height") ;
    public static readonly int PlayerClingSpin = Animator.StringToHash("ClingSpin") ;
    public static readonly int PlayerReleaseSpin = Animator.StringToHash("ReleaseSpin") ;
    public static readonly int PlayerChoiceRandom = Animator.StringToHash("RandomChoice") ;

    /// <summary>
    /// PetChoiceRandom below hashes RandomDied, so it names a different parameter from
    /// PlayerChoiceRandom, and PetPlayerDied hashes PlayerDied rather than Died.
    /// </summary>
    [Header("Pet Parameters")]
    public static readonly int PetChoiceRandom = Animator.StringToHash("RandomDied") ;
    public static readonly int PetPlayerDied = Animator.StringToHash("PlayerDied") ;
    public static readonly int PetStopMove = Animator.StringToHash("StopMove") ;
    public static readonly int PetRevival = Animator.StringToHash("PrepareRevival") ;
    public static readonly int PetResetToMove = Animator.StringToHash("ResetToMove") ;

    /// <summary>
    /// Also the name behind ObstacleJumping.
    /// </summary>
    public static readonly int PetJumping = Animator.StringToHash("Jumping") ;
    public static readonly int PetLanding = Animator.StringToHash("Landing") ;
    public static readonly int PetPlayerSpin = Animator.StringToHash("PlayerClingSpin") ;

    [Header("Obstacle Parameters")]
    public static readonly int ObstacleJumping = Animator.StringToHash("Jumping") ;
    /// <summary>
    /// The coin IDs come from Rotate and CollideWithPlayer, which no other field uses.
    /// </summary>
    public static readonly int CoinRotation = Animator.StringToHash("Rotate") ;
    public static readonly int CoinCollideWithPlayer = Animator.StringToHash("CollideWithPlayer") ;

    [Header("Viewer Parameters")]
    public static readonly int ViewerView = Animator.StringToHash("View") ;
    public static readonly int ViewerHappy = Animator.StringToHash("Happy") ;
    public static readonly int ViewerDisappointed = Animator.StringToHash("Disappointed") ;

    [Header("Tutorial Parameters")]
    public static readonly int TutorialHandDisappear = Animator.StringToHash("Disappear") ;
    /// <summary>
    /// Appear is shared with PopupsAppear, OpenButtonAppear and CountDownPanelAppear.
    /// </summary>
    public static readonly int TutorialPigAppear = Animator.StringToHash("Appear") ;
    /// <summary>
    /// Disappear is shared with TutorialHandDisappear, PopupsDisappear, OpenButtonDisappear and
    /// CountDownPanelDisappear, so all five values are equal.
    /// </summary>
    public static readonly int TutorialPigDisappear = Animator.StringToHash("Disappear") ;
    public static readonly int TutorialPigInstructionFinished = Animator.StringToHash("InstructionFinished") ;
    public static readonly int TutorialPigInstruction = Animator.StringToHash("Instruction") ;
    /// <summary>
    /// InstructionIndex is used by no other field, so its ID matches nothing else here.
    /// </summary>
    public static readonly int TutorialPigInstructionIndex = Animator.StringToHash("InstructionIndex") ;

    [Header("Notification Parameters")]
    public static readonly int NotificationAppearMainGame = Animator.StringToHash("MainGameAppear") ;
    /// <summary>
    /// The main-game and end-game notification IDs come from four separate names, so each can be
    /// set independently.
    /// </summary>
    public static readonly int NotificationAppearEndGame = Animator.StringToHash("EndGameAppear")  ;
    public static readonly int NotificationDisappearMainGame = Animator.StringToHash("MainGameDisappear") ;
    public static readonly int NotificationDisappearEndGame = Animator.StringToHash("EndGameDisappear") ;
    /// <summary>
    /// Hashes Happy, so it equals ViewerHappy.
    /// </summary>
    public static readonly int NotificationStatus = Animator.StringToHash("Happy") ;

    [Header("Coundown Parameters")]
    public static readonly int CoundownNotificationStartGame = Animator.StringToHash("StartGame") ;
    /// <summary>
    /// Equal to PlayerRevival, since both hash Revival.
    /// </summary>
    public static readonly int CoundownNotificationRevival = Animator.StringToHash("Revival") ;

    public static readonly int StartTransition = Animator.StringToHash("Start") ;
    
    /// <summary>
    /// Collided is also PodiumCollided.
    /// </summary>
    public static readonly int CharactersCollided = Animator.StringToHash("Collided") ;
    public static readonly int CharactersFastRun = Animator.StringToHash("FastRun") ;

    /// <summary>
    /// Started also backs CrossPromotionStarted.
    /// </summary>
    public static readonly int PodiumStarted = Animator.StringToHash("Started") ;
    public static readonly int PodiumCollided = Animator.StringToHash("Collided") ;
    public static readonly int PodiumCongratulated = Animator.StringToHash("Congratulated");
    /// <summary>
    /// Reset is shared by PodiumReset, LuckyWheelReset and CrossPromotionReset.
    /// </summary>
    public static readonly int PodiumReset = Animator.StringToHash("Reset") ;

    public static readonly int LuckyWheelReset = Animator.StringToHash("Reset") ;

    public static readonly int PopupsAppear = Animator.StringToHash("Appear") ;
    public static readonly int PopupsDisappear = Animator.StringToHash("Disappear") ;

    /// <summary>
    /// Blink equals ItemBlink; IsBlink is a separate name with a different ID.
    /// </summary>
    public static readonly int HeartBlink = Animator.StringToHash("Blink") ;
    public static readonly int HeartFlyOut = Animator.StringToHash("FlyOut") ;

    public static readonly int ItemSelected = Animator.StringToHash("Selected");
    public static readonly int IsBlink = Animator.StringToHash("IsBlink");

    public static readonly int LuckyWheelAllowUserInput = Animator.StringToHash("AllowUserInput") ;

    public static readonly int ButtonBlur = Animator.StringToHash("Blur") ;

    public static readonly int ItemBlink = Animator.StringToHash("Blink") ;

    public static readonly int ItemZoomOut = Animator.StringToHash("ZoomOut") ;

    //Cross Promotions
    public static readonly int CrossPromotionStarted = Animator.StringToHash("Started") ;
    public static readonly int CrossPromotionReset = Animator.StringToHash("Reset") ;
    public static readonly int CrossPromotionCountFinished = Animator.StringToHash("CountFinished");
    public static readonly int CrossPromotionFinished = Animator.StringToHash("Finished");

    /// <summary>
    /// Highlighted equals ButtonHighlighted, and CloseButtonPressed below equals ButtonPressed.
    /// </summary>
    public static readonly int CrossPromotionHighlighted = Animator.StringToHash("Highlighted") ;

    public static readonly int CloseButtonPressed = Animator.StringToHash("Pressed") ;
    public static readonly int CloseButtonNormal = Animator.StringToHash("Normal") ;

    // TVOS
    public static readonly int IsTVOS = Animator.StringToHash("IsTVOS") ;
    public static readonly int TVOSGiftAppear = Animator.StringToHash("TVOSGiftAppear") ;
    public static readonly int TVOSGiftDisappear = Animator.StringToHash("TVOSGiftDisappear") ;
    public static readonly int OpenButtonAppear = Animator.StringToHash("Appear") ;
    public static readonly int TVOSGiftOpen = Animator.StringToHash("TVOSGiftOpen") ;
    public static readonly int OpenButtonDisappear = Animator.StringToHash("Disappear") ;
    public static readonly int OnTouchGift = Animator.StringToHash("OnTouch") ;
    /// <summary>
    /// Same ID as the other Appear fields, and CountDownPanelDisappear below matches every
    /// Disappear field.
    /// </summary>
    public static readonly int CountDownPanelAppear = Animator.StringToHash("Appear") ;
    public static readonly int CountDownPanelDisappear = Animator.StringToHash("Disappear") ;
    public static readonly int IsCountingDown = Animator.StringToHash("IsCountingDown") ;

    public static readonly int EnableFocus = Animator.StringToHash("Enable") ;
    public static readonly int DisableFocus = Animator.StringToHash("Disable") ;
    public static readonly int NormalGiftAppear = Animator.StringToHash("NormalGiftAppear") ;

    public static readonly int ButtonHighlighted = Animator.StringToHash("Highlighted");
    public static readonly int ButtonPressed = Animator.StringToHash("Pressed");
    /// <summary>
    /// Hashes IsBlur, which is distinct from the Blur behind ButtonBlur.
    /// </summary>
    public static readonly int DoubleCoinsBlurEffect = Animator.StringToHash("IsBlur");
}
