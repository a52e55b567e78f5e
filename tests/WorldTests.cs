/*
 * Checks the match's world features (orbs, health packs, stores, capture points, bots, bases and
 * the minimap) by playing a hosted match through Play's console commands. Each test starts its own
 * match with Play.Match and sets up state by sending the game's RPCs directly, such as adding
 * orbs, damaging a base or setting a bot's team. It then moves time forward only with "wait"
 * commands or Host.Step, and reads back fields, scene objects and UI. The tests share one scene
 * and global singletons such as GameManager.instance, so Setup turns off test parallelization.
 */
using System.Globalization;
using System.Linq;
using Xunit;
using UnityEngine;
using UnityEngine.UI;
using Example;

// Jobs 10 (orbs, health packs, bot store), 11 (capture points), 12 (bots), 13 (bases and winning), 16 (minimap)
public class WorldTests
{
    /// <summary>
    /// FindObjectsOfType returns only active objects, so a destroyed or disabled bot drops out of
    /// every count built on this.
    /// </summary>
    static T[] All<T>() where T : Object { return Object.FindObjectsOfType<T>(); }
    /// <summary>
    /// First throws if no scene object has exactly this name, so a renamed UI object fails the test
    /// at the lookup.
    /// </summary>
    static GameObject Find(string name) { return Host.SceneObjects.First(g => g.name == name); }
    /// <summary>
    /// Capture points are chosen by their id number, not by their scene name; the tests use ids 1,
    /// 2 and 3.
    /// </summary>
    static CapturePoint Point(int id) { return All<CapturePoint>().First(c => c.i_CapturePointIdNum == id); }
    static BaseScript Base(bool red) { return All<BaseScript>().First(b => b.redTeam == red); }
    static GameManager Gm { get { return GameManager.instance; } }
    /// <summary>
    /// The team is read as a named field through Make.Get and cast to Team, so one helper serves
    /// SecondEnemyAI and BaseEnemyAI alike.
    /// </summary>
    static int Bots<T>(Team team) where T : Component { return All<T>().Count(b => (Team)Make.Get(b, "currentTeam") == team); }
    static float Shield(Component c) { return Shield(c.gameObject); }
    /// <summary>
    /// Reads the shield value from the HealthSystem on the object itself, not from its children.
    /// </summary>
    static float Shield(GameObject g) { return g.GetComponent<HealthSystem>().currentSheildValue; }
    /// <summary>
    /// The flag picks the team (true is red) and n is how many orbs are added on every client.
    /// </summary>
    static void Orbs(bool red, int n) { Gm.myPhotonView.RPC("AddOrbToManager", PhotonTargets.All, red, n); }
    /// <summary>
    /// The Step lets the damage apply before the caller reads baseHealth, so a check made straight
    /// after a hit needs no wait.
    /// </summary>
    static void HitBase(bool red, int damage, bool fromRed) { Base(red).myPhotonView.RPC("EnemyDamage", PhotonTargets.All, damage, fromRed); Host.Step(); }

    // a match where Eve (blue, rifle) joined the room before Bob readied
    static void MatchWithEve()
    {
        // Eve joins through the extra commands, so she is in the room after Bob picks his class
        // and before he clicks Ready.
        Play.Match("Red", "Laser", "Bob", "addplayer Eve blue rifle");
    }

    // moves another player as its client does: its copy takes the pose its owner sends
    static void Move(PlayerController p, Vector3 to)
    {
        // The invariant culture writes 1.1 as "1.1", never "1,1", so the space-separated command
        // reads the same numbers under any locale.
        Play.Do(string.Format(CultureInfo.InvariantCulture, "move {0} {1} {2} {3}", p.myPhotonView.owner.name, to.x, to.y, to.z));
    }

