/*
 * Holds string identifiers, mostly tag names, as static readonly fields, so callers share one
 * spelling instead of repeating literals. Because these are static readonly rather than const, the
 * values are fixed at type initialization but cannot be used as switch case labels or attribute
 * arguments. Editing a value here does not rename anything in Unity's tag list or in scenes. If a
 * string is used as a tag, the project's Tag Manager and any scene objects must be changed to
 * match it.
 */
using UnityEngine;

public class TagManagement {
    /// <summary>
    /// Untagged, Respawn, Finish, EditorOnly, MainCamera, Player and GameController match the tags
    /// Unity defines in every project. Objects tagged EditorOnly are left out of builds.
    /// </summary>
    public static readonly string Untagged = "Untagged";

    public static readonly string Respawn = "Respawn";

    public static readonly string Finish = "Finish";

    public static readonly string EditorOnly = "EditorOnly";

    public static readonly string MainCamera = "MainCamera";

    public static readonly string Player = "Player";

    public static readonly string GameController = "GameController";

    /// <summary>
    /// The remaining names are not Unity defaults. Any that is used as a tag must first be added to
    /// the Tag Manager, because Unity reports an error when comparing or searching with an
    /// undefined tag.
    /// </summary>
    public static readonly string PetTag = "PetTag";

    public static readonly string PlayerTag = "PlayerTag";

    /// <summary>
    /// These two strings differ only in Normal versus Double. Matching is on the exact string,
    /// including its case.
    /// </summary>
    public static readonly string ObstacleJumpNormalTag = "ObstacleJumpNormalTag";
    public static readonly string ObstacleJumpDoubleTag = "ObstacleJumpDoubleTag";

    public static readonly string SwingSwingRopeTag = "SwingSwingRopeTag";

    public static readonly string RingFireTag = "RingFireTag";
    public static readonly string RingFireScoreTag = "RingFireScoreTag";

    public static readonly string FacebookManagerTag = "FacebookManagerTag";
    public static readonly string BonusBarTag = "BonusBarTag";

    public static readonly string ObstacleParentTag = "ObstacleParentTag";
    public static readonly string GlobalLeaderboardManagerTag = "GlobalLeaderboardManagerTag";

    public static readonly string RopeSwingRopeTag = "RopeSwingRopeTag";
    public static readonly string CrossbeamTag = "CrossbeamTag";
    public static readonly string SFXCheeringTag = "SFXCheeringTag";
    public static readonly string BonusEntryColliderTag = "BonusEntryColliderTag";
    public static readonly string IgnoreTouchPanelTag = "IgnoreTouchPanelTag";
    public static readonly string RacerayTag = "RacerayTag";
    public static readonly string UICameraTag = "UICameraTag";
    public static readonly string BGCameraTag = "BGCameraTag";
    public static readonly string BackgroundDataTag = "BackgroundDataTag";

    /// <summary>
    /// These two values have no Tag suffix, unlike most of the neighbouring entries. The field name
    /// alone does not show how a string is used.
    /// </summary>
    public static readonly string FxTemporaire = "FxTemporaire";
    public static readonly string MainMenuCharacters = "MainMenuCharacters";

    public static readonly string SFXBestNewScoreTag = "SFXBestNewScoreTag";
    public static readonly string BGMIntroTag = "BGMIntroTag";
    public static readonly string BGMMainGameTag = "BGMMainGameTag";
    public static readonly string SFXSpinLuckyWheelTag = "SFXSpinLuckyWheelTag";
    public static readonly string SFXCharacterAppearCheeringTag = "SFXCharacterAppearCheeringTag";


    /// <summary>
    /// These four share a stem with the earlier ...Tag fields but hold different strings, for
    /// example BGMMainGame versus BGMMainGameTag. The two fields are therefore not interchangeable.
    /// </summary>
    public static readonly string BGMMainGame = "BGMMainGame";
    public static readonly string SFXSpinLuckyWheel = "SFXSpinLuckyWheel";
    public static readonly string BGMIntro = "BGMIntro";
    public static readonly string SFXBestNewScore = "SFXBestNewScore";

    public static readonly string Congratulator = "Congratulator";
    public static readonly string SFXScrollLeaderboardTag = "SFXScrollLeaderboardTag";

    public static readonly string AdsGift = "AdsGift";

    public static readonly string BGMMainMenu = "BGMMainMenu";
    public static readonly string BGMEndGame = "BGMEndGame";

    public static readonly string LuckyWheelController = "LuckyWheelController";
    public static readonly string EndGameTransition = "EndGameTransition";
    public static readonly string LeaderBoardPopup = "LeaderBoardPopup";
    public static readonly string MainGameManager = "MainGameManager";
    public static readonly string MenuManager = "MenuManager";
    public static readonly string EndGamePopup = "EndGamePopup";
    public static readonly string UiParticles = "UiParticles";
    public static readonly string LuckyWheelItemsReferences = "LuckyWheelItemsReferences";
    public static readonly string UiEndGameFireWorkController = "UiEndGameFireWorkController";
    public static readonly string EventSystemReference = "EventSystemReference";
    public static readonly string EasyInputHelper = "EasyInputHelper";

    /// <summary>
    /// Each field name here matches its string. Renaming a field alone changes nothing at runtime,
    /// because lookups use the value.
    /// </summary>
    public static readonly string SkipTutorial = "SkipTutorial";
    public static readonly string DebugPanel = "DebugPanel";
    public static readonly string MainGameDisplay = "MainGameDisplay";
    public static readonly string PopupUiEndGame = "PopupUiEndGame";
    public static readonly string InternetConnectionPanel = "InternetConnectionPanel";
}
