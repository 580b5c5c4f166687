// Shooting, and what the level's enemies, acid and portals do. Key lines move the player one unit per
// ten frames (the last one lands with the next line); shots follow an idle line so the walk does not bend them.
using UnityEngine;
using Xunit;
using static LevelTests;

public class ShootingTests
{
    /// <summary>
    /// Looks up an AimableScript by object name, for example to read isalive.
    /// </summary>
    static AimableScript Aim(string name) { return Game.Get<AimableScript>(name); }
    /// <summary>
    /// Returns the first live bullet flagged as homing, or null when there is none.
    /// </summary>
    static Bullet Homing() { return LevelManagerScript.liveBullets.Find(b => b.homing); }
    /// <summary>
    /// Plays 30 idle frames and checks after each one that no bullet is live, so a single late shot
    /// fails the test.
    /// </summary>
    static void NoShots() { for (int i = 0; i < 30; i++) { Game.Play(""); Assert.Empty(LevelManagerScript.liveBullets); } }

    [Fact]
    public void Shoot_KillsDudeTurretAndDroneWithEffectsRefundsAndOwnShotThroughAPortalKills()
    {
        Game.Level();
        var gun = LevelManagerScript.gun;
        Game.Play("AndroidShoulderL", "");   // the auto-aim marks the dude and turns toward it; holding keeps turning
        // The snap marker sits on the dude at (-2, 0.5, 6).
        Assert.Equal(new Vector3(-2, 0.5f, 6), GameObject.Find("SnapTarget").transform.position);
        // Holds the aim ten more frames, then fires; the gun tracks exactly one bullet until it
        // lands.
        Game.Play("AndroidShoulderL *10", "AndroidShoulderR");
        Assert.Single(gun.inFlight);
        Game.Play("*12");
        Assert.False(Aim("Dude").isalive);
        Assert.Empty(gun.inFlight);
        Transform defeat = GameObject.Find("Defeat(Clone)").transform;
        // The defeat effect spawns one unit above the dude's centre, at y 1.5 against 0.5, grows
        // over the next frames, and is gone within 30 more.
        Assert.True(Vector3.Distance(new Vector3(-2, 1.5f, 6), defeat.position) < 0.01f);
        float size = defeat.localScale.x;
        Game.Play("*5");
        Assert.True(defeat.localScale.x > size);
        Game.Play("*30");
        Assert.Null(GameObject.Find("Defeat(Clone)"));

        Again();
        // From the start: three units up and six left put the player at (-6, 0.5, 3), and a
        // quarter turn faces the turret.
        Game.Play("UpArrow *30", "LeftArrow *60", Turn(-90), "AndroidShoulderR", "*30");
        Assert.False(Aim("Turret").isalive);
        // A killed turret is hidden by scaling its x to zero.
        Assert.Equal(0f, GameObject.Find("Turret").transform.localScale.x);
        Assert.Empty(gun.inFlight);

        // Turns back, walks seven units up to z 10, then idles one line before aiming so the walk
        // does not bend the shot.
        Game.Play(Turn(90), "UpArrow *70", "", "AndroidShoulderL *15", "AndroidShoulderR", "*30");
        Assert.False(Aim("DroneTurret").isalive);
        Transform drone = GameObject.Find("Drone").transform;
        Assert.False(drone.GetComponent<Collider>().enabled);
        // The drone loses its collider and drops below y 2 once its turret dies.
        Assert.True(drone.position.y < 2);

        Again();
        // Three units right and two down, then a shot that goes through a portal and returns to
        // hit the player within eight frames.
        Game.Play("RightArrow *30", "DownArrow *20", "", "AndroidShoulderR", "*8");
        Assert.NotNull(GameObject.Find("HitMarker(Clone)"));
        Failed("You were shot");
        Assert.Empty(gun.inFlight);
    }