    // steers the local player to (x, z) with the movement axes
    static void WalkTo(float x, float z)
    {
        // At most six rounds, each measured from where the player now stands, so a target that
        // can't be reached ends the loop rather than hanging it.
        for (int i = 0; i < 6; i++)
        {
            var t = Play.Local.transform;
            // Height is dropped: only the ground-plane offset is steered.
            var d = new Vector3(x - t.position.x, 0, z - t.position.z);
            // Projecting onto the player's own right and forward gives strafe and forward amounts,
            // so the result doesn't depend on which way the player faces.
            float h = Vector3.Dot(d, t.right), v = Vector3.Dot(d, t.forward);
            // The last argument is the distance divided by 5: an offset of 10 to the right sends
            // "axis Horizontal 1 2", and 10 to the left sends "axis Horizontal -1 2".
            if (Mathf.Abs(h) >= 0.15f) Play.Do("axis Horizontal " + Mathf.Sign(h) + " " + (Mathf.Abs(h) / 5).ToString(CultureInfo.InvariantCulture));
            if (Mathf.Abs(v) >= 0.15f) Play.Do("axis Vertical " + Mathf.Sign(v) + " " + (Mathf.Abs(v) / 5).ToString(CultureInfo.InvariantCulture));
            // Within 0.15 on both axes counts as arrived; if six rounds pass first, the player may
            // stop short.
            if (Mathf.Abs(h) < 0.15f && Mathf.Abs(v) < 0.15f) return;
        }
    }

    // a bot made as the store and the point spawner make them: a network instance, then SetTeam on each bot's view
    static GameObject Spawn(string prefab, Team team, Vector3 at)
    {
        var go = PhotonNetwork.Instantiate(prefab, at, Quaternion.identity, 0);
        // Only views whose object has a HealthSystem get SetTeam, so each bot in a multi-bot
        // formation is set once and other networked parts are skipped.
        foreach (var view in go.GetComponentsInChildren<PhotonView>().Where(v => v.GetComponent<HealthSystem>() != null))
            view.RPC("SetTeam", PhotonTargets.All, (int)team);
        return go;
    }

    // ---- job 10 ----
    [Fact]
    public void OrbsAddToTheTeamAndAHeldPointsStoreSellsAFormation()
    {
        // The wait goes in as an extra command, so it runs before "click Ready" and the
        // four-second countdown wait.
        Play.Match("Red", "Laser", "Bob", "wait 10");              // each side's spawner gives its three orbs 5 s apart
        Assert.Equal(2, All<OrbScript>().Count(o => o.transform.position.y > 0.5f));   // the last two still falling
        // The two walks sweep the positive-z orbs, and the next check proves none of them is left.
        WalkTo(12, 23); WalkTo(12, 17);
        Assert.All(All<OrbScript>(), o => Assert.InRange(o.transform.position.y, 0f, 0.05f));   // fell to the floor
        Assert.Equal(3, Gm.redteamOrbCount);
        Assert.DoesNotContain(All<OrbScript>(), o => !o.ifHealthpack && o.transform.position.z > 0);
        WalkTo(-12, -17); WalkTo(-12, -23);
        Assert.Equal(6, Gm.redteamOrbCount);
        // Standing on point 2 for three seconds captures it for red, so its store sells.
        WalkTo(0, 0);
        Play.Do("wait 3");
        Assert.Equal(Team.Red, Point(2).pointState);
        Play.Do("press Interaction");
        // One press buys a four-bot formation, and the orbs drop from 6 to 1, a cost of 5.
        Assert.Equal(4, Bots<SecondEnemyAI>(Team.Red));
        Assert.Equal(1, Gm.redteamOrbCount);
        // the middle orb must be picked up with Interaction
        WalkTo(12, 0);
        // Standing on a must-pick-up orb only shows the prompt; the count stays at 1 until
        // Interaction is pressed.
        Assert.Equal("Press 'R' To Pickup Item", Find("Output").GetComponent<Text>().text);
        Assert.Equal(1, Gm.redteamOrbCount);
        Play.Do("press Interaction", "wait 0.1");
        Assert.Equal(2, Gm.redteamOrbCount);
        Assert.DoesNotContain(All<OrbScript>(), o => o.mustPickUpItem);
        Play.NoErrors();
    }

