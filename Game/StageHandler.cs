using System;
using UnityEngine;

/// <summary>
/// Drives one stage at a time. Init loads assets and builds the level, Update times play, spawns
/// scenery and detects the end, Clear starts tearing the level down over several frames, and
/// ClearFinal releases what Init loaded.
/// </summary>
[Serializable]
public class StageHandler : MonoBehaviour
{
    /// <summary>
    /// Left at its default of 0, which keeps it distinct from NONE (-1), UPDATING (1) and CLEARING
    /// (2).
    /// </summary>
    public static int INITING;
    /// <summary>
    /// Resting state before the first Init and after the CLEARING pass ends. No branch of Update
    /// matches it, so a frame spent in NONE does nothing. currentStage reuses the same -1 to mean
    /// that no stage has been chosen yet.
    /// </summary>
    public static int NONE = -1;
    /// <summary>
    /// The only state in which Update advances the timers, spawns scenery and checks for the end of
    /// the stage. Init never sets it directly; it is entered on the first unpaused frame after
    /// Init.
    /// </summary>
    public static int UPDATING = 1;
    /// <summary>
    /// Set by Clear. In this state Update runs only the block teardown loop, once per unpaused
    /// frame, until a frame finds no remaining block with children.
    /// </summary>
    public static int CLEARING = 2;
    /// <summary>
    /// Moves NONE → INITING in Init, INITING → UPDATING on the next Update, UPDATING → CLEARING in
    /// Clear, and CLEARING → NONE once every block is gone.
    /// </summary>
    public int stageState;
    /// <summary>
    /// currentStage equal to this value marks the final stage, and finishing it sets
    /// isGameComplete.
    /// </summary>
    public static int STAGES_COUNT = 18;
    /// <summary>
    /// Minimum total block width per stage, in the same units as BoxCollider.size.x. LoadLevel
    /// keeps adding blocks until the total reaches it, so the built stage can be longer by up to
    /// one block.
    /// </summary>
    public static int MAX_STAGE_1_LENGHT = 470;
    /// <summary>
    /// Stages 2 to 18 follow the same rule, and each cap is read only by its own branch in
    /// LoadLevel. The caps mostly repeat 470, 525 and 540 in groups of three, with 460, 460 and 560
    /// for stages 4 to 6 and 465 for stage 10.
    /// </summary>
    public static int MAX_STAGE_2_LENGHT = 525;
    public static int MAX_STAGE_3_LENGHT = 540;
    public static int MAX_STAGE_4_LENGHT = 460;
    public static int MAX_STAGE_5_LENGHT = 460;
    public static int MAX_STAGE_6_LENGHT = 560;
    public static int MAX_STAGE_7_LENGHT = 470;
    public static int MAX_STAGE_8_LENGHT = 525;
    public static int MAX_STAGE_9_LENGHT = 540;
    public static int MAX_STAGE_10_LENGHT = 465;
    public static int MAX_STAGE_11_LENGHT = 525;
    public static int MAX_STAGE_12_LENGHT = 540;
    public static int MAX_STAGE_13_LENGHT = 470;
    public static int MAX_STAGE_14_LENGHT = 525;
    public static int MAX_STAGE_15_LENGHT = 540;
    public static int MAX_STAGE_16_LENGHT = 470;
    public static int MAX_STAGE_17_LENGHT = 525;
    public static int MAX_STAGE_18_LENGHT = 540;
    /// <summary>
    /// Seconds loaded into timerCheckPoint when the stage is built, then counted down by Update.
    /// </summary>
    public static int STAGE_1_START_TIMER = 60;
    /// <summary>
    /// Stage k reads STAGE_k_START_TIMER only in LoadLevel, where the int is converted into the
    /// float timerCheckPoint. The values fall from 60 for stages 1–3 through 55, 50 and 45 to 42
    /// for stage 15 and 30 for stages 16–18.
    /// </summary>
    public static int STAGE_2_START_TIMER = 60;
    public static int STAGE_3_START_TIMER = 60;
    public static int STAGE_4_START_TIMER = 55;
    public static int STAGE_5_START_TIMER = 55;
    public static int STAGE_6_START_TIMER = 55;
    public static int STAGE_7_START_TIMER = 50;
    public static int STAGE_8_START_TIMER = 50;
    public static int STAGE_9_START_TIMER = 50;
    public static int STAGE_10_START_TIMER = 45;
    public static int STAGE_11_START_TIMER = 45;
    public static int STAGE_12_START_TIMER = 45;
    public static int STAGE_13_START_TIMER = 45;
    public static int STAGE_14_START_TIMER = 45;
    public static int STAGE_15_START_TIMER = 42;
    public static int STAGE_16_START_TIMER = 30;
    public static int STAGE_17_START_TIMER = 30;
    public static int STAGE_18_START_TIMER = 30;
    /// <summary>
    /// While true, Update stops advancing playTime and timerCheckPoint. Clear resets it to false.
    /// </summary>
    public static bool stageDone = false;
    /// <summary>
    /// Raised only by Update, on a frame where the end-of-stage conditions hold and currentStage
    /// equals STAGES_COUNT. Update never lowers it, so once true it stays true for the rest of that
    /// stage and through Clear.
    /// </summary>
    public static bool isGameComplete = false;
    /// <summary>
    /// Accumulates unpaused time while the stage is running and not done. Clear resets it.
    /// </summary>
    public static float playTime = 0;
    /// <summary>
    /// Counts down from the stage's start value while the stage runs, and is held at zero once it
    /// reaches it.
    /// </summary>
    public static float timerCheckPoint = 0;
    /// <summary>
    /// Per-world numerator of the scenery spawn interval. Update divides it by CameraHandler.speed
    /// to get seconds between attempts.
    /// </summary>
    public static float WORLD_01_FG_VALUE = 10;
    /// <summary>
    /// Worlds 2 to 6 use 13, 11, 11, 10 and 14. At a camera speed of 5, world 1's value of 10 gives
    /// a spawn attempt every 2 seconds and world 6's value of 14 one every 2.8 seconds. Doubling
    /// the speed halves both.
    /// </summary>
    public static float WORLD_02_FG_VALUE = 13;
    public static float WORLD_03_FG_VALUE = 11;
    public static float WORLD_04_FG_VALUE = 11;
    public static float WORLD_05_FG_VALUE = 10;
    public static float WORLD_06_FG_VALUE = 14;
    public static string COMET_TAG = "comet";
    public static string COMET_AURA_TAG = "comet-aura";
    public static string ENERGY_TAG = "energy";
    public static string STAR_TAG = "star";
    public static string ENEMY_TAG = "enemy";
    public static string BRICK_SOLID_TAG = "brick-solid";
    public static string BRICK_GLUE_TAG = "brick-glue";
    public static string NEG_ENERGY_TAG = "neg_energy";
    public static string BUBBLE_TAG = "bubble";
    public static string SPIKE_TAG = "spike";
    public static string SPEED_UP_TAG = "speed_up";
    public static string SPEED_DW_TAG = "speed_dw";
    public static string FIREBALL_TAG = "fireball";
    public static string MAGNET_TAG = "magnet";
    public static string METAL_TAG = "metal";
    public static string REGEN_TAG = "regen";
    /// <summary>
    /// Static, so the stage number survives Clear and re-Init. NONE means no stage has been chosen
    /// and makes Init start at 1.
    /// </summary>
    public static int currentStage = NONE;
    /// <summary>
    /// Taken from playerScript in Awake and read only by the end-of-stage check in Update, which
    /// compares its world x with the last block's world x.
    /// </summary>
    private Transform playerTransform;
    /// <summary>
    /// Used at every step of the cycle. Awake deactivates its GameObject, and Init and ClearFinal
    /// activate and deactivate it when needAllAssets is true. Init calls its Init before the level
    /// is built, and Clear calls its Clear. Its rh member loads and unloads its own assets
    /// alongside this handler's.
    /// </summary>
    public PlayerHandler playerScript;
    /// <summary>
    /// Init calls its Init right after the player's and before LoadLevel. Clear calls its Clear
    /// right after the player's and before UnloadLevel.
    /// </summary>
    public ScoreHandler scoreScript;
    /// <summary>
    /// Parent of the six scenery instances that LoadLevel creates. They stay attached to it until
    /// ClearFinal destroys them.
    /// </summary>
    public Transform foregroundsTransform;
    /// <summary>
    /// Only its world x is read. LoadLevel puts every scenery instance at that x, and Update puts a
    /// spawned instance 15 units past it.
    /// </summary>
    public Transform cameraTransform;
    /// <summary>
    /// Renderer.material returns this renderer's own material instance, so the texture that
    /// LoadLevel sets here and UnloadInGameAssets clears affects only this renderer. LoadLevel also
    /// sets its transform's localScale from the aspect-ratio tables but never its position.
    /// </summary>
    public Renderer bgStatic;
    /// <summary>
    /// Parallax layer 1. LoadLevel places it at local z 5 and sets its texture, localScale and
    /// localPosition from the world's table.
    /// </summary>
    public Renderer bgParallax1;
    /// <summary>
    /// Parallax layer 2, placed at local z 5.5, which is half a unit further along local z than
    /// layer 1.
    /// </summary>
    public Renderer bgParallax2;
    /// <summary>
    /// Holds the placed block instances from LoadLevel until the CLEARING pass finishes, and is
    /// null otherwise.
    /// </summary>
    private Transform[] stageBlocksList;
    /// <summary>
    /// Six scenery transforms. Init allocates the array, LoadLevel fills it, Update moves its
    /// entries, and ClearFinal destroys them and nulls the array. Slot j pairs with
    /// stageForegroundsScripts[j].
    /// </summary>
    private Transform[] stageForegroundsList;
    /// <summary>
    /// Handlers on the same six instances. Update reads eState to skip elements that are not idle,
    /// and it reads originalPos and originalScale to place and mirror them.
    /// </summary>
    private FgElementHandler[] stageForegroundsScripts;
    /// <summary>
    /// Block prefab transforms of the loaded stage. LoadInGameAssets writes blockNN into
    /// stgBlockNN, and LoadLevel places them in that order. Stages load 11 to 15 prefabs, so after
    /// UnloadInGameAssets the higher fields stay null for most stages.
    /// </summary>
    private Transform stgBlock00;
    private Transform stgBlock01;
    private Transform stgBlock02;
    private Transform stgBlock03;
    private Transform stgBlock04;
    private Transform stgBlock05;
    private Transform stgBlock06;
    private Transform stgBlock07;
    private Transform stgBlock08;
    private Transform stgBlock09;
    private Transform stgBlock10;
    private Transform stgBlock11;
    private Transform stgBlock12;
    private Transform stgBlock13;
    private Transform stgBlock14;
    /// <summary>
    /// Running total of placed block widths. It must be 0 when LoadLevel starts and is reset only
    /// by Clear.
    /// </summary>
    private int stageLength = 0;
    /// <summary>
    /// Seconds since the last scenery spawn attempt. It is reset on each attempt and by Clear.
    /// </summary>
    private float timerFgGen = 0;
    /// <summary>
    /// Scenery prefabs of the current world. LoadLevel instantiates each of them twice, and
    /// UnloadInGameAssets nulls them.
    /// </summary>
    private Transform worldFg01;
    private Transform worldFg02;
    private Transform worldFg03;
    /// <summary>
    /// Background textures of the current world. LoadLevel assigns them to the three renderers'
    /// materials, and UnloadInGameAssets nulls both these fields and those material textures.
    /// </summary>
    private Texture2D worldBgStaticTex;
    private Texture2D worldBgParallax1Tex;
    private Texture2D worldBgParallax2Tex;
    /// <summary>
    /// Handler of the last placed block, polled to detect the end of the stage.
    /// </summary>
    private BlockHandler lastBlockScript;

    // PARTICLE EFFECTS
    public Transform sparkleParticleEffect;
    public Transform sparkle2ParticleEffect;
    public Transform dustParticleEffect;
    public Transform smokeParticleEffect;
    public Transform energyLossParticleEffect;

    // STAGE OBJECTS
    public Transform brickGlue01;
    public Transform brickGlue02;
    public Transform brickSolid01;
    public Transform brickSolid02;

    public Transform checkpoint;

    public Transform enemy01;
    public Transform enemy02;
    public Transform enemy03;
    public Transform enemy04;
    public Transform enemy05;

    public Transform energy01;
    public Transform energy02;
    public Transform energy03;

    public Transform extra01;
    public Transform extra02;
    public Transform extra03;
    public Transform extra04;
    public Transform extra05;

    public Transform pow01;
    public Transform pow02;
    public Transform pow03;
    public Transform pow04;

    public Transform solarManager;

