/*
 * Holds inspector-tunable settings for a button focus effect along with static button name
 * strings. The class defines no methods, so other code has to read these values.
 */
using UnityEngine;

public class ButtonFocusController : MonoBehaviour {

    /// <summary>
    /// fxObject, buttonFocus and fxScale are set in the inspector; nothing in this class moves,
    /// shows or scales them.
    /// </summary>
    public GameObject fxObject = null ;
    public GameObject buttonFocus = null ;
    public float changeStateThreshold = .1f ;
    public Vector3 fxScale = Vector3.one ;

    /// <summary>
    /// Canvas Group's alpha 
    /// </summary>
    public float disableAlpha = 76f ;
    public float paddingGiftPos = 200f ;
    public float originalMoveSpeed = 10f ;

    public static readonly string PlayButtonName = "Play Button" ;
    public static readonly string GiftFakeButton = "GiftFakeButton" ;
    public static readonly string SoundButtonName = "Sound Button" ;
    public static readonly string SoundOffButtonName = "Sound Off Button" ;

    public static readonly string EndGameLeaderBoardButtonName = "LeaderboardButton" ;
    /// <summary>
    /// EndGameRestartButtonName and RestartButtonName hold identical text, so they are
    /// interchangeable in any string comparison.
    /// </summary>
    public static readonly string EndGameRestartButtonName = "RestartButton" ;

    public static readonly string LuckyWheelButtonName = "Button" ;

    public static readonly string PopupReplayButtonName = "ReplayButton" ;
    public static readonly string PopupYesButtonName = "YesButton" ;
    public static readonly string PopupNoButtonName = "NoButton" ;
    public static readonly string PopupCloseButtonName = "CloseButton" ;
    public static readonly string LikeButtonName = "LikeButton" ;

    public static readonly string RestartButtonName = "RestartButton" ;
}