    [Fact]
    public void AHealthPackIsUsedOnlyWhenHurt()
    {
        Play.Match("Blue");
        Play.Do("wait 5");
        var hs = Play.Local.GetComponent<HealthSystem>();
        // The health pack looked for is on the negative-z side, the side the blue player starts
        // near.
        System.Func<bool> pack = () => All<OrbScript>().Any(o => o.ifHealthpack && o.transform.position.z < 0);
        Assert.True(pack());
        WalkTo(-12, -53); WalkTo(-12, -47);
        Assert.True(pack());                                // not used at full health
        // Holding Z lowers health; the next check asserts the player is hurt but not dead.
        Play.Do("hold Z 1.5");
        float hurt = hs.currentHealthValue;
        Assert.InRange(hurt, 1, 90);
        WalkTo(-12, -53);
        // The pack adds exactly 25, for example 60 becomes 85, and it is then gone.
        Assert.Equal(hurt + 25, hs.currentHealthValue);
        Assert.False(pack());
    }

    [Theory]
    [InlineData(2, 5, typeof(SecondEnemyAI))]
    [InlineData(3, 3, typeof(BaseEnemyAI))]
    public void AStoreSellsForItsCostOnlyOnAPointItsTeamHolds(int id, int cost, System.Type bot)
    {
        Play.Match();
        var manager = All<CapturePointManager>()[0];
        // For point 3, the manager first moves the open point as after a red capture (see the
        // next-point theory) and activates it without waiting for its timer.
        if (id == 3) { manager.selectNewCapturePoint(Team.Red); manager.GetComponent<PhotonView>().RPC("ActivateCpointAfterTimer", PhotonTargets.All); }
        System.Func<int> bought = () => bot == typeof(SecondEnemyAI) ? Bots<SecondEnemyAI>(Team.Red) : Bots<BaseEnemyAI>(Team.Red);
        Orbs(true, cost);
        // Blue orbs are added so the purchase can be shown to ignore them; they are still 10 at
        // the end.
        Orbs(false, 10);
        var p = Point(id).transform.position;
        WalkTo(p.x, p.z);
        // Pressing before the capture finishes must buy nothing.
        Play.Do("press Interaction");                       // the point is not held yet
        Assert.Equal(0, bought());
        Play.Do("wait 3");
        Assert.Equal(Team.Red, Point(id).pointState);
        // Spending one red orb leaves cost minus one: for point 2, 5 becomes 4.
        Gm.myPhotonView.RPC("SpentOrbInManager", PhotonTargets.All, true, 1);
        Play.Do("press Interaction");                       // one orb short: the blue team's orbs don't count
        Assert.Equal(0, bought());
        Orbs(true, 1);
        Play.Do("press Interaction");
        // With the orb back, the count is exactly the cost, so one press buys four bots and leaves
        // 0.
        Assert.Equal(4, bought());
        if (id == 3) Assert.Equal(Color.red, Find("LeftPoint").GetComponent<Image>().color);   // sides swapped for red
        Assert.Equal(0, Gm.redteamOrbCount);
        Assert.Equal(10, Gm.blueteamOrbCount);
        Play.NoErrors();
    }

    // Eve coming and going changes nothing for Bob: no pickup from afar, and the store still sells to him
    [Fact]
    public void AnotherPlayerInAPickupOrAStoreLeavesItToTheLocalPlayer()
    {
        MatchWithEve();
        var eve = Play.Player("Eve");
        // The orb lies 1.05 below the player's centre and 3 units to the side, so walking to it
        // puts the player on it.
        var at = Play.Local.transform.position + new Vector3(0, -1.05f, -3);
        PhotonNetwork.Instantiate("OrbPickUp", at, Quaternion.identity, 0);
        WalkTo(at.x, at.z);
        // Eve is put on the orb at the player's height while Bob walks off 5 units and presses;
        // the count staying 0 shows her presence does not pick it up for him.
        Move(eve, at + new Vector3(0.3f, 1.05f, 0));
        WalkTo(at.x, at.z - 5);
        Play.Do("press Interaction", "wait 0.1");
        Assert.Equal(0, Gm.redteamOrbCount);
        Orbs(true, 10);
        WalkTo(0, 0);
        Play.Do("wait 3");
        // With 10 orbs and a cost of 5, two presses, one with Eve on the point and one with her
        // away, give two formations: 8 red bots.
        Move(eve, new Vector3(1.3f, 1.1f, 0.3f));
        Play.Do("press Interaction");
        Move(eve, new Vector3(1.3f, 1.1f, 20));
        Play.Do("press Interaction");
        Assert.Equal(8, Bots<SecondEnemyAI>(Team.Red));
        Play.NoErrors();
    }

