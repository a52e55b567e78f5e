using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;
using Example;

// Jobs 6-9: move and look, shoot, health/death/respawn/score, powers; Bob (red, local) against Eve (blue).
public class CombatTests
{
    // hosts, picks red and a class, lets Eve (blue) join ready, readies and waits past the countdown
    static PlayerController Duel(string power, params string[] others)
    {
        // With no extra commands, Eve joins blue with a rifle; passing others replaces her
        // entirely, so a caller that still needs Eve must add her itself, as TrapStunsRivalsOnly
        // does.
        return Play.Match("Red", power, "Bob", others.Length > 0 ? others : new[] { "addplayer Eve blue rifle" });
    }

    /// <summary>
    /// Each of these getters searches again on every use, so a value held in a local can go stale
    /// across a respawn, which is why tests re-read them through these properties.
    /// </summary>
    static Ui Ui { get { return UnityEngine.Object.FindObjectOfType<Ui>(); } }
    static MouseScript Mouse { get { return Camera.main.GetComponent<MouseScript>(); } }
    static Gun Gun { get { return Camera.main.GetComponentInChildren<Gun>(); } }
    static PhotonPlayer Owner(string name) { return PhotonNetwork.playerList.First(p => p.name == name); }
    /// <summary>
    /// Unity names an instantiated prefab copy with a "(Clone)" suffix, so this counts live copies
    /// of one prefab; objects built under a plain name are not counted.
    /// </summary>
    static int Count(string name) { return Host.SceneObjects.Count(g => g.name == name + "(Clone)"); }
    /// <summary>
    /// PostedEvents keeps every post since the last reset, including stopped ones, so this counts
    /// shots fired rather than sounds still playing.
    /// </summary>
    static int Shots(string sound) { return AkSoundEngine.PostedEvents.Count(e => e.Name == sound); }

    // Eve's gun hitting Bob: what it sends to the victim's copy (the killer, then the damage), as Eve
    static void EveHitsBob(float damage, bool red = false)
    {
        // Both views come from the players' controllers; Eve's owner is the sender, and Bob's view
        // is the one the RPCs run on.
        PhotonView eve = Play.Player("Eve").myPhotonView, bob = Play.Local.myPhotonView;
        Host.AsPlayer(eve.owner, () =>
        {
            // The killer is named before the damage RPC is sent, so a lethal hit that follows can
            // credit Eve, as DeathRespawnAndScore shows when Eve gets the kill.
            bob.RPC("MoveCameratoKiller", PhotonTargets.All, eve.instantiationId, eve.owner);
            // The second argument marks the shooter's team as red; Bob is red, so red: true is
            // treated as friendly fire and ignored.
            bob.RPC("damaged", PhotonTargets.All, damage, red, true, Vector3.zero, Quaternion.identity);
        });
        // One step lets both calls take effect before the caller reads health, shield or speed.
        Host.Step();
    }

    // puts Eve `distance` ahead of Bob (red looks down -z) and pitches Bob's view (0: her head, 5: her chest)
    static PlayerController Face(PlayerController bob, float distance, float pitch)
    {
        var eve = Play.Player("Eve");
        // Red faces down -z, so subtracting distance from z puts Eve straight ahead in Bob's line
        // of sight.
        eve.transform.position = bob.transform.position + new Vector3(0, 0, -distance);
        Mouse.xRotation = pitch;
        // A short wait after moving and pitching, before the caller fires.
        Play.Do("wait 0.2");
        return eve;
    }

