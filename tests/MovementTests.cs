using UnityEngine;
using Xunit;

public class MovementTests
{
    static Transform P => Game.Get<Transform>("Player");
    static Rigidbody R => Game.Get<Rigidbody>("Player");
    static FPSPlatformerController C => Game.Get<FPSPlatformerController>("Player");
    static Transform Cam => Game.Get<Transform>("Main Camera");
    static string Sheet => P.GetComponentInChildren<MeshRenderer>().sharedMaterial.name;
    static bool Heard(string s) => Game.Output.ToString().Contains("sound: " + s);

    // Walk settles at the walk cap, sprint faster, strafe, friction stops, weak air control
    [Fact]
    public void WalkStrafeSprintFrictionAndAirControl()
    {
        Game.Load("Level_Town");
        Game.Do("hold Vertical", "wait 0.5");
        Assert.Equal(10 / 3f, R.velocity.z, 2);
        Game.Do("hold Sprint", "wait 0.5");
        Assert.Equal(4, R.velocity.z, 2);
        Game.Do("release Vertical", "release Sprint", "wait 0.2");
        Assert.Equal(0, R.velocity.z, 1);
        Game.Do("hold Horizontal -1", "wait 0.5");
        Assert.Equal(-10 / 3f, R.velocity.x, 2);
        Game.Do("release Horizontal", "wait 0.2", "press Jump", "wait 0.1", "hold Horizontal", "wait 0.4");
        Assert.InRange(R.velocity.x, 0.5f, 1);
    }

    // Jump height under the extra gravity, a second press in the cool-down is ignored, land, coyote time
    [Fact]
    public void JumpWithCoolDownLandingAndCoyoteTime()
    {
        Game.Load("Level_Town");
        Game.Do("press Jump", "wait 0.07", "press Jump");
        Assert.True(R.velocity.y < 7);
        float top = 0;
        for (int i = 0; i < 20; i++)
        {
            Game.Do("wait 0.05");
            top = Mathf.Max(top, P.position.y);
        }
        Game.Do("wait 1");
        Assert.InRange(top, 4.4f, 4.7f);
        Assert.Equal(2, P.position.y, 2);
        Assert.True(C.grounded);
        Game.Put(0, 8, 0);
        Game.Do("wait 0.2", "press Jump");
        Assert.True(R.velocity.y < 0);
        Game.Do("wait 2");
        Game.Put(0, 8, 0);
        Game.Do("press Jump");
        Assert.Equal(7.07f, R.velocity.y, 2);
    }

    // Crouch shrinks and lowers, slides, stays down under LowCeiling, stands after it, high crouch-jump once enabled
    [Fact]
    public void CrouchSlideLowCeilingAndCrouchJump()
    {
        Game.Load("Level_Town");
        var cap = Game.Get<CapsuleCollider>("Player");
        Game.Do("hold Crouch", "wait 0.3");
        Assert.Equal(1.7f, cap.height, 2);
        Assert.Equal(-0.7f, Cam.localPosition.y, 2);
        Game.Do("release Crouch", "wait 0.5", "hold Vertical", "hold Sprint", "wait 0.5");
        Game.Do("release Vertical", "release Sprint", "hold Crouch");
        float z = P.position.z;
        Game.Do("wait 1");
        Assert.True(P.position.z - z > 0.5f);
        Game.Put(0, 2, 10);
        Game.Do("hold Vertical", "wait 1.5", "release Vertical", "release Crouch", "wait 0.5");
        Assert.InRange(P.position.z, 12.5f, 15.5f);
        Assert.True(C.isCrouching);
        Assert.Equal(1.7f, cap.height, 2);
        Game.Do("hold Vertical", "wait 1.5", "release Vertical", "wait 1");
        Assert.False(C.isCrouching);
        Assert.Equal(3, cap.height, 2);
        Assert.Equal(0.85f, Cam.localPosition.y, 2);
        Game.Do("hold Crouch", "wait 0.3", "press Jump");
        Assert.Equal(7.07f, R.velocity.y, 2);
        Game.Do("wait 2");
        C.crouchJumpEnabled = true;
        Game.Do("press Jump");
        Assert.Equal(11.4f, R.velocity.y, 1);
        Assert.False(C.isCrouching);
    }

    // Rule: no grab in the open or with the ledge above reach; jump to hang (ledge dust in its zone), forward climbs on top
    [Fact]
    public void LedgeGrabHangAndClimb()
    {
        Game.Load("Level_Town");
        var grab = Game.Get<LedgeGrab>("Player");
        C.climbEnabled = true;
        Game.Do("hold Climb", "press Jump", "wait 0.9");
        Assert.False(grab.ledgeGrabbed);
        Assert.True(R.velocity.y < 0);
        Game.Put(0, 2, 24.4f);
        Game.Do("hold Vertical", "wait 0.5", "release Vertical");
        Assert.False(grab.ledgeGrabbed);
        Assert.Equal(2, P.position.y, 2);
        Game.Do("press Jump", "wait 0.3");
        float y = P.position.y;
        Game.Do("wait 0.5");
        Assert.True(grab.ledgeGrabbed);
        Assert.Equal(y, P.position.y, 3);
        Assert.Equal("AniClimb1", Sheet);
        Assert.True(Heard("grabSound") && Heard("climbSound"));
        Assert.Contains("particles: LedgeDustParticles", Game.Output.ToString());
        Game.Do("hold Vertical", "wait 4");
        Assert.Equal(6.5f, P.position.y, 1);
        Assert.True(P.position.z > 25);
    }