    // ---- job 11 ----
    [Fact]
    public void HoldingAPointCapturesItAndTheTimerSpawnsAFormationAndMovesThePoint()
    {
        Play.Match();
        var cp = Point(2);
        var manager = All<CapturePointManager>()[0];
        var marker = cp.bMark.transform;
        // Before any capture, the base marker sits within 50 of the centre.
        Assert.InRange(marker.localPosition.x, -50, 50);   // the base marker: the open point is ahead
        WalkTo(0, 0);
        // Control starts at 5 and falls toward 0 while red holds the point, so after walking on it
        // lies between 0.5 and 4.9.
        Assert.InRange(cp.f_pointControl, 0.5f, 4.9f);
        Assert.Equal(Color.red, cp.bMark.baseMarquerImage.color);
        Assert.True(cp.bMark.baseMarquerImage.fillAmount > 0);
        Play.Do("wait 3");
        Assert.Equal(Team.Red, cp.pointState);
        Assert.Equal(1, PhotonNetwork.player.Captures);
        Assert.True(cp.capturePointplatformRed.activeSelf);
        Assert.Equal(Color.red, Find("MidPoint").GetComponent<Image>().color);
        Assert.Equal(cp.curColor, cp.GetComponentInChildren<ColorOfPlane>().GetComponent<MeshRenderer>().material.color);
        Assert.Contains(Host.SceneObjects, g => g.name == "Laser bombardment3(Clone)");
        // Waiting half a second past the manager's timer lets the formation spawn and point 3
        // become current.
        Play.Do("wait " + (manager.timer + 0.5f).ToString(CultureInfo.InvariantCulture));
        Assert.Equal(4, All<SecondEnemyAI>().Count(a => a.currentTeam == Team.Red && a.isNormalEnemyType));
        Assert.Same(Point(3).gameObject, manager.currentCP);
        Assert.All(All<CapturePoint>(), c => Assert.True(c.isLocked));
        Assert.True(Find("DronesDeployed").activeSelf);
        // After 25 more seconds point 3 unlocks and the drones notice goes away.
        Play.Do("wait 25");
        Assert.False(Point(3).isLocked);
        Assert.False(Find("DronesDeployed").activeSelf);
        // The marker then sits 400 to one side.
        Assert.Equal(400, Mathf.Abs(marker.localPosition.x));   // now behind the player
        Play.NoErrors();
    }

    [Fact]
    public void TheMajorityMovesControlWithinItsLimitsThroughTheNeutralBand()
    {
        Play.Match();
        var cp = Point(2);
        // Sends addRed to the master client: enter or leave, which team, and 99 as the third
        // argument.
        System.Action<bool, bool> add = (enter, red) => cp.myphotonView.RPC("addRed", PhotonTargets.MasterClient, enter, red, 99);
        add(true, true); add(true, false);
        Play.Do("wait 1");
        Assert.Equal(5, cp.f_pointControl);                 // a tie moves nothing
        // Two red against one blue: control goes from 5 to about 3 in one second.
        add(true, true);
        Play.Do("wait 1");
        Assert.InRange(cp.f_pointControl, 2.9f, 3.1f);      // 2 a second toward red
        Assert.Equal(Team.Neutral, cp.pointState);
        // Two more seconds would reach -1, but control stops at 0, and red holds the point.
        Play.Do("wait 2");
        Assert.InRange(cp.f_pointControl, -0.05f, 0f);      // stops at 0
        Assert.Equal(Team.Red, cp.pointState);
        Assert.True(cp.GetComponent<SpawnerTimeBased>().isSpawing);
        // Four rounds of one red leaving and one blue entering would give -2 red and 5 blue; the
        // counts stop at 0 and 3.
        for (int i = 0; i < 4; i++) { add(false, true); add(true, false); }
        Play.Do("wait 0.1");
        Assert.Equal(0, cp.playerListRedNum);               // counts kept within 0..3
        Assert.Equal(3, cp.playerListBlueNum);
        // With three blue and no red, control climbs from 0; 1.2 s later it is between 2 and 2.8,
        // still below 3, so red still holds.
        Play.Do("wait 1.1");
        Assert.InRange(cp.f_pointControl, 2f, 2.8f);
        Assert.Equal(Team.Red, cp.pointState);             // still held below 3
        Play.Do("wait 0.5");
        Assert.Equal(Team.Neutral, cp.pointState);         // 3..7 is neutral again
        Assert.False(cp.GetComponent<SpawnerTimeBased>().isSpawing);
        // Another 3.5 s would pass 10, but control stops there and blue holds.
        Play.Do("wait 3.5");
        Assert.InRange(cp.f_pointControl, 10f, 10.05f);     // stops at 10
        Assert.Equal(Team.Blue, cp.pointState);
        Play.NoErrors();
    }