    [Fact]
    public void Keys_MinusAndEqualsChangeTheSensitivityAndIInvertsTheLookWhilePlaying()
    {
        Game.Level();
        // The saved sensitivity and invert sign are captured first so that the finally block can
        // put them back.
        float s = GameManagerScript.getMouseSensitivity();
        int potential = GameManagerScript.getMousePotential();
        var body = Game.Get<MouseLook>("Player");
        var head = Game.Get<MouseLook>("Main Camera");
        try
        {
            Game.Play("Minus *15");
            Assert.Equal(s - 1, GameManagerScript.getMouseSensitivity(), 3);
            // The look's modifier is the sensitivity divided by 20; for example, s = 5 gives (5 -
            // 1) / 20 = 0.2 after the Minus presses.
            Assert.Equal((s - 1) / 20, head.sensitivityModifier, 3);
            // Equals raises the value by two from s - 1 to s + 1, and the body look gets the same
            // divisor.
            Game.Play("Equals *30");
            Assert.Equal((s + 1) / 20, body.sensitivityModifier, 3);
            Game.Play("I", "");
            Assert.Equal(-potential, head.invert);
            Assert.Equal(-potential, GameManagerScript.getMousePotential());
            Game.Play("I", "");
            Assert.Equal(potential, head.invert);
        }
        finally
        {
            GameManagerScript.setMouseSensitivity(s);
            // invertMousePotential toggles, so it is called only when the sign no longer matches
            // the saved one.
            if (GameManagerScript.getMousePotential() != potential) GameManagerScript.invertMousePotential();
        }
    }

    [Fact]
    public void Turrets_HoldFireWithin5_FriendlyOnesFailTheLevelWhenKilled_HomingAndOneShotBulletsChaseThePlayer()
    {
        Game.Level();
        Game.Play("DownArrow *90", "LeftArrow *40");   // (-4, 0.5, -9): farther than 5 but behind the wall
        NoShots();
        Again();
        Game.Play("UpArrow *30", "LeftArrow *60");   // (-6, 0.5, 3): in sight, within 5 of both turrets
        NoShots();
        // Three more units up to z 6 and a quarter turn, then the shot kills the friendly turret,
        // which fails the level 20 frames later.
        Game.Play("UpArrow *30", Turn(-90), "AndroidShoulderR", "*10");
        Assert.False(Aim("FriendlyTurret").isalive);
        Game.Play("*20");
        Failed("Friendly fire");

        Game.Play("AndroidSubmit", "", "UpArrow *30", "LeftArrow *60", "UpArrow *70");
        // Steps left for at most 90 frames until a homing bullet is live.
        for (int i = 0; i < 90 && Homing() == null; i++) Game.Play("LeftArrow");
        Assert.True(Homing().aimable.isalive);
        // A null owner and a living aimable mark it as a turret's bullet, not the gun's.
        Assert.Null(Homing().owner);
        Game.Play("*60");
        Failed("You were shot");

        // Restarts and walks 17 units up, past the one-shot turret, whose renderer is already off
        // before it fires.
        Game.Play("AndroidSubmit", "", "UpArrow *30", "LeftArrow *60", "UpArrow *140", "");
        Assert.False(Game.Get<Renderer>("OneShot").enabled);
        Assert.Empty(LevelManagerScript.liveBullets);
        for (int i = 0; i < 40 && Homing() == null; i++) Game.Play("");
        // Only one bullet ever appears from it, and that bullet still reaches the player.
        Assert.Single(LevelManagerScript.liveBullets);
        Game.Play("*30");
        Failed("You were shot");
    }

