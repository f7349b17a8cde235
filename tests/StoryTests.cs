/*
 * Story and menu tests: each loads a scene through Game, places the player beside a character,
 * zone or car, and presses Interact or clicks menu buttons. They then check NPCText and prompt
 * texts, Graphic colours and alphas, the active scene name and what PlayerPrefs holds. Game.Load
 * without keepSave starts from empty saved progress, so each test sets its own flags, either on
 * Game.Save in memory or through earlier steps. Many checks read a value partway through a wait,
 * so the wait lengths and the asserted ranges depend on each other.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoryTests
{
    static Transform Player => Game.Get<Transform>("Player");
    static string Say => Game.Get<Text>("NPCText").text;
    /// <summary>
    /// Reads the alpha of any Graphic, Image or Text, found by object name.
    /// </summary>
    static float Alpha(string name) => Game.Get<Graphic>(name).color.a;
    /// <summary>
    /// Label("Button Roofs") reads the Text on "Button Roofs Label".
    /// </summary>
    static string Label(string name) => Game.Get<Text>(name + " Label").text;

    /// <summary>
    /// Puts the player at height 2 and waits a full second, so the checks that follow see the state
    /// after that second of play.
    /// </summary>
    static void At(float x, float z) => Game.Put(x, 2, z, "wait 1");

    static void Press(int times)
    {
        // Each press is its own command, with no wait between presses.
        for (int i = 0; i < times; i++) Game.Do("press Interact");
    }

    /// <summary>
    /// The prompt glyph follows the last device touched: a joystick nudge of 0.1 switches it from
    /// [E] to [Y].
    /// </summary>
    [Fact]
    public void TalkShowsPromptTypesWithBlipsTurnsCameraLocksMovementAndRestarts()
    {
        Game.Load("Level_Town");
        var npc = Game.Get<NPCInteraction>("NPC Tutorial");
        At(-1, 38);
        Assert.Equal("[E]", npc.AlertText.text);
        Game.Do("hold Joystick X 0.1", "wait 0.1", "release Joystick X", "wait 0.1");
        Assert.Equal("[Y]", npc.AlertText.text);
        Game.Do("press Interact", "wait 0.2");
        // After 0.2 s only 4 to 8 characters are typed. xUnit's StartsWith takes the expected
        // prefix first, so this checks that the shown text is the start of the first line.
        Assert.InRange(Say.Length, 4, 8);
        Assert.StartsWith(Say, npc.goatText[0]);
        Assert.Contains("sound: sfxTalkStart", Game.Output.ToString());
        Assert.Contains("sound: sfxTalkBlip", Game.Output.ToString());
        Assert.False(Game.Get<FPSPlatformerController>("Player").canMove);
        Game.Do("wait 1");
        Assert.Equal(npc.goatText[0], Say);
        // Talking turns the player toward the character, to a yaw between 320 and 332 from this
        // spot.
        Assert.InRange(Player.eulerAngles.y, 320, 332);
        // Walking off to (0, 30) clears the prompt. Coming back and pressing again starts over at
        // the first line.
        At(0, 30);
        Assert.Equal("", npc.AlertText.text);
        At(-1, 38);
        Game.Do("press Interact", "wait 1");
        Assert.Equal(npc.goatText[0], Say);
    }

    // Rule: the 2nd Interact shows the whole line, 3rd advances; all four tutorial lines, then a restart
    [Fact]
    public void TutorialCharacterShowsAllFourLinesThenRestarts()
    {
        Game.Load("Level_Town");
        string[] lines = Game.Get<NPCInteraction>("NPC Tutorial").goatText;
        At(-1, 38);
        // For each line, the first press starts the typing, so the text is not yet the whole line,
        // and the second press completes it.
        foreach (string line in lines)
        {
            Game.Do("press Interact");
            Assert.NotEqual(line, Say);
            Game.Do("press Interact");
            Assert.Equal(line, Say);
        }
        // The last tutorial line is "Try it!". One more press clears the text.
        Assert.Equal("Try it!", Say);
        Game.Do("press Interact");
        Assert.Equal("", Say);
        Game.Do("press Interact", "wait 1");
        Assert.Equal(lines[0], Say);
    }

    [Fact]
    public void FirstTalkCountsSavesAndAnimatesTheHudTally()
    {
        Game.Load("Level_Town");
        At(0, 5);
        // Five seconds let the first line finish. By then the flag and the count are in
        // PlayerPrefs, the tally shows 1/6 at full alpha, and slot 1 is at half alpha.
        Game.Do("press Interact", "wait 5");
        var tally = Game.Get<Text>("HudTally");
        Assert.Equal("Oh, a traveller! I am number 1 of the six.", Say);
        Assert.True(Game.Save.npcEncounter1);
        Assert.Equal(1, PlayerPrefs.GetInt("npcEncounter1"));
        Assert.Equal(1, PlayerPrefs.GetInt("ConversationsHad"));
        Assert.Equal("1/6", tally.text);
        Assert.Equal(1, tally.color.a);
        Assert.Equal(new Vector2(-200, 450), Game.Get<RectTransform>("HudMarker").anchoredPosition);
        Assert.Equal(0.5f, Alpha("HudSlot1"));
        // Eight seconds later everything has faded; summing two alphas checks both in one
        // assertion.
        Game.Do("wait 8");
        Assert.Equal(0, tally.color.a);
        Assert.Equal(0, Alpha("HudSlot1") + Alpha("HudMarker"));
    }

    // Rule: a character already found is not counted again after a reload
    [Fact]
    public void FoundCharacterIsNotCountedAgainAfterReload()
    {
        Game.Load("Level_Town");
        At(0, 5);
        Game.Do("press Interact", "wait 0.5");
        // The reload keeps PlayerPrefs but rebuilds the scene. The second talk still leaves the
        // count at 1 and shows no tally.
        Game.Load("Level_Town", keepSave: true);
        At(0, 5);
        Game.Do("press Interact", "wait 5");
        Assert.Equal(1, PlayerPrefs.GetInt("ConversationsHad"));
        Assert.Equal("", Game.Get<Text>("HudTally").text);
    }

    [Fact]
    public void TownCarUnlocksRoofsSavesFadesAndLoadsRoofs()
    {
        Game.Load("Level_Town");
        At(0, 60);
        Assert.Equal("[E] Drive", Game.Get<NPCInteraction>("Car").AlertText.text);
        // roofsUnlocked is saved at once. 0.3 s in, the fade is partway and the scene is
        // unchanged; by 0.8 s Level_Roofs is loaded.
        Game.Do("press Interact", "wait 0.3");
        Assert.Equal(1, PlayerPrefs.GetInt("roofsUnlocked"));
        Assert.InRange(Alpha("FadeBlack"), 0.3f, 0.9f);
        Assert.Equal("Level_Town", Game.Scene);
        Game.Do("wait 0.5");
        Assert.Equal("Level_Roofs", Game.Scene);
    }

    // Characters route to ending 2, the true-end and the false-end cutscenes
    [Fact]
    public void EndOfGameAndEndCharactersRouteToEndingsAndCutscenes()
    {
        Game.Load("Level_Roofs");
        var s = Game.Save;
        // The six flags are set only in memory, yet the talk at (0, 60) routes to level_end2 and
        // writes both ending flags.
        s.npcEncounter1 = s.npcEncounter2 = s.npcEncounter3 = s.npcEncounter4 = s.npcEncounter5 = s.npcEncounter6 = true;
        At(0, 60);
        Game.Do("press Interact", "wait 1");
        Assert.Equal("level_end2", Game.Scene);
        Assert.Equal(1, PlayerPrefs.GetInt("end1Unlocked"));
        Assert.Equal(1, PlayerPrefs.GetInt("end2Unlocked"));
        At(0, 5);
        Press(5);
        Game.Do("wait 3");
        Assert.Equal("level_end2_1", Game.Scene);
        Assert.True(Game.Save.gameBeaten);
        // The scene command keeps Game.Save. 0.1 s after the fifth press, NPC_Rosey 1 has already
        // hidden its prompt, before level_end1_1 loads.
        Game.Do("scene level_end1", "wait 1");
        At(0, 5);
        Press(5);
        Game.Do("wait 0.1");
        Assert.Equal("", Game.Get<NPCInteraction>("NPC_Rosey 1").AlertText.text);
        Game.Do("wait 3");
        Assert.Equal("level_end1_1", Game.Scene);
    }

    // Zones switch the end skybox, go to the true end and the title; the test zone ends the test
    [Fact]
    public void ZonesSwitchSkyboxAndRouteToTrueEndTitleAndTestEnd()
    {
        Game.Load("level_end1");
        var sky = Game.Get<LevelEvents>("LevelScripts").EndSkyBox;
        Assert.False(sky.activeSelf);
        // The zones work by z: 14 shows EndSkyBox, 18 hides it, and 20.5 reaches the title about
        // two seconds later with gameBeaten saved.
        At(0, 14);
        Assert.True(sky.activeSelf);
        At(0, 18);
        Assert.False(sky.activeSelf);
        At(0, 20.5f);
        Game.Do("wait 2");
        Assert.Equal("cover", Game.Scene);
        Assert.Equal(1, PlayerPrefs.GetInt("gameBeaten"));
        Game.Load("level_end1");
        // Standing at z -3.5 moves the player to exactly x = 80 within 0.1 s.
        Player.position = new Vector3(0, 2, -3.5f);
        Game.Do("wait 0.1");
        Assert.Equal(80, Player.position.x);
        Game.Do("wait 2.5");
        Assert.Equal("cover", Game.Scene);
        Game.Load("test");
        // Height 1 rather than At's 2, the rest height of the rig in scene test.
        Player.position = new Vector3(0, 1, 10);
        Game.Do("wait 1");
        Assert.Equal("test_ending", Game.Scene);
    }

    // Rule: the true end through NPC_Rosey 1 is saved, so the next run's cover shows the second sprite
    [Fact]
    public void TrueEndThroughRoseyIsRememberedByTheNextRun()
    {
        Game.Load("level_end2");
        At(0, 5);
        Press(5);
        // Fifteen seconds cover the cutscene and the fade back to the title. The keepSave reload
        // then sees only what was written to PlayerPrefs.
        Game.Do("wait 15");
        Assert.Equal("cover", Game.Scene);
        Game.Load("cover", keepSave: true);
        Assert.NotNull(GameObject.Find("FarerSprite2"));
    }

    // Rule: the end of game picks ending 1 when any one of the six flags is missing
    [Fact]
    public void EndOfGamePicksEnding1WhenAnyFlagIsMissing()
    {
        for (int i = 1; i <= 6; i++)
        {
            Game.Load("Level_Roofs");
            foreach (int n in Enumerable.Range(1, 6))
                typeof(Collectables).GetField("npcEncounter" + n).SetValue(Game.Save, n != i);
            At(0, 60);
            Game.Do("press Interact", "wait 1");
            Assert.Equal("level_end1", Game.Scene);
            Assert.Equal(1, PlayerPrefs.GetInt("end1Unlocked"));
            Assert.Equal(0, PlayerPrefs.GetInt("end2Unlocked"));
        }
    }

    [Fact]
    public void FinalCutsceneHidesPlayerDrivesNewCarFadesAndReturnsToCover()
    {
        Game.Load("level_end1_1");
        Assert.False(Game.Get<MeshRenderer>("Player").enabled);
        // At 6 s the new car is between z 2 and 6. At 9 s the screen is fully black while still in
        // level_end1_1, and by 11 s the title is loaded.
        Game.Do("wait 6");
        Assert.InRange(Game.Get<Transform>("NewCar").position.z, 2, 6);
        Game.Do("wait 3");
        Assert.Equal("level_end1_1", Game.Scene);
        Assert.Equal(1, Alpha("FadeBlack"));
        Game.Do("wait 2");
        Assert.Equal("cover", Game.Scene);
    }

    [Fact]
    public void PauseFreezesShowsFoundIconsControlsResumesAndLeaves()
    {
        Game.Load("Level_Town");
        Game.Save.npcEncounter2 = true;
        // While paused, holding Vertical for a second leaves the player at z 0.
        Game.Do("wait 1", "press Pause", "hold Vertical", "wait 1");
        Assert.Equal(0, Player.position.z, 2);
        Assert.True(Cursor.visible);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        // A found character's icon has red 1; one not found has red 0.5.
        Assert.Equal(0.5f, Game.Get<Image>("Convo1Pause").color.r);
        Assert.Equal(1, Game.Get<Image>("Convo2Pause").color.r);
        Game.Do("click Button Controls", "slide MouseSlider 5", "wait 0.1");
        Assert.Equal("[5]", Game.Get<Text>("MouseSensitivityText").text);
        Game.Do("click Button Back", "click Button Resume", "wait 1");
        Assert.False(Cursor.visible);
        Assert.True(Player.position.z > 1);
        // Leaving through Main Menu reaches the title with the time scale back at 1.
        Game.Do("release Vertical", "press Pause", "click Button Main Menu", "wait 0.1");
        Assert.Equal("cover", Game.Scene);
        Assert.Equal(1, Time.timeScale);
    }

    // Rule: the pause icons follow the level's own three characters (Roofs 4-6), clear with dontShowBubbles
    [Fact]
    public void PauseIconsFollowTheLevelsOwnCharacters()
    {
        Game.Load("Level_Roofs");
        Game.Save.npcEncounter1 = Game.Save.npcEncounter6 = true;
        Game.Do("press Pause");
        // In Level_Roofs the icons are characters 4 to 6. Slot 1 stays at 0.5 although character 1
        // is found, and slot 3 lights for character 6.
        Assert.Equal(0.5f, Game.Get<Image>("Convo1Pause").color.r);
        Assert.Equal(1, Game.Get<Image>("Convo3Pause").color.r);
        Game.Get<PauseMenu>("LevelScripts").dontShowBubbles = true;
        // The menu is closed and reopened, and slot 3 then has alpha 0.
        Game.Do("press Pause", "press Pause");
        Assert.Equal(0, Game.Get<Image>("Convo3Pause").color.a);
    }

    // Rule: Pause pressed on the controls panel resumes, and no label refresh is left running
    [Fact]
    public void PauseOnTheControlsPanelResumesWithoutErrors()
    {
        Game.Load("Level_Town");
        Game.Do("press Pause", "click Button Controls", "press Pause", "wait 1");
        Assert.Equal(1, Time.timeScale);
        // Any console line containing "error" during that second fails the test.
        Assert.DoesNotContain("error", Game.Output.ToString());
    }

    [Fact]
    public void OldCharacterWrapsLinesInItsTextMeshAndShowsTheLast()
    {
        Game.Load("Level_Town");
        var old = Game.Get<NPCInteractionOld>("NPC Old");
        At(0, 49);
        Assert.Equal("[E]", old.AlertText.text);
        Press(2);
        // The old character writes into its own TextMesh. The long line is wrapped with a newline,
        // each line takes two presses, and one press after the last clears it.
        Assert.Equal("I remember when this was all\nfields.", old.myText.text);
        Press(2);
        Assert.Equal("Now it is all roofs.", old.myText.text);
        Press(1);
        Assert.Equal("", old.myText.text);
        // Walking away while a line types stops the blips, and back in range the character stands idle
        Game.Do("press Interact", "wait 0.2", "hold Vertical -1", "wait 1", "release Vertical");
        // Cleared so that only output after walking back is checked.
        Game.Output.GetStringBuilder().Clear();
        At(0, 49);
        Assert.DoesNotContain("sfxTalkBlip", Game.Output.ToString());
        Assert.Equal("AniIdle", old.mySprite.GetComponent<MeshRenderer>().sharedMaterial.name);
    }

    [Fact]
    public void SplashLoadsTheCover()
    {
        Game.Load("splash");
        // Load's two seconds are enough for the splash to hand over to the title.
        Assert.Equal("cover", Game.Scene);
    }

    [Fact]
    public void TitleShowsLockedEntriesFoundCharactersSpriteAndController()
    {
        Game.Load("cover");
        // A locked entry has an empty label. The controller line changes from SUPPORTED to
        // DETECTED once a pad is reported.
        Assert.Equal("", Label("Button Roofs"));
        Assert.False(Game.Get<Toggle>("Button True End").interactable);
        Assert.Equal("SUPPORTED", Game.Get<Text>("ControllerText1").text);
        Game.Do("joystick Pad", "wait 0.1");
        Assert.Equal("DETECTED", Game.Get<Text>("ControllerText1").text);
        var s = Game.Save;
        s.roofsUnlocked = s.gameBeaten = s.npcEncounter3 = true;
        // Flags are set in memory, then the title reloads. Roofs gets its label, Bad End stays
        // empty, found 3 is at full red, unfound 2 at 0.5, and the second sprite replaces the
        // first.
        Game.Do("scene cover", "wait 0.1");
        Assert.Equal("Roofs", Label("Button Roofs"));
        Assert.Equal("", Label("Button Bad End"));
        Assert.Equal(1, Game.Get<Image>("Convo3").color.r);
        Assert.Equal(0.5f, Game.Get<Image>("Convo2").color.r);
        Assert.Null(GameObject.Find("FarerSprite1"));
        Assert.NotNull(GameObject.Find("FarerSprite2"));
    }

    // Rule: a locked title entry cannot be clicked
    [Fact]
    public void LockedTitleEntryCannotBeChosen()
    {
        Game.Load("cover");
        // Clicking the locked entry changes nothing, so Start goes to Level_Town.
        Game.Do("click Button Roofs", "click Button Start", "wait 1");
        Assert.Equal("Level_Town", Game.Scene);
    }

    [Fact]
    public void ChosenLevelStartsAfterTheFadeAndExitQuits()
    {
        Game.Load("cover");
        Game.Save.roofsUnlocked = true;
        // 0.4 s after Start the title is still up; at 0.6 s Level_Roofs is loaded. Exit only sets
        // Engine.QuitRequested.
        Game.Do("scene cover", "wait 1", "click Button Roofs", "click Button Start", "wait 0.4");
        Assert.Equal("cover", Game.Scene);
        Game.Do("wait 0.2");
        Assert.Equal("Level_Roofs", Game.Scene);
        Game.Do("scene cover", "wait 0.1", "click Button Exit");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void UUnlocksEverythingAndRResetsAllProgress()
    {
        Game.Load("cover");
        // U lights every entry, character and the second sprite; R undoes all of it on the same
        // screen.
        Game.Do("press U", "wait 0.1");
        Assert.Equal("Roofs", Label("Button Roofs"));
        Assert.Equal("True End", Label("Button True End"));
        Assert.Equal(1, Game.Get<Image>("Convo6").color.r);
        Assert.NotNull(GameObject.Find("FarerSprite2"));
        Game.Do("press R", "wait 0.1");
        Assert.Equal("", Label("Button Roofs"));
        Assert.Equal(0.5f, Game.Get<Image>("Convo6").color.r);
        Assert.NotNull(GameObject.Find("FarerSprite1"));
    }

    // Rule: progress reset by R is read back as reset
    [Fact]
    public void ProgressResetByRIsReadBackAsReset()
    {
        Game.Load("cover");
        Game.Do("press U", "wait 0.1");
        // Saving first means the reload proves R also reset what was stored, not only memory.
        Game.Save.SaveAllData();
        Game.Do("press R", "wait 0.1");
        Game.Load("cover", keepSave: true);
        var s = Game.Save;
        Assert.False(s.roofsUnlocked || s.end2Unlocked || s.gameBeaten || s.npcEncounter6);
        Assert.Equal(0, s.ConversationsHad);
        Assert.Equal("", Label("Button Roofs"));
    }

    // Rule: after R the first character found counts 1/6, also in the next run
    [Fact]
    public void FirstFindAfterRCountsOne()
    {
        Game.Load("cover");
        Game.Do("press R", "wait 0.1", "scene Level_Town", "wait 0.1");
        At(0, 5);
        Game.Do("press Interact", "wait 5");
        Assert.Equal("1/6", Game.Get<Text>("HudTally").text);
        Game.Load("cover", keepSave: true);
        Assert.Equal(1, Game.Save.ConversationsHad);
    }

    [Fact]
    public void SceneFadesInOnStartAndOutBeforeLeaving()
    {
        Game.Load("Level_Town");
        // Times count from after Load's two seconds: at 0.4 s the screen is still black, and at
        // 1.1 s the fade-in is over. Later, 0.25 s after Start the fade-out is partway, and at
        // 0.45 s the title still shows, nearly black.
        Game.Do("wait 0.4");
        Assert.Equal(1, Alpha("FadeBlack"));
        Game.Do("wait 0.7");
        Assert.Equal(0, Alpha("FadeBlack"));
        Game.Do("scene cover", "wait 1.1", "click Button Start", "wait 0.25");
        Assert.InRange(Alpha("FadeBlack"), 0.3f, 0.7f);
        Game.Do("wait 0.2");
        Assert.Equal("cover", Game.Scene);
        Assert.True(Alpha("FadeBlack") > 0.85f);
    }

    // Rule: leaving a level right after a first talk, the next level still fades in
    [Fact]
    public void NextLevelFadesInAfterLeavingRightAfterAFirstTalk()
    {
        Game.Load("Level_Town");
        At(0, 5);
        // The level is left 0.5 s into the first talk, well before the HUD fade seen in the
        // first-talk test.
        Game.Do("press Interact", "wait 0.5", "press Pause", "click Button Main Menu", "wait 3", "click Button Start", "wait 2");
        Assert.Equal("Level_Town", Game.Scene);
        Assert.Equal(0, Alpha("FadeBlack"));
        Assert.Equal(0, Alpha("HudSlot1"));
    }
}