    // Ann comes in, then Bob; Ann leaves and Cid comes in: the capture credits Bob, who stayed
    [Fact]
    public void ACaptureCreditsThePlayersStillOnThePoint()
    {
        Play.Match("Red", "Laser", "Bob", "addplayer Ann red rifle", "addplayer Cid red shotgun");
        // Bob first stands off the point at z 7 so that Ann is on it before him.
        WalkTo(0, 7);
        Move(Play.Player("Ann"), new Vector3(1, 1.1f, 1));
        WalkTo(0, 0);
        Move(Play.Player("Ann"), new Vector3(1, 1.1f, 20));
        Move(Play.Player("Cid"), new Vector3(-1, 1.1f, -1));
        Play.Do("wait 3");
        Assert.Equal(Team.Red, Point(2).pointState);
        Assert.Equal(1, PhotonNetwork.player.Captures);
    }

    [Fact]
    public void APlayerWhoDiesOnThePointLeavesItsCaptureList()
    {
        Play.Match("Red", "Laser", "Bob", "addplayer Ann red rifle", "addplayer Eve blue rifle");
        WalkTo(0, 7);
        WalkTo(0, 0);
        Move(Play.Player("Ann"), new Vector3(1, 1.1f, 1));
        // Two hits of 200 from Eve kill Bob; his slot is cleared and Ann's id stays first of
        // three.
        Play.Do("hit Eve Bob 200", "hit Eve Bob 200", "wait 0.5");
        Assert.True(Play.Local.GetComponent<HealthSystem>().death);
        Assert.Equal(new[] { Play.Player("Ann").myPhotonView.instantiationId, 0, 0 }, (int[])Make.Get(Point(2), "listOfRed"));
    }

    // which point opens after the timer, by the holder and the captures so far (every second one locks all)
    [Theory]
    [InlineData(Team.Red, 0, 2, 3, true)]
    [InlineData(Team.Blue, 0, 2, 1, true)]
    [InlineData(Team.Red, 0, 3, 2, true)]
    [InlineData(Team.Red, 1, 2, 2, true)]
    [InlineData(Team.Neutral, 0, 2, 2, false)]
    public void ThePointMovesByHolderAndCaptureCount(Team holder, int captured, int from, int next, bool locked)
    {
        Play.Match();
        var manager = All<CapturePointManager>()[0];
        // Only the starting point is active, as in a live match.
        foreach (var c in All<CapturePoint>()) c.activatePoint(c.i_CapturePointIdNum == from);
        manager.currentCP = Point(from).gameObject;
        // Writes the capture counter by field name so each row starts from a known count.
        Make.Set(manager, "numOfTimesCaptured", captured);
        manager.selectNewCapturePoint(holder);
        Play.Do("wait 0.1");
        // Every row raises the counter by one: 0 gives 1 and 1 gives 2.
        Assert.Equal(captured + 1, (int)Make.Get(manager, "numOfTimesCaptured"));
        // By the data: red from 2 opens 3, blue from 2 opens 1, red from 3 opens 2; after one
        // capture, or with no holder, it stays at 2.
        Assert.Same(Point(next).gameObject, manager.currentCP);
        Assert.Equal(locked, Find("DronesDeployed").activeSelf);
        if (locked) Assert.All(All<CapturePoint>(), c => Assert.True(c.isLocked));
        else Assert.False(Point(2).isLocked);
    }