    [Fact]
    public void Enemies_NinjaStaresAndVanishes_ForestDudeWatchesAndIsSteppedOn_PortalCarries_MovingAcidJets()
    {
        Game.Level();
        Transform ninja = GameObject.Find("Ninja").transform, forest = GameObject.Find("ForestDude").transform;
        // The forest dude faces the player's head from the first frame.
        Assert.True(Vector3.Dot(forest.forward, (GameObject.Find("Head").transform.position - forest.position).normalized) > 0.99f);
        Game.Play("*100");
        // The ninja turns to stare at the head within 100 frames, then vanishes by scaling to zero
        // 60 frames later.
        Assert.True(Vector3.Dot(ninja.forward, (GameObject.Find("Head").transform.position - ninja.position).normalized) > 0.9f);
        Assert.True(Aim("Ninja").isalive);
        Game.Play("*60");
        Assert.False(Aim("Ninja").isalive);
        Assert.Equal(0f, ninja.localScale.x);

        // Two units left, two up, then the left trigger; the stepped-on dude becomes a trigger
        // collider, so the player stays at y 0.5.
        Game.Play("LeftArrow *20", "UpArrow *20", "AndroidTriggerL=1", "*60");
        Assert.True(forest.GetComponent<Collider>().isTrigger);
        Assert.Equal(0f, forest.localScale.x);
        Assert.Equal(0.5f, Player.position.y, 3);

        Again();
        // Three units right and 1.2 up enter PortalA, and the player exits at PortalB near z -4;
        // PortalA then shrinks to zero.
        Game.Play("RightArrow *30", "UpArrow *12", "");
        Assert.InRange(Player.position.z, -4.2f, -3.8f);   // came out of PortalB
        Game.Play("*30");
        Assert.Equal(0f, GameObject.Find("PortalA").transform.localScale.x);

        Again();
        Transform acid = GameObject.Find("MovingAcid").transform;
        Game.Play("UpArrow *60", "RightArrow *140");   // (14, 0.5, 6), past the wall that hid it
        // The acid has not yet reached (15, 0.5, 10) when the player arrives; 90 frames later it
        // has, and the level has failed.
        Assert.NotEqual(new Vector3(15, 0.5f, 10), acid.position);
        Game.Play("*90");
        Failed("Acid got you");
        Assert.Equal(new Vector3(15, 0.5f, 10), acid.position);
    }

    [Fact]
    public void Refund_OnceForTheGunsOwnBulletNeverForATurrets()
    {
        Game.Level();
        Game.Play("AndroidShoulderR", "");
        GameObject own = LevelManagerScript.gun.inFlight[0].gameObject;
        // The gun's own bullet is refunded on the first call only, and the second call returns
        // false.
        Assert.True(LevelManagerScript.attemptRefund(own));
        Assert.False(LevelManagerScript.attemptRefund(own));
        // Walks to (-6, 0.5, -3), then waits at most 60 frames for a turret bullet, which is never
        // refunded.
        Game.Play("UpArrow *30", "LeftArrow *60", "DownArrow *60");
        for (int i = 0; i < 60 && LevelManagerScript.liveBullets.Count == 0; i++) Game.Play("");
        Assert.False(LevelManagerScript.attemptRefund(LevelManagerScript.liveBullets[0].gameObject));
    }

    [Fact]
    public void Snap_PicksTheLivingVisibleAimableNearestTheViewsCentre()
    {
        Game.Level();
        Game.Play("AndroidShoulderR", "");
        Assert.False(LevelManagerScript.gun.inFlight[0].aimable.isalive);   // dead, straight ahead
        Assert.Equal(Aim("Dude"), LevelManagerScript.autoAimSnap());       // nearer the centre than the ninja
        Game.Play(Turn(-90));
        Assert.Equal(Aim("Dude"), LevelManagerScript.autoAimSnap());       // the turret ahead is behind the wall

        var head = Game.Get<MouseLook>("Main Camera");   // a two-axis look pitched up keeps its pitch through a snap
        head.axes = RotaionAxes.MouseXAndY;
        head.transform.localEulerAngles = new Vector3(-10, 0, 0);
        // A pitch of -10 is read back as 350 because localEulerAngles reports angles in the range
        // 0 to 360.
        head.Snap();
        Game.Play("");
        Assert.Equal(350f, head.transform.localEulerAngles.x, 1);
    }
}
