// The host's part: the game's two scenes, built as the engine would load them. Scene 0 holds the
// GameLoader; scene 1 the camera, the loop, the stage, the player and the menus, every public
// reference field wired, objects named as the scripts find them. Art and stage prefabs are engine
// assets and are not here: textures and sounds are blank placeholders, and each prefab path that
// the scripts load gets a blank placeholder object.
using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Scene
{
    public static void Load(int level)
    {
        if (level == 0) Engine.Add<GameLoader>(Engine.Create("GameLoader"));
        else BuildGame();
    }

    static GameObject Obj(string name, float x, float y, float z, Transform parent = null)
    {
        var go = Engine.Create(name, parent);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static T With<T>(GameObject go) where T : Component { return Engine.Add<T>(go); }

    static void Set(object target, string field, object value) { target.GetType().GetField(field).SetValue(target, value); }

    static void BuildGame()
    {
        // camera, with what moves in its local space: the black overlay, the backgrounds, the player
        var cam = Obj("Main Camera", 0, 0, -5);
        Engine.SetTag(cam, "MainCamera");
        With<Camera>(cam);
        var camScript = With<CameraHandler>(cam);
        var uiExtra = Obj("UIExtra", 0, 0, 0, cam.transform);
        var foregrounds = Obj("Foregrounds", 0, 0, 0);
        foreach (var bg in new[] { "bgStatic", "bgParallax1", "bgParallax2" })
            Set(camScript, bg, Plane(bg, 0, 0, 30, cam.transform, 60));
        camScript.uiExtraTransform = uiExtra.transform;
        camScript.foregroundsTransform = foregrounds.transform;

        var audio = Obj("AudioManager", 0, 0, 0);
        var am = With<AudioManager>(audio);
        am.ASMusic = With<AudioSource>(Obj("Music", 0, 0, 0, audio.transform));
        am.ASSounds = With<AudioSource>(Obj("Sounds", 0, 0, 0, audio.transform));
        am.ASVoices = With<AudioSource>(Obj("Voices", 0, 0, 0, audio.transform));

        With<SocialGaming>(Obj("SocialGaming", 0, 0, 0));
        With<SocialNetworks>(Obj("SocialNetworks", 0, 0, 0));
        foreach (var m in new[] { "EtceteraManager", "SocialNetworkingManager", "GameCenterManager", "IABAndroidManager",
                                  "AdMobAndroidManager", "EtceteraAndroidManager", "FacebookAndroidManager", "TwitterAndroidManager" })
            Obj(m, 0, 0, 0);

        // player: a comet in the camera's space, tagged as the elements compare it: the body, and its
        // bound as the aura
        var player = Obj("Player", -3, 0, 5, cam.transform);
        Engine.SetTag(player, StageHandler.COMET_AURA_TAG);
        var ph = With<PlayerHandler>(player);
        Engine.SetTrigger(ph.playerBound = With<SphereCollider>(player), true);
        var rot = Obj("Rotation", 0, 0, 0, player.transform);
        Engine.SetTag(rot, StageHandler.COMET_TAG);
        var rh = With<RotationHandler>(rot);
        Engine.SetTrigger(rh.rotCollider = With<SphereCollider>(rot), true);
        rh.meshRenderer = With<MeshRenderer>(rot);
        rh.rBody = With<Rigidbody>(rot);
        rh.rBody.isKinematic = true;
        rh.ph = ph;
        ph.rh = rh;
        var face = Obj("Face", 0, 0, -0.01f, rot.transform);
        rh.faceMeshRenderer = With<MeshRenderer>(face);
        rh.faceCollider = With<SphereCollider>(face);
        rh.flameRenderer = With<MeshRenderer>(Obj("Flame", 0, 0, 0.01f, rot.transform));
        var trail = Obj("Trail", 0, 0, 0, rot.transform);
        rh.tr = With<TrailRenderer>(trail);
        rh.pr = With<ParticleRenderer>(trail);
        rh.pe = With<ParticleEmitter>(trail);
        rh.gameTransform = player.transform;
        rh.energyParticlesPrefab = Prefab("EnergyParticles");

        var loop = Engine.Create("LoopHandler");
        var lh = Engine.Add<LoopHandler>(loop);
        lh.camScript = camScript;
        lh.camTransform = cam.transform;
        WireLoop(lh, cam.transform);
        camScript.bgMain = lh.bgMainRenderer.gameObject;
        camScript.bgMain2 = lh.bgMainRenderer2.gameObject;

        var energyBar = lh.eEnergyBarInRenderer.gameObject;
        rh.energyBARTransform = energyBar.transform;
        rh.energyBarMeshFilter = With<MeshFilter>(energyBar);

        // stage
        var stage = Obj("Stage", 0, 0, 0);
        var sh = lh.stageScript = With<StageHandler>(stage);
        sh.playerScript = ph;
        sh.scoreScript = With<ScoreHandler>(Obj("Score", 0, 0, 0));
        sh.foregroundsTransform = foregrounds.transform;
        sh.cameraTransform = cam.transform;
        sh.bgStatic = camScript.bgStatic; sh.bgParallax1 = camScript.bgParallax1; sh.bgParallax2 = camScript.bgParallax2;
        foreach (var f in typeof(StageHandler).GetFields().Where(f => f.FieldType == typeof(Transform) && f.GetValue(sh) == null))
            f.SetValue(sh, Prefab(f.Name));

        // menu decorations: the presenting comet and the shooting stars
        var pres = Obj("PresentationPlayer", -3.2f, -5.2f, -0.1f);
        With<MeshRenderer>(pres);
        var pp = lh.presentationPlayerScript = With<PresentationPlayerHandler>(pres);
        pp.ch = camScript;
        pp.faceRenderer = With<MeshRenderer>(Obj("PresentationFace", 0, 0, -0.01f, pres.transform));
        pp.particleObject = Obj("PresentationParticles", 0, 0, 0.01f, pres.transform);
        With<ParticleRenderer>(pp.particleObject);
        pp.pe = With<ParticleEmitter>(pp.particleObject);
        var stars = Obj("ShootingStars", 0, 0, 0);
        lh.shootingStarGeneratorScript = With<ShootingStarGenerator>(Obj("ShootingStarGenerator", 4, -3.5f, 0.5f, stars.transform));

        var star = Obj("ShootingStar", 0, 0, 0);
        With<MeshRenderer>(star);
        Set(With<ShootingStarHandler>(star), "tr", With<TrailRenderer>(star));
        Engine.Register("Prefabs/UI/ShootingStar", star);

        // stage blocks and scenery: a blank placeholder for each path that StageHandler loads
        for (int stageNumber = 1; stageNumber <= StageHandler.STAGES_COUNT; stageNumber++)
            for (int b = 0; b < 15; b++)
                Engine.Register(string.Format("Prefabs/Stages/Stage{0:00}/block{1:00}", stageNumber, b), Block(40));
        for (int world = 1; world <= 6; world++)
            for (int f = 1; f <= 3; f++)
            {
                var fg = Obj("FG" + f, 0, 2 - f, 2);
                With<MeshRenderer>(fg);
                var handler = With<FgElementHandler>(fg);
                handler.originalPos = fg.transform.position;
                handler.originalScale = new Vector2(1, 1);
                Engine.Register(string.Format("Prefabs/Foregrounds/FG_World{0:00}/FG{1:00}", world, f), fg);
            }
    }

    /// <summary>
    /// A block of the given width (its BoxCollider) with its BlockHandler and one child: a blank
    /// on-stage text, since a stage being cleared waits until every block's elements have removed
    /// themselves, and a plain child never would.
    /// </summary>
    public static GameObject Block(float width)
    {
        var block = Obj("block", 0, 0, 0);
        Engine.SetSize(With<BoxCollider>(block), new Vector3(width, 10, 1));
        With<BlockHandler>(block);
        var blank = Obj("blank", 0, 0, 0, block.transform);
        With<MeshRenderer>(blank);
        With<TextMesh>(blank);
        With<OnStageTextHandler>(blank);
        return block;
    }

    static Renderer Plane(string name, float x, float y, float z, Transform parent, float scale)
    {
        var go = Obj(name, x, y, z, parent);
        go.transform.localScale = new Vector3(scale, scale, 1);
        return With<MeshRenderer>(go);
    }

    // A blank placeholder for a prefab the stage copies (particle effects, elements): one plain object.
    static Transform Prefab(string name)
    {
        var go = Obj(name, 0, 0, 0);
        With<MeshRenderer>(go);
        if (name.Contains("Particle")) Effect(go);
        Engine.Register("Prefabs/" + name, go);
        return go.transform;
    }

    /// <summary>Makes the object a particle effect as the engine's asset is: a one-shot burst whose copy leaves by itself.</summary>
    public static void Effect(GameObject go)
    {
        var emitter = With<ParticleEmitter>(go);
        emitter.emit = emitter.oneShot = true;
        emitter.maxEnergy = 1;
        With<ParticleAnimator>(go).autodestruct = true;
    }

    // Where the controls that no script places stand (desktop keeps the scene positions of the
    // main-menu buttons and the stage arrows); the loop's layout moves the rest.
    static readonly (string name, float x, float y, float z, float w, float h)[] Places =
    {
        ("eLogo", 0, 0, 0, 4, 2), ("eTitle", 0, -4.3f, 0, 6, 1.6f), ("eComet", -3.2f, -4.4f, -0.05f, 1, 1),
        ("buttonStart", 2.95f, -6.2f, -0.05f, 2.2f, 0.8f), ("buttonQuit", 3.45f, -5.19f, -0.05f, 1, 0.6f),
        ("buttonStore", -3, -7.1f, -0.05f, 1.8f, 0.6f), ("buttonMoreGames", -3, -6.2f, -0.05f, 1.8f, 0.6f),
        ("buttonOptions", 3.5f, -7.8f, -0.05f, 0.8f, 0.8f), ("buttonSocialGaming", -1.2f, -8.2f, -0.05f, 0.7f, 0.7f),
        ("buttonSocialTwitter", 0, -8.2f, -0.05f, 0.7f, 0.7f), ("buttonSocialFacebook", 1.2f, -8.2f, -0.05f, 0.7f, 0.7f),
        ("eSnapshot", 0, -11.9f, 0, 4, 2.4f), ("ePadlock", 0, -11.9f, -0.1f, 1, 1),
        ("eStar1Menu", -0.6f, -13.5f, -0.05f, 0.5f, 0.5f), ("eStar2Menu", 0, -13.5f, -0.05f, 0.5f, 0.5f), ("eStar3Menu", 0.6f, -13.5f, -0.05f, 0.5f, 0.5f),
        ("eChrono", -0.8f, -14.1f, -0.05f, 0.4f, 0.4f), ("textPlayTime", 0.2f, -14.1f, 0, 1, 0.3f),
        ("textWorldName", 0, -9.7f, 0, 1, 0.3f), ("textStageNumber", 0, -10.2f, 0, 1, 0.3f),
        ("buttonArrowLeft", -3.3f, -11.9f, -0.05f, 0.8f, 0.8f), ("buttonArrowRight", 3.3f, -11.9f, -0.05f, 0.8f, 0.8f),
        ("eStar1InGame", -1, 0.35f, -0.6f, 0.6f, 0.6f), ("eStar2InGame", 0, 0.35f, -0.6f, 0.6f, 0.6f), ("eStar3InGame", 1, 0.35f, -0.6f, 0.6f, 0.6f),
        ("frameInGame", 0, 0, -0.4f, 1, 1), ("buttonMenu", -1.4f, -1.4f, -0.5f, 0.8f, 0.8f), ("buttonResume", 1.4f, -1.4f, -0.5f, 0.8f, 0.8f),
        ("buttonRetry", 0, -1.4f, -0.5f, 0.8f, 0.8f), ("buttonNextStage", 1.4f, -1.4f, -0.5f, 0.8f, 0.8f),
    };

    // In the camera's space: the HUD, the pause buttons and the black overlays.
    static readonly (string name, float x, float y, float z, float w, float h)[] CameraPlaces =
    {
        ("buttonPause", 3.66f, -2.36f, 4.5f, 0.6f, 0.6f), ("buttonResume2", 3.36f, -2.05f, 4.5f, 0.6f, 0.6f),
        ("eEnergyBarOut", -2.4f, -2.4f, 4.5f, 2, 0.3f), ("eCup", -3.4f, 2.2f, 4.5f, 0.4f, 0.4f),
        ("bgBlack", 0, 0, 0.5f, 5, 5), ("bgBlackTrick", 0, 0, 0.6f, 5, 5),
    };

    static readonly string[] InGameButtons = { "buttonMenu", "buttonResume", "buttonResume2", "buttonRetry", "buttonNextStage", "buttonPause", "frameInGame" };

    // Viewport places (0..1) of the on-screen texts.
    static readonly (string name, float x, float y)[] TextPlaces =
    {
        ("textCombo", 0.8f, 1), ("textScore", 0.5f, 1), ("textCheckPointTimer", 0.1f, 1), ("textPause", 0.5f, 0.75f),
        ("textGameOver", 0.5f, 0.75f), ("textStageClear", 0.5f, 0.75f), ("textTimeOut", 0.5f, 0.5f), ("textTimeBonus", 0.5f, 0.85f),
        ("textLoading", 0.5f, 0.5f), ("textCalibrating", 0.5f, 0.6f), ("textCurrentUnlockedAchievement", 0.5f, 0.9f),
    };

    // The words the scene's text meshes hold until the scripts change them (the credits, the store's
    // third line and the version are the scene's own and are not here: their names stand in).
    static readonly System.Collections.Generic.Dictionary<string, string> SceneTexts = new System.Collections.Generic.Dictionary<string, string>
    {
        { "textStageNumber", "Stage-1" }, { "textWorldName", "Green Hills" }, { "textPlayTime", "--:--" }, { "textPause", "PAUSE" },
        { "textGameOver", "GAME OVER" }, { "textStageClear", "STAGE CLEAR" }, { "textTimeOut", "TIME OUT" }, { "textLoading", "Loading..." },
        { "textCalibrating", "Calibrating..." },
    };

    // Every renderer, text mesh and on-screen text of the loop gets its object, named as the field
    // without its type's suffix; buttons take a collider and their handler.
    static void WireLoop(LoopHandler lh, Transform cam)
    {
        foreach (var f in typeof(LoopHandler).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            string name = Regex.Replace(f.Name, "(Renderer|TextMesh)(\\d*)$", "$2");
            if (f.FieldType == typeof(GUIText))
            {
                var t = TextPlaces.FirstOrDefault(p => p.name == name);
                var go = Obj(name, t.name == null ? 0.5f : t.x, t.name == null ? 0.4f : t.y, 0);
                var text = With<GUIText>(go);
                text.enabled = false;
                text.text = SceneTexts.ContainsKey(name) ? SceneTexts[name] : "";
                f.SetValue(lh, text);
            }
            else if (f.FieldType == typeof(TextMesh) || f.FieldType == typeof(Renderer))
            {
                var c = CameraPlaces.FirstOrDefault(p => p.name == name);
                var w = Places.FirstOrDefault(p => p.name == name);
                var place = c.name != null ? c : w;
                var go = Obj(name, place.x, place.y, place.z, c.name != null ? cam : null);
                go.transform.localScale = new Vector3(place.name == null ? 1 : place.w, place.name == null ? 1 : place.h, 1);
                var r = With<MeshRenderer>(go);
                if (f.FieldType == typeof(TextMesh)) f.SetValue(lh, With<TextMesh>(go));
                else f.SetValue(lh, r);
                if (name.StartsWith("bgBlack")) r.material.color = new Color(0, 0, 0, 0);
                if (name.StartsWith("button") || name == "frameInGame")
                {
                    // the in-game buttons' colliders start off, as their renderers do; the loop turns them on
                    With<BoxCollider>(go).enabled = !InGameButtons.Contains(name);
                    if (name.StartsWith("buttonArrow")) With<ButtonArrowHandler>(go).slideDir = name == "buttonArrowLeft" ? 0 : 1;
                    else With<ButtonStandardHandler>(go);
                }
                if (name == "textStageNumber") With<TextStageNumberHandler>(go);
                if (f.FieldType == typeof(TextMesh)) ((TextMesh)f.GetValue(lh)).text = SceneTexts.ContainsKey(name) ? SceneTexts[name] : name;
            }
        }
        var inside = lh.eEnergyBarInRenderer.transform;
        inside.parent = lh.eEnergyBarOutRenderer.transform;
        inside.localPosition = new Vector3(0, 0, -0.01f);
        inside.localScale = new Vector3(1, 1, 1);
    }
}