    [Theory]
    [InlineData(0, false, 1)]
    [InlineData(1, true, 2)]
    [InlineData(2, false, 1)]
    public void TheCaptureCountPicksTheFormation(int captured, bool heavy, int countAfter)
    {
        Play.Match();
        var manager = All<CapturePointManager>()[0];
        Make.Set(manager, "numOfTimesCaptured", captured);
        // The formation is spawned while the counter still has the row's value, so that value
        // decides whether it is heavy.
        Point(2).GetComponent<SpawnerTimeBased>().SpawnFormation((int)Team.Blue);
        manager.selectNewCapturePoint(Team.Blue);
        Host.Step();
        var bots = All<SecondEnemyAI>().Where(a => a.currentTeam == Team.Blue).ToList();
        Assert.Equal(4, bots.Count);
        Assert.All(bots, a => Assert.Equal(heavy, a.GetComponent<ThirdAI>() != null));
        // Counter 0 gives 1, 1 gives 2 with heavies (ThirdAI), and 2 wraps to 1 rather than 3.
        Assert.Equal(countAfter, (int)Make.Get(manager, "numOfTimesCaptured"));
    }

    // ---- job 12 ----
    [Fact]
    public void BlueBotsWalkToTheRedBaseAndDamageIt()
    {
        Play.Match("Blue");
        var red = Base(true);
        int health = red.baseHealth;
        foreach (var bot in new[] { "KamikazeAI", "TargetDummy", "HeavyFormation" })
        {
            // Blue bots spawn at z 50, on the red base's side, and get eight seconds to reach it
            // and hit it.
            var go = Spawn(bot, Team.Blue, new Vector3(0, 1.5f, 50));
            Play.Do("wait 8");
            // Comparing to null uses Unity's equality, which is true once the object is destroyed.
            Assert.True(go == null || go.GetComponentsInChildren<HealthSystem>().Length == 0, bot + " still there");
            Assert.True(red.baseHealth < health, bot + " did not damage the red base");
            // A kamikaze costs the base exactly 40, one hit.
            if (bot == "KamikazeAI") Assert.Equal(health - 40, red.baseHealth);   // once
            health = red.baseHealth;
        }
        // The blue base is never touched.
        Assert.Equal(10000, Base(false).baseHealth);
        Play.NoErrors();
    }

    // 15: the overlap finds him while his centre is past the chase distance; the agent brakes and comes in range
    [Theory]
    [InlineData(Team.Blue, 10, 15)]
    [InlineData(Team.Red, 50, 10)]
    public void AKamikazeExplodesOnARivalPlayerOnly(Team team, float shield, float away)
    {
        Play.Match();
        var bob = Play.Local;
        // Blue row: a rival 15 behind lowers Bob's shield to 10 and is destroyed. Red row: a
        // teammate 10 behind leaves 50 and stays.
        var bot = Spawn("KamikazeAI", team, bob.transform.position + new Vector3(0, 0, -away));
        Play.Do("wait 3");
        Assert.Equal(shield, Shield(bob));
        Assert.Equal(team == Team.Blue, bot == null);
        Play.NoErrors();
    }

    [Fact]
    public void AConverterTurnsARivalDroneAndKeepsWalking()
    {
        Play.Match();
        Spawn("HeavyFormation", Team.Red, new Vector3(10, 1.5f, 0));
        var drone = Spawn("TargetDummy", Team.Blue, new Vector3(10, 1.5f, 6)).GetComponent<SecondEnemyAI>();
        var kamikaze = Spawn("KamikazeAI", Team.Blue, new Vector3(14, 1.5f, 5)).GetComponent<BaseEnemyAI>();
        Play.Do("wait 1");
        // One second near the red formation turns the blue drone red, puts it on layer 13, and
        // aims it at the blue base.
        Assert.Equal(Team.Red, drone.currentTeam);
        Assert.Same(Base(false), kamikaze.currentBase);
        Assert.Equal(13, drone.gameObject.layer);
        Assert.Same(Base(false), drone.currentBase);
        var heavy = All<ThirdAI>()[0];
        float z = heavy.transform.position.z;
        Play.Do("wait 1");
        Assert.Equal(ThirdAI.State.MovingToBase, (ThirdAI.State)Make.Get(heavy, "currentState"));
        // The heavy stays in MovingToBase and moves more than 1 toward negative z, where the blue
        // base is.
        Assert.True(heavy.transform.position.z < z - 1);
        Play.NoErrors();
    }