    /// <summary>
    /// The field would otherwise start at 0, which equals INITING. NONE makes Update do nothing
    /// until Init runs.
    /// </summary>
    public StageHandler()
    {
        // stageState is public, so Unity serializes it. A value stored with the scene or prefab is
        // applied after this constructor runs and replaces NONE.
        stageState = NONE;
    }
    /// <summary>
    /// Caches the player transform used by the end-of-stage check and keeps the player inactive
    /// until Init activates it. playerScript must be assigned before Awake runs.
    /// </summary>
    public virtual void Awake()
    {
        playerTransform = playerScript.transform;
        // SetActiveRecursively sets the active flag on the object and on every child. If Init is
        // called with needAllAssets false, nothing reactivates the player, so playerScript.Init
        // then runs on an inactive object.
        playerScript.gameObject.SetActiveRecursively(false);
    }
    /// <summary>
    /// Loads the block prefabs for stage k and the scenery and background textures of its world. k
    /// must be 1..18. Otherwise the world prefabs stay null and reading their transforms at the end
    /// throws.
    /// </summary>
    public virtual void LoadInGameAssets(int k)
    {
        // All eighteen locals start null. A branch that loads fewer than fifteen blocks leaves the
        // remaining locals null, and the null checks after the chain then leave those stgBlock
        // fields untouched.
        GameObject objPrefab = null;
        GameObject objPrefab2 = null;
        GameObject objPrefab3 = null;
        GameObject objPrefab4 = null;
        GameObject objPrefab5 = null;
        GameObject objPrefab6 = null;
        GameObject objPrefab7 = null;
        GameObject objPrefab8 = null;
        GameObject objPrefab9 = null;
        GameObject objPrefab10 = null;
        GameObject objPrefab11 = null;
        GameObject objPrefab12 = null;
        GameObject objPrefab13 = null;
        GameObject objPrefab14 = null;
        GameObject objPrefab15 = null;
        GameObject worldPrefab1 = null;
        GameObject worldPrefab2 = null;
        GameObject worldPrefab3 = null;
        // The stages load different numbers of blocks: 13 for stages 1 and 3, 15 for stage 2, 12
        // for stage 6, and 11 for all others.
        if (k == 1)
        {
            // Resources.Load returns an Object. The explicit cast to GameObject yields null when
            // nothing exists at the path, and it throws InvalidCastException when the asset found
            // is not a GameObject.
            objPrefab = (GameObject)(Resources.Load("Prefabs/Stages/Stage01/block00"));
            objPrefab2 = (GameObject)(Resources.Load("Prefabs/Stages/Stage01/block01"));
            objPrefab3 = (GameObject)(Resources.Load("Prefabs/Stages/Stage01/block02"));
            objPrefab4 = (GameObject)(Resources.Load("Prefabs/Stages/Stage01/block03"));
            objPrefab5 = (GameObject)(Resources.Load("Prefabs/Stages/Stage01/block04"));
            objPrefab6 = (GameObject)(Resources.Load("Prefabs/Stages/Stage01/block05"));
            objPrefab7 = (GameObject)(Resources.Load("Prefabs/Stages/Stage01/block06"));
            objPrefab8 = (GameObject)(Resources.Load("Prefabs/Stages/Stage01/block07"));
            objPrefab9 = (GameObject)(Resources.Load("Prefabs/Stages/Stage01/block08"));
            objPrefab10 = (GameObject)(Resources.Load("Prefabs/Stages/Stage01/block09"));
            objPrefab11 = (GameObject)(Resources.Load("Prefabs/Stages/Stage01/block10"));
            objPrefab12 = (GameObject)(Resources.Load("Prefabs/Stages/Stage01/block11"));
            objPrefab13 = (GameObject)(Resources.Load("Prefabs/Stages/Stage01/block12"));
        }
        else
        {
            // At most one branch of this chain runs, and exactly one for k from 1 to 18. For any
            // other k none runs, every block local stays null, and no stgBlock field is written.
            if (k == 2)
            {
                // Stage 2 loads fifteen prefabs, the most of any stage. It is the only stage that
                // writes stgBlock13 and stgBlock14.
                objPrefab = (GameObject)(Resources.Load("Prefabs/Stages/Stage02/block00"));
                objPrefab2 = (GameObject)(Resources.Load("Prefabs/Stages/Stage02/block01"));
                objPrefab3 = (GameObject)(Resources.Load("Prefabs/Stages/Stage02/block02"));
                objPrefab4 = (GameObject)(Resources.Load("Prefabs/Stages/Stage02/block03"));
                objPrefab5 = (GameObject)(Resources.Load("Prefabs/Stages/Stage02/block04"));
                objPrefab6 = (GameObject)(Resources.Load("Prefabs/Stages/Stage02/block05"));
                objPrefab7 = (GameObject)(Resources.Load("Prefabs/Stages/Stage02/block06"));
                objPrefab8 = (GameObject)(Resources.Load("Prefabs/Stages/Stage02/block07"));
                objPrefab9 = (GameObject)(Resources.Load("Prefabs/Stages/Stage02/block08"));
                objPrefab10 = (GameObject)(Resources.Load("Prefabs/Stages/Stage02/block09"));
                objPrefab11 = (GameObject)(Resources.Load("Prefabs/Stages/Stage02/block10"));
                objPrefab12 = (GameObject)(Resources.Load("Prefabs/Stages/Stage02/block11"));
                objPrefab13 = (GameObject)(Resources.Load("Prefabs/Stages/Stage02/block12"));
                objPrefab14 = (GameObject)(Resources.Load("Prefabs/Stages/Stage02/block13"));
                objPrefab15 = (GameObject)(Resources.Load("Prefabs/Stages/Stage02/block14"));
            }
            else
            {
                if (k == 3)
                {
                    // Stage 3 loads thirteen prefabs, the same count as stage 1, so both reach
                    // stgBlock12.
                    objPrefab = (GameObject)(Resources.Load("Prefabs/Stages/Stage03/block00"));
                    objPrefab2 = (GameObject)(Resources.Load("Prefabs/Stages/Stage03/block01"));
                    objPrefab3 = (GameObject)(Resources.Load("Prefabs/Stages/Stage03/block02"));
                    objPrefab4 = (GameObject)(Resources.Load("Prefabs/Stages/Stage03/block03"));
                    objPrefab5 = (GameObject)(Resources.Load("Prefabs/Stages/Stage03/block04"));
                    objPrefab6 = (GameObject)(Resources.Load("Prefabs/Stages/Stage03/block05"));
                    objPrefab7 = (GameObject)(Resources.Load("Prefabs/Stages/Stage03/block06"));
                    objPrefab8 = (GameObject)(Resources.Load("Prefabs/Stages/Stage03/block07"));
                    objPrefab9 = (GameObject)(Resources.Load("Prefabs/Stages/Stage03/block08"));
                    objPrefab10 = (GameObject)(Resources.Load("Prefabs/Stages/Stage03/block09"));
                    objPrefab11 = (GameObject)(Resources.Load("Prefabs/Stages/Stage03/block10"));
                    objPrefab12 = (GameObject)(Resources.Load("Prefabs/Stages/Stage03/block11"));
                    objPrefab13 = (GameObject)(Resources.Load("Prefabs/Stages/Stage03/block12"));
                }
                else
                {
                    if (k == 4)
                    {
                        // Stage 4 loads eleven prefabs, block00 to block10. Stages 5 and 7 to 18
                        // load the same eleven names, each from its own folder.
                        objPrefab = (GameObject)(Resources.Load("Prefabs/Stages/Stage04/block00"));
                        objPrefab2 = (GameObject)(Resources.Load("Prefabs/Stages/Stage04/block01"));
                        objPrefab3 = (GameObject)(Resources.Load("Prefabs/Stages/Stage04/block02"));
                        objPrefab4 = (GameObject)(Resources.Load("Prefabs/Stages/Stage04/block03"));
                        objPrefab5 = (GameObject)(Resources.Load("Prefabs/Stages/Stage04/block04"));
                        objPrefab6 = (GameObject)(Resources.Load("Prefabs/Stages/Stage04/block05"));
                        objPrefab7 = (GameObject)(Resources.Load("Prefabs/Stages/Stage04/block06"));
                        objPrefab8 = (GameObject)(Resources.Load("Prefabs/Stages/Stage04/block07"));
                        objPrefab9 = (GameObject)(Resources.Load("Prefabs/Stages/Stage04/block08"));
                        objPrefab10 = (GameObject)(Resources.Load("Prefabs/Stages/Stage04/block09"));
                        objPrefab11 = (GameObject)(Resources.Load("Prefabs/Stages/Stage04/block10"));
                    }
                    else
                    {
                        if (k == 5)
                        {
                            objPrefab = (GameObject)(Resources.Load("Prefabs/Stages/Stage05/block00"));
                            objPrefab2 = (GameObject)(Resources.Load("Prefabs/Stages/Stage05/block01"));
                            objPrefab3 = (GameObject)(Resources.Load("Prefabs/Stages/Stage05/block02"));
                            objPrefab4 = (GameObject)(Resources.Load("Prefabs/Stages/Stage05/block03"));
                            objPrefab5 = (GameObject)(Resources.Load("Prefabs/Stages/Stage05/block04"));
                            objPrefab6 = (GameObject)(Resources.Load("Prefabs/Stages/Stage05/block05"));
                            objPrefab7 = (GameObject)(Resources.Load("Prefabs/Stages/Stage05/block06"));
                            objPrefab8 = (GameObject)(Resources.Load("Prefabs/Stages/Stage05/block07"));
                            objPrefab9 = (GameObject)(Resources.Load("Prefabs/Stages/Stage05/block08"));
                            objPrefab10 = (GameObject)(Resources.Load("Prefabs/Stages/Stage05/block09"));
                            objPrefab11 = (GameObject)(Resources.Load("Prefabs/Stages/Stage05/block10"));
                        }
                        else
                        {
                            if (k == 6)
                            {
                                // Stage 6 loads twelve prefabs, one more than stages 4 and 5 in
                                // the same world, so it reaches stgBlock11.
                                objPrefab = (GameObject)(Resources.Load("Prefabs/Stages/Stage06/block00"));
                                objPrefab2 = (GameObject)(Resources.Load("Prefabs/Stages/Stage06/block01"));
                                objPrefab3 = (GameObject)(Resources.Load("Prefabs/Stages/Stage06/block02"));
                                objPrefab4 = (GameObject)(Resources.Load("Prefabs/Stages/Stage06/block03"));
                                objPrefab5 = (GameObject)(Resources.Load("Prefabs/Stages/Stage06/block04"));
                                objPrefab6 = (GameObject)(Resources.Load("Prefabs/Stages/Stage06/block05"));
                                objPrefab7 = (GameObject)(Resources.Load("Prefabs/Stages/Stage06/block06"));
                                objPrefab8 = (GameObject)(Resources.Load("Prefabs/Stages/Stage06/block07"));
                                objPrefab9 = (GameObject)(Resources.Load("Prefabs/Stages/Stage06/block08"));
                                objPrefab10 = (GameObject)(Resources.Load("Prefabs/Stages/Stage06/block09"));
                                objPrefab11 = (GameObject)(Resources.Load("Prefabs/Stages/Stage06/block10"));
                                objPrefab12 = (GameObject)(Resources.Load("Prefabs/Stages/Stage06/block11"));
                            }
                            else
                            {
                                if (k == 7)
                                {
                                    objPrefab = (GameObject)(Resources.Load("Prefabs/Stages/Stage07/block00"));
                                    objPrefab2 = (GameObject)(Resources.Load("Prefabs/Stages/Stage07/block01"));
                                    objPrefab3 = (GameObject)(Resources.Load("Prefabs/Stages/Stage07/block02"));
                                    objPrefab4 = (GameObject)(Resources.Load("Prefabs/Stages/Stage07/block03"));
                                    objPrefab5 = (GameObject)(Resources.Load("Prefabs/Stages/Stage07/block04"));
                                    objPrefab6 = (GameObject)(Resources.Load("Prefabs/Stages/Stage07/block05"));
                                    objPrefab7 = (GameObject)(Resources.Load("Prefabs/Stages/Stage07/block06"));
                                    objPrefab8 = (GameObject)(Resources.Load("Prefabs/Stages/Stage07/block07"));
                                    objPrefab9 = (GameObject)(Resources.Load("Prefabs/Stages/Stage07/block08"));
                                    objPrefab10 = (GameObject)(Resources.Load("Prefabs/Stages/Stage07/block09"));
                                    objPrefab11 = (GameObject)(Resources.Load("Prefabs/Stages/Stage07/block10"));
                                }
                                else
                                {
                                    if (k == 8)
                                    {
                                        objPrefab = (GameObject)(Resources.Load("Prefabs/Stages/Stage08/block00"));
                                        objPrefab2 = (GameObject)(Resources.Load("Prefabs/Stages/Stage08/block01"));
                                        objPrefab3 = (GameObject)(Resources.Load("Prefabs/Stages/Stage08/block02"));
                                        objPrefab4 = (GameObject)(Resources.Load("Prefabs/Stages/Stage08/block03"));
                                        objPrefab5 = (GameObject)(Resources.Load("Prefabs/Stages/Stage08/block04"));
                                        objPrefab6 = (GameObject)(Resources.Load("Prefabs/Stages/Stage08/block05"));
                                        objPrefab7 = (GameObject)(Resources.Load("Prefabs/Stages/Stage08/block06"));
                                        objPrefab8 = (GameObject)(Resources.Load("Prefabs/Stages/Stage08/block07"));
                                        objPrefab9 = (GameObject)(Resources.Load("Prefabs/Stages/Stage08/block08"));
                                        objPrefab10 = (GameObject)(Resources.Load("Prefabs/Stages/Stage08/block09"));
                                        objPrefab11 = (GameObject)(Resources.Load("Prefabs/Stages/Stage08/block10"));
                                    }
                                    else
                                    {
                                        if (k == 9)
                                        {
                                            objPrefab = (GameObject)(Resources.Load("Prefabs/Stages/Stage09/block00"));
                                            objPrefab2 = (GameObject)(Resources.Load("Prefabs/Stages/Stage09/block01"));
                                            objPrefab3 = (GameObject)(Resources.Load("Prefabs/Stages/Stage09/block02"));
                                            objPrefab4 = (GameObject)(Resources.Load("Prefabs/Stages/Stage09/block03"));
                                            objPrefab5 = (GameObject)(Resources.Load("Prefabs/Stages/Stage09/block04"));
                                            objPrefab6 = (GameObject)(Resources.Load("Prefabs/Stages/Stage09/block05"));
                                            objPrefab7 = (GameObject)(Resources.Load("Prefabs/Stages/Stage09/block06"));
                                            objPrefab8 = (GameObject)(Resources.Load("Prefabs/Stages/Stage09/block07"));
                                            objPrefab9 = (GameObject)(Resources.Load("Prefabs/Stages/Stage09/block08"));
                                            objPrefab10 = (GameObject)(Resources.Load("Prefabs/Stages/Stage09/block09"));
                                            objPrefab11 = (GameObject)(Resources.Load("Prefabs/Stages/Stage09/block10"));
                                        }
                                        else
                                        {
                                            if (k == 10)
                                            {
                                                objPrefab = (GameObject)(Resources.Load("Prefabs/Stages/Stage10/block00"));
                                                objPrefab2 = (GameObject)(Resources.Load("Prefabs/Stages/Stage10/block01"));
                                                objPrefab3 = (GameObject)(Resources.Load("Prefabs/Stages/Stage10/block02"));
                                                objPrefab4 = (GameObject)(Resources.Load("Prefabs/Stages/Stage10/block03"));
                                                objPrefab5 = (GameObject)(Resources.Load("Prefabs/Stages/Stage10/block04"));
                                                objPrefab6 = (GameObject)(Resources.Load("Prefabs/Stages/Stage10/block05"));
                                                objPrefab7 = (GameObject)(Resources.Load("Prefabs/Stages/Stage10/block06"));
                                                objPrefab8 = (GameObject)(Resources.Load("Prefabs/Stages/Stage10/block07"));
                                                objPrefab9 = (GameObject)(Resources.Load("Prefabs/Stages/Stage10/block08"));
                                                objPrefab10 = (GameObject)(Resources.Load("Prefabs/Stages/Stage10/block09"));
                                                objPrefab11 = (GameObject)(Resources.Load("Prefabs/Stages/Stage10/block10"));
                                            }
                                            else
                                            {
                                                if (k == 11)
                                                {
                                                    objPrefab = (GameObject)(Resources.Load("Prefabs/Stages/Stage11/block00"));
                                                    objPrefab2 = (GameObject)(Resources.Load("Prefabs/Stages/Stage11/block01"));
                                                    objPrefab3 = (GameObject)(Resources.Load("Prefabs/Stages/Stage11/block02"));
                                                    objPrefab4 = (GameObject)(Resources.Load("Prefabs/Stages/Stage11/block03"));
                                                    objPrefab5 = (GameObject)(Resources.Load("Prefabs/Stages/Stage11/block04"));
                                                    objPrefab6 = (GameObject)(Resources.Load("Prefabs/Stages/Stage11/block05"));
                                                    objPrefab7 = (GameObject)(Resources.Load("Prefabs/Stages/Stage11/block06"));
                                                    objPrefab8 = (GameObject)(Resources.Load("Prefabs/Stages/Stage11/block07"));
                                                    objPrefab9 = (GameObject)(Resources.Load("Prefabs/Stages/Stage11/block08"));
                                                    objPrefab10 = (GameObject)(Resources.Load("Prefabs/Stages/Stage11/block09"));
                                                    objPrefab11 = (GameObject)(Resources.Load("Prefabs/Stages/Stage11/block10"));
                                                }
                                                else
                                                {
                                                    if (k == 12)
                                                    {
                                                        objPrefab = (GameObject)(Resources.Load("Prefabs/Stages/Stage12/block00"));
                                                        objPrefab2 = (GameObject)(Resources.Load("Prefabs/Stages/Stage12/block01"));
                                                        objPrefab3 = (GameObject)(Resources.Load("Prefabs/Stages/Stage12/block02"));
                                                        objPrefab4 = (GameObject)(Resources.Load("Prefabs/Stages/Stage12/block03"));
                                                        objPrefab5 = (GameObject)(Resources.Load("Prefabs/Stages/Stage12/block04"));
                                                        objPrefab6 = (GameObject)(Resources.Load("Prefabs/Stages/Stage12/block05"));
                                                        objPrefab7 = (GameObject)(Resources.Load("Prefabs/Stages/Stage12/block06"));
                                                        objPrefab8 = (GameObject)(Resources.Load("Prefabs/Stages/Stage12/block07"));
                                                        objPrefab9 = (GameObject)(Resources.Load("Prefabs/Stages/Stage12/block08"));
                                                        objPrefab10 = (GameObject)(Resources.Load("Prefabs/Stages/Stage12/block09"));
                                                        objPrefab11 = (GameObject)(Resources.Load("Prefabs/Stages/Stage12/block10"));
                                                    }
                                                    else
                                                    {
                                                        if (k == 13)
                                                        {
                                                            objPrefab = (GameObject)(Resources.Load("Prefabs/Stages/Stage13/block00"));
                                                            objPrefab2 = (GameObject)(Resources.Load("Prefabs/Stages/Stage13/block01"));
                                                            objPrefab3 = (GameObject)(Resources.Load("Prefabs/Stages/Stage13/block02"));
                                                            objPrefab4 = (GameObject)(Resources.Load("Prefabs/Stages/Stage13/block03"));
                                                            objPrefab5 = (GameObject)(Resources.Load("Prefabs/Stages/Stage13/block04"));
                                                            objPrefab6 = (GameObject)(Resources.Load("Prefabs/Stages/Stage13/block05"));
                                                            objPrefab7 = (GameObject)(Resources.Load("Prefabs/Stages/Stage13/block06"));
                                                            objPrefab8 = (GameObject)(Resources.Load("Prefabs/Stages/Stage13/block07"));
                                                            objPrefab9 = (GameObject)(Resources.Load("Prefabs/Stages/Stage13/block08"));
                                                            objPrefab10 = (GameObject)(Resources.Load("Prefabs/Stages/Stage13/block09"));
                                                            objPrefab11 = (GameObject)(Resources.Load("Prefabs/Stages/Stage13/block10"));
                                                        }
                                                        else
                                                        {
                                                            if (k == 14)
                                                            {
                                                                objPrefab = (GameObject)(Resources.Load("Prefabs/Stages/Stage14/block00"));
                                                                objPrefab2 = (GameObject)(Resources.Load("Prefabs/Stages/Stage14/block01"));
                                                                objPrefab3 = (GameObject)(Resources.Load("Prefabs/Stages/Stage14/block02"));
                                                                objPrefab4 = (GameObject)(Resources.Load("Prefabs/Stages/Stage14/block03"));
                                                                objPrefab5 = (GameObject)(Resources.Load("Prefabs/Stages/Stage14/block04"));
                                                                objPrefab6 = (GameObject)(Resources.Load("Prefabs/Stages/Stage14/block05"));
                                                                objPrefab7 = (GameObject)(Resources.Load("Prefabs/Stages/Stage14/block06"));
                                                                objPrefab8 = (GameObject)(Resources.Load("Prefabs/Stages/Stage14/block07"));
                                                                objPrefab9 = (GameObject)(Resources.Load("Prefabs/Stages/Stage14/block08"));
                                                                objPrefab10 = (GameObject)(Resources.Load("Prefabs/Stages/Stage14/block09"));
                                                                objPrefab11 = (GameObject)(Resources.Load("Prefabs/Stages/Stage14/block10"));
                                                            }
                                                            else
                                                            {
                                                                if (k == 15)
                                                                {
                                                                    objPrefab = (GameObject)(Resources.Load("Prefabs/Stages/Stage15/block00"));
                                                                    objPrefab2 = (GameObject)(Resources.Load("Prefabs/Stages/Stage15/block01"));
                                                                    objPrefab3 = (GameObject)(Resources.Load("Prefabs/Stages/Stage15/block02"));
                                                                    objPrefab4 = (GameObject)(Resources.Load("Prefabs/Stages/Stage15/block03"));
                                                                    objPrefab5 = (GameObject)(Resources.Load("Prefabs/Stages/Stage15/block04"));
                                                                    objPrefab6 = (GameObject)(Resources.Load("Prefabs/Stages/Stage15/block05"));
                                                                    objPrefab7 = (GameObject)(Resources.Load("Prefabs/Stages/Stage15/block06"));
                                                                    objPrefab8 = (GameObject)(Resources.Load("Prefabs/Stages/Stage15/block07"));
                                                                    objPrefab9 = (GameObject)(Resources.Load("Prefabs/Stages/Stage15/block08"));
                                                                    objPrefab10 = (GameObject)(Resources.Load("Prefabs/Stages/Stage15/block09"));
                                                                    objPrefab11 = (GameObject)(Resources.Load("Prefabs/Stages/Stage15/block10"));
                                                                }
                                                                else
                                                                {
                                                                    if (k == 16)
                                                                    {
                                                                        objPrefab = (GameObject)(Resources.Load("Prefabs/Stages/Stage16/block00"));
                                                                        objPrefab2 = (GameObject)(Resources.Load("Prefabs/Stages/Stage16/block01"));
                                                                        objPrefab3 = (GameObject)(Resources.Load("Prefabs/Stages/Stage16/block02"));
                                                                        objPrefab4 = (GameObject)(Resources.Load("Prefabs/Stages/Stage16/block03"));
                                                                        objPrefab5 = (GameObject)(Resources.Load("Prefabs/Stages/Stage16/block04"));
                                                                        objPrefab6 = (GameObject)(Resources.Load("Prefabs/Stages/Stage16/block05"));
                                                                        objPrefab7 = (GameObject)(Resources.Load("Prefabs/Stages/Stage16/block06"));
                                                                        objPrefab8 = (GameObject)(Resources.Load("Prefabs/Stages/Stage16/block07"));
                                                                        objPrefab9 = (GameObject)(Resources.Load("Prefabs/Stages/Stage16/block08"));
                                                                        objPrefab10 = (GameObject)(Resources.Load("Prefabs/Stages/Stage16/block09"));
                                                                        objPrefab11 = (GameObject)(Resources.Load("Prefabs/Stages/Stage16/block10"));
                                                                    }
                                                                    else
                                                                    {
                                                                        if (k == 17)
                                                                        {
                                                                            objPrefab = (GameObject)(Resources.Load("Prefabs/Stages/Stage17/block00"));
                                                                            objPrefab2 = (GameObject)(Resources.Load("Prefabs/Stages/Stage17/block01"));
                                                                            objPrefab3 = (GameObject)(Resources.Load("Prefabs/Stages/Stage17/block02"));
                                                                            objPrefab4 = (GameObject)(Resources.Load("Prefabs/Stages/Stage17/block03"));
                                                                            objPrefab5 = (GameObject)(Resources.Load("Prefabs/Stages/Stage17/block04"));
                                                                            objPrefab6 = (GameObject)(Resources.Load("Prefabs/Stages/Stage17/block05"));
                                                                            objPrefab7 = (GameObject)(Resources.Load("Prefabs/Stages/Stage17/block06"));
                                                                            objPrefab8 = (GameObject)(Resources.Load("Prefabs/Stages/Stage17/block07"));
                                                                            objPrefab9 = (GameObject)(Resources.Load("Prefabs/Stages/Stage17/block08"));
                                                                            objPrefab10 = (GameObject)(Resources.Load("Prefabs/Stages/Stage17/block09"));
                                                                            objPrefab11 = (GameObject)(Resources.Load("Prefabs/Stages/Stage17/block10"));
                                                                        }
                                                                        else
                                                                        {
                                                                            if (k == 18)
                                                                            {
                                                                                objPrefab = (GameObject)(Resources.Load("Prefabs/Stages/Stage18/block00"));
                                                                                objPrefab2 = (GameObject)(Resources.Load("Prefabs/Stages/Stage18/block01"));
                                                                                objPrefab3 = (GameObject)(Resources.Load("Prefabs/Stages/Stage18/block02"));
                                                                                objPrefab4 = (GameObject)(Resources.Load("Prefabs/Stages/Stage18/block03"));
                                                                                objPrefab5 = (GameObject)(Resources.Load("Prefabs/Stages/Stage18/block04"));
                                                                                objPrefab6 = (GameObject)(Resources.Load("Prefabs/Stages/Stage18/block05"));
                                                                                objPrefab7 = (GameObject)(Resources.Load("Prefabs/Stages/Stage18/block06"));
                                                                                objPrefab8 = (GameObject)(Resources.Load("Prefabs/Stages/Stage18/block07"));
                                                                                objPrefab9 = (GameObject)(Resources.Load("Prefabs/Stages/Stage18/block08"));
                                                                                objPrefab10 = (GameObject)(Resources.Load("Prefabs/Stages/Stage18/block09"));
                                                                                objPrefab11 = (GameObject)(Resources.Load("Prefabs/Stages/Stage18/block10"));
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // Resources.Load returns null for a path that does not exist. Any field not assigned here
        // keeps its previous value, so UnloadInGameAssets must run between stages, or a block left
        // over from a stage with more blocks is laid out again.
        if (objPrefab != null)
            stgBlock00 = objPrefab.transform;
        if (objPrefab2 != null)
            stgBlock01 = objPrefab2.transform;
        if (objPrefab3 != null)
            stgBlock02 = objPrefab3.transform;
        if (objPrefab4 != null)
            stgBlock03 = objPrefab4.transform;
        if (objPrefab5 != null)
            stgBlock04 = objPrefab5.transform;
        if (objPrefab6 != null)
            stgBlock05 = objPrefab6.transform;
        if (objPrefab7 != null)
            stgBlock06 = objPrefab7.transform;
        if (objPrefab8 != null)
            stgBlock07 = objPrefab8.transform;
        if (objPrefab9 != null)
            stgBlock08 = objPrefab9.transform;
        if (objPrefab10 != null)
            stgBlock09 = objPrefab10.transform;
        if (objPrefab11 != null)
            stgBlock10 = objPrefab11.transform;
        // stgBlock11 and higher are written only by stages 1, 2, 3 and 6, the stages that load
        // more than eleven blocks.
        if (objPrefab12 != null)
            stgBlock11 = objPrefab12.transform;
        if (objPrefab13 != null)
            stgBlock12 = objPrefab13.transform;
        // stgBlock13 and stgBlock14 are written only by stage 2.
        if (objPrefab14 != null)
            stgBlock13 = objPrefab14.transform;
        if (objPrefab15 != null)
            stgBlock14 = objPrefab15.transform;
        // Stages are grouped three per world: 1–3, 4–6, 7–9, 10–12, 13–15 and 16–18. Each world
        // shares its scenery prefabs and background textures.
        if (k >= 1 && k <= 3)
        {
            // Every world loads scenery named FG01, FG02 and FG03, and only the world folder
            // changes. World 1 serves stages 1 to 3.
            worldPrefab1 = (GameObject)(Resources.Load("Prefabs/Foregrounds/FG_World01/FG01"));
            worldPrefab2 = (GameObject)(Resources.Load("Prefabs/Foregrounds/FG_World01/FG02"));
            worldPrefab3 = (GameObject)(Resources.Load("Prefabs/Foregrounds/FG_World01/FG03"));
            // The Texture2D casts follow the same rule as the prefab casts. A missing path gives
            // null, and LoadLevel later assigns that null to the material as no texture.
            worldBgStaticTex = (Texture2D)(Resources.Load("Textures/InGame_Backgrounds/Bg_1/hills_landscape_BG_1024"));
            worldBgParallax1Tex = (Texture2D)(Resources.Load("Textures/InGame_Backgrounds/Bg_1/hills_landscape_parallax1_1024"));
            worldBgParallax2Tex = (Texture2D)(Resources.Load("Textures/InGame_Backgrounds/Bg_1/hills_landscape_parallax2_1024"));
        }
        else
        {
            if (k >= 4 && k <= 6)
            {
                worldPrefab1 = (GameObject)(Resources.Load("Prefabs/Foregrounds/FG_World02/FG01"));
                worldPrefab2 = (GameObject)(Resources.Load("Prefabs/Foregrounds/FG_World02/FG02"));
                worldPrefab3 = (GameObject)(Resources.Load("Prefabs/Foregrounds/FG_World02/FG03"));
                worldBgStaticTex = (Texture2D)(Resources.Load("Textures/InGame_Backgrounds/Bg_2/sea_landscape_BG_1024"));
                worldBgParallax1Tex = (Texture2D)(Resources.Load("Textures/InGame_Backgrounds/Bg_2/sea_landscape_parallax1_1024"));
                worldBgParallax2Tex = (Texture2D)(Resources.Load("Textures/InGame_Backgrounds/Bg_2/sea_landscape_parallax2_1024"));
            }
            else
            {
                if (k >= 7 && k <= 9)
                {
                    worldPrefab1 = (GameObject)(Resources.Load("Prefabs/Foregrounds/FG_World03/FG01"));
                    worldPrefab2 = (GameObject)(Resources.Load("Prefabs/Foregrounds/FG_World03/FG02"));
                    worldPrefab3 = (GameObject)(Resources.Load("Prefabs/Foregrounds/FG_World03/FG03"));
                    worldBgStaticTex = (Texture2D)(Resources.Load("Textures/InGame_Backgrounds/Bg_3/jungle-landscape_BG_1024"));
                    worldBgParallax1Tex = (Texture2D)(Resources.Load("Textures/InGame_Backgrounds/Bg_3/jungle_landscape_parallax1_1024"));
                    worldBgParallax2Tex = (Texture2D)(Resources.Load("Textures/InGame_Backgrounds/Bg_3/jungle_landscape_parallax2_1024"));
                }
                else
                {
                    if (k >= 10 && k <= 12)
                    {
                        worldPrefab1 = (GameObject)(Resources.Load("Prefabs/Foregrounds/FG_World04/FG01"));
                        worldPrefab2 = (GameObject)(Resources.Load("Prefabs/Foregrounds/FG_World04/FG02"));
                        worldPrefab3 = (GameObject)(Resources.Load("Prefabs/Foregrounds/FG_World04/FG03"));
                        worldBgStaticTex = (Texture2D)(Resources.Load("Textures/InGame_Backgrounds/Bg_4/desert_landscape_BG_1024"));
                        worldBgParallax1Tex = (Texture2D)(Resources.Load("Textures/InGame_Backgrounds/Bg_4/desert_landscape_parallax1_1024"));
                        worldBgParallax2Tex = (Texture2D)(Resources.Load("Textures/InGame_Backgrounds/Bg_4/desert_landscape_parallax2_1024"));
                    }
                    else
                    {
                        if (k >= 13 && k <= 15)
                        {
                            worldPrefab1 = (GameObject)(Resources.Load("Prefabs/Foregrounds/FG_World05/FG01"));
                            worldPrefab2 = (GameObject)(Resources.Load("Prefabs/Foregrounds/FG_World05/FG02"));
                            worldPrefab3 = (GameObject)(Resources.Load("Prefabs/Foregrounds/FG_World05/FG03"));
                            worldBgStaticTex = (Texture2D)(Resources.Load("Textures/InGame_Backgrounds/Bg_5/mountains-landscape_BG_1024"));
                            worldBgParallax1Tex = (Texture2D)(Resources.Load("Textures/InGame_Backgrounds/Bg_5/mountains_landscape_parallax1_1024"));
                            worldBgParallax2Tex = (Texture2D)(Resources.Load("Textures/InGame_Backgrounds/Bg_5/mountains_landscape_parallax2_1024"));
                        }
                        else
                        {
                            // No range matches for k outside 1..18. The texture fields then keep
                            // their previous values while the world prefabs stay null.
                            if (k >= 16 && k <= 18)
                            {
                                worldPrefab1 = (GameObject)(Resources.Load("Prefabs/Foregrounds/FG_World06/FG01"));
                                worldPrefab2 = (GameObject)(Resources.Load("Prefabs/Foregrounds/FG_World06/FG02"));
                                worldPrefab3 = (GameObject)(Resources.Load("Prefabs/Foregrounds/FG_World06/FG03"));
                                worldBgStaticTex = (Texture2D)(Resources.Load("Textures/InGame_Backgrounds/Bg_6/space-landscape_BG_1024"));
                                worldBgParallax1Tex = (Texture2D)(Resources.Load("Textures/InGame_Backgrounds/Bg_6/space_landscape_parallax1_1024"));
                                worldBgParallax2Tex = (Texture2D)(Resources.Load("Textures/InGame_Backgrounds/Bg_6/space_landscape_parallax2_1024"));
                            }
                        }
                    }
                }
            }
        }
        // Reached for every k. For k outside 1..18 the world prefabs are still null here.
        worldFg01 = worldPrefab1.transform;
        worldFg02 = worldPrefab2.transform;
        worldFg03 = worldPrefab3.transform;
    }
    /// <summary>
    /// Drops every reference taken by LoadInGameAssets, so the next load starts from empty block
    /// fields. It also blanks the textures on the three background renderers.
    /// </summary>
    public virtual void UnloadInGameAssets()
    {
        // Only references are dropped here. The instances that LoadLevel created are destroyed
        // elsewhere: blocks by the CLEARING pass in Update and scenery by ClearFinal.
        stgBlock00 = null;
        stgBlock01 = null;
        stgBlock02 = null;
        stgBlock03 = null;
        stgBlock04 = null;
        stgBlock05 = null;
        stgBlock06 = null;
        stgBlock07 = null;
        stgBlock08 = null;
        stgBlock09 = null;
        stgBlock10 = null;
        stgBlock11 = null;
        stgBlock12 = null;
        stgBlock13 = null;
        stgBlock14 = null;
        // Once these are null, LoadLevel cannot run again until LoadInGameAssets refills them,
        // because it instantiates directly from worldFg01 to worldFg03.
        worldFg01 = null;
        worldFg02 = null;
        worldFg03 = null;
        worldBgStaticTex = null;
        worldBgParallax1Tex = null;
        worldBgParallax2Tex = null;
        // Blanking the renderers as well leaves the three backgrounds without a texture until the
        // next LoadLevel assigns new ones.
        bgStatic.material.mainTexture = null;
        bgParallax1.material.mainTexture = null;
        bgParallax2.material.mainTexture = null;
    }
    /// <summary>
    /// Sets up a stage and requires the order below. Stage assets are loaded before LoadLevel
    /// instantiates them, the scenery arrays are allocated before LoadLevel fills them, and the
    /// player is activated before its Init. The component is re-enabled because the CLEARING pass
    /// disables it.
    /// </summary>
    public virtual void Init(bool needAllAssets)
    {
        // Update turns this into UPDATING on its next unpaused frame, so play begins one frame
        // after Init returns.
        stageState = INITING;
        // A stage that was never chosen defaults to the first one. Otherwise the value already in
        // currentStage is kept.
        if (currentStage == NONE)
        {
            currentStage = 1;
        }
        // Six slots, filled by LoadLevel with two instances of each of the world's three scenery
        // prefabs.
        stageForegroundsList = new Transform[6];
        // Both arrays are replaced outright. ClearFinal is the only code that destroys the
        // instances the previous arrays pointed to.
        stageForegroundsScripts = new FgElementHandler[6];
        // Unity calls Update only on enabled components, and the CLEARING pass ends by disabling
        // this one. Without re-enabling it here, a later stage would never leave INITING.
        enabled = true;
        // Audio is loaded by stage number and needAllAssets, before the player's resources and
        // before this handler's own assets.
        AudioManager.LoadInGameAssets(currentStage, needAllAssets);
        playerScript.rh.LoadInGameAssets(needAllAssets);
        // Must come before LoadLevel, which instantiates the stgBlock and worldFg prefabs and
        // applies the textures loaded here.
        this.LoadInGameAssets(currentStage);
        if (needAllAssets)
            playerScript.gameObject.SetActiveRecursively(true);
        // The player and the score are set up before LoadLevel, so their Init methods run while no
        // block of this stage exists.
        playerScript.Init();
        scoreScript.Init();
        // After LoadLevel, timerCheckPoint holds the stage's start value, and stageBlocksList,
        // lastBlockScript and the scenery arrays are filled, which is everything the UPDATING
        // branch reads.
        this.LoadLevel(currentStage);
        // Physics.gravity is global. Stages 16–18 run with -4.81 instead of -9.81 and every other
        // stage restores the normal value, so the order in which stages are played does not
        // matter.
        if (currentStage < 16)
            UnityEngine.Physics.gravity = (new Vector3(0, -9.81f, 0));
        else
            UnityEngine.Physics.gravity = (new Vector3(0, -4.81f, 0));
    }
    /// <summary>
    /// Unity calls this each frame while the component is enabled. It dispatches on stageState:
    /// INITING becomes UPDATING, UPDATING runs the timers, scenery and end check, CLEARING runs the
    /// teardown, and NONE falls through every branch.
    /// </summary>
    public virtual void Update()
    {
        // Pause stops everything here, including the play and checkpoint timers, scenery spawning
        // and the clearing pass.
        if (LoopHandler.gameInPause)
            return;
        // The first frame after Init only switches to UPDATING. Timers, spawning and end checks
        // start on the following frame.
        if (stageState == INITING)
        {
            // Returning here also keeps the deltaTime of this first frame out of playTime and
            // timerCheckPoint.
            stageState = UPDATING;
            return;
        }
        // This branch indexes stageBlocksList, lastBlockScript and both scenery arrays. LoadLevel
        // fills all of them during Init, before this state can be reached.
        if (stageState == UPDATING)
        {
            // Once stageDone is set, playTime and timerCheckPoint freeze, while scenery keeps
            // spawning.
            if (!stageDone)
            {
                // Time.deltaTime is scaled time, so a Time.timeScale of 0 also stops both timers,
                // independently of LoopHandler.gameInPause.
                playTime = playTime + Time.deltaTime;
                // Example: starting from 60, after 60.02 seconds of unpaused frames the value is
                // -0.02, and the check below sets it to 0.
                timerCheckPoint = timerCheckPoint - Time.deltaTime;
                // The countdown never goes below zero. The negated comparison also clamps a NaN
                // value to zero.
                if (!(timerCheckPoint >= 0))
                    timerCheckPoint = 0;
            }
            // This timer runs regardless of stageDone.
            timerFgGen = timerFgGen + Time.deltaTime;
            // Stays 0 for a stage outside 1..18. The interval is then 0 and an attempt is made
            // every frame.
            float fgFrequencyToGenerate = 0;
            // The six ranges do not overlap, so at most one of these separate ifs assigns a value.
            if (currentStage >= 1 && currentStage <= 3)
                fgFrequencyToGenerate = WORLD_01_FG_VALUE;
            if (currentStage >= 4 && currentStage <= 6)
                fgFrequencyToGenerate = WORLD_02_FG_VALUE;
            if (currentStage >= 7 && currentStage <= 9)
                fgFrequencyToGenerate = WORLD_03_FG_VALUE;
            if (currentStage >= 10 && currentStage <= 12)
                fgFrequencyToGenerate = WORLD_04_FG_VALUE;
            if (currentStage >= 13 && currentStage <= 15)
                fgFrequencyToGenerate = WORLD_05_FG_VALUE;
            if (currentStage >= 16 && currentStage <= 18)
                fgFrequencyToGenerate = WORLD_06_FG_VALUE;
            // The wait between spawn attempts is the world's value divided by the camera speed.
            // Example: 13 / 6.5 = 2 seconds. A faster camera spawns more often. With a speed of
            // zero the interval is infinite and nothing spawns.
            if (!(timerFgGen < fgFrequencyToGenerate / CameraHandler.speed))
            {
                // The timer restarts at zero rather than carrying over the overshoot, so each
                // attempt comes up to one frame after the interval elapses. A negative camera
                // speed gives a negative interval, which the timer always meets, so an attempt is
                // made every frame.
                timerFgGen = 0;
                // The int overload of Random.Range excludes its upper bound, so the index is 0..5
                // and matches the six foreground slots.
                var fgRandIndex = UnityEngine.Random.Range(0, 6);
                // If the chosen element is still busy, nothing spawns this interval, because the
                // timer has already been reset to zero above.
                if (stageForegroundsScripts[fgRandIndex].eState == FgElementHandler.NONE)
                {
                    // New scenery appears 15 units to the right of the camera's x.
                    var pTmp = stageForegroundsList[fgRandIndex].position;
                    // Example: a camera at x 120 puts the element at x 135. Only x comes from the
                    // camera; y and z are set below from the element's own originalPos.
                    pTmp.x = cameraTransform.position.x + 15;
                    stageForegroundsList[fgRandIndex].position = pTmp;

                    // y is the in-game camera height plus the prefab's own offset, the same rule
                    // LoadLevel uses for the first placement.
                    var pTmp1 = stageForegroundsList[fgRandIndex].position;
                    // Example: an INGAME_POS.y of 3 and an originalPos.y of -1.5 give a y of 1.5.
                    pTmp1.y = CameraHandler.INGAME_POS.y + stageForegroundsScripts[fgRandIndex].originalPos.y;
                    stageForegroundsList[fgRandIndex].position = pTmp1;

                    // Spawned elements use their original z. LoadLevel places them 7 units further
                    // along z at load time.
                    var pTmp2 = stageForegroundsList[fgRandIndex].position;
                    // LoadLevel placed every element 7 units past originalPos.z, so the first
                    // spawn of each element moves it back by 7. Later spawns leave z where it
                    // already is.
                    pTmp2.z = stageForegroundsScripts[fgRandIndex].originalPos.z;
                    stageForegroundsList[fgRandIndex].position = pTmp2;

                    // A fresh value is drawn for every spawn, including in stages 16–18, where the
                    // stage test below stops it from mirroring.
                    var randVal = UnityEngine.Random.value;
                    // About 45% of spawns are mirrored horizontally, but only in stages 1–15.
                    // Stages 16–18 always keep the original facing.
                    if (randVal < 0.45f && currentStage < 16)
                    {
                        var sTmp1 = stageForegroundsList[fgRandIndex].localScale;
                        // The mirrored scale is the negated originalScale.x, not the negated
                        // current scale, so two mirrored spawns in a row keep the element
                        // mirrored. Example: an originalScale.x of 1.2 gives -1.2 both times.
                        sTmp1.x = -stageForegroundsScripts[fgRandIndex].originalScale.x;
                        stageForegroundsList[fgRandIndex].localScale = sTmp1;
                    }
                    else
                    {
                        // The original x scale is restored explicitly, so a mirroring from an
                        // earlier spawn does not carry over.
                        var sTmp2 = stageForegroundsList[fgRandIndex].localScale;
                        sTmp2.x = stageForegroundsScripts[fgRandIndex].originalScale.x;
                        stageForegroundsList[fgRandIndex].localScale = sTmp2;
                    }
                }
            }
            // The stage ends only when four conditions all hold: the player's x has reached the
            // center of the last block, the loop is in its in-game update state, and the last
            // block reports done. Until then no clear state is requested.
            if (playerTransform.position.x >= stageBlocksList[stageBlocksList.Length - 1].position.x && LoopHandler.loopMainState == LoopHandler.INGAME_STATE && LoopHandler.loopSubState == LoopHandler.UPDATE_STATE && lastBlockScript.IsBlockDone())
            {
                // This flag is set again on every frame while the conditions hold. isGameComplete
                // is raised only when the finished stage is the last one, STAGES_COUNT.
                LoopHandler.needStageClearState = true;
                // Only the exact value STAGES_COUNT raises the flag. Finishing any earlier stage
                // leaves it as it was.
                if (currentStage == STAGES_COUNT)
                    isGameComplete = true;
            }
        }
        else
        {
            // CLEARING is entered only through Clear, which has already asked every block and its
            // contents to clear themselves through UnloadLevel.
            if (stageState == CLEARING)
            {
                int k;
                // Starts true, so a frame that finds every entry already destroyed or childless
                // ends the pass.
                bool objsAreDeactiv = true;
                // Blocks are scanned in placement order, from the lowest x to the highest, so the
                // teardown advances through the stage in the order the blocks were laid out.
                for (k = 0; k <= stageBlocksList.Length - 1; k++)
                {
                    // Unity's == treats a destroyed object as null. Blocks destroyed on an earlier
                    // frame of this pass are skipped rather than touched again.
                    if (stageBlocksList[k] == null)
                        continue;
                    // childCount counts direct children only, whether active or inactive. A single
                    // child still attached to a block holds the pass for this frame.
                    if (stageBlocksList[k].childCount > 0)
                    {
                        objsAreDeactiv = false;
                        // Breaking here leaves later blocks unchecked this frame, even those that
                        // are already childless. They are destroyed on a later frame once every
                        // block before them has lost its children.
                        break;
                    }
                    else
                    {
                        // A block is destroyed only once it has no children left. The first block
                        // that still has children ends this frame's pass, and the rest are checked
                        // again next frame.
                        Destroy(stageBlocksList[k].gameObject);
                    }
                }
                if (objsAreDeactiv)
                {
                    // Reached only on a frame where every remaining block was childless. The list
                    // is dropped and the component disables itself, so Update stops until Init
                    // re-enables it.
                    stageState = NONE;
                    stageBlocksList = null;
                    enabled = false;
                }
            }
        }
    }
    /// <summary>
    /// Clear returns with the blocks still present. They disappear only over later unpaused frames,
    /// and stageState returns to NONE only when that pass ends.
    /// </summary>
    public virtual void Clear()
    {
        // Setting CLEARING hands the block teardown to Update. Blocks are destroyed over later
        // frames only once they have no children left.
        stageState = CLEARING;
        // stageDone, the timers, the length accumulator and the last-block reference are reset for
        // the next LoadLevel. isGameComplete is left set until ClearFinal.
        stageDone = false;
        // playTime and timerCheckPoint are static, so a new stage starts from these zeros.
        // LoadLevel then sets timerCheckPoint again from the stage table.
        playTime = 0;
        timerCheckPoint = 0;
        // Update does not read lastBlockScript in CLEARING, so dropping it here does not affect
        // the teardown.
        lastBlockScript = null;
        stageLength = 0;
        timerFgGen = 0;
        playerScript.Clear(false);
        scoreScript.Clear();
        // Runs last, after the player and score are cleared, and while stageBlocksList still holds
        // the blocks.
        this.UnloadLevel();
    }
    /// <summary>
    /// Tears down what Init set up beyond the level itself: the six scenery objects, the stage
    /// assets, the audio and the player's assets. It needs stageForegroundsList from a previous
    /// Init. The list is null afterwards, so a second call without a new Init throws.
    /// </summary>
    public virtual void ClearFinal(bool needAllAssets)
    {
        int k;
        // These scenery objects live under foregroundsTransform, not under this handler. Clear and
        // the CLEARING pass never touch them, and this loop is the only place they are destroyed.
        for (k = 0; k <= stageForegroundsList.Length - 1; k++)
        {
            // stageForegroundsScripts[k] sits on the same instance as stageForegroundsList[k], so
            // both calls name one GameObject. Destroy takes effect at the end of the frame, so
            // both references stay readable for the whole loop.
            Destroy(stageForegroundsList[k].gameObject);
            Destroy(stageForegroundsScripts[k].gameObject);
        }
        // Update's UPDATING branch indexes both arrays. ClearFinal therefore depends on stageState
        // having already left UPDATING, which Clear does.
        stageForegroundsList = null;
        stageForegroundsScripts = null;
        // Unloading follows the same order as loading in Init: audio first, then the player's
        // resources, then this handler's own references.
        AudioManager.UnloadInGameAssets(needAllAssets);
        playerScript.rh.UnloadInGameAssets(needAllAssets);
        this.UnloadInGameAssets();
        // The player is deactivated only when needAllAssets is true, mirroring the activation in
        // Init.
        if (needAllAssets)
            playerScript.gameObject.SetActiveRecursively(false);
        // This flag is reset only here, so it survives Clear between stages.
        isGameComplete = false;
    }
    /// <summary>
    /// Builds stage k. It lays out blocks from x near 0 until the stage's length cap is reached,
    /// creates and places the six scenery objects, applies the world's background textures, and
    /// sizes the backgrounds for the device's aspect ratio. It also starts the checkpoint countdown
    /// from the stage's start value.
    /// </summary>
    private void LoadLevel(int k)
    {
        // Counts placed blocks. It selects which stgBlock field supplies the next block and
        // indexes tempBlocksList.
        int i = 0;
        // Keeps the instances in placement order so that each iteration can read the previous
        // block's collider. It is converted to Transform[] after the loop.
        var tempBlocksList = new UnityScript.Lang.Array();
        // All blocks share the in-game camera height and z = 0. Only x changes per block.
        Vector3 blockPos = new Vector3(0, CameraHandler.INGAME_POS.y, 0);
        // Stays 0 for k outside 1..18, and then no block is placed.
        var maxStageLength = 0;
        // Each branch sets both the length cap and the starting countdown. For k outside 1..18
        // neither is set and the loop below does not run. timerCheckPoint then keeps its previous
        // value, which is 0 after Clear.
        if (k == 1)
        {
            // Example: stage 1 gets a cap of 470 and starts the countdown at 60 seconds.
            maxStageLength = MAX_STAGE_1_LENGHT;
            timerCheckPoint = STAGE_1_START_TIMER;
        }
        else
        {
            if (k == 2)
            {
                maxStageLength = MAX_STAGE_2_LENGHT;
                timerCheckPoint = STAGE_2_START_TIMER;
            }
            else
            {
                if (k == 3)
                {
                    maxStageLength = MAX_STAGE_3_LENGHT;
                    timerCheckPoint = STAGE_3_START_TIMER;
                }
                else
                {
                    if (k == 4)
                    {
                        maxStageLength = MAX_STAGE_4_LENGHT;
                        timerCheckPoint = STAGE_4_START_TIMER;
                    }
                    else
                    {
                        if (k == 5)
                        {
                            maxStageLength = MAX_STAGE_5_LENGHT;
                            timerCheckPoint = STAGE_5_START_TIMER;
                        }
                        else
                        {
                            if (k == 6)
                            {
                                maxStageLength = MAX_STAGE_6_LENGHT;
                                timerCheckPoint = STAGE_6_START_TIMER;
                            }
                            else
                            {
                                if (k == 7)
                                {
                                    maxStageLength = MAX_STAGE_7_LENGHT;
                                    timerCheckPoint = STAGE_7_START_TIMER;
                                }
                                else
                                {
                                    if (k == 8)
                                    {
                                        maxStageLength = MAX_STAGE_8_LENGHT;
                                        timerCheckPoint = STAGE_8_START_TIMER;
                                    }
                                    else
                                    {
                                        if (k == 9)
                                        {
                                            maxStageLength = MAX_STAGE_9_LENGHT;
                                            timerCheckPoint = STAGE_9_START_TIMER;
                                        }
                                        else
                                        {
                                            if (k == 10)
                                            {
                                                maxStageLength = MAX_STAGE_10_LENGHT;
                                                timerCheckPoint = STAGE_10_START_TIMER;
                                            }
                                            else
                                            {
                                                if (k == 11)
                                                {
                                                    maxStageLength = MAX_STAGE_11_LENGHT;
                                                    timerCheckPoint = STAGE_11_START_TIMER;
                                                }
                                                else
                                                {
                                                    if (k == 12)
                                                    {
                                                        maxStageLength = MAX_STAGE_12_LENGHT;
                                                        timerCheckPoint = STAGE_12_START_TIMER;
                                                    }
                                                    else
                                                    {
                                                        if (k == 13)
                                                        {
                                                            maxStageLength = MAX_STAGE_13_LENGHT;
                                                            timerCheckPoint = STAGE_13_START_TIMER;
                                                        }
                                                        else
                                                        {
                                                            if (k == 14)
                                                            {
                                                                maxStageLength = MAX_STAGE_14_LENGHT;
                                                                timerCheckPoint = STAGE_14_START_TIMER;
                                                            }
                                                            else
                                                            {
                                                                if (k == 15)
                                                                {
                                                                    maxStageLength = MAX_STAGE_15_LENGHT;
                                                                    timerCheckPoint = STAGE_15_START_TIMER;
                                                                }
                                                                else
                                                                {
                                                                    if (k == 16)
                                                                    {
                                                                        maxStageLength = MAX_STAGE_16_LENGHT;
                                                                        timerCheckPoint = STAGE_16_START_TIMER;
                                                                    }
                                                                    else
                                                                    {
                                                                        if (k == 17)
                                                                        {
                                                                            maxStageLength = MAX_STAGE_17_LENGHT;
                                                                            timerCheckPoint = STAGE_17_START_TIMER;
                                                                        }
                                                                        else
                                                                        {
                                                                            if (k == 18)
                                                                            {
                                                                                maxStageLength = MAX_STAGE_18_LENGHT;
                                                                                timerCheckPoint = STAGE_18_START_TIMER;
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // Blocks are appended until the summed width reaches the stage's maximum. The last block
        // can push the total past it by up to its own width. Example: a cap of 460 with blocks of
        // width 48 stops after ten blocks, at 480. stageLength must be 0 on entry; otherwise fewer
        // blocks are placed. Clear resets it.
        while (stageLength < maxStageLength)
        {
            // Reset on every iteration. The chain below assigns it only when the stgBlock field
            // for index i holds a prefab.
            Transform srcBlockObj = null;
            // Block i is always the i-th loaded prefab, so a stage is laid out in file order
            // block00, block01, … with no repetition or shuffling. The number of blocks placed is
            // limited by how many of these fields hold a prefab.
            if (i == 0 && stgBlock00 != null)
            {
                srcBlockObj = stgBlock00;
            }
            else
            {
                if (i == 1 && stgBlock01 != null)
                {
                    srcBlockObj = stgBlock01;
                }
                else
                {
                    if (i == 2 && stgBlock02 != null)
                    {
                        srcBlockObj = stgBlock02;
                    }
                    else
                    {
                        if (i == 3 && stgBlock03 != null)
                        {
                            srcBlockObj = stgBlock03;
                        }
                        else
                        {
                            if (i == 4 && stgBlock04 != null)
                            {
                                srcBlockObj = stgBlock04;
                            }
                            else
                            {
                                if (i == 5 && stgBlock05 != null)
                                {
                                    srcBlockObj = stgBlock05;
                                }
                                else
                                {
                                    if (i == 6 && stgBlock06 != null)
                                    {
                                        srcBlockObj = stgBlock06;
                                    }
                                    else
                                    {
                                        if (i == 7 && stgBlock07 != null)
                                        {
                                            srcBlockObj = stgBlock07;
                                        }
                                        else
                                        {
                                            if (i == 8 && stgBlock08 != null)
                                            {
                                                srcBlockObj = stgBlock08;
                                            }
                                            else
                                            {
                                                if (i == 9 && stgBlock09 != null)
                                                {
                                                    srcBlockObj = stgBlock09;
                                                }
                                                else
                                                {
                                                    if (i == 10 && stgBlock10 != null)
                                                    {
                                                        srcBlockObj = stgBlock10;
                                                    }
                                                    else
                                                    {
                                                        if (i == 11 && stgBlock11 != null)
                                                        {
                                                            srcBlockObj = stgBlock11;
                                                        }
                                                        else
                                                        {
                                                            if (i == 12 && stgBlock12 != null)
                                                            {
                                                                srcBlockObj = stgBlock12;
                                                            }
                                                            else
                                                            {
                                                                if (i == 13 && stgBlock13 != null)
                                                                {
                                                                    srcBlockObj = stgBlock13;
                                                                }
                                                                else
                                                                {
                                                                    if (i == 14 && stgBlock14 != null)
                                                                    {
                                                                        srcBlockObj = stgBlock14;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Every block prefab must carry a BoxCollider. Its local size.x is taken as the
            // block's width both for the stage length and for spacing.
            var boxObj = (BoxCollider)(srcBlockObj.collider);
            // The running total is truncated to int after every block, so fractional widths are
            // lost one block at a time. Example: two blocks of width 47.6 give 47, then (int)(47 +
            // 47.6) = 94, not 95.
            stageLength = (int)(stageLength + boxObj.size.x);
            // Every block after the first is positioned relative to the previous instance. The
            // first block is positioned from its own width alone.
            if (i != 0)
            {
                // Object.Destroy is deferred until after the current frame's update. So the
                // collider removed from the previous instance one iteration ago can still be read
                // here, within the same call.
                var previousT = (Transform)(tempBlocksList[i - 1]);
                var previousBoxObj = (BoxCollider)(previousT.collider);
                // Centers are spaced by half of each neighbour's width, so each block's left edge
                // meets the previous block's right edge. Example: widths 40 then 30, first center
                // 26 → second center 26 + (40 + 30) * 0.5 = 61. The first block's right edge is 26
                // + 20 = 46, and the second's left edge is 61 - 15 = 46.
                blockPos.x = blockPos.x + (previousBoxObj.size.x + boxObj.size.x) * 0.5f;
            }
            else
            {
                if (i == 0 && k == 1)
                {
                    // Only the first block is offset from x = 0. Its center sits at 0.85 of its
                    // width in stage 1 and at 0.65 in later stages. Its left edge therefore lands
                    // at 0.35 or 0.15 of its width. Example: width 40 gives a center of 34 or 26.
                    blockPos.x = boxObj.size.x * 0.85f;
                }
                else
                {
                    // Only stages above 1 reach here with a block to place, because LoadLevel
                    // places nothing for k of 0 or below.
                    if (i == 0 && k > 1)
                        blockPos.x = boxObj.size.x * 0.65f;
                }
            }
            // Instantiate copies the prefab with its whole hierarchy, places it at the center
            // computed above, and keeps the prefab's rotation.
            var tempInst = (Transform)(UnityEngine.Object.Instantiate(srcBlockObj, blockPos, srcBlockObj.rotation));
            // Blocks are parented to this handler's transform. UnloadLevel's
            // GetComponentsInChildren searches and the CLEARING pass in Update find their contents
            // only through this parent.
            tempInst.parent = transform;
            // The instance loses its collider, but widths are still read from the prefab and, for
            // the next block, from this instance until the end of the frame.
            Destroy(tempInst.collider);
            // Stored at index i so that the next iteration can read it back as tempBlocksList[i -
            // 1].
            tempBlocksList[i] = tempInst;
            i++;
        }
        // Converts the growing script array into the typed array that Update, UnloadLevel and the
        // CLEARING pass index.
        stageBlocksList = (Transform[])(tempBlocksList.ToBuiltin(typeof(Transform)));
        // The last block's BlockHandler is the one Update polls with IsBlockDone to decide that
        // the stage is finished.
        lastBlockScript = (BlockHandler)stageBlocksList[stageBlocksList.Length - 1].GetComponent(typeof(BlockHandler));
        // Two instances of each world scenery prefab give six independent elements. Update can
        // show the same kind twice at once.
        var bgInst01 = (Transform)(UnityEngine.Object.Instantiate(worldFg01, worldFg01.position, worldFg01.rotation));
        // Each copy is instantiated at the prefab's own position and rotation. The loop below
        // moves every instance right away, so the prefab's rotation and scale are what remain from
        // it.
        var bgInst02 = (Transform)(UnityEngine.Object.Instantiate(worldFg01, worldFg01.position, worldFg01.rotation));
        var bgInst03 = (Transform)(UnityEngine.Object.Instantiate(worldFg02, worldFg02.position, worldFg02.rotation));
        var bgInst04 = (Transform)(UnityEngine.Object.Instantiate(worldFg02, worldFg02.position, worldFg02.rotation));
        var bgInst05 = (Transform)(UnityEngine.Object.Instantiate(worldFg03, worldFg03.position, worldFg03.rotation));
        var bgInst06 = (Transform)(UnityEngine.Object.Instantiate(worldFg03, worldFg03.position, worldFg03.rotation));
        // Scenery hangs under foregroundsTransform, so UnloadLevel's searches and the block
        // clearing leave it alone until ClearFinal.
        bgInst01.parent = foregroundsTransform;
        // Setting Transform.parent keeps the instance's current world position. The loop below
        // sets positions in world space afterwards anyway.
        bgInst02.parent = foregroundsTransform;
        bgInst03.parent = foregroundsTransform;
        bgInst04.parent = foregroundsTransform;
        bgInst05.parent = foregroundsTransform;
        bgInst06.parent = foregroundsTransform;
        // Slots 0 and 1 hold FG01, slots 2 and 3 hold FG02, and slots 4 and 5 hold FG03. Update's
        // uniform pick over 0..5 therefore chooses each kind with a probability of 1/3.
        stageForegroundsList[0] = bgInst01;
        stageForegroundsList[1] = bgInst02;
        stageForegroundsList[2] = bgInst03;
        stageForegroundsList[3] = bgInst04;
        stageForegroundsList[4] = bgInst05;
        stageForegroundsList[5] = bgInst06;
        // Each slot's handler comes from the same instance as the transform in the matching slot.
        // Index j in one array always refers to the object in the other.
        stageForegroundsScripts[0] = (FgElementHandler)(bgInst01.GetComponent(typeof(FgElementHandler)));
        stageForegroundsScripts[1] = (FgElementHandler)(bgInst02.GetComponent(typeof(FgElementHandler)));
        stageForegroundsScripts[2] = (FgElementHandler)(bgInst03.GetComponent(typeof(FgElementHandler)));
        stageForegroundsScripts[3] = (FgElementHandler)(bgInst04.GetComponent(typeof(FgElementHandler)));
        stageForegroundsScripts[4] = (FgElementHandler)(bgInst05.GetComponent(typeof(FgElementHandler)));
        stageForegroundsScripts[5] = (FgElementHandler)(bgInst06.GetComponent(typeof(FgElementHandler)));
        int j;
        // All six start at the camera's x, at the camera height plus their own y offset, and 7
        // units beyond their original z. Update later moves them ahead of the camera as it spawns
        // them.
        for (j = 0; j <= stageForegroundsList.Length - 1; j++)
        {
            var pTemp1 = stageForegroundsList[j].position;
            // All six instances share the camera's x at load and sit on top of one another until
            // Update spawns them one at a time.
            pTemp1.x = cameraTransform.position.x;
            stageForegroundsList[j].position = pTemp1;
            var pTemp2 = stageForegroundsList[j].position;
            pTemp2.y = CameraHandler.INGAME_POS.y + stageForegroundsScripts[j].originalPos.y;
            stageForegroundsList[j].position = pTemp2;
            var pTemp3 = stageForegroundsList[j].position;
            // Example: an originalPos.z of 2 gives a z of 9 here, and Update's first spawn of that
            // element moves it back to 2.
            pTemp3.z = stageForegroundsScripts[j].originalPos.z + 7;
            stageForegroundsList[j].position = pTemp3;
        }
        // The textures come from LoadInGameAssets for the same stage, so that must have run first.
        bgStatic.material.mainTexture = worldBgStaticTex;
        bgParallax1.material.mainTexture = worldBgParallax1Tex;
        bgParallax2.material.mainTexture = worldBgParallax2Tex;
        // The world ranges match those in LoadInGameAssets, so each table pairs with the textures
        // loaded for the same world.
        if (k >= 1 && k <= 3)
        {
            // Each world sizes and positions the static background and both parallax layers from a
            // fixed table per screen aspect ratio. An aspect ratio that matches none of the six
            // leaves these transforms as they were. Parallax layer 2 always sits at z 5.5 and
            // layer 1 at z 5.
            if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_3_2)
            {
                // World 1 keeps every parallax scale at exactly 2:1 width to height, for example
                // 86 by 43 and 69 by 34.5. The static scale is square in every world. Apart from
                // world 1's 75.86 here, all worlds use the same static values: 75.88, 76, 84.15,
                // 86.3, 89.85 and 84.15 for 3:2, 4:3, 5:3, 5:3_B, 16:9 and 16:10.
                bgStatic.transform.localScale = new Vector3(75.86f, 75.86f, 1);
                bgParallax2.transform.localScale = new Vector3(86, 43, 1);
                bgParallax2.transform.localPosition = new Vector3(0, -0.7f, 5.5f);
                bgParallax1.transform.localScale = new Vector3(69, 34.5f, 1);
                bgParallax1.transform.localPosition = new Vector3(0, -1.448f, 5f);
            }
            else
            {
                if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_4_3)
                {
                    bgStatic.transform.localScale = new Vector3(76, 76, 1);
                    bgParallax2.transform.localScale = new Vector3(86, 43, 1);
                    bgParallax2.transform.localPosition = new Vector3(0, -0.68f, 5.5f);
                    bgParallax1.transform.localScale = new Vector3(70, 35f, 1);
                    bgParallax1.transform.localPosition = new Vector3(0, -1.384f, 5f);
                }
                else
                {
                    if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_5_3)
                    {
                        bgStatic.transform.localScale = new Vector3(84.15f, 84.15f, 1);
                        bgParallax2.transform.localScale = new Vector3(83, 41.5f, 1);
                        bgParallax2.transform.localPosition = new Vector3(0, -0.38f, 5.5f);
                        bgParallax1.transform.localScale = new Vector3(76.5f, 38.25f, 1);
                        bgParallax1.transform.localPosition = new Vector3(0, -1.26f, 5f);
                    }
                    else
                    {
                        if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_5_3_B)
                        {
                            bgStatic.transform.localScale = new Vector3(86.3f, 86.3f, 1);
                            bgParallax2.transform.localScale = new Vector3(84, 42, 1);
                            bgParallax2.transform.localPosition = new Vector3(0, -0.785f, 5.5f);
                            bgParallax1.transform.localScale = new Vector3(78.4f, 39.2f, 1);
                            bgParallax1.transform.localPosition = new Vector3(0, -0.96f, 5f);
                        }
                        else
                        {
                            if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_16_9)
                            {
                                bgStatic.transform.localScale = new Vector3(89.85f, 89.85f, 1);
                                bgParallax2.transform.localScale = new Vector3(85.75f, 42.875f, 1);
                                bgParallax2.transform.localPosition = new Vector3(0, -0.68f, 5.5f);
                                bgParallax1.transform.localScale = new Vector3(81.7f, 40.85f, 1);
                                bgParallax1.transform.localPosition = new Vector3(0, -1.04f, 5f);
                            }
                            else
                            {
                                // In every world the 16:10 entry uses exactly the 5:3 values.
                                if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_16_10)
                                {
                                    bgStatic.transform.localScale = new Vector3(84.15f, 84.15f, 1);
                                    bgParallax2.transform.localScale = new Vector3(83, 41.5f, 1);
                                    bgParallax2.transform.localPosition = new Vector3(0, -0.38f, 5.5f);
                                    bgParallax1.transform.localScale = new Vector3(76.5f, 38.25f, 1);
                                    bgParallax1.transform.localPosition = new Vector3(0, -1.26f, 5f);
                                }
                            }
                        }
                    }
                }
            }
        }
        else
        {
            if (k >= 4 && k <= 6)
            {
                // World 2 shares its 3:2 and 4:3 entries with worlds 4 and 5 value for value. For
                // 5:3, 16:9 and 16:10 the parallax scales also match those worlds and only the y
                // positions differ, while for 5:3_B the scales differ as well.
                if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_3_2)
                {
                    bgStatic.transform.localScale = new Vector3(75.88f, 75.88f, 1);
                    bgParallax2.transform.localScale = new Vector3(72.36f, 36.18f, 1);
                    bgParallax2.transform.localPosition = new Vector3(0, -1.512f, 5.5f);
                    bgParallax1.transform.localScale = new Vector3(69, 34.5f, 1);
                    bgParallax1.transform.localPosition = new Vector3(0, -1.448f, 5f);
                }
                else
                {
                    if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_4_3)
                    {
                        bgStatic.transform.localScale = new Vector3(76, 76, 1);
                        bgParallax2.transform.localScale = new Vector3(78, 39, 1);
                        bgParallax2.transform.localPosition = new Vector3(0, -1.2f, 5.5f);
                        bgParallax1.transform.localScale = new Vector3(70, 35f, 1);
                        bgParallax1.transform.localPosition = new Vector3(0, -1.384f, 5f);
                    }
                    else
                    {
                        if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_5_3)
                        {
                            bgStatic.transform.localScale = new Vector3(84.15f, 84.15f, 1);
                            bgParallax2.transform.localScale = new Vector3(80.35f, 40.175f, 1);
                            bgParallax2.transform.localPosition = new Vector3(0, -1.3f, 5.5f);
                            bgParallax1.transform.localScale = new Vector3(76.5f, 38.25f, 1);
                            bgParallax1.transform.localPosition = new Vector3(0, -1.34f, 5f);
                        }
                        else
                        {
                            if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_5_3_B)
                            {
                                bgStatic.transform.localScale = new Vector3(86.3f, 86.3f, 1);
                                bgParallax2.transform.localScale = new Vector3(82.4f, 41.2f, 1);
                                bgParallax2.transform.localPosition = new Vector3(0, -1.49f, 5.5f);
                                bgParallax1.transform.localScale = new Vector3(78.4f, 39.2f, 1);
                                bgParallax1.transform.localPosition = new Vector3(0, -1.46f, 5f);
                            }
                            else
                            {
                                if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_16_9)
                                {
                                    bgStatic.transform.localScale = new Vector3(89.85f, 89.85f, 1);
                                    bgParallax2.transform.localScale = new Vector3(85.75f, 42.875f, 1);
                                    bgParallax2.transform.localPosition = new Vector3(0, -1.42f, 5.5f);
                                    bgParallax1.transform.localScale = new Vector3(81.7f, 40.85f, 1);
                                    bgParallax1.transform.localPosition = new Vector3(0, -1.42f, 5f);
                                }
                                else
                                {
                                    if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_16_10)
                                    {
                                        bgStatic.transform.localScale = new Vector3(84.15f, 84.15f, 1);
                                        bgParallax2.transform.localScale = new Vector3(80.35f, 40.175f, 1);
                                        bgParallax2.transform.localPosition = new Vector3(0, -1.3f, 5.5f);
                                        bgParallax1.transform.localScale = new Vector3(76.5f, 38.25f, 1);
                                        bgParallax1.transform.localPosition = new Vector3(0, -1.34f, 5f);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                if (k >= 7 && k <= 9)
                {
                    // World 3 holds parallax layer 1 at 92 by 46 and local (0, 0, 5) for every
                    // ratio. Only the static scale and parallax layer 2 change, layer 2 by at most
                    // 2 units of width and 0.26 of height.
                    if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_3_2)
                    {
                        bgStatic.transform.localScale = new Vector3(75.88f, 75.88f, 1);
                        bgParallax2.transform.localScale = new Vector3(98, 49, 1);
                        bgParallax2.transform.localPosition = new Vector3(0, 0, 5.5f);
                        bgParallax1.transform.localScale = new Vector3(92, 46, 1);
                        bgParallax1.transform.localPosition = new Vector3(0, 0, 5f);
                    }
                    else
                    {
                        if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_4_3)
                        {
                            bgStatic.transform.localScale = new Vector3(76, 76, 1);
                            bgParallax2.transform.localScale = new Vector3(96, 48, 1);
                            bgParallax2.transform.localPosition = new Vector3(0, -0.06f, 5.5f);
                            bgParallax1.transform.localScale = new Vector3(92, 46, 1);
                            bgParallax1.transform.localPosition = new Vector3(0, 0, 5f);
                        }
                        else
                        {
                            if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_5_3)
                            {
                                bgStatic.transform.localScale = new Vector3(84.15f, 84.15f, 1);
                                bgParallax2.transform.localScale = new Vector3(97, 48.5f, 1);
                                bgParallax2.transform.localPosition = new Vector3(0, -0.16f, 5.5f);
                                bgParallax1.transform.localScale = new Vector3(92, 46, 1);
                                bgParallax1.transform.localPosition = new Vector3(0, 0, 5f);
                            }
                            else
                            {
                                if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_5_3_B)
                                {
                                    bgStatic.transform.localScale = new Vector3(86.3f, 86.3f, 1);
                                    bgParallax2.transform.localScale = new Vector3(97, 48.5f, 1);
                                    bgParallax2.transform.localPosition = new Vector3(0, 0, 5.5f);
                                    bgParallax1.transform.localScale = new Vector3(92, 46, 1);
                                    bgParallax1.transform.localPosition = new Vector3(0, 0, 5f);
                                }
                                else
                                {
                                    if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_16_9)
                                    {
                                        bgStatic.transform.localScale = new Vector3(89.85f, 89.85f, 1);
                                        bgParallax2.transform.localScale = new Vector3(98, 49, 1);
                                        bgParallax2.transform.localPosition = new Vector3(0, 0.1f, 5.5f);
                                        bgParallax1.transform.localScale = new Vector3(92, 46, 1);
                                        bgParallax1.transform.localPosition = new Vector3(0, 0, 5f);
                                    }
                                    else
                                    {
                                        if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_16_10)
                                        {
                                            bgStatic.transform.localScale = new Vector3(84.15f, 84.15f, 1);
                                            bgParallax2.transform.localScale = new Vector3(97, 48.5f, 1);
                                            bgParallax2.transform.localPosition = new Vector3(0, -0.16f, 5.5f);
                                            bgParallax1.transform.localScale = new Vector3(92, 46, 1);
                                            bgParallax1.transform.localPosition = new Vector3(0, 0, 5f);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (k >= 10 && k <= 12)
                    {
                        // World 4 keeps its parallax scales at 2:1 except for 5:3_B, where 82.4 by
                        // 40.18 and 78.4 by 38.25 are not in that proportion.
                        if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_3_2)
                        {
                            bgStatic.transform.localScale = new Vector3(75.88f, 75.88f, 1);
                            bgParallax2.transform.localScale = new Vector3(72.36f, 36.18f, 1);
                            bgParallax2.transform.localPosition = new Vector3(0, -1.512f, 5.5f);
                            bgParallax1.transform.localScale = new Vector3(69, 34.5f, 1);
                            bgParallax1.transform.localPosition = new Vector3(0, -1.448f, 5f);
                        }
                        else
                        {
                            if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_4_3)
                            {
                                bgStatic.transform.localScale = new Vector3(76, 76, 1);
                                bgParallax2.transform.localScale = new Vector3(78, 39, 1);
                                bgParallax2.transform.localPosition = new Vector3(0, -1.2f, 5.5f);
                                bgParallax1.transform.localScale = new Vector3(70, 35f, 1);
                                bgParallax1.transform.localPosition = new Vector3(0, -1.384f, 5f);
                            }
                            else
                            {
                                if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_5_3)
                                {
                                    bgStatic.transform.localScale = new Vector3(84.15f, 84.15f, 1);
                                    bgParallax2.transform.localScale = new Vector3(80.35f, 40.175f, 1);
                                    bgParallax2.transform.localPosition = new Vector3(0, -1.43f, 5.5f);
                                    bgParallax1.transform.localScale = new Vector3(76.5f, 38.25f, 1);
                                    bgParallax1.transform.localPosition = new Vector3(0, -1.27f, 5f);
                                }
                                else
                                {
                                    if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_5_3_B)
                                    {
                                        bgStatic.transform.localScale = new Vector3(86.3f, 86.3f, 1);
                                        bgParallax2.transform.localScale = new Vector3(82.4f, 40.18f, 1);
                                        bgParallax2.transform.localPosition = new Vector3(0, -1.61f, 5.5f);
                                        bgParallax1.transform.localScale = new Vector3(78.4f, 38.25f, 1);
                                        bgParallax1.transform.localPosition = new Vector3(0, -1.61f, 5f);
                                    }
                                    else
                                    {
                                        if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_16_9)
                                        {
                                            bgStatic.transform.localScale = new Vector3(89.85f, 89.85f, 1);
                                            bgParallax2.transform.localScale = new Vector3(85.75f, 42.875f, 1);
                                            bgParallax2.transform.localPosition = new Vector3(0, -1.89f, 5.5f);
                                            bgParallax1.transform.localScale = new Vector3(81.7f, 40.85f, 1);
                                            bgParallax1.transform.localPosition = new Vector3(0, -1.62f, 5f);
                                        }
                                        else
                                        {
                                            if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_16_10)
                                            {
                                                bgStatic.transform.localScale = new Vector3(84.15f, 84.15f, 1);
                                                bgParallax2.transform.localScale = new Vector3(80.35f, 40.175f, 1);
                                                bgParallax2.transform.localPosition = new Vector3(0, -1.43f, 5.5f);
                                                bgParallax1.transform.localScale = new Vector3(76.5f, 38.25f, 1);
                                                bgParallax1.transform.localPosition = new Vector3(0, -1.27f, 5f);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if (k >= 13 && k <= 15)
                        {
                            // World 5 repeats world 4's table entry for entry, for all six ratios.
                            if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_3_2)
                            {
                                bgStatic.transform.localScale = new Vector3(75.88f, 75.88f, 1);
                                bgParallax2.transform.localScale = new Vector3(72.36f, 36.18f, 1);
                                bgParallax2.transform.localPosition = new Vector3(0, -1.512f, 5.5f);
                                bgParallax1.transform.localScale = new Vector3(69, 34.5f, 1);
                                bgParallax1.transform.localPosition = new Vector3(0, -1.448f, 5f);
                            }
                            else
                            {
                                if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_4_3)
                                {
                                    bgStatic.transform.localScale = new Vector3(76, 76, 1);
                                    bgParallax2.transform.localScale = new Vector3(78, 39, 1);
                                    bgParallax2.transform.localPosition = new Vector3(0, -1.2f, 5.5f);
                                    bgParallax1.transform.localScale = new Vector3(70, 35f, 1);
                                    bgParallax1.transform.localPosition = new Vector3(0, -1.384f, 5f);
                                }
                                else
                                {
                                    if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_5_3)
                                    {
                                        bgStatic.transform.localScale = new Vector3(84.15f, 84.15f, 1);
                                        bgParallax2.transform.localScale = new Vector3(80.35f, 40.175f, 1);
                                        bgParallax2.transform.localPosition = new Vector3(0, -1.43f, 5.5f);
                                        bgParallax1.transform.localScale = new Vector3(76.5f, 38.25f, 1);
                                        bgParallax1.transform.localPosition = new Vector3(0, -1.27f, 5f);
                                    }
                                    else
                                    {
                                        if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_5_3_B)
                                        {
                                            bgStatic.transform.localScale = new Vector3(86.3f, 86.3f, 1);
                                            bgParallax2.transform.localScale = new Vector3(82.4f, 40.18f, 1);
                                            bgParallax2.transform.localPosition = new Vector3(0, -1.61f, 5.5f);
                                            bgParallax1.transform.localScale = new Vector3(78.4f, 38.25f, 1);
                                            bgParallax1.transform.localPosition = new Vector3(0, -1.61f, 5f);
                                        }
                                        else
                                        {
                                            if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_16_9)
                                            {
                                                bgStatic.transform.localScale = new Vector3(89.85f, 89.85f, 1);
                                                bgParallax2.transform.localScale = new Vector3(85.75f, 42.875f, 1);
                                                bgParallax2.transform.localPosition = new Vector3(0, -1.89f, 5.5f);
                                                bgParallax1.transform.localScale = new Vector3(81.7f, 40.85f, 1);
                                                bgParallax1.transform.localPosition = new Vector3(0, -1.62f, 5f);
                                            }
                                            else
                                            {
                                                if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_16_10)
                                                {
                                                    bgStatic.transform.localScale = new Vector3(84.15f, 84.15f, 1);
                                                    bgParallax2.transform.localScale = new Vector3(80.35f, 40.175f, 1);
                                                    bgParallax2.transform.localPosition = new Vector3(0, -1.43f, 5.5f);
                                                    bgParallax1.transform.localScale = new Vector3(76.5f, 38.25f, 1);
                                                    bgParallax1.transform.localPosition = new Vector3(0, -1.27f, 5f);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // In this world both parallax layers use the same scale and center
                            // position for every aspect ratio. Only the static background changes
                            // size.
                            if (k >= 16 && k <= 18)
                            {
                                if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_3_2)
                                {
                                    bgStatic.transform.localScale = new Vector3(75.88f, 75.88f, 1);
                                    bgParallax2.transform.localScale = new Vector3(97, 48.5f, 1);
                                    bgParallax2.transform.localPosition = new Vector3(0, 0, 5.5f);
                                    bgParallax1.transform.localScale = new Vector3(97, 48.5f, 1);
                                    bgParallax1.transform.localPosition = new Vector3(0, 0, 5f);
                                }
                                else
                                {
                                    if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_4_3)
                                    {
                                        bgStatic.transform.localScale = new Vector3(76, 76, 1);
                                        bgParallax2.transform.localScale = new Vector3(97, 48.5f, 1);
                                        bgParallax2.transform.localPosition = new Vector3(0, 0, 5.5f);
                                        bgParallax1.transform.localScale = new Vector3(97, 48.5f, 1);
                                        bgParallax1.transform.localPosition = new Vector3(0, 0, 5f);
                                    }
                                    else
                                    {
                                        if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_5_3)
                                        {
                                            bgStatic.transform.localScale = new Vector3(84.15f, 84.15f, 1);
                                            bgParallax2.transform.localScale = new Vector3(97, 48.5f, 1);
                                            bgParallax2.transform.localPosition = new Vector3(0, 0, 5.5f);
                                            bgParallax1.transform.localScale = new Vector3(97, 48.5f, 1);
                                            bgParallax1.transform.localPosition = new Vector3(0, 0, 5f);
                                        }
                                        else
                                        {
                                            if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_5_3_B)
                                            {
                                                bgStatic.transform.localScale = new Vector3(86.3f, 86.3f, 1);
                                                bgParallax2.transform.localScale = new Vector3(97, 48.5f, 1);
                                                bgParallax2.transform.localPosition = new Vector3(0, 0, 5.5f);
                                                bgParallax1.transform.localScale = new Vector3(97, 48.5f, 1);
                                                bgParallax1.transform.localPosition = new Vector3(0, 0, 5f);
                                            }
                                            else
                                            {
                                                if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_16_9)
                                                {
                                                    bgStatic.transform.localScale = new Vector3(89.85f, 89.85f, 1);
                                                    bgParallax2.transform.localScale = new Vector3(97, 48.5f, 1);
                                                    bgParallax2.transform.localPosition = new Vector3(0, 0, 5.5f);
                                                    bgParallax1.transform.localScale = new Vector3(97, 48.5f, 1);
                                                    bgParallax1.transform.localPosition = new Vector3(0, 0, 5f);
                                                }
                                                else
                                                {
                                                    if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_16_10)
                                                    {
                                                        bgStatic.transform.localScale = new Vector3(84.15f, 84.15f, 1);
                                                        bgParallax2.transform.localScale = new Vector3(97, 48.5f, 1);
                                                        bgParallax2.transform.localPosition = new Vector3(0, 0, 5.5f);
                                                        bgParallax1.transform.localScale = new Vector3(97, 48.5f, 1);
                                                        bgParallax1.transform.localPosition = new Vector3(0, 0, 5f);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Tells everything under this handler to clear itself. It requires stageBlocksList from
    /// LoadLevel, so it must run before the CLEARING pass nulls that list. Every block must carry a
    /// BlockHandler.
    /// </summary>
    private void UnloadLevel()
    {
        int i = 0;
        // Every entry must still be a live block here. This loop runs before the CLEARING pass in
        // Update has destroyed any of them.
        for (; i <= stageBlocksList.Length - 1; i++)
        {
            var blockScript = (BlockHandler)(stageBlocksList[i].GetComponent(typeof(BlockHandler)));
            // BlockHandler.Clear takes no argument, unlike most handlers below, which receive
            // Clear(true). Every block is cleared before any of the contents found by the searches
            // that follow.
            blockScript.Clear();
        }
        // GetComponentsInChildren without includeInactive returns only components on active
        // objects, and includes this object itself. Inactive children are not visited by these
        // loops.
        var energiesInStage = GetComponentsInChildren(typeof(EnergyHandler));
        // GetComponentsInChildren returns an array fixed at the time of the call, so a handler
        // that a Clear call in this loop moves or deactivates is still visited if it was in the
        // array.
        EnergyHandler energyScript = null;
        foreach (Component energyComp in energiesInStage)
        {
            energyScript = (EnergyHandler)(energyComp);
            energyScript.Clear(true);
        }
        // Each search runs after the previous type's Clear calls. An object deactivated by an
        // earlier loop is therefore left out of later searches, which skip inactive objects.
        var enemiesInStage = GetComponentsInChildren(typeof(EnemyHandler));
        EnemyHandler enemyScript = null;
        foreach (Component enemyComp in enemiesInStage)
        {
            enemyScript = (EnemyHandler)(enemyComp);
            enemyScript.Clear(true);
        }
        var bricksInStage = GetComponentsInChildren(typeof(BrickHandler));
        BrickHandler brickScript = null;
        foreach (Component brickComp in bricksInStage)
        {
            brickScript = (BrickHandler)(brickComp);
            brickScript.Clear(true);
        }
        var powerUpsInStage = GetComponentsInChildren(typeof(PowerUpHandler));
        PowerUpHandler powerUpScript = null;
        foreach (Component powerUpComp in powerUpsInStage)
        {
            powerUpScript = (PowerUpHandler)(powerUpComp);
            powerUpScript.Clear(true);
        }
        var extrasInStage = GetComponentsInChildren(typeof(ExtraHandler));
        ExtraHandler extraScript = null;
        foreach (Component extraComp in extrasInStage)
        {
            extraScript = (ExtraHandler)(extraComp);
            extraScript.Clear(true);
        }
        // Solar managers are found by the same kind of search, so only active ones under this
        // transform get the new state.
        var solarManagersInStage = GetComponentsInChildren(typeof(SolarManager));
        SolarManager solarManagerScript = null;
        foreach (Component solarManagerComp in solarManagersInStage)
        {
            solarManagerScript = (SolarManager)(solarManagerComp);
            // Solar managers are not cleared through a method. Their state is switched to
            // DEAD_FORMATION instead.
            solarManagerScript.state = SolarManager.DEAD_FORMATION;
        }
        var onStageTxtsInStage = GetComponentsInChildren(typeof(OnStageTextHandler));
        OnStageTextHandler onStageTxtScript = null;
        foreach (Component onStageTxtComp in onStageTxtsInStage)
        {
            onStageTxtScript = (OnStageTextHandler)(onStageTxtComp);
            onStageTxtScript.Clear(true);
        }
        // HowToTextHandler.Clear takes no argument, like BlockHandler's. The other handler types
        // cleared here all receive Clear(true).
        var howToPlayTxtsInStage = GetComponentsInChildren(typeof(HowToTextHandler));
        HowToTextHandler howToPlayTxtScript = null;
        foreach (Component howToPlayTxtComp in howToPlayTxtsInStage)
        {
            howToPlayTxtScript = (HowToTextHandler)(howToPlayTxtComp);
            howToPlayTxtScript.Clear();
        }
        var checkpoints = GetComponentsInChildren(typeof(CheckPointHandler));
        CheckPointHandler checkpointScript = null;
        foreach (Component checkpointComp in checkpoints)
        {
            checkpointScript = (CheckPointHandler)(checkpointComp);
            checkpointScript.Clear(true);
        }
        var starsInStage = GetComponentsInChildren(typeof(StarHandler));
        StarHandler starScript = null;
        foreach (Component starComp in starsInStage)
        {
            starScript = (StarHandler)(starComp);
            starScript.Clear(true);
        }
    }
}