    // Jump in the air beside JumpWall pushes away with the jump speed, once until landing
    [Fact]
    public void WallJumpOncePerLanding()
    {
        Game.Load("Level_Town");
        for (int i = 0; i < 2; i++)
        {
            Game.Put(3.4f, 2, 19);
            Game.Do("press Jump", "wait 0.3", "press Jump");
            Assert.Equal(7.07f, R.velocity.y, 2);
            Assert.True(R.velocity.x < -3);
            Game.Do("wait 0.05", "press Jump");
            Assert.True(R.velocity.y < 7);
            Game.Do("wait 2");
        }
    }

    // Mouse turns the body, the pause Controls slider sets the sensitivity, joystick turns too
    [Fact]
    public void LookWithMouseSliderSensitivityAndJoystick()
    {
        Game.Load("Level_Town");
        Game.Do("hold Mouse X", "wait 0.5", "release Mouse X", "wait 1");
        Assert.Equal(50, P.eulerAngles.y, 0);
        Game.Do("press Pause", "click Button Controls", "slide MouseSlider 5", "click Button Back", "press Pause");
        Game.Do("hold Mouse X", "wait 0.5", "release Mouse X", "wait 1");
        Assert.Equal(175, P.eulerAngles.y, 0);
        Game.Do("joystick Pad", "hold Joystick X -1", "wait 0.1", "release Joystick X", "wait 1");
        Assert.Equal(55, P.eulerAngles.y, 0);
    }

    // Rule: the last device moved wins (Mouse X back to the mouse) and pitch is clamped to 80 up and down
    [Fact]
    public void LastDeviceWinsAndPitchIsClamped()
    {
        Game.Load("Level_Town");
        Game.Do("hold Joystick X", "wait 0.05", "release Joystick X", "hold Mouse Y -1", "wait 0.5", "release Mouse Y");
        Assert.Equal(0, Cam.localEulerAngles.x, 1);
        Game.Do("hold Joystick Y", "wait 1", "release Joystick Y", "wait 1");
        Assert.Equal(280, Cam.localEulerAngles.x, 1);
        Game.Do("hold Mouse X", "wait 0.05", "release Mouse X", "hold Mouse Y -1", "wait 3");
        Assert.Equal(80, Cam.localEulerAngles.x, 1);
    }

    // Idle, walk frames with alternating steps and camera bob, jump, fall, land, crouch sheets and sounds
    [Fact]
    public void SpriteSheetsStepsSoundsAndBob()
    {
        Game.Load("Level_Town");
        Game.Put(0, 2, 37);
        Assert.Equal("AniIdle", Sheet);
        float bob = 0;
        Game.Do("hold Vertical");
        for (int i = 0; i < 38; i++)
        {
            Game.Do("wait 0.1");
            bob = Mathf.Max(bob, Cam.localPosition.y);
        }
        Assert.Equal("AniWalk", Sheet);
        Assert.Equal(5, P.GetComponentInChildren<AnimateTiledTexture>().index);
        Assert.True(Heard("Step1") && Heard("Step2"));
        Assert.True(bob > 1.5f);
        Game.Do("release Vertical", "wait 0.5", "press Jump", "wait 0.1");
        Assert.Equal("AniJump", Sheet);
        Assert.True(Heard("jumpSound"));
        Game.Do("wait 0.8");
        Assert.Equal("AniFall", Sheet);
        Game.Do("wait 1");
        Assert.Equal("AniIdle", Sheet);
        Game.Put(0, 3.67f, 37);
        Game.Do("wait 1");
        Assert.True(Heard("landSound"));
        Game.Do("hold Crouch", "wait 0.1");
        Assert.Equal("AniCrouch", Sheet);
        Assert.True(Heard("crouchSound"));
    }

    // Rule: the pitch is clamped before it is applied, so looking up stops straight up, never turned over
    [Fact]
    public void PrototypeLookStopsStraightUp()
    {
        Game.Load("test");
        Game.Do("hold Mouse Y");
        for (int i = 0; i < 120; i++)
        {
            Game.Do("wait 0.017");
            Assert.Equal(0, Cam.eulerAngles.z, 1);
        }
        Assert.Equal(270, Cam.eulerAngles.x, 1);
    }

    // Prototype rig in scene "test": smoothed mouse look, jump and land, walk forward
    [Fact]
    public void PrototypeLookJumpAndWalk()
    {
        Game.Load("test");
        Game.Do("hold Mouse X", "wait 0.017");
        Assert.Equal(2, P.eulerAngles.y, 2);
        Game.Do("wait 0.017");
        Assert.Equal(16 / 3f, P.eulerAngles.y, 2);
        Game.Do("release Mouse X", "wait 0.017");
        // A jump pressed in any of the six frame phases against the physics steps leaves the floor
        for (int i = 0; i < 6; i++)
        {
            Game.Do("press Jump", "wait 0.3");
            Assert.True(P.position.y > 1.5f);
            Game.Do("wait 1");
            Assert.Equal(1, P.position.y, 2);
        }
        Game.Do("hold Vertical", "wait 0.05");
        Assert.True(P.position.z > 0.3f);
    }
}