    // a red formation meets blue heavies attacking the red base: they turn red whole and walk off to the blue base
    [Fact]
    public void HeaviesTurnedNearTheBaseTheyAttackWalkToTheirNewTarget()
    {
        Play.Match();
        Spawn("HeavyFormation", Team.Blue, new Vector3(0, 1.5f, 68));
        Play.Do("wait 0.1");
        // The red formation comes 0.1 s later and 7 units nearer the middle.
        Spawn("HeavyFormation", Team.Red, new Vector3(0, 1.5f, 61));
        Play.Do("wait 0.5");
        // Both its own field and its SecondEnemyAI must now be red, and the heavy must be walking.
        Assert.All(All<ThirdAI>(), h =>
        {
            Assert.Equal(Team.Red, (Team)Make.Get(h, "currentTeam"));
            Assert.Equal(Team.Red, h.GetComponent<SecondEnemyAI>().currentTeam);
            Assert.Equal(ThirdAI.State.MovingToBase, (ThirdAI.State)Make.Get(h, "currentState"));
        });
    }

    [Theory]
    [InlineData("KamikazeAI")]
    [InlineData("TargetDummy")]
    public void AStunSlowsABotFor3Seconds(string prefab)
    {
        Play.Match();
        var agent = Spawn(prefab, Team.Blue, new Vector3(0, 1.5f, 0)).GetComponent<NavMeshAgent>();
        agent.GetComponent<PhotonView>().RPC("stunHit", PhotonTargets.All);
        Play.Do("wait 2.9");
        // At 2.9 s the stunned speed is still 0.2; at 3.1 s it is back to 2.
        Assert.Equal(0.2f, agent.speed);
        Play.Do("wait 0.2");
        Assert.Equal(2, agent.speed);
        Assert.NotEqual(Color.red, agent.GetComponentInChildren<Renderer>().material.color);   // its own colour back
        Play.NoErrors();
    }

    // ---- job 13 ----
    [Fact]
    public void ABaseAtZeroEndsTheGameWithTheWinnerAndBothColumns()
    {
        MatchWithEve();
        // Holding Tab shows the game-over screen without Rematch before anyone wins; pressing Tab
        // hides it again.
        Host.Hold("Tab");
        Play.Do("wait 0.1");
        var screen = Find("GameOverScreen");
        Assert.True(screen.activeSelf);
        Assert.False(Find("Rematch").activeSelf);
        Play.Do("press Tab");
        Assert.False(screen.activeSelf);
        // 5000 of 10000 gives "50%" and a half-filled bar.
        HitBase(false, 5000, true);
        Play.Do("wait 0.1");
        Assert.Equal("50%", Find("BlueBaseHealth").GetComponent<Text>().text);
        Assert.Equal(0.5f, Find("BlueBaseBar").GetComponent<Image>().fillAmount);
        // The second 5000 brings the blue base to 0: the win screen shows, the local controller
        // and minimap turn off, and the cursor is freed.
        HitBase(false, 5000, true);
        Play.Do("wait 0.1");
        Assert.True(screen.activeSelf);
        Assert.False(Find("GameViewScreen").activeSelf);
        Assert.Equal("The Red Team Wins", Find("Winner").GetComponent<Text>().text);
        Assert.True(Find("Rematch").activeSelf);
        Assert.False(Play.Local.enabled);
        Assert.False(All<MiniMap>()[0].enabled);
        Assert.True(Cursor.visible);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        // Only cloned Text rows are read, so the columns' fixed labels are left out.
        System.Func<string, string[]> rows = col => Find(col).GetComponentsInChildren<Text>().Where(t => t.name.EndsWith("(Clone)")).Select(t => t.text).ToArray();
        Assert.Equal(new[] { "Bob" }, rows("RedColumn"));
        Assert.Equal(new[] { "Eve" }, rows("BlueColumn"));
    }

