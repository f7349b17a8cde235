// The game's scenes, built in code from the scripts in src/ and registered by name with the stand-in.
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        // Each entry is a builder run when its scene loads. The splash scene is a single object
        // holding SplashScreen.
        Engine.Scenes["splash"] = () => new GameObject("SplashScreen").AddComponent<SplashScreen>();
        Engine.Scenes["cover"] = Cover;
        // The second argument is the number of the first of three counted characters (Town 1 to 3,
        // Roofs 4 to 6). The third is the LevelScripts method the car or Rosey calls on an
        // encounter.
        Engine.Scenes["Level_Town"] = () => Level("Town", 1, "GoToRoofs");
        Engine.Scenes["Level_Roofs"] = () => Level("Roofs", 4, "GoToEndOfGame");
        Engine.Scenes["level_end1"] = () => Level("End", 0, "GoToFalseEndCutscene");
        Engine.Scenes["level_end2"] = () => Level("End", 0, "GoToRealTrueEndCutscene");
        // These three names share one builder, so they all give the same scene.
        foreach (string n in new[] { "level_end1_1", "level_end2_1", "test_ending" }) Engine.Scenes[n] = Cutscene;
        Engine.Scenes["test"] = Test;
    }

    static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);
    static Color Grey => new Color(0.5f, 0.5f, 0.5f, 1);

    static GameObject Go(string name, Vector3 pos, GameObject parent = null, string tag = null)
    {
        var g = new GameObject(name);
        if (parent) g.transform.parent = parent.transform;
        // The parent is set before localPosition, so pos is relative to the parent; without one it
        // is the world position.
        g.transform.localPosition = pos;
        if (tag != null) g.tag = tag;
        return g;
    }

    static GameObject Mesh(GameObject g)
    {
        // Each renderer gets its own Material named after its object, and that name is what
        // Program's Fmt prints for it.
        g.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = g.name };
        return g;
    }

    static GameObject Box(string name, Vector3 center, Vector3 size, bool trigger = false)
    {
        var g = Go(name, center);
        var b = g.AddComponent<BoxCollider>();
        // The collider keeps its default centre, so at scale 1 it spans center plus or minus half
        // of size on each axis.
        b.size = size;
        b.isTrigger = trigger;
        return g;
    }

    // A trigger across the whole walkway (x -5..5, y 0..6) from z0 to z1.
    static GameObject Trig(string name, float z0, float z1) => Box(name, V(0, 3, (z0 + z1) / 2), V(10, 6, z1 - z0), true);

    // A PlayerTrigger zone; with no receiver it sends to the music player.
    static void Zone(string name, float z0, float z1, GameObject to, string enter, string exit = "", bool once = true)
    {
        // With once left true the zone fires a single time. enter and exit are method names handed
        // to PlayerTrigger, and exit is empty by default.
        var p = Trig(name, z0, z1).AddComponent<PlayerTrigger>();
        p.Receiver = to;
        p.ReceiverIsMusicPlayer = to == null;
        p.OnEnterFunction = enter;
        p.OnExitFunction = exit;
        p.OneUse = once;
    }

    // Sets the named public fields, then gives each empty Material or AudioClip field a placeholder named after it.
    static T Fill<T>(T o, params object[] kv)
    {
        // kv alternates field name and value, and each name must be a public field of T itself
        // (typeof(T), not the runtime type). An odd count or an unknown name throws.
        for (int i = 0; i < kv.Length; i += 2) typeof(T).GetField((string)kv[i]).SetValue(o, kv[i + 1]);
        foreach (FieldInfo f in typeof(T).GetFields())
        {
            // Only fields still null get a placeholder, so values passed in kv are kept.
            if (f.GetValue(o) != null) continue;
            if (f.FieldType == typeof(Material)) f.SetValue(o, new Material { name = f.Name });
            if (f.FieldType == typeof(AudioClip)) f.SetValue(o, new AudioClip { name = f.Name, length = 0.5f });
        }
        return o;
    }

    static GameObject Ui(string name, GameObject parent, float x = 0, float y = 0)
    {
        // The object is created with a RectTransform so its anchoredPosition can be set straight
        // away.
        var g = new GameObject(name, typeof(RectTransform));
        if (parent) g.transform.parent = parent.transform;
        ((RectTransform)g.transform).anchoredPosition = new Vector2(x, y);
        return g;
    }

    static GameObject Img(string name, GameObject parent, Color c, float x = 0, float y = 0)
    {
        var g = Ui(name, parent, x, y);
        g.AddComponent<Image>().color = c;
        return g;
    }

    static GameObject Txt(string name, GameObject parent, string text, string tag = null, float x = 0, float y = 0)
    {
        var g = Ui(name, parent, x, y);
        if (tag != null) g.tag = tag;
        g.AddComponent<Text>().text = text;
        return g;
    }

    static void Btn(string name, GameObject parent, string label, UnityAction a)
    {
        var g = Ui(name, parent);
        // The label is a child Text named after the button plus " Label". Program's click command
        // finds the button by its own name.
        Txt(name + " Label", g, label);
        g.AddComponent<Button>().onClick.AddListener(a);
    }

    static void Sld(string name, GameObject parent, float min, float max, float v, UnityAction a)
    {
        var s = Ui(name, parent).AddComponent<Slider>();
        s.minValue = min;
        s.maxValue = max;
        // The value is set before the listener is added, so the starting value doesn't call a.
        // Later changes call a, and the new value is dropped.
        s.value = v;
        s.onValueChanged.AddListener(x => a());
    }

    // GlobalData and MusicPlayer, unless kept from an earlier scene.
    static void Globals()
    {
        // Collectables reads PlayerPrefs in its Awake and keeps itself across loads, so only the
        // first scene of a run creates it.
        if (!GameObject.FindWithTag("GlobalData")) Go("GlobalData", V(0, 0, 0), null, "GlobalData").AddComponent<Collectables>();
        // An existing MusicPlayer is kept as it is, clips included.
        if (GameObject.FindWithTag("MusicPlayer")) return;
        var m = Go("MusicPlayer", V(0, 0, 0), null, "MusicPlayer");
        m.AddComponent<AudioSource>();
        var mp = m.AddComponent<MusicPlayer>();
        mp.TownSong = new AudioClip { name = "TownSong", length = 3 };
        mp.TownLoop = new AudioClip { name = "TownLoop", length = 4 };
    }

    // LevelScripts with FadeInOut and its black full-screen Image on the canvas.
    static GameObject Fader(GameObject canvas)
    {
        var ls = Go("LevelScripts", V(0, 0, 0), null, "LevelScripts");
        // Returns LevelScripts so Level and Test can add more scripts to the same object.
        ls.AddComponent<FadeInOut>().Screen = Img("FadeBlack", canvas, Color.black);
        return ls;
    }

    static void Cover()
    {
        Globals();
        var c = Ui("Canvas", null);
        var ts = c.AddComponent<TitleScreen>();
        ts.farerSprite1 = Img("FarerSprite1", c, Color.white);
        ts.farerSprite2 = Img("FarerSprite2", c, Color.white);
        ts.farerSprite2.SetActive(false);
        string[] names = { "Town", "Roofs", "Bad End", "True End" };
        for (int i = 0; i < 4; i++)
        {
            // n is copied on each pass because a for loop's i is shared: without the copy every
            // lambda would read 4 after the loop and pass 5. The listener ignores on, so unticking
            // a toggle also calls SetLevel.
            int n = i + 1;
            var t = Ui("Button " + names[i], c);
            Txt("Button " + names[i] + " Label", t, names[i]);
            t.AddComponent<Toggle>().onValueChanged.AddListener(on => ts.SetLevel(n));
        }
        Btn("Button Start", c, "Start", ts.GoToLevel);
        Btn("Button Exit", c, "Exit", ts.ExitGame);
        // Convo1 to Convo6 sit at y -300 and x from -150 to 350 in steps of 100.
        for (int i = 1; i <= 6; i++) Img("Convo" + i, c, Grey, -250 + 100 * i, -300);
        Img("Controller", c, Color.white, 800, -450);
        Txt("ControllerText1", c, "", null, 800, -500);
        Fader(c);
    }

    static GameObject Player(bool tutorial)
    {
        var p = Go("Player", V(0, 2, 0), null, "Player");
        p.AddComponent<Rigidbody>();
        var cap = p.AddComponent<CapsuleCollider>();
        cap.height = 3;
        cap.center = V(0, -0.5f, 0);
        var fc = p.AddComponent<FPSPlatformerController>();
        // A capsule 3 high, centred 0.5 below a player at y 2, spans world y 0 to 3, with 0 being
        // the floor's top. The feet at local -1.98 sit at world 0.02, just above it.
        fc.feet = Go("Feet", V(0, -1.98f, 0), p);
        fc.jumpGracePeriod = 0.2f;
        // Level passes full here, so Town and Roofs start with climbing and crouch-jumping off and
        // the End levels start with both on.
        fc.climbEnabled = fc.crouchJumpEnabled = !tutorial;
        p.AddComponent<LedgeGrab>();
        p.AddComponent<WallJump>();
        var cam = Go("Main Camera", V(0, 0.85f, 0), p, "MainCamera");
        cam.AddComponent<Camera>();
        var cc = cam.AddComponent<CameraController>();
        cc.parentBody = p;
        cc.mouseSensitivity = new Vector2(2, 2);
        cc.followSpeed = 0.2f;
        cc.YClamp = new Vector2(80, 80);
        var s = Mesh(Go("Sprite", V(0, 0, -0.2f), p));
        s.AddComponent<AnimateTiledTexture>().frameCount = 6;
        s.AddComponent<AudioSource>();
        // Fill sets the animator's player, its three particle children and two step clips. Any of
        // its other Material or AudioClip fields left null get placeholders.
        Fill(s.AddComponent<PlayerAnimator>(), "Player", p, "headDustParticles", Fx("DustParticles", p),
            "myFootParticles", Fx("FootParticles", p), "ledgeDustParticles", Fx("LedgeDustParticles", p),
            "footStepSounds", new[] { new AudioClip { name = "Step1" }, new AudioClip { name = "Step2" } });
        s.AddComponent<FallDeath>();
        return p;
    }

    static GameObject Fx(string name, GameObject p)
    {
        var g = Go(name, V(0, -1.5f, 0.5f), p);
        g.AddComponent<ParticleSystem>();
        return g;
    }

    // A character at (x, 0, z): AudioSource, a sprite child, an [E] TextMesh child and T (NPCInteraction or NPCInteractionOld).
    static T Npc<T>(string name, float x, float z, params string[] lines) where T : MonoBehaviour, new()
    {
        var g = Go(name, V(x, 0, z));
        g.AddComponent<AudioSource>();
        // The sprite child sits 1.5 up and the [E] TextMesh 3.5 up.
        var s = Mesh(Go(name + " Sprite", V(0, 1.5f, 0), g));
        s.AddComponent<AnimateTiledTexture>().loop = true;
        var n = Fill(g.AddComponent<T>(), "mySprite", s, "AlertText", Go("AlertText", V(0, 3.5f, 0), g).AddComponent<TextMesh>());
        // When lines are given, T must have a public string[] field named goatText. It is set
        // after Fill, whose placeholders don't touch it.
        if (lines.Length > 0) typeof(T).GetField("goatText").SetValue(n, lines);
        return n;
    }

    static string[] Convo(int n)
    {
        var t = new string[7];
        for (int i = 0; i < 7; i++)
            t[i] = $"Oh, a traveller! I am number {n} of the six./You have had {i} talks on this trip./Safe travels, friend.";
        return t;
    }

    // Level_Town, Level_Roofs (first counted character 1 or 4) and the small end levels (level "End").
    static void Level(string level, int first, string route)
    {
        // Only the End levels are small; Town and Roofs share the full walkway.
        bool full = level != "End";
        Globals();
        var p = Player(full);
        var cc = p.GetComponentInChildren<CameraController>();
        // The Respawn marker matches the player's start at (0, 2, 0).
        Go("Respawn", V(0, 2, 0), null, "Respawn");

        var c = Ui("Canvas", null);
        var ls = Fader(c);
        var sp = ls.AddComponent<Spawning>();
        sp.RespawnSound = new AudioClip { name = "Respawn" };
        var le = ls.AddComponent<LevelEvents>();
        ls.AddComponent<Tutorial>();
        var pm = ls.AddComponent<PauseMenu>();
        ls.AddComponent<LevelTeleporter>();
        ls.AddComponent<FPSDisplay>();

        var hud = c.AddComponent<HUD>();
        hud.currentLevel = level;
        hud.hudStatic1 = Img("HudSlot1", c, Color.white, -200, 450);
        hud.hudStatic2 = Img("HudSlot2", c, Color.white, 0, 450);
        hud.hudStatic3 = Img("HudSlot3", c, Color.white, 200, 450);
        hud.hudDynamic = Img("HudMarker", c, Color.white);
        hud.hudText = Txt("HudTally", c, "", null, 350, 450);
        Txt("NPCText", c, "", "NPCText", 0, -400);
        Txt("TutorialText", c, "", "TutorialText", 0, 300);
        // Spawning uses a white screen of its own, separate from FadeInOut's black one.
        sp.Screen = Img("FadeWhite", c, Color.white);
        var pause = pm.PauseMenuObject = Ui("PausePanel", c);
        // Convo1Pause to Convo3Pause sit at x -100, 0 and 100.
        for (int i = 1; i <= 3; i++) Img("Convo" + i + "Pause", pause, Grey, -200 + 100 * i, 100);
        Btn("Button Resume", pause, "Resume", pm.Unpause);
        Btn("Button Controls", pause, "Controls", pm.ControlsMenuShow);
        Btn("Button Main Menu", pause, "Main Menu", pm.GoToMainMenu);
        var ctl = pm.ControlsMenuObject = Ui("ControlsPanel", c);
        // Each slider's starting value matches the bracketed text beside it: mouse runs 0.5 to 10
        // starting at 2, joystick 5 to 60 starting at 30.
        Sld("MouseSlider", ctl, 0.5f, 10, 2, cc.ChangeMouseSensitivity);
        Txt("MouseSensitivityText", ctl, "[2]");
        Sld("JoystickSlider", ctl, 5, 60, 30, cc.ChangeJoystickSensitivity);
        Txt("JoystickSensitivityText", ctl, "[30]");
        Btn("Button Back", ctl, "Back", pm.ControlsMenuHide);

        if (!full)
        {
            // The End floor runs from z -5 to 30. Rosey at (3, 0, 8) calls route on LevelScripts
            // when met. The skybox zone is not one-use, so it switches on each enter and exit; the
            // other two fire once, and the title zone lies behind the start.
            Mesh(Box("Floor", V(0, -0.5f, 12.5f), V(10, 1, 35)));
            Fill(Npc<NPCInteraction>("NPC_Rosey 1", 3, 8, "You came back for me.", "Then let us go home together."),
                "EncounterFunctionObject", ls, "EncounterFunction", route);
            Zone("SkyboxZone", 12, 16, ls, "EnableTownEndSkybox", "DisableTownEndSkybox", false);
            Zone("TrueEndZone", 20, 21, ls, "GoToTrueEndCutscene");
            Zone("TitleZone", -4, -3, ls, "GoToTitle");
            le.EndSkyBox = Mesh(Go("EndSkyBox", V(0, 30, 20), Go("Sky", V(0, 0, 0))));
            return;
        }

        // The full floor runs from z -5 to 68 across x -5 to 5. The back wall, from z -6 to -5,
        // gets InvisibleOnStart, and the end wall closes z 68 to 69.
        Mesh(Box("Floor", V(0, -0.5f, 31.5f), V(10, 1, 73)));
        Mesh(Box("BackWall", V(0, 3, -5.5f), V(10, 6, 1))).AddComponent<InvisibleOnStart>();
        Mesh(Box("EndWall", V(0, 3, 68.5f), V(10, 6, 1)));
        // The low ceiling's underside is at y 2.2 over z 12 to 16, lower than the 3-high capsule
        // standing there.
        Mesh(Box("LowCeiling", V(0, 2.7f, 14), V(10, 1, 4)));
        // JumpWall stands at the right edge, x 4 to 5 and z 16 to 22. Ledge is 4.5 high over z 25
        // to 28, and HighWall is 6 high over z 33 to 36.
        Mesh(Box("JumpWall", V(4.5f, 3, 19), V(1, 6, 6)));
        Mesh(Box("Ledge", V(0, 2.25f, 26.5f), V(10, 4.5f, 3)));
        Mesh(Box("HighWall", V(0, 3, 34.5f), V(10, 6, 3)));
        // Off the walkway, DropFloor lies to the right with its top at y -12 and PitFloor to the
        // left with its top at -6.
        Mesh(Box("DropFloor", V(10, -12.5f, 31.5f), V(10, 1, 73)));
        Mesh(Box("PitFloor", V(-10, -6.5f, 31.5f), V(10, 1, 73)));
        // The left side has two kill zones: one that kills on touch over z -5 to 30 (y -3 to -1),
        // and one that kills on landing over z 30 to 68 (y -6 to -4).
        Box("KillFloorTouch", V(-10, -2, 12.5f), V(10, 2, 35), true).AddComponent<KillFloor>();
        Box("KillFloorLand", V(-10, -5, 49), V(10, 2, 38), true).AddComponent<KillFloor>().type = KillFloor.Type.KillWhenLand;
        Mesh(Box("LooseBox", V(-8, 3, 4), V(1, 1, 1))).AddComponent<Rigidbody>();

        // Tutorial zones that follow one another are 1.5 apart, so the old zone's End never blanks the new hint.
        Zone("TutorialWalk", -2, 3, ls, "TutorialWalkStart", "TutorialWalkEnd");
        Zone("TutorialSprint", 4.5f, 7, ls, "TutorialSprintStart", "TutorialSprintEnd");
        Trig("Stage " + level, 7, 8).AddComponent<SendAnalytics>();
        // Trig with 8 and 9 gives a trigger centred at (0, 3, 8.5) and sized (10, 6, 1). Its
        // respawn point sits in the middle of it at height 2.
        Trig("Checkpoint", 8, 9).AddComponent<Checkpoint>().MyRespawnPoint = Go("CheckpointSpawn", V(0, 2, 8.5f));
        Zone("TutorialCrouch", 9, 12, ls, "TutorialCrouchStart", "TutorialCrouchEnd");
        Zone("TutorialJump", 16, 18, ls, "TutorialJumpStart", "TutorialJumpEnd");
        Zone("TutorialCrouchJump", 19.5f, 21, ls, "TutorialCrouchJumpStart", "TutorialCrouchJumpEnd");
        Zone("TutorialClimb", 22.5f, 25, ls, "TutorialClimbStart", "TutorialClimbEnd");
        Trig("LedgeDustZone", 23, 25).AddComponent<DustEnabler>();
        Zone("TutorialHighJump", 28, 33, ls, "TutorialHighJumpStart", "TutorialHighJumpEnd");
        Mesh(Box("Collectable", V(0, 1, 39), V(1, 1, 1), true)).AddComponent<Collectable>();
        Trig("DustZone", 40, 45).AddComponent<DustEnabler>();
        // The music zones call the Town's songs, so only Town has them.
        if (level == "Town")
        {
            // With no receiver these zones call the music player, and each fires once.
            Zone("MusicStart", 1, 2, null, "PlayTownSong");
            Zone("MusicLoop", 37, 38, null, "CanPlayTownLoop");
            Zone("MusicFade", 58, 59, null, "FadeOutSong");
        }

        // Counted characters stand at (3, 0, 8), (-3, 0, 19) and (3, 0, 30) and are numbered from
        // first. Roofs therefore gets NPC4 to NPC6, each with the Convo of its own number.
        float[] x = { 3, -3, 3 }, z = { 8, 19, 30 };
        for (int i = 0; i < 3; i++)
        {
            var n = Npc<NPCInteraction>("NPC" + (first + i), x[i], z[i]);
            n.collection = n.gameObject.AddComponent<NPCCollection>();
            n.collection.fullConvoText = Convo(first + i);
            n.gameObject.AddComponent<NPCCollectable>().npcEncounter = first + i;
        }
        Npc<NPCInteraction>("NPC Tutorial", -3, 41);
        var old = Npc<NPCInteractionOld>("NPC Old", 3, 52, "I remember when this was all fields.", "Now it is all roofs.");
        // The old-style character also needs the player's CameraController and a SpeechText
        // TextMesh 4.5 above it.
        old.cam = cc;
        old.myText = Go("SpeechText", V(0, 4.5f, 0), old.gameObject).AddComponent<TextMesh>();
        // The car at z 63 gets isACar and the same route that Rosey gets in the End levels.
        Fill(Npc<NPCInteraction>("Car", -3, 63, "Get in, we are leaving.", "Hold on tight."),
            "isACar", true, "EncounterFunctionObject", ls, "EncounterFunction", route);

        Mesh(Go("Billboard", V(-4, 2, 5))).AddComponent<CameraFacingBillboard>();
        Mesh(Go("UprightBillboard", V(-4, 2, 10))).AddComponent<CameraFacingBillboard>().yIsZero = true;
        Mesh(Go("FlippedSign", V(-4, 2, 24))).AddComponent<FlipX>();
        Mesh(Box("RedCrate", V(-4, 0.5f, 47), V(1, 1, 1))).AddComponent<SimpleColor>().chosenColor = ChosenColor.Red;
        var grass = Mesh(Go("Grass", V(4, 0.01f, 45)));
        grass.transform.localScale = V(2, 1, 4);
        grass.AddComponent<TiledPlane>();
        var marker = Mesh(Go("GroundMarker", V(-4, 3, 55)));
        // StickToGround's origin is the marker itself, placed 3 above the floor.
        marker.AddComponent<StickToGround>().OriginObject = marker;
    }

    // level_end1_1, level_end2_1 and test_ending: the drive away.
    static void Cutscene()
    {
        Globals();
        Mesh(Box("Floor", V(0, -0.5f, 20), V(20, 1, 60)));
        // The player here is only a tagged mesh with no controller. The camera at (8, 4, -8) faces
        // (0, 1, 4).
        var cam = Go("CutsceneCamera", V(8, 4, -8), null, "MainCamera");
        cam.AddComponent<Camera>();
        cam.transform.LookAt(V(0, 1, 4));
        Mesh(Go("Player", V(0, 2, 0), null, "Player"));
        var fc = new GameObject("FinalCutscene").AddComponent<FinalCutscene>();
        fc.cutsceneCamera = cam;
        fc.oldCar = Mesh(Go("OldCar", V(-3, 1, 0)));
        fc.newCar = Mesh(Go("NewCar", V(3, 1, 0)));
        // The destination is a plain object 40 ahead of the new car's start.
        fc.newCarDestination = Go("CarDestination", V(3, 1, 40));
        Fader(Ui("Canvas", null));
    }

    // The prototype rig: CharacterController, PlayerController and SimpleSmoothMouseLook.
    static void Test()
    {
        Globals();
        // The floor is 200 by 200, but the end zone spans z 5 to 95 across x -5 to 5 only.
        Mesh(Box("Floor", V(0, -0.5f, 0), V(200, 1, 200)));
        var p = Go("Player", V(0, 1, 0), null, "Player");
        p.AddComponent<CharacterController>();
        p.AddComponent<PlayerController>();
        var cam = Go("Main Camera", V(0, 0.8f, 0), p, "MainCamera");
        cam.AddComponent<Camera>();
        var look = cam.AddComponent<SimpleSmoothMouseLook>();
        look.characterBody = p;
        look.mouseControlled = true;
        look.lockCursor = true;
        var ls = Fader(Ui("Canvas", null));
        ls.AddComponent<LevelEvents>();
        Zone("TestEndZone", 5, 95, ls, "GoToTestEnd");
    }
}
