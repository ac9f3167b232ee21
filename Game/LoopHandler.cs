/*
 * Holds the state of a game loop controller as a Unity component. Static integer codes name the
 * device platform, screen aspect ratios, the main screens from splash to stage clear, and the
 * enter, update and exit sub-states. Static fields carry the current and pending loop state, pause
 * and end-of-stage request flags, per-stage progress arrays and option switches, and they are
 * shared by every instance. Instance fields hold the scene's renderers, text objects, textures and
 * button scripts, alongside private timers and flags.
 */
using System;
using UnityEngine;

[Serializable]
public partial class LoopHandler : MonoBehaviour
{
    /// <summary>
    /// Sets isAppLicensed to true so the flag starts set. It then writes the same -1 and NONE
    /// values that the field initializers already give timer4, currentAchievementIndex and
    /// subMenuState.
    /// </summary>
    public LoopHandler ( ) {
    	this.isAppLicensed = true;
    	this.timer4 = -1;
    	this.currentAchievementIndex = -1;
    	this.subMenuState = LoopHandler.NONE;
    }

    /// <summary>
    /// Platform codes are iOS 0, Android 1 and desktop 2. devicePlatform starts at the desktop
    /// value.
    /// </summary>
    public static int PLATFORM_ANDROID = 1;
    public static int PLATFORM_IOS = 0;
    public static int PLATFORM_DESKTOP = 2;
    /// <summary>
    /// Aspect ratios are stored as width divided by height and cut to two decimals, so 4:3 becomes
    /// 1.33 and 16:9 becomes 1.77. Sorted, the values run 1.33, 1.5, 1.6, 1.66, 1.7, 1.77 and 1.8,
    /// and two of them, 1.66 and 1.7, are both labelled 5:3.
    /// </summary>
    public static float SCREEN_AR_3_2 = 1.5f;
    public static float SCREEN_AR_4_3 = 1.33f;
    public static float SCREEN_AR_5_3 = 1.66f;
    public static float SCREEN_AR_5_3_B = 1.7f;
    public static float SCREEN_AR_16_9 = 1.77f;
    public static float SCREEN_AR_16_10 = 1.6f;
    public static float SCREEN_AR_9_5 = 1.8f;
    /// <summary>
    /// Main screen codes run from 0 (SPLASH_STATE, the starting value of loopMainState) to 8
    /// (STAGECLEAR_STATE), with no gaps and no repeats.
    /// </summary>
    public static int MAIN_STATE = 1;
    public static int STAGES_STATE = 2;
    public static int INGAME_STATE = 3;
    public static int OPTIONS_STATE = 4;
    public static int STORE_STATE = 5;
    public static int PAUSE_STATE = 6;
    public static int GAMEOVER_STATE = 7;
    public static int STAGECLEAR_STATE = 8;
    public static int SPLASH_STATE = 0;
    /// <summary>
    /// Sub-state codes reuse 0 and 1, the same numbers as SPLASH_STATE and MAIN_STATE. A sub-state
    /// value only has meaning when compared with ENTER_STATE, UPDATE_STATE and EXIT_STATE.
    /// </summary>
    public static int ENTER_STATE = 0;
    public static int UPDATE_STATE = 1;
    public static int EXIT_STATE = 2;
    /// <summary>
    /// SHOW_SUBMENU is 0 and HIDE_SUBMENU is 1. subMenuState starts at NONE, which matches neither.
    /// </summary>
    public static int HIDE_SUBMENU = 1;
    public static int SHOW_SUBMENU = 0;
    /// <summary>
    /// -1 is the sentinel for "no state". It cannot clash with any main state, sub-state or submenu
    /// code, because all of those are 0 or above.
    /// </summary>
    public static int NONE = -1;
    public static string CHECKPOINT1_STR = "0";
    public static string CHECKPOINT2_STR = ":";
    public static string CHECKPOINT3_STR = ":0";
    /// <summary>
    /// Only isAppLicensed is set true, by the constructor. Every other flag here keeps the C#
    /// default of false.
    /// </summary>
    private bool isAppLicensed;
    private bool isAmazonVersion;
    private bool isInAppBillingSupported;
    private bool isContent1Unlocked;
    private bool isContent2Unlocked;
    private bool isBannerCreated;
    private bool isNextStageAvailable;
    private bool needInGameFadeIn;
    private bool needTextCombo;
    private bool needTwitterPost;
    private bool needFacebookPost;
    /// <summary>
    /// timer1 to timer3 start at 0, while timer4 alone starts at -1.
    /// </summary>
    private float timer1;
    private float timer2;
    private float timer3;
    private float timer4 = -1;
    /// <summary>
    /// Starting at -1 puts currentAchievementIndex outside every valid array index until something
    /// assigns it.
    /// </summary>
    private int currentAchievementIndex = -1;
    private int subMenuState = LoopHandler.NONE;
    private int currentSnapshot;
    /// <summary>
    /// Holds a Unity AsyncOperation, which reports progress and completion through isDone and
    /// progress while the operation runs in the background.
    /// </summary>
    private AsyncOperation splashUnloadOp;
    /// <summary>
    /// Unity serializes these public Renderer fields, so the Inspector sets them. Any field left
    /// unassigned stays null.
    /// </summary>
    public Renderer eLogoRenderer;
    public Renderer eTitleRenderer;
    public Renderer eCometRenderer;
    public Renderer eSnapshotRenderer;
    public Renderer ePadlockRenderer;
    public Renderer eStar1MenuRenderer;
    public Renderer eStar2MenuRenderer;
    public Renderer eStar3MenuRenderer;
    public Renderer eChronoRenderer;
    public Renderer eStar1InGameRenderer;
    public Renderer eStar2InGameRenderer;
    public Renderer eStar3InGameRenderer;
    public Renderer eIAPContent1Renderer;
    public Renderer eIAPContent2Renderer;
    public Renderer eIAPBg1Renderer;
    public Renderer eIAPBg2Renderer;
    public Renderer eIAPBg3Renderer;
    public Renderer eEnergyBarOutRenderer;
    public Renderer eEnergyBarInRenderer;
    public Renderer eCupRenderer;
    public Renderer bgMainRenderer;
    public Renderer bgMainRenderer2;
    public Renderer bgBlackRenderer;
    public Renderer bgBlackTrickRenderer;
    public Renderer buttonStartRenderer;
    public Renderer buttonStoreRenderer;
    public Renderer buttonMoreGamesRenderer;
    public Renderer buttonOptionsRenderer;
    public Renderer buttonSocialGamingRenderer;
    public Renderer buttonSocialTwitterRenderer;
    public Renderer buttonSocialFacebookRenderer;
    public Renderer buttonQuitRenderer;
    public Renderer buttonMusicRenderer;
    public Renderer buttonSoundRenderer;
    public Renderer buttonHowToRenderer;
    public Renderer buttonClearRenderer;
    public Renderer buttonPlayRenderer;
    public Renderer buttonBack1Renderer;
    public Renderer buttonBack2Renderer;
    public Renderer buttonBack3Renderer;
    public Renderer buttonBuy1Renderer;
    public Renderer buttonBuy2Renderer;
    public Renderer buttonArrowLeftRenderer;
    public Renderer buttonArrowRightRenderer;
    public Renderer buttonMenuRenderer;
    public Renderer buttonResumeRenderer;
    public Renderer buttonResume2Renderer;
    public Renderer buttonRetryRenderer;
    public Renderer buttonNextStageRenderer;
    public Renderer buttonPauseRenderer;
    public Renderer frameInGameRenderer;
    /// <summary>
    /// These private Transform fields have no initializer here and stay null until they are
    /// assigned.
    /// </summary>
    private Transform eIAPContent1Transform;
    private Transform eIAPContent2Transform;
    private Transform eStar1InGameTransform;
    private Transform eStar2InGameTransform;
    private Transform eStar3InGameTransform;
    private Transform buttonStartTransform;
    private Transform buttonStoreTransform;
    private Transform buttonMoreGamesTransform;
    private Transform buttonOptionsTransform;
    private Transform buttonSocialGamingTransform;
    private Transform buttonSocialTwitterTransform;
    private Transform buttonSocialFacebookTransform;
    private Transform buttonQuitTransform;
    private Transform buttonMusicTransform;
    private Transform buttonSoundTransform;
    private Transform buttonHowToTransform;
    private Transform buttonClearTransform;
    private Transform buttonPlayTransform;
    private Transform buttonBack1Transform;
    private Transform buttonBack2Transform;
    private Transform buttonBack3Transform;
    private Transform buttonBuy1Transform;
    private Transform buttonBuy2Transform;
    private Transform buttonArrowLeftTransform;
    private Transform buttonArrowRightTransform;
    private Transform buttonMenuTransform;
    private Transform buttonResumeTransform;
    private Transform buttonResume2Transform;
    private Transform buttonRetryTransform;
    private Transform buttonNextStageTransform;
    private Transform buttonPauseTransform;
    private Transform frameInGameTransform;
    /// <summary>
    /// These saved positions start as Vector3.zero.
    /// </summary>
    private Vector3 buttonMenuDefaultPos;
    private Vector3 buttonResumeDefaultPos;
    private Vector3 buttonRetryDefaultPos;
    private Vector3 buttonNextStageDefaultPos;
    /// <summary>
    /// These private Collider fields have no initializer and stay null until they are assigned.
    /// </summary>
    private Collider buttonStartCollider;
    private Collider buttonStoreCollider;
    private Collider buttonMoreGamesCollider;
    private Collider buttonOptionsCollider;
    private Collider buttonSocialGamingCollider;
    private Collider buttonSocialTwitterCollider;
    private Collider buttonSocialFacebookCollider;
    private Collider buttonQuitCollider;
    private Collider buttonMusicCollider;
    private Collider buttonSoundCollider;
    private Collider buttonHowToCollider;
    private Collider buttonClearCollider;
    private Collider buttonPlayCollider;
    private Collider buttonBack1Collider;
    private Collider buttonBack2Collider;
    private Collider buttonBack3Collider;
    private Collider buttonBuy1Collider;
    private Collider buttonBuy2Collider;
    private Collider buttonArrowLeftCollider;
    private Collider buttonArrowRightCollider;
    private Collider buttonMenuCollider;
    private Collider buttonResumeCollider;
    private Collider buttonResume2Collider;
    private Collider buttonRetryCollider;
    private Collider buttonNextStageCollider;
    private Collider buttonPauseCollider;
    private Collider frameInGameCollider;
    /// <summary>
    /// TextMesh objects are text placed in the 3D scene, so the camera renders them with the rest
    /// of the world.
    /// </summary>
    public TextMesh textWorldNameTextMesh;
    public TextMesh textStageNumberTextMesh;
    public TextMesh textPlayTimeTextMesh;
    public TextMesh textCode;
    public TextMesh textGraphics;
    public TextMesh textMusics;
    public TextMesh textSpecialTnx;
    public TextMesh textCode1;
    public TextMesh textCode2;
    public TextMesh textGraphics1;
    public TextMesh textMusics1;
    public TextMesh textMusics2;
    public TextMesh textMusics3;
    public TextMesh textSpecialTnx1;
    public TextMesh textSpecialTnx2;
    public TextMesh textSpecialTnx3;
    public TextMesh textSpecialTnx4;
    public TextMesh textSpecialTnx5;
    public TextMesh textGameVersion;
    public TextMesh textLANBEVIAWebsite;
    public TextMesh storeText1;
    public TextMesh storeText2;
    public TextMesh storeText3;
    /// <summary>
    /// GUIText objects are Unity's legacy screen-space text. Their positions are given in viewport
    /// coordinates, not world space.
    /// </summary>
    public GUIText textPause;
    public GUIText textGameOver;
    public GUIText textStageClear;
    public GUIText textCombo;
    public GUIText textScore;
    public GUIText textCheckPointTimer;
    public GUIText textTimeOut;
    public GUIText textTimeBonus;
    public GUIText textLoading;
    public GUIText textCalibrating;
    public GUIText textStatPlayTime;
    public GUIText textStatTraveledMeters;
    public GUIText textStatBurnedBirdCount;
    public GUIText textStatEnergyComboCount;
    public GUIText textStatEnergyMaxHits;
    public GUIText textStatTotalScore;
    public GUIText textStatTotalStars;
    public GUIText textCurrentUnlockedAchievement;
    /// <summary>
    /// The textures come in on/off pairs for the music, sound and how-to buttons. stageSnapTexList
    /// is an array that stays null until something allocates it.
    /// </summary>
    private Texture2D fillStarTexture;
    private Texture2D emptyStarTexture;
    private Texture2D cupTex;
    private Texture2D[] stageSnapTexList;
    private Texture2D buttonMusicOnTex;
    private Texture2D buttonMusicOffTex;
    private Texture2D buttonSoundOnTex;
    private Texture2D buttonSoundOffTex;
    private Texture2D buttonHowToOnTex;
    private Texture2D buttonHowToOffTex;
    /// <summary>
    /// These public references to other scripts and to the camera transform are set through the
    /// Inspector.
    /// </summary>
    public CameraHandler camScript;
    public StageHandler stageScript;
    public PresentationPlayerHandler presentationPlayerScript;
    public ShootingStarGenerator shootingStarGeneratorScript;
    public Transform camTransform;
    /// <summary>
    /// Each button has its own ButtonStandardHandler field. The two arrow buttons use
    /// ButtonArrowHandler instead.
    /// </summary>
    private ButtonStandardHandler buttonStartScript;
    private ButtonStandardHandler buttonStoreScript;
    private ButtonStandardHandler buttonMoreGamesScript;
    private ButtonStandardHandler buttonOptionsScript;
    private ButtonStandardHandler buttonSocialGamingScript;
    private ButtonStandardHandler buttonSocialTwitterScript;
    private ButtonStandardHandler buttonSocialFacebookScript;
    private ButtonStandardHandler buttonQuitScript;
    private ButtonStandardHandler buttonMusicScript;
    private ButtonStandardHandler buttonSoundScript;
    private ButtonStandardHandler buttonHowToScript;
    private ButtonStandardHandler buttonClearScript;
    private ButtonStandardHandler buttonPlayScript;
    private ButtonStandardHandler buttonBack1Script;
    private ButtonStandardHandler buttonBack2Script;
    private ButtonStandardHandler buttonBack3Script;
    private ButtonStandardHandler buttonBuy1Script;
    private ButtonStandardHandler buttonBuy2Script;
    private ButtonStandardHandler buttonMenuScript;
    private ButtonStandardHandler buttonResumeScript;
    private ButtonStandardHandler buttonResume2Script;
    private ButtonStandardHandler buttonRetryScript;
    private ButtonStandardHandler buttonNextStageScript;
    private ButtonStandardHandler buttonPauseScript;
    private TextStageNumberHandler textStageNumberScript;
    private ButtonArrowHandler buttonArrowLeftScript;
    private ButtonArrowHandler buttonArrowRightScript;
    /// <summary>
    /// These statics belong to the type, not to one component. They keep their values across scene
    /// loads for as long as the scripting domain lives, and they start as desktop and 3:2.
    /// </summary>
    public static int devicePlatform = LoopHandler.PLATFORM_DESKTOP;
    public static float deviceScreenAR = LoopHandler.SCREEN_AR_3_2;
    /// <summary>
    /// xWidth and yHeight start at 0.
    /// </summary>
    public static float xWidth;
    public static float yHeight;
    /// <summary>
    /// The loop starts on the splash screen in its enter sub-state, with both the previous and the
    /// pending state set to NONE.
    /// </summary>
    public static int loopMainState = LoopHandler.SPLASH_STATE;
    public static int loopSubState = LoopHandler.ENTER_STATE;
    public static int loopPrevState = LoopHandler.NONE;
    public static int loopNewState = LoopHandler.NONE;
    /// <summary>
    /// These request flags are plain statics that start false, so any script that can reach the
    /// type can set them.
    /// </summary>
    public static bool gameInPause;
    public static bool needPauseState;
    public static bool needGameOverState;
    public static bool needStageClearState;
    public static bool needHowToPlayPause;
    /// <summary>
    /// Unlike its neighbours, this is an int rather than a bool, and it starts at 0.
    /// </summary>
    public static int needTimeBonusText;
    /// <summary>
    /// These arrays start null, so indexing one before it is allocated throws a
    /// NullReferenceException.
    /// </summary>
    public static bool[] howToTextsNeededList;
    public static int[] stagesUnlockedList;
    public static int[] starsCollectedList;
    public static int[] playTimeMinutesList;
    public static int[] playTimeSecondsList;
    public static bool[] achievementsUnlocked;
    /// <summary>
    /// The option switches are ints where 1 means on. Music, sound and how-to-play all start on.
    /// </summary>
    public static int enableHowToPlay = 1;
    public static int enableMusic = 1;
    public static int enableSound = 1;
}