    [Fact]
    public void MoveAndLook()
    {
        var bob = Duel("Wall");
        float z = bob.transform.position.z;
        Play.Do("axis Vertical 1 1");
        // Layer 14 is what the test expects a blue rival to be on when seen from Bob's side.
        Assert.Equal(14, Play.Player("Eve").gameObject.layer);       // a blue player as others see her
        // Vertical input 1 moves Bob toward -z; the range allows a distance of 3 to 6 units.
        Assert.InRange(bob.transform.position.z, z - 6, z - 3);      // walks forward (red looks down -z)
        Play.Do("axis Vertical 1", "press Space", "wait 0.1");
        Assert.True(bob.transform.position.y > 1.3f);
        // Airborne input is scaled, and the expected 0.1 is the stored vertical value while he is
        // in the air.
        Assert.Equal(0.1f, (float)Make.Get(bob, "vertical"), 3);     // in the air: input / airControl
        Play.Do("axis Vertical 0", "wait 1");
        Host.Hold("Crouch");
        Play.Do("wait 0.5");
        // Crouching shrinks the capsule from 1.95 to 1.31 and lowers the camera's height offset
        // below 0.5; release and a second's wait restore 1.95.
        Assert.Equal(1.31f, bob.GetComponent<CapsuleCollider>().height);
        Assert.True(Mouse.heightOffSet < 0.5f);
        Host.Release("Crouch");
        Play.Do("wait 1");
        Assert.Equal(1.95f, bob.GetComponent<CapsuleCollider>().height);
        Play.Do("mouse 2 0", "mouse 0 100");
        // Red starts facing -z, at yaw 180, so the horizontal mouse move ends at 190; the large
        // vertical move is clamped to -90.
        Assert.Equal(190, Mouse.yRotation, 2);
        Assert.Equal(-90, Mouse.xRotation);                         // pitch clamped
        Assert.Equal(190, bob.transform.eulerAngles.y, 1);           // the body follows the camera's yaw
        Host.Hold("Mouse1");
        Play.Do("wait 0.5");
        Assert.Equal(30, Camera.main.fieldOfView, 0);                // rifle zoom while held
        Host.Release("Mouse1");
        Play.Do("wait 0.5");
        Assert.Equal(60, Camera.main.fieldOfView, 0);
        // Pausing with Escape in mid-jump does not stop physics: after 1.5 s Bob has come down to
        // between 1 and 1.2.
        Play.Do("press Space", "wait 0.25", "press Escape", "wait 1.5");
        Assert.InRange(bob.transform.position.y, 1, 1.2f);              // paused in the air: still falls
        Play.Do("slide Sensitivity 2", "press Escape");
        Assert.Equal(2, Mouse.lookSensitivity);
        // P kills the local player; after 3.2 s R respawns him, and the slider's sensitivity of 2
        // must survive that.
        Play.Do("press P", "wait 3.2", "press R", "wait 0.5");
        Assert.Equal(2, Mouse.lookSensitivity);                      // kept through the respawn
        Play.NoErrors();
    }

    [Fact]
    public void HeadBobsInItsRig()
    {
        Play.Menu();
        Transform head = null;
        GameObject player = null;
        // A minimal rig: ground on the level-geometry layer and a player whose controller is
        // disabled, so the test moves the transform itself and only the head bob reacts.
        Host.Build(() =>
        {
            var ground = Make.Obj("Ground");
            ground.layer = Settings.LevelGeo;
            Make.Collider<BoxCollider>(ground, Vector3.zero).size = new Vector3(50, 0.2f, 50);
            player = Make.Obj("Player", null, typeof(PhotonView));
            var pc = player.AddComponent<PlayerController>();
            pc.enabled = false;
            pc.jumpSphereRadius = 0.5f;
            // The controller's ground mask is set to the ground's layer bit, so its jump sphere
            // can find the ground.
            Make.Set(pc, "myMask", 1 << Settings.LevelGeo);
            head = Make.Obj("Head", Make.Obj("Body", player.transform).transform, new Vector3(0, 1, 0)).transform;
            head.gameObject.AddComponent<Gun>().enabled = false;
            head.gameObject.AddComponent<CameraAnimation>();
        });
        Play.Do("wait 0.5");
        Assert.Equal(new Vector3(0, 1, 0), head.localPosition);
        Play.Do("axis Vertical 1");
        Vector3 a = head.localPosition;
        // Forty steps of 0.2 units each; the head's position halfway through (i == 19) must differ
        // from both the rest pose and the final pose.
        for (int i = 0; i < 40; i++) { player.transform.position += new Vector3(0, 0, 0.2f); Host.Step(); if (i == 19) a = head.localPosition; }
        Assert.NotEqual(new Vector3(0, 1, 0), a);
        Assert.NotEqual(a, head.localPosition);                      // bobs with the distance walked
        Play.NoErrors();
    }