    [Theory]
    [InlineData(true, "Play_RedBaseAllmostDestroyedok_03", "The Blue Team Wins")]
    [InlineData(false, "Play_BlueBaseAllmostDestroyedok_01", "The Red Team Wins")]
    public void ABaseTakesRivalDamageOnlyWarnsOnceBelow350AndLosesAtZero(bool red, string warning, string winner)
    {
        Play.Match();
        var b = Base(red);
        System.Func<int> warnings = () => AkSoundEngine.PostedEvents.Count(e => e.Name == warning);
        // Damage from the base's own side changes nothing.
        HitBase(red, 9000, red);
        Assert.Equal(10000, b.baseHealth);                 // friendly fire does nothing
        HitBase(red, 9600, !red);
        Play.Do("wait 0.1");
        Assert.Equal(400, b.baseHealth);
        Assert.Equal(0, warnings());
        // 400 minus 60 is 340, below 350: one warning. The next 40 gives 300 and no second one.
        HitBase(red, 60, !red);
        HitBase(red, 40, !red);
        Play.Do("wait 0.1");
        Assert.Equal(1, warnings());
        Assert.NotEqual(winner, Find("Winner").GetComponent<Text>().text);
        // 500 from 300 stops at 0, not -200, and another hit keeps it there.
        HitBase(red, 500, !red);
        Assert.Equal(0, b.baseHealth);                     // never below 0
        HitBase(red, 40, !red);
        Assert.Equal(0, b.baseHealth);
        // The winner text changes only after the wait.
        Play.Do("wait 0.1");
        Assert.Equal(winner, Find("Winner").GetComponent<Text>().text);
        Assert.Equal(1, warnings());
    }

    [Fact]
    public void ABaseSphereHurtsRivalsInsideOnly()
    {
        MatchWithEve();
        // A red dummy near the blue base at z -60 loses shield within a second, then dies.
        var red = Spawn("TargetDummy", Team.Red, new Vector3(-6, 1.5f, -60));
        Play.Do("wait 1");
        Assert.True(Shield(red) < 20);
        WalkTo(Play.Local.transform.position.x, 48);       // out of the red sphere (it shot the base and died meanwhile)
        Assert.True(red == null);
        var eve = Play.Player("Eve");
        Move(eve, new Vector3(-4, 1.1f, 60));
        // Eve near the red base is hurt, while a blue dummy near its own base keeps its full 20.
        var blue = Spawn("TargetDummy", Team.Blue, new Vector3(4, 1.5f, -74));
        Play.Do("wait 2");
        Assert.True(Shield(eve) < 50);
        Assert.Equal(20, Shield(blue));
        Play.NoErrors();
    }

    // ---- job 16 ----
    [Fact]
    public void TheMinimapFollowsTheCameraAndHidesFarTags()
    {
        MatchWithEve();
        // Turning the mouse changes the camera's yaw, which the minimap must copy.
        Play.Do("mouse 40 0", "wait 0.1");
        var map = All<MiniMap>()[0];
        var cam = Camera.main.transform;
        Assert.True(map.isActiveAndEnabled);
        // The map camera sits exactly 50 above the main camera and draws over it.
        Assert.Equal(cam.position + new Vector3(0, 50, 0), map.transform.position);
        Assert.True(map.GetComponent<Camera>().depth > Camera.main.depth);
        Assert.Equal(cam.localEulerAngles.y, map.transform.localEulerAngles.y, 3);
        var eve = Play.Player("Eve");
        Assert.True(Play.Local.tag.activeSelf);
        // Eve's map tag is hidden while she is far and shown once she is 5 units from Bob.
        Assert.False(eve.tag.activeSelf);
        Move(eve, Play.Local.transform.position + new Vector3(5, 0, 0));
        Play.Do("wait 0.1");
        Assert.True(eve.tag.activeSelf);
    }
}
