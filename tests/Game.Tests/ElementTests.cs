/*
 * Plays each stage element, such as energy, stars, enemies, bricks, power-ups, extras, solar
 * rings, checkpoints and text hints, by building one block that holds them, registering it for
 * every block of stage 1, and running the stage until the player passes each one. The test then
 * checks the game's static state, its GUI texts and the sounds logged by the host. Element builds
 * an element object and fills in its script's empty public fields. Build puts the elements into a
 * block and registers that block. PlayBlock runs Build inside the inherited ToStage with the
 * energy drain off and a short stage, and Reach steps frames until the player is past a given x.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The stage elements, each met by the comet in a block the test builds as the stage's prefab.</summary>
public class ElementTests : Play
{
    static RotationHandler Comet { get { return Get<RotationHandler>("Rotation"); } }
    /// <summary>
    /// Counts host events equal to "sound " plus the name, which is the text the stub's PlayOneShot
    /// logs. A clip started through AudioSource.Play logs "play ..." instead and is not counted, so
    /// two one-shot impacts of brick_glue_impact give 2.
    /// </summary>
    static int Sounds(Host h, string name) { return h.Events.Count(e => e == "sound " + name); }

    /// <summary>An element prefab: its script, tag, renderer and collider, its public parts filled in.</summary>
    internal static GameObject Element<T>(string tag, float x, Action<T> set = null) where T : MonoBehaviour
    {
        var go = Engine.Create(typeof(T).Name);
        go.transform.localPosition = new Vector3(x, 0, 0);
        Engine.SetTag(go, tag);
        Engine.Add<MeshRenderer>(go);
        // Bricks and checkpoints get a box collider, and every other element gets a sphere of
        // radius 0.4, which the stub tests as a box 0.8 wide at unit scale.
        if (typeof(T) == typeof(BrickHandler) || typeof(T) == typeof(CheckPointHandler)) Engine.Add<BoxCollider>(go);
        else Engine.Add<SphereCollider>(go).radius = 0.4f;
        var script = Engine.Add<T>(go);
        // Only instance fields that are still null after the script is added are filled, so a
        // value set by the script's own initializer is kept.
        foreach (var f in typeof(T).GetFields().Where(f => !f.IsStatic && f.GetValue(script) == null))
        {
            // A missing texture comes back as a blank Texture2D named after the field, so scripts
            // that read their textures never meet null.
            if (f.FieldType == typeof(Texture2D)) f.SetValue(script, Resources.Load("Textures/" + f.Name, typeof(Texture2D)));
            else if (f.FieldType == typeof(Rigidbody)) f.SetValue(script, Engine.Add<Rigidbody>(go));
            else if (f.FieldType == typeof(SphereCollider)) f.SetValue(script, Engine.Add<SphereCollider>(go));
            else if (f.FieldType == typeof(Transform) && f.Name.EndsWith("Prefab"))
            {
                var prefab = Engine.Create(f.Name);
                Scene.Effect(prefab);
                Engine.Register("Tests/" + f.Name, prefab);
                f.SetValue(script, prefab.transform);
            }
            else if (f.FieldType == typeof(Transform) || f.FieldType == typeof(MeshFilter))
            {
                var part = Engine.Create(f.Name, go.transform);
                Engine.Add<MeshRenderer>(part);
                var filter = Engine.Add<MeshFilter>(part);
                f.SetValue(script, f.FieldType == typeof(Transform) ? (object)part.transform : filter);
            }
        }
        // The setter runs last, so a value it sets, such as pType or bType, overrides whatever the
        // fill-in above gave.
        if (set != null) set(script);
        return go;
    }

    /// <summary>Builds the given stage of one block holding the given elements (x is where each stands).</summary>
    internal static void Build(int stage, params Func<GameObject>[] elements)
    {
        var block = Scene.Block(40);
        foreach (var make in elements)
        {
            var e = make();
            // The x is read before parenting because the parent setter keeps the world position
            // and so rewrites localPosition. The element is then placed relative to the block, so
            // one built at x 7 ends up at local x -27.
            var x = e.transform.localPosition.x;
            e.transform.parent = block.transform;
            e.transform.localPosition = new Vector3(x - 34, 0, 0);
        }
        // The same block object is registered for blocks 00 to 14 of the stage, so whichever block
        // the stage loads it gets this one. For stage 1 and b 3 the path is
        // Prefabs/Stages/Stage01/block03.
        for (int b = 0; b < 15; b++) Engine.Register(string.Format("Prefabs/Stages/Stage{0:00}/block{1:00}", stage, b), block);
    }

    /// <summary>Plays stage 1 built of one block holding the given elements.</summary>
    void PlayBlock(params Func<GameObject>[] elements)
    {
        ToStage(() =>
        {
            // These statics are set inside the setup that ToStage runs, before the stage is built.
            // The asserts below compare exact energies, such as 50 becoming 75, which need the
            // per-frame change of energy to be 0.
            RotationHandler.DELTA_ENERGY = 0;
            StageHandler.MAX_STAGE_1_LENGHT = 10;
            Build(1, elements);
        });
    }

    /// <summary>
    /// Waits up to 10 until the player's world x is at least x + 0.3, so Reach(7) stops at 7.3 or
    /// beyond. One more frame then lets the effects of the hit take hold before the asserts run.
    /// </summary>
    void Reach(float x) { WaitFor(() => Obj("Player").transform.position.x >= x + 0.3f, 10); host.Frame(); }

    [Fact]
    public void EnergyFillsTheBarScoresWithACombOAndAStarCounts()
    {
        PlayBlock(() => Element<EnergyHandler>("energy", 7), () => Element<StarHandler>("star", 10));
        Comet.energy = 50;
        Reach(7);
        Assert.Equal(75, Comet.energy);
        // The bar's height follows the energy, so 75 gives 0.75, checked to two decimal places.
        Assert.Equal(0.75f, Obj("eEnergyBarIn").transform.localScale.y, 2);
        Assert.Equal(1, ScoreHandler.maxEnergy);
        Assert.True(Get<GUIText>("textCombo").enabled);
        Assert.Equal("x1", Get<GUIText>("textCombo").text);
        Reach(10);
        Assert.Equal(1, ScoreHandler.numStars);
    }

    [Fact]
    public void EnemyTakesEnergyAndBouncesButBurnsWhenTheCometIsOnFire()
    {
        PlayBlock(() => Element<EnemyHandler>("enemy", 7), () => Element<PowerUpHandler>("fireball", 10, p => p.pType = PowerUpHandler.POW_FIREBALL),
                  () => Element<EnemyHandler>("enemy", 13));
        Reach(7);
        // The second enemy, met while the fireball state is on, is killed and leaves the energy as
        // the first hit left it, so the same expected value is asserted again after Reach(13).
        Assert.Equal(RotationHandler.MAX_ENERGY - EnemyHandler.ENERGY_DISSIPATE_T01, Comet.energy);
        Reach(10);
        Assert.Equal(RotationHandler.FIREBALL, RotationHandler.subState);
        Reach(13);
        Assert.Equal(1, ScoreHandler.numKills);
        Assert.Equal(RotationHandler.MAX_ENERGY - EnemyHandler.ENERGY_DISSIPATE_T01, Comet.energy);
    }

    [Fact]
    public void SolidBrickSlowsTheCometAndIsKnockedAwayGlueBrickScores()
    {
        PlayBlock(() => Element<BrickHandler>("brick-solid", 14, b => b.bType = BrickHandler.SOLID_BRICK),
                  () => Element<BrickHandler>("brick-glue", 18, b => b.bType = BrickHandler.GLUE_BRICK));
        Physics.gravity = Vector3.zero;     // the bricks below it, which would hold it up, are not here
        Reach(14);
        Assert.Equal(1, Sounds(host, "brick_solid_impact"));
        Assert.True(CameraHandler.speedToReach < CameraHandler.MID_SPEED);
        // The pattern fails if the brick has no Rigidbody, and it passes only when the body is no
        // longer kinematic, which is how the knocked-away brick is seen.
        Assert.True(Obj("BrickHandler").transform.GetComponent<Rigidbody>() is Rigidbody rb && !rb.isKinematic);
        int score = ScoreHandler.partialScore;
        Reach(18);
        Assert.Equal(1, Sounds(host, "brick_glue_impact"));
        Assert.Equal(score + BrickHandler.BRICK_SCORE, ScoreHandler.partialScore);
    }

    [Fact]
    public void PowerUpsMagnetizeMetallizeAndRegenerate()
    {
        PlayBlock(() => Element<PowerUpHandler>("magnet", 7, p => p.pType = PowerUpHandler.POW_MAGNET),
                  () => Element<PowerUpHandler>("metal", 10, p => p.pType = PowerUpHandler.POW_METAL),
                  () => Element<PowerUpHandler>("regen", 13, p => p.pType = PowerUpHandler.POW_REGEN));
        Reach(7);
        Assert.Equal(RotationHandler.MAGNETIZE, RotationHandler.subState);
        // The player's bound radius is read one frame after the magnet state is set, so the assert
        // runs only after that extra frame.
        host.Frame();
        Assert.Equal(1.6f, Get<PlayerHandler>("Player").playerBound.radius);
        Reach(10);
        Assert.Equal(RotationHandler.METALLIZE, RotationHandler.subState);
        // Energy drain is switched back on before the regeneration power-up, so the check that 40
        // rises above 45 in half a second shows regeneration outrunning a drain of 13.
        RotationHandler.DELTA_ENERGY = 13;
        Reach(13);
        Assert.Equal(RotationHandler.REGENERATE, RotationHandler.subState);
        Comet.energy = 40;
        host.Wait(0.5f);
        Assert.True(Comet.energy > 45);
    }

    [Fact]
    public void ExtrasTakeEnergyTrapInABubbleInvertTheControlsAndChangeSpeed()
    {
        PlayBlock(() => Element<ExtraHandler>("neg_energy", 7, e => e.eType = ExtraHandler.EXT_NEG_ENERGY),
                  () => Element<ExtraHandler>("speed_up", 10, e => e.eType = ExtraHandler.EXT_SPEED_UP),
                  () => Element<ExtraHandler>("spike", 14, e => e.eType = ExtraHandler.EXT_SPIKE),
                  () => Element<ExtraHandler>("speed_dw", 18, e => e.eType = ExtraHandler.EXT_SPEED_DW),
                  () => Element<ExtraHandler>("bubble", 22, e => e.eType = ExtraHandler.EXT_BUBBLE));
        Reach(7);
        Assert.True(Comet.commandInversion);
        Reach(10);
        Assert.True(CameraHandler.speedToReach > CameraHandler.MID_SPEED);
        float energy = Comet.energy;
        Reach(14);
        Assert.True(Comet.energy < energy);
        Assert.True(Sounds(host, "spike_impact") == 1);
        Reach(18);
        Assert.Equal(1, Sounds(host, "speed_dw"));
        Assert.Equal(CameraHandler.DECREASE_SPEED, CameraHandler.speedState);
        Reach(22);
        Assert.Equal(RotationHandler.BUBBLE_TRAPPED, RotationHandler.bubbleState);
    }

    [Fact]
    public void SolarRingsTakenInSequenceMakeASupernova()
    {
        PlayBlock(() =>
        {
            var manager = Element<SolarManager>("Untagged", 8);
            var sm = manager.transform.GetComponent<SolarManager>();
            // Three rings with sequence numbers 0, 1 and 2 become children of the manager at local
            // x 0, 2 and 4, so reaching 14 passes all of them in order. Each ring is given its own
            // renderer and transform, and each gets the shared manager script.
            sm.ringList = Enumerable.Range(0, 3).Select(i =>
            {
                var ring = Element<SolarRingHandler>("Untagged", 0, r => { r.sequenceNumber = i; r.solarManagerScript = sm; });
                ring.transform.parent = manager.transform;
                ring.transform.localPosition = new Vector3(2 * i, 0, 0);
                var handler = ring.transform.GetComponent<SolarRingHandler>();
                handler.meshRenderer = (MeshRenderer)ring.renderer;
                handler.solarTransform = ring.transform;
                return handler;
            }).ToArray();
            return manager;
        });
        Reach(14);
        Assert.Equal(3, Sounds(host, "solar_ring_success"));
        host.Frame();
        Assert.Equal(RotationHandler.SUPERNOVA, RotationHandler.subState);
        Assert.True(Logged("sound supernova"));
    }

    [Fact]
    public void CheckPointAddsItsTimeBonusAndOnStageTextZoomsIn()
    {
        PlayBlock(() => Element<CheckPointHandler>("Untagged", 8, c => c.timeBonus = 10),
                  () => Element<OnStageTextHandler>("Untagged", 12, t => t.zoomEffect = true));
        Reach(8);
        WaitFor(() => Get<GUIText>("textTimeBonus").enabled, 1);
        Assert.Equal("+10 sec", Get<GUIText>("textTimeBonus").text);
        // The bonus of 10 is set on the checkpoint above, and this assert checks only that the
        // timer has risen above 62.
        Assert.True(StageHandler.timerCheckPoint > 62);
        var text = Obj("OnStageTextHandler").transform;
        Assert.True(text.localScale.x > 0.05f);
        // The zoom must settle at a local x scale of exactly 1 within 3.
        WaitFor(() => text.localScale.x == 1, 3);
    }

    [Fact]
    public void HowToHintPausesOnceUntilTheSecondResumeAndIsStored()
    {
        Func<GameObject> hint = () =>
        {
            var go = Element<HowToTextHandler>("Untagged", 8);
            Engine.Add<TextMesh>(go).text = "Tilt to steer";
            return go;
        };
        PlayBlock(hint);
        WaitFor(() => LoopHandler.gameInPause, 10);
        Assert.True(Get<Renderer>("buttonResume2").enabled && !Get<Renderer>("buttonPause").enabled);
        // Showing the hint stores 1 under howTo1-show. The second PlayBlock with the same hint
        // then has no HowToTextHandler object left to find.
        Assert.Equal(1, PlayerPrefs.GetInt("howTo1-show"));
        host.Click("buttonResume2");
        Assert.False(LoopHandler.gameInPause);

        PlayBlock(hint);
        Assert.Null(Obj("HowToTextHandler"));
    }

    [Fact]
    public void EnergyRunningOutKillsTheCometAndTheGameIsOver()
    {
        // Without the PlayBlock setup the energy keeps changing each frame. The comet must reach
        // DEAD within 10, and the loop must reach the game-over state within 5 after that.
        ToStage();
        WaitFor(() => PlayerHandler.state == PlayerHandler.DEAD, 10);
        Assert.True(StageHandler.timerCheckPoint > 0);
        WaitFor(() => LoopHandler.loopMainState == LoopHandler.GAMEOVER_STATE, 5);
    }

    [Fact]
    public void SceneryAppearsAheadOfTheCameraAndIsRecycled()
    {
        ToStage(() => RotationHandler.DELTA_ENERGY = 0);
        // Exactly six scenery elements are expected among the engine's objects, and each one's
        // state is tracked from frame to frame.
        var scenery = Engine.Objects.Select(o => o.transform.GetComponent<FgElementHandler>()).Where(f => f != null).ToList();
        Assert.Equal(6, scenery.Count);
        var appeared = scenery.ToDictionary(f => f, f => 0);
        var state = scenery.ToDictionary(f => f, f => f.eState);
        // 40 times 60 frames of 1/60 second each cover 40 seconds of play. An appearance is a
        // change from NONE to any other state, and each appearance must happen more than 5 ahead
        // of the camera's x.
        for (int i = 0; i < 40 * 60; i++)
        {
            host.Frame();
            float cam = Obj("Main Camera").transform.position.x;
            foreach (var f in scenery)
            {
                if (state[f] == FgElementHandler.NONE && f.eState != FgElementHandler.NONE)
                {
                    appeared[f]++;
                    Assert.True(f.transform.position.x > cam + 5);
                }
                state[f] = f.eState;
            }
        }
        // At least one element must appear twice or more, which shows that scenery is reused once
        // it has dropped back to NONE.
        Assert.Contains(appeared.Values, n => n >= 2);
    }
}