    [Fact]
    public void SprintDrainsStaminaThenRecovers()
    {
        var bob = Play.Match("Red", "Wall");
        var stamina = bob.GetComponent<Stamina>();
        Host.Hold("Sprint");
        Play.Do("axis Vertical 1", "wait 1");
        // Sprinting raises speed to 7; after 6.5 s of holding it (1 + 5.5), speed falls back to
        // the walking speed of 5.
        Assert.Equal(7, bob.speed);
        Play.Do("wait 5.5");
        Assert.Equal(5, bob.speed);                                  // out of stamina after 6 s
        Host.Release("Sprint");
        Play.Do("axis Vertical 0", "wait 2");
        // Two seconds of rest after running dry leaves stamina between 1.5 and 2.5.
        Assert.InRange((float)Make.Get(stamina, "stamina"), 1.5f, 2.5f);
    }

    [Fact]
    public void Shoot()
    {
        var bob = Duel("Laser");
        var eve = Face(bob, 10, 5);
        Assert.Equal(Color.red, Ui.g_scope.GetComponent<Image>().color);   // a rival under the crosshair
        Play.Do("press Mouse0");
        var hs = eve.GetComponent<HealthSystem>();
        // The sniper does 110 against a shield of 50, so the shield goes to 50 - 110 = -60 and
        // health stays at 100; the overflow does not reach health.
        Assert.Equal(50 - 110, hs.currentSheildValue);               // sniper body shot: shield first
        Assert.Equal(100, hs.currentHealthValue);
        Assert.Equal(1, Shots("Play_Sniper"));
        Assert.Equal(1, Count("DamageIndicator"));                   // the victim's hit-direction marker
        Assert.True(Ui.gView.scopeHsIndicator.activeSelf);
        Assert.True(Mouse.xRotation < 5);                            // recoil kicks the view up
        Play.Do("wait 0.6");
        Assert.False(Ui.gView.scopeHsIndicator.activeSelf);
        Assert.Equal(5, Mouse.xRotation, 1);                         // and recovers
        // Unlike the rifle's hold-to-zoom in MoveAndLook, each sniper press switches the scope,
        // narrowing the view to 15 degrees and then back to 60.
        Play.Do("press Mouse1", "wait 0.5");                         // the sniper's scope toggles
        Assert.True(Ui.g_scope.activeSelf);
        Assert.Equal(15, Camera.main.fieldOfView, 0);
        Play.Do("press Mouse1", "wait 0.5");
        Assert.False(Ui.g_scope.activeSelf);
        Assert.Equal(60, Camera.main.fieldOfView, 0);
        Play.NoErrors();
    }

    [Fact]
    public void DeathRespawnAndScore()
    {
        var bob = Duel("Laser");
        // 60 breaks the 50 shield without touching health; 200 then goes to health and kills.
        EveHitsBob(60);
        EveHitsBob(200);
        Play.Do("wait 0.5");
        var hs = bob.GetComponent<HealthSystem>();
        Assert.True(hs.death);
        Assert.False(bob.enabled);
        Assert.False(Mouse.enabled);
        Assert.False(Gun.enabled);
        Assert.Equal(1, Owner("Eve").Kills);
        Assert.Equal(1, Make.Get(Play.Player("Eve").GetComponent<HealthSystem>(), "numberOfKillsinRow"));   // her kill streak
        Assert.StartsWith("Respawn Time: ", Ui.outputScreen.GetComponent<Text>().text);
        // Pressed while the respawn countdown still runs, R does nothing, so the old player object
        // still exists.
        Play.Do("press R");
        Assert.True(bob != null);                                   // not before the respawn time
        Play.Do("wait 3");
        Assert.Equal("Press 'R' To ReSpawn", Ui.outputScreen.GetComponent<Text>().text);
        Assert.True(Ui.g_loadoutSelect.activeSelf);
        Play.Do("press R", "wait 0.5");
        // The respawn destroys the old player object, which Unity's null check reports as null,
        // and Play.Local returns the new one.
        Assert.True(bob == null);
        var again = Play.Local;
        Assert.Equal(100, again.GetComponent<HealthSystem>().currentHealthValue);
        // The new player must stand within half a unit of one of the red start points.
        Assert.Contains(GameManager.instance.redStartPoints, t => Vector3.Distance(t.position, again.transform.position) < 0.5f);
        Assert.Equal(1, Owner("Bob").Deaths);
        Assert.False(Ui.g_loadoutSelect.activeSelf);
        Assert.True(Gun.enabled && Mouse.enabled);
        Play.NoErrors();
    }

