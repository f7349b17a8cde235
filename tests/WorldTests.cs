/*
 * Integration tests that load Level_Town, drive it through Game.Do input and wait commands or
 * Game.Put moves, then assert on scene objects, the player's Transform and controller, the
 * tutorial Text, and lines logged to Game.Output. Respawns, sounds, particles and analytics are
 * all checked by counting those text lines rather than by inspecting component state. Each test
 * calls Game.Load first, so it starts from a freshly loaded level, and its log and state checks
 * are meant to reflect only that test's own actions.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WorldTests
{
    static Transform P => Game.Get<Transform>("Player");
    static FPSPlatformerController Pc => Game.Get<FPSPlatformerController>("Player");
    static string Hint => Game.Get<Text>("TutorialText").text;
    static string Out => Game.Output.ToString();
    /// <summary>
    /// Regex.Escape makes the search literal, so markers such as "TownLoop (loop)" match their
    /// parentheses as text rather than as a regex group. Overlapping occurrences are not counted.
    /// </summary>
    static int Count(string s) => Regex.Matches(Out, Regex.Escape(s)).Count;
    /// <summary>
    /// Every respawn is recognised only by its logged sound line, so a respawn that plays no sound
    /// would not be counted.
    /// </summary>
    static int Respawns => Count("sound: Respawn");

    /// <summary>
    /// Allows 0.1 units of drift so physics settling does not fail the check, and puts the actual
    /// position in the failure message.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.1f, actual.ToString());

    [Fact]
    public void WalkingOffIntoTheDropRespawnsBehindAWhiteFade()
    {
        Game.Load("Level_Town");
        Game.Do("hold Horizontal", "wait 3.5");
        var fade = Game.Get<Image>("FadeWhite");
        Assert.Equal(1, Respawns);
        // Alpha above 0.5 shows the fade is still mostly opaque, and red and blue at 1 mean it is
        // white rather than tinted.
        Assert.True(fade.color.a > 0.5f && fade.color.r == 1 && fade.color.b == 1);
        Near(new Vector3(0, 2, 0), P.position);
        Game.Do("wait 1.5");
        // After a further 1.5 seconds the fade must be fully transparent, not merely fading.
        Assert.Equal(0, fade.color.a);
    }

    // Rule: FallDeath measures only the vertical drop, more than 10 kills
    [Fact]
    public void ALandingTenBelowIsSurvivedAndAFurtherOneIsNot()
    {
        Game.Load("Level_Town");
        Game.Get<Rigidbody>("Player").velocity = new Vector3(0, 0, 20);
        // The two heights are tried in turn, at the same spot and with the same forward velocity,
        // so that only the height of the drop changes between the runs.
        Game.Put(0, 11.9f, 44, "wait 2");
        Assert.Equal(0, Respawns);
        Game.Put(0, 12.3f, 44, "wait 2");
        Assert.Equal(1, Respawns);
    }

    // Rule: a kill floor also destroys other physics objects
    [Fact]
    public void KillFloorRespawnsThePlayerAndDestroysTheLooseBox()
    {
        Game.Load("Level_Town");
        Assert.NotNull(GameObject.Find("LooseBox"));
        Game.Do("wait 1");
        // The box disappears after one second with no input, so the kill floor acts on it without
        // the player's involvement.
        Assert.Null(GameObject.Find("LooseBox"));
        Game.Put(-10, 0, 10, "wait 0.5");
        Assert.Equal(1, Respawns);
        Near(new Vector3(0, 2, 0), P.position);
    }

    // KillWhenLand respawns once on landing, not while airborne in the volume
    [Fact]
    public void KillWhenLandRespawnsOnLandingButNotInTheAir()
    {
        Game.Load("Level_Town");
        P.position = new Vector3(-10, -3, 50);
        // An upward velocity of 8 lifts the player above the volume's floor level for a moment
        // before falling back.
        Game.Get<Rigidbody>("Player").velocity = new Vector3(0, 8, 0);
        Game.Do("wait 0.3");
        Assert.Equal(0, Respawns);
        // Checked at 0.3 seconds, the player is still rising inside the volume, which must not
        // count as a landing.
        Assert.True(P.position.y > -3);
        Game.Do("wait 2.5");
        Assert.Equal(1, Respawns);
        Near(new Vector3(0, 2, 0), P.position);
    }

    [Fact]
    public void CheckpointMovesTheRespawnPointOnlyOnFirstTouch()
    {
        Game.Load("Level_Town");
        Game.Do("hold Vertical", "wait 2.5", "release Vertical");
        Game.Put(-10, 0, 10, "wait 0.5");
        Near(new Vector3(0, 2, 8.5f), P.position);
        // Moving the Respawn object after the checkpoint has fired shows that touching it again
        // does not set the point back to 8.5.
        Game.Get<Transform>("Respawn").position = new Vector3(0, 2, 30);
        Game.Put(0, 2, 5, "hold Vertical");
        Game.Do("wait 1", "release Vertical");
        Game.Put(-10, 0, 10, "wait 0.5");
        Near(new Vector3(0, 2, 30), P.position);
    }

    [Fact]
    public void CollectableVanishesOnTouch()
    {
        Game.Load("Level_Town");
        Assert.NotNull(GameObject.Find("Collectable"));
        Game.Put(0, 2, 37, "hold Vertical");
        Game.Do("wait 1");
        Assert.Null(GameObject.Find("Collectable"));
    }

    [Fact]
    public void DustZoneStartsHeadDustAndLetsFootDustPlay()
    {
        Game.Load("Level_Town");
        var dust = Game.Get<ParticleSystem>("DustParticles");
        Game.Put(0, 2, 41, "hold Vertical");
        Game.Do("wait 1");
        Assert.True(dust.isPlaying);
        // The foot particles are counted once while in the zone, and the later check confirms that
        // walking on to z 50 adds no new ones.
        Assert.Equal(1, Count("particles: FootParticles"));
        Game.Put(0, 2, 50, "wait 3");
        Assert.False(dust.isPlaying);
        // Two step sounds are expected in total, including those made outside the dust zone.
        Assert.Equal(2, Count("sound: Step"));
        Assert.Equal(1, Count("particles: FootParticles"));
    }

    [Fact]
    public void TutorialZonesShowHintsInTheDevicesWordingAndSwitchOnAbilities()
    {
        Game.Load("Level_Town");
        Game.Do("wait 6.2");
        // The hint wording names the mouse and keyboard, the device used at the start.
        Assert.Equal("Move [MOUSE] to Look.\nPress [W,A,S,D] to Move.", Hint);
        // A tiny joystick movement of 0.01 is enough to switch the wording, so the next hint names
        // the gamepad button [X] instead of [LEFT SHIFT].
        Game.Do("hold Joystick X 0.01", "wait 0.1", "release Joystick X");
        Game.Put(0, 2, 5, "wait 0.4");
        Assert.Equal("Tap [X] while moving to run.", Hint);
        Assert.False(Pc.climbEnabled || Pc.crouchJumpEnabled);
        Game.Put(0, 2, 23.5f);
        Game.Put(0, 2, 30.5f);
        Assert.True(Pc.climbEnabled && Pc.crouchJumpEnabled);
    }

    // Rule: walking on from one tutorial zone into the next, the next zone's hint stays
    [Fact]
    public void WalkingIntoTheNextTutorialZoneKeepsItsHint()
    {
        Game.Load("Level_Town");
        // Walks forward in 0.017-second steps until z reaches the target, so the player crosses
        // the zone edge by walking rather than by being placed there. It then waits half a second
        // before reading the hint.
        void WalkTo(float z, string hint)
        {
            Game.Do("hold Vertical");
            while (P.position.z < z) Game.Do("wait 0.017");
            Game.Do("release Vertical", "wait 0.5");
            // Only the start of the hint is compared, since the rest of the text may vary.
            Assert.StartsWith(hint, Hint);
        }
        Game.Put(0, 2, 2);
        WalkTo(5.5f, "Tap [LEFT SHIFT]");
        Game.Put(0, 2, 17);
        WalkTo(20.5f, "Crouch [C]");
        WalkTo(23.5f, "Hold [LEFT CLICK]");
    }

    // Rule: every tutorial's End method cancels its hint still waiting
    [Fact]
    public void LeavingAnyTutorialZoneEarlyCancelsItsHint()
    {
        Game.Load("Level_Town");
        foreach (float z in new[] { 0.5f, 5, 10.5f, 17.5f, 20.5f, 23.5f, 30.5f })
        {
            Game.Put(0, 2, z);
            // Waiting 6.2 seconds matches the delay before the first hint appears in the earlier
            // test, so any hint still scheduled would have shown by now.
            Game.Put(0, 2, -4, "wait 6.2");
            Assert.Equal("", Hint);
        }
    }

    // Rule: one-use zones and the analytics zone fire once
    [Fact]
    public void OneUseZonesAndAnalyticsFireOnce()
    {
        Game.Load("Level_Town");
        // Two passes over the same three positions, so a second entry and exit would show up as a
        // count of 2.
        for (int i = 0; i < 2; i++)
        {
            Game.Put(0, 2, 5);
            Game.Put(0, 2, 7.5f);
            Game.Put(0, 2, -4);
        }
        Assert.Equal(1, Count("Sprint tutorial started."));
        Assert.Equal(1, Count("Sprint tutorial ended."));
        Assert.Equal(1, Count("analytics: progression"));
    }

    [Fact]
    public void MusicIntroStartsThenLoopsOnceTheIntroEndedThenFades()
    {
        Game.Load("Level_Town");
        Game.Do("hold Vertical", "wait 0.3", "release Vertical");
        Assert.Contains("sound: TownSong", Out);
        Game.Put(0, 2, 37.5f, "wait 7");
        // Seven seconds into the song the loop must not have started yet, and 1.5 seconds later it
        // must have started exactly once.
        Assert.DoesNotContain("TownLoop", Out);
        Game.Do("wait 1.5");
        Assert.Equal(1, Count("sound: TownLoop (loop)"));
        Game.Put(0, 2, 58.5f, "wait 6.5");
        // Volume reaches exactly 0 after the fade zone at z 58.5 plus 6.5 seconds.
        Assert.Equal(0, Game.Get<AudioSource>("MusicPlayer").volume);
    }

    // Rule: the music loop also waits for its trigger after the intro ended
    [Fact]
    public void MusicLoopWaitsForItsTriggerAfterTheIntro()
    {
        Game.Load("Level_Town");
        Game.Do("hold Vertical", "wait 0.3", "release Vertical", "wait 10");
        Assert.DoesNotContain("TownLoop", Out);
        Game.Put(0, 2, 37.5f);
        Assert.Contains("sound: TownLoop (loop)", Out);
    }

    [Fact]
    public void EnteringTheStageZoneSendsAProgressionEvent()
    {
        Game.Load("Level_Town");
        Game.Do("hold Vertical", "wait 2");
        // The pattern requires at least one digit after time=, without fixing its value.
        Assert.Matches(@"analytics: progression stage=Stage Town time=\d", Out);
    }

    [Fact]
    public void DebugKeysLoadTownRoofsAndTest()
    {
        Game.Load("Level_Town");
        Game.Do("press Alpha2", "wait 0.1");
        Assert.Equal("Level_Roofs", Game.Scene);
        Game.Do("press Alpha1", "wait 0.1");
        Assert.Equal("Level_Town", Game.Scene);
        Game.Do("press Alpha0", "wait 0.1");
        Assert.Equal("test", Game.Scene);
    }

    [Fact]
    public void FpsReadoutShowsFrameTimeAndRate()
    {
        Game.Load("Level_Town");
        Game.Do("wait 2");
        // 16.7 ms is 1000 / 60 rounded to one decimal, the frame time at 60 fps.
        Assert.Contains("16.7 ms (60 fps)", GUI.labels);
    }

    // The full billboard faces the turned camera, the upright one stays upright facing it
    [Fact]
    public void BillboardFacesTheTurnedCamera()
    {
        Game.Load("Level_Town");
        Game.Do("hold Mouse X", "wait 0.5", "release Mouse X", "wait 0.5");
        var cam = Camera.main.transform.forward;
        var b = Game.Get<Transform>("Billboard");
        Assert.True(cam.z < 0.9f);
        // A dot product below -0.99 means the billboard's forward points almost directly opposite
        // the camera's forward.
        Assert.True(Vector3.Dot(b.forward, cam) < -0.99f);
        Assert.Equal(-1, b.localScale.x);
        Game.Do("hold Mouse Y", "wait 0.5");
        var u = Game.Get<Transform>("UprightBillboard");
        var to = Camera.main.transform.position - u.position;
        // Zeroing y compares only the horizontal direction, because the upright billboard is not
        // meant to tilt toward a camera looking up or down.
        to.y = 0;
        Assert.Equal(0, u.eulerAngles.x, 3);
        Assert.True(Vector3.Dot(u.forward, to.normalized) > 0.99f);
    }

    [Fact]
    public void PropsAreMirroredHiddenSolidTintedTiledAndGrounded()
    {
        Game.Load("Level_Town");
        Game.Do("hold Vertical -1", "wait 1.5");
        Assert.Equal(-1, Game.Get<Transform>("FlippedSign").localScale.x);
        Assert.False(Game.Get<MeshRenderer>("BackWall").enabled);
        Assert.True(P.position.z > -4.6f);
        Assert.Equal(Color.red, Game.Get<MeshRenderer>("RedCrate").sharedMaterial.color);
        Assert.Equal(new Vector2(2, 4), Game.Get<MeshRenderer>("Grass").sharedMaterial.mainTextureScale);
        Assert.Equal(0.02f, Game.Get<Transform>("GroundMarker").position.y, 3);
    }

    [Fact]
    public void TalkingCharacterSpriteLoopsAndAnimateSingleRunsOneCycle()
    {
        Game.Load("Level_Town");
        Game.Do("hold Vertical", "wait 2", "release Vertical", "press Interact");
        var s = Game.Get<Transform>("NPC1").GetChild(0).gameObject;
        var m = s.GetComponent<MeshRenderer>();
        // Samples the texture's x offset six times, 0.05 seconds apart, so the looping sprite
        // passes through both frames.
        var seen = Enumerable.Range(0, 6).Select(i => { Game.Do("wait 0.05"); return m.sharedMaterial.GetTextureOffset("_MainTex").x; }).ToList();
        Assert.Equal(new[] { 0f, 0.5f }, seen.Distinct().OrderBy(x => x));
        var ani = s.GetComponent<AnimateTiledTexture>();
        int start = ani.index, steps = 0;
        var single = ani.animateSingle(5);
        while (single.MoveNext()) steps++;
        Assert.Equal(2, steps);
        // After one full cycle the frame index is back where it started.
        Assert.Equal(start, ani.index);
        Assert.Equal(5, ani.framesPerSecond);
    }
}