    [Fact]
    public void TeleportAndShieldWall()
    {
        var bob = Duel("Wall");
        var powers = bob.GetComponent<Powers>();
        Mouse.xRotation = 10;
        Host.Hold("Teleport");
        Play.Do("wait 0.2");
        Assert.Equal(1, Count("TeleportMarker"));
        Host.Release("Teleport");
        Play.Do("wait 0.02");
        // Releasing the teleport turns on fisheye, motion blur and the trail for the jump; by 0.5
        // s later they are off, the marker is gone and the cooldown bar has refilled less than
        // halfway.
        Assert.True(Camera.main.GetComponent<Fisheye>().enabled && Camera.main.GetComponent<MotionBlur>().enabled);
        Assert.True(bob.GetComponentInChildren<TrailRenderer>().enabled);
        float z = bob.transform.position.z;
        Play.Do("wait 0.5");
        Assert.True(bob.transform.position.z < z - 8);                 // travelled toward the aim point
        Assert.False(Camera.main.GetComponent<Fisheye>().enabled || bob.GetComponentInChildren<TrailRenderer>().enabled);
        Assert.Equal(0, Count("TeleportMarker"));
        Assert.True(Ui.teleportCooldownValue.GetComponent<Image>().fillAmount < 0.5f);

        Play.Do("press Powers", "wait 0.3");
        var wall = bob.GetComponentInChildren<WallScript>();
        Assert.NotNull(wall);
        // Layer 2 is Unity's Ignore Raycast layer, so the wall does not stop its owner's rays.
        Assert.Equal(2, wall.gameObject.layer);                      // own wall: out of the own rays
        Assert.Equal(1, Count("shield in RED"));
        Assert.True(Ui.cooldownValue.GetComponent<Image>().fillAmount < 0.2f);
        Play.Do("wait 3.5");
        Assert.True(wall == null);
        Assert.Equal(1, Count("wall shield out RED"));

        Mouse.xRotation = 0;                                         // nothing in range: the level aim keeps the height
        float y = bob.transform.position.y;
        Host.Hold("Teleport");
        Play.Do("wait 0.1");
        Host.Release("Teleport");
        Host.Step();
        while (Camera.main.GetComponent<Fisheye>().enabled) Host.Step();
        Assert.Equal(y, bob.transform.position.y, 1);
        Play.Do("wait 3");
        var eve = Play.Player("Eve").transform;
        // Eve is placed 20 ahead and 6.2 up, and SendNow pushes that position out at once so the
        // teleport ray checks against where she now is.
        eve.position = bob.transform.position + new Vector3(0, 6.2f, -20);
        Host.SendNow(eve.GetComponent<PhotonView>());
        Mouse.xRotation = -14.6f;                                    // the ray 0.25 up hits her
        Play.Do("hold Teleport 0.1", "wait 0.3");
        // Bob lands between Eve's z and 4 units short of her.
        Assert.InRange(bob.transform.position.z, eve.position.z, eve.position.z + 4);
        Play.NoErrors();
    }

    // ---- rules ----

    [Fact]
    public void ShieldBeforeHealthFromRivalsOnly()
    {
        var bob = Duel("Laser");
        var hs = bob.GetComponent<HealthSystem>();
        // A red-flagged hit on red Bob changes neither shield nor speed.
        EveHitsBob(30, red: true);                                    // own team's damage is ignored
        Assert.Equal(50, hs.currentSheildValue);
        Assert.Equal(5, bob.speed);
        EveHitsBob(30);
        Assert.Equal(20, hs.currentSheildValue);
        Assert.Equal(100, hs.currentHealthValue);
        Assert.Equal(3, bob.speed);                                  // a hit slows
        EveHitsBob(30);
        // The third hit takes the last 20 of shield; its extra 10 is not carried to health, so
        // only the fourth hit brings health from 100 to 70.
        EveHitsBob(30);                                              // the shield is gone: health takes it
        Assert.Equal(0, hs.currentSheildValue);
        Assert.Equal(70, hs.currentHealthValue);
        Play.Do("wait 5");
        // At 5 s after the last hit the shield has not started back; by 6.5 s it has, and speed is
        // back to 5.
        Assert.Equal(0, hs.currentSheildValue);                      // regeneration waits for the hit delay
        Play.Do("wait 1.5");
        Assert.True(hs.currentSheildValue > 0);
        Assert.Equal(5, bob.speed);
    }

    [Theory]
    [InlineData("Laser", 10, 0, 0, 50)]        // the sniper on the head collider
    [InlineData("Laser", 3, 5, 0, float.NaN)]  // the sniper closer than 5: any hit
    [InlineData("Trap", 4, 5, 0, float.NaN)]   // the shotgun closer than 5
    [InlineData("Trap", 10, 5, 100, -940)]     // farther: six pellets of 165 on the shield
    [InlineData("Wall", 10, 0, 100, 30)]       // the rifle on the head: head-shot damage 20, no kill
    public void HeadshotRanges(string power, float distance, float pitch, float health, float shield)
    {
        // NaN marks cases where only health is checked: up close a shot counts as a head shot
        // wherever it lands.
        var eve = Face(Duel(power), distance, pitch).GetComponent<HealthSystem>();
        Play.Do("press Mouse0");
        Assert.Equal(health, eve.currentHealthValue);
        // The Trap row: six pellets of 165 give 50 - 990 = -940 with health untouched; the rifle
        // row: 50 - 20 = 30.
        if (!float.IsNaN(shield)) Assert.Equal(shield, eve.currentSheildValue, 2);
    }

    [Theory]
    [InlineData("Laser", 1)]   // 110 / 75
    [InlineData("Trap", 12)]   // six pellets of 165 / 75
    [InlineData("Wall", 0)]    // 7.8 / 75
    public void BaseDamageIsGunDamageDividedBy75(string power, int damage)
    {
        var bob = Duel(power);
        Play.Player("Eve").transform.position = new Vector3(20, 1.1f, -60);
        bob.transform.position = new Vector3(0, 1.1f, -50);
        Play.Do("wait 0.2", "press Mouse0", "wait 0.1");
        // Each hit's damage is divided by 75 and cut to a whole number: sniper 110 / 75 = 1.47 →
        // 1, each pellet 165 / 75 = 2.2 → 2 and six pellets make 12, rifle 7.8 / 75 → 0.
        Assert.Equal(10000 - damage, GameObject.Find("BlueBase").GetComponent<BaseScript>().baseHealth);
        // Only the rival team's base is damaged; Bob's own red base stays at 10000.
        Assert.Equal(10000, GameObject.Find("RedBase").GetComponent<BaseScript>().baseHealth);
    }

    [Fact]
    public void GunOverheatsThenRefills()
    {
        Duel("Wall");
        Func<bool> hot = () => (bool)Make.Get(Gun, "gunOverHeating");
        // Aiming up at -40 sends the shots away from players, so the test measures only the heat.
        Mouse.xRotation = -40;
        Host.Hold("Mouse0");
        Play.Do("wait 1.4");
        Assert.False(hot());
        Play.Do("wait 0.3");                                         // the rifle's 1.5 s budget is spent
        Assert.True(hot() && Ui.overHeatValue.activeSelf && Gun.overHeatParticle.activeSelf);
        int shots = Shots("Play_Rifle");
        float start = Time.time;
        while (hot() && Time.time < start + 5) Host.Step();
        Assert.Equal(shots, Shots("Play_Rifle"));                    // no shots while overheated
        Assert.InRange(Time.time - start, 2.7f, 3.1f);               // gunOverHeatingTime 3 s for the rifle
        Assert.Equal(1.5f, (float)Make.Get(Gun, "shootingTimer"));   // then the whole budget at once
        Play.Do("wait 0.1");
        Assert.False(Ui.overHeatValue.activeSelf || Gun.overHeatParticle.activeSelf);
        Assert.True(Shots("Play_Rifle") > shots);                   // and it fires again
        Play.Do("wait 0.4");
        Host.Release("Mouse0");
        Play.Do("wait 1");
        // After 0.5 s more of firing the timer is near 1.5 - 0.5 = 1.0, and a second at 0.1 a
        // second brings it to about 1.1.
        Assert.InRange((float)Make.Get(Gun, "shootingTimer"), 1, 1.2f);   // refills by time: 0.1 a second
    }

    [Theory]
    [InlineData("1", Power.trap)]
    [InlineData("2", Power.shield)]
    [InlineData("3", Power.laser)]
    [InlineData("R", Power.laser)]
    public void RespawnKeyChoosesTheClass(string key, Power power)
    {
        Duel("Laser");
        // Keys 1 to 3 each pick a class, while R keeps the current one, here the laser.
        Play.Do("press P", "wait 3.2", "press " + key, "wait 0.5");
        Assert.Equal(power, Play.Local.currentPower);
        Assert.Equal(power, Gun.currentPower);
        Assert.Equal(1, Owner("Bob").Deaths);
        Assert.Equal(0, Owner("Eve").Kills);                         // P is no one's kill
    }

    [Fact]
    public void KillsAiKillsAndKillStreak()
    {
        var bob = Duel("Wall");
        Play.Player("Eve").transform.position = new Vector3(20, 1.1f, -60);
        // The drone is placed 8 units ahead of Bob and given 0 speed, and Bob respawns before it
        // is moved in front of him again and shot.
        var drone = PhotonNetwork.Instantiate("TargetDummy", bob.transform.position + new Vector3(0, 0.5f, -8), Quaternion.identity, 0);
        drone.GetComponent<PhotonView>().RPC("SetTeam", PhotonTargets.All, (int)Team.Blue);
        drone.GetComponent<NavMeshAgent>().speed = 0;
        Play.Do("press P", "wait 3.2", "press R", "wait 0.5");      // Bob comes back after the drone started
        drone.transform.position = Play.Local.transform.position + new Vector3(0, 0.5f, -8);
        Mouse.xRotation = 10;
        Host.Hold("Mouse0");
        for (int i = 0; i < 50 && drone != null; i++) Play.Do("wait 0.2");
        Host.Release("Mouse0");
        Play.Do("wait 0.2");
        Assert.True(drone == null);
        // Killing a drone counts as an AI kill and not as a player kill.
        Assert.Equal(1, Owner("Bob").AiKills);
        Assert.Equal(0, Owner("Bob").Kills);

        var view = Play.Local.myPhotonView;
        // Two streak calls in a row show the single-kill and double-kill banners, but not the
        // triple.
        view.RPC("StartKillStreak", PhotonTargets.MasterClient, true, 5f);
        view.RPC("StartKillStreak", PhotonTargets.MasterClient, true, 5f);
        var game = Ui.gView;
        Assert.True(game.kill1.activeSelf && game.doubleKill.activeSelf);
        Assert.False(game.Triplekill1.activeSelf);
        Play.Do("wait 2.5");
        // After 2.5 s of the 5 s timer, the banner's alpha is expected between 2 and 3.
        Assert.InRange(game.kill1.GetComponent<Image>().color.a, 2f, 3f); // fading with the 5 s timer
        Play.Do("wait 3");
        Assert.False(game.kill1.activeSelf || game.doubleKill.activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void PowerCooldownAimAndStunBlock()
    {
        var bob = Duel("Wall");
        Play.Do("press Powers", "wait 0.3", "press Powers", "wait 0.3");
        // Only one wall was spawned, because the second press came during the cooldown, and 2.6 s
        // later the cooldown bar is full again.
        Assert.Equal(1, Count("WallRed"));                           // the second press is on cooldown
        Play.Do("wait 2.6");
        Assert.Equal(1, Ui.cooldownValue.GetComponent<Image>().fillAmount);
        Host.Hold("Mouse1");
        Play.Do("wait 0.1", "press Powers", "wait 0.3");
        Host.Release("Mouse1");
        Assert.Equal(1, Count("shield in RED"));                     // not while aiming
        // A stun RPC on Bob blocks the power; after 1.5 s more the next press works and spawns a
        // second shield.
        bob.myPhotonView.RPC("stunHit", PhotonTargets.All);
        Play.Do("wait 0.1", "press Powers", "wait 0.3");
        Assert.Equal(1, Count("shield in RED"));                     // not while stunned
        Play.Do("wait 1.5", "press Powers", "wait 0.3");
        Assert.Equal(2, Count("shield in RED"));

        float z = bob.transform.position.z;
        Play.Do("hold Teleport 0.1", "wait 0.5");
        // The first teleport carries Bob 5 to 60 units forward along -z.
        Assert.InRange(bob.transform.position.z, z - 60, z - 5);
        float after = bob.transform.position.z;
        Play.Do("hold Teleport 0.1", "wait 0.5");
        Assert.Equal(after, bob.transform.position.z, 1);            // the teleport is on cooldown
    }

    [Fact]
    public void TrapStunsRivalsOnly()
    {
        var bob = Duel("Trap", "addplayer Eve blue shotgun", "addplayer Ann red rifle");
        var eve = Play.Player("Eve");
        var ann = Play.Player("Ann");
        eve.transform.position = bob.transform.position + new Vector3(2, 0, -4);
        ann.transform.position = bob.transform.position + new Vector3(-2, 0, -4);
        Mouse.xRotation = 30;
        // The trap lands among Eve (blue, 2 right) and Ann (red, 2 left), both 4 ahead; only the
        // rival is stunned and her speed drops to 0, and 1.5 s later she is free.
        Play.Do("wait 0.2", "press Powers", "wait 0.5");
        Assert.Equal(1, Count("stun explode 2"));
        Assert.True(eve.stunned);
        Assert.False(ann.stunned || bob.stunned);
        Assert.Equal(0, eve.speed);
        Play.Do("wait 1.5");
        Assert.False(eve.stunned);

        // a blue trap landing by Bob freezes him: frozen look, freeze HUD, gun off, for 1.5 s
        Host.AsPlayer(Owner("Eve"), () =>
        {
            // Spawned as Eve, the trap is given the blue team by RPC, so it counts as a rival trap
            // for red Bob.
            var trap = PhotonNetwork.Instantiate("TrapBullet", bob.transform.position + new Vector3(0, 1, -2), Quaternion.Euler(90, 0, 0), 0);
            trap.GetComponent<Stun>().myphotonView.RPC("GetTeam", PhotonTargets.All, (int)Team.Blue);
        });
        Play.Do("wait 0.5");
        Assert.True(bob.stunned);
        Assert.True(bob.GetComponentInChildren<TeamLook>().stunned);
        Assert.True(Ui.freeze.activeSelf);
        Assert.False(Gun.enabled);
        Play.Do("wait 1.2");
        Assert.False(bob.stunned || Ui.freeze.activeSelf);
        Assert.True(Gun.enabled);
    }

    [Fact]
    public void LaserHeadshotsWhatTheCameraRaySees()
    {
        var bob = Duel("Laser");
        var eve = Face(bob, 30, 2).GetComponent<HealthSystem>();
        Play.Do("press Powers", "wait 0.1");
        var beam = UnityEngine.Object.FindObjectOfType<Lightning>();
        Assert.NotNull(beam);
        Assert.True(Vector3.Distance(Gun.bulletSpawner.transform.position, beam.startPos) < 0.01f);
        // The beam starts at the gun's spawner but reaches 40 units from the camera, further than
        // Eve at 30, so the end is measured along the camera's ray and not from the muzzle.
        Assert.Equal(40, Vector3.Distance(Camera.main.transform.position, beam.endPos), 1);
        Assert.Equal(0, eve.currentHealthValue);                     // a body in the ray: still a head shot
        Assert.Equal(1, Count("Body hit RED"));                      // hit once while the beam rests on her
        Assert.True(bob.GetComponent<Powers>().b_laserUsed);
        // Eve steps aside and a blue drone is placed 20 ahead in the beam, which stays on and
        // kills it within 0.5 s.
        eve.transform.position += new Vector3(10, 0, 0);               // a rival drone steps into the beam
        var drone = PhotonNetwork.Instantiate("TargetDummy", bob.transform.position + new Vector3(0, 0.5f, -20), Quaternion.identity, 0);
        drone.GetComponent<PhotonView>().RPC("SetTeam", PhotonTargets.All, (int)Team.Blue);
        Play.Do("wait 0.5");
        Assert.True(drone == null);
        Assert.Equal(1, Owner("Bob").AiKills);
        Play.Do("wait 3.5");
        Assert.False(bob.GetComponent<Powers>().b_laserUsed);        // f_laserTime 4 s
        Play.Do("press P", "wait 0.1");
        Assert.True(beam == null);                                  // removed with its player's death
    }
}
