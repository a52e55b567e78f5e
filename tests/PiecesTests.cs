/*
 * Checks single game pieces, either in a running match or in a bare game. It covers player, base
 * and capture-timer state crossing Photon streams, voice chat recording and playback,
 * AkSoundEngine events, level objects such as spawners and the kill box, bullets, and effects that
 * remove themselves. Tests set up with Play.Match, Game.Start or Play.Menu, add objects inside
 * Host.Build, then move time on with Host.Step or Host.Run before asserting. Sync between clients
 * is simulated by reading one PhotonView's LastWritten stream into another view through
 * Host.ReadStream, and Host.AsPlayer can run that read as another player. Objects that the code
 * under test destroys are detected through Unity's == null on the kept references.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Example;

// Jobs 17-22: network sync and looks, voice chat, sound, level pieces, effects; and the damaging bullet.
public class PiecesTests
{
    /// <summary>
    /// OrderBy on !activeInHierarchy puts active objects first (false sorts before true), so an
    /// active match wins and an inactive one is the fallback; First throws if no object has the
    /// name.
    /// </summary>
    static GameObject G(string name) { return Host.SceneObjects.OrderBy(g => !g.activeInHierarchy).First(g => g.name == name); }
    /// <summary>
    /// Active and inactive objects are counted alike, unlike G's preference.
    /// </summary>
    static int Count(string name) { return Host.SceneObjects.Count(g => g.name == name); }

    // Bob (red sniper, local) and Al (blue rifle, another client) in a running match
    static PlayerController Two(out PlayerController al)
    {
        Play.Match("Red", "Laser", "Bob", "addplayer Al blue rifle");
        // The extra second passes before Al's copy is fetched; the local player is returned and Al
        // comes out through al.
        Play.Do("wait 1");
        al = Play.Player("Al");
        return Play.Local;
    }

    // ---- 17: network sync and looks ----
    [Fact]
    public void AnotherCopyReadsPoseShieldClassTeamAndNameAndEasesTowardThePose()
    {
        PlayerController al, bob = Two(out al);
        var shield = bob.GetComponent<HealthSystem>();
        // After the shield change and one step, Bob's view has written a stream. Reading it into
        // Al's view makes Al's object act as a remote copy of Bob, with his name, team, power and
        // shield.
        shield.currentSheildValue = 20;
        Host.Step();
        Host.ReadStream(al.myPhotonView, bob.myPhotonView.LastWritten);
        Assert.Equal("Bob", al.playerName);
        Assert.Equal(Team.Red, al.curTeam);
        Assert.Equal(Power.laser, al.currentPower);
        Assert.Equal(shield.currentSheildValue, al.GetComponent<HealthSystem>().currentSheildValue);
        // One step moves the copy part of the way toward the received pose, so the distance ends
        // between 90% and 97% of before; two seconds later it is unchanged to one decimal.
        float before = Vector3.Distance(al.transform.position, bob.transform.position);
        Host.Step();
        float after = Vector3.Distance(al.transform.position, bob.transform.position);
        Assert.InRange(after, before * 0.9f, before * 0.97f);
        Host.Run(2);                                                  // then holds the pose its own client sends
        Assert.Equal(after, Vector3.Distance(al.transform.position, bob.transform.position), 1);
        Play.NoErrors();
    }

    [Fact]
    public void TagsNameTagsAndModelsShowTeamClassFrozenAndDeath()
    {
        PlayerController al, bob = Two(out al);
        // Red gets a red tag and blue a cyan one. The tag is parented to its player, the remote
        // player is on layer 14, and only other players show a name display.
        Assert.Equal(Color.red, bob.tag.GetComponent<MeshRenderer>().material.color);
        Assert.Equal(Color.cyan, al.tag.GetComponent<MeshRenderer>().material.color);
        Assert.Same(al.transform, al.tag.transform.parent);
        Assert.Equal(14, al.gameObject.layer);
        Assert.False(bob.nameDisplay.activeSelf);
        Assert.Equal("Al", al.nameDisplay.GetComponentInChildren<Text>().text);
        var icons = al.nameDisplay.GetComponent<NameDisplay>();
        // Exactly one class icon shows, rifle for Al, and the model's first shared material is
        // named after the team.
        Assert.True(icons.g_rifleClass.activeSelf && !icons.g_sniperClass.activeSelf && !icons.g_shotgunClass.activeSelf);
        var model = al.GetComponentInChildren<SkinnedMeshRenderer>();
        Assert.Equal("Blue", model.sharedMaterials[0].name);
        Assert.Equal("Red", bob.GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterials[0].name);

        // The stunHit RPC sent to all swaps in the Frozen material on the next step and puts the
        // team material back within 1.6 s.
        al.myPhotonView.RPC("stunHit", PhotonTargets.All);
        Host.Step();
        Assert.Equal("BlueFrozen", model.sharedMaterials[0].name);
        Host.Run(1.6f);
        Assert.Equal("Blue", model.sharedMaterials[0].name);

        Assert.True(bob.tag.GetComponent<MeshRenderer>().enabled);
        // P turns off the local player's own tag and leaves Al's on.
        Play.Do("press P", "wait 0.1");
        Assert.False(bob.tag.GetComponent<MeshRenderer>().enabled);
        Assert.True(al.tag.GetComponent<MeshRenderer>().enabled);
    }

    [Fact]
    public void BaseHealthAndCaptureTimerReachTheOtherClients()
    {
        PlayerController al;
        Two(out al);
        var blue = GameManager.instance.g_blueBase.GetComponent<BaseScript>();
        // EnemyDamage of 500 brings the base to 9500. Setting 10000 before the read shows that the
        // stream overwrites the local value.
        blue.GetComponent<PhotonView>().RPC("EnemyDamage", PhotonTargets.All, 500, true);
        Host.Step();
        blue.baseHealth = 10000;                  // the other client's copy, not yet told
        Host.ReadStream(blue.GetComponent<PhotonView>(), blue.GetComponent<PhotonView>().LastWritten);
        Assert.Equal(9500, blue.baseHealth);

        var points = Object.FindObjectOfType<CapturePointManager>();
        // The same written timer data is read twice: as the master the 99 stays, and as Al the
        // sent value replaces it.
        var written = points.GetComponent<PhotonView>().LastWritten;
        float sent = points.timer;
        points.timer = 99;
        Host.ReadStream(points.GetComponent<PhotonView>(), written);   // the master keeps its own timer
        Assert.Equal(99, points.timer);
        Host.AsPlayer(al.myPhotonView.owner, () => Host.ReadStream(points.GetComponent<PhotonView>(), written));
        Assert.Equal(sent, points.timer);
    }

    // ---- 18: voice chat in a match ----
    [Fact]
    public void PanelPicksAMicrophoneAndAnotherCopyPlaysTheSameSamples()
    {
        PlayerController al, bob = Two(out al);
        // Two microphones are registered, and T opens a panel with a button for each; picking Desk
        // starts recording and shows Stop Recording.
        Host.AddMicrophone("Headset");
        Host.AddMicrophone("Desk");
        Play.Do("press T");
        Assert.Contains("Headset", GUI.Buttons);
        Assert.Contains("Desk", GUI.Buttons);
        Play.Do("gui Desk", "wait 0.05");
        Assert.Contains("Desk", GUI.Drawn);
        Assert.Contains("Stop Recording", GUI.Buttons);
        // Stopping and then picking Headset switches the recorder's device, and with no input the
        // panel reads Silent.
        Play.Do("gui Stop Recording", "wait 0.05", "gui Headset", "wait 0.05");
        Assert.Equal("Headset", VoiceChatRecorder.Instance.Device);
        Assert.Contains("Silent", GUI.Drawn);

        // 320 samples of a sine wave with amplitude 0.25 are fed and stepped once. The panel shows
        // Transmitting, and Al's copy plays all 320 back, each within 0.0001 of the original.
        var speech = Enumerable.Range(0, 320).Select(i => 0.25f * Mathf.Sin(i * 0.1f)).ToArray();
        Host.FeedMicrophone("Headset", speech);
        Host.Step();
        Assert.Contains("Transmitting", GUI.Drawn);
        Host.ReadStream(al.myPhotonView, bob.myPhotonView.LastWritten);
        var heard = al.GetComponent<AudioSource>();
        Assert.True(heard.isPlaying);
        Assert.Equal(speech.Length, heard.Samples.Count);
        Assert.All(speech.Zip(heard.Samples, (a, b) => Mathf.Abs(a - b)), d => Assert.True(d < 0.0001f));

        Host.Run(0.5f);                         // silence: nothing more is sent
        Assert.Equal(0, (int)bob.myPhotonView.LastWritten.ToArray()[11]);
        Play.NoErrors();
    }

    [Fact]
    public void AVoiceClipWithABadLengthStopsTheRead()
    {
        PlayerController al, bob = Two(out al);
        // The first eleven values Bob last wrote are reused, so only the appended values differ
        // between the reads.
        var head = bob.myPhotonView.LastWritten.ToArray().Take(11);
        var pool = VoiceChatBytePool.Instance;
        int free = pool.Free;
        var good = new object[] { 4, (short)0, (short)0x1000, (short)0x1000 };
        // For both bad lengths, -2 and 641, no samples reach Al's audio source and the pool's Free
        // count stays one above its starting value.
        foreach (int bad in new[] { -2, 641 })
        {
            var stream = new PhotonStream(true, head.Concat(new object[] { 2, bad, (short)0 }).Concat(good).ToArray());
            Host.ReadStream(al.myPhotonView, stream);
            Assert.Empty(al.GetComponent<AudioSource>().Samples);
            Assert.Equal(free + 1, pool.Free);
        }
        // With a leading 1 and the same trailing values, the read gives exactly two samples.
        Host.ReadStream(al.myPhotonView, new PhotonStream(true, head.Concat(new object[] { 1 }).Concat(good).ToArray()));
        Assert.Equal(2, al.GetComponent<AudioSource>().Samples.Count);
        Play.NoErrors();
    }

    // ---- 19: voice chat server and client ----
    static GameObject VoiceObject(string name)
    {
        // Each object carries the pick UI, server and client components, with server and client
        // disabled when created.
        var go = Make.Obj(name, null, typeof(VoiceChatPickUi), typeof(VoiceChatUnityServer), typeof(VoiceChatUnityClient));
        go.GetComponent<VoiceChatUnityServer>().enabled = false;
        go.GetComponent<VoiceChatUnityClient>().enabled = false;
        return go;
    }

    [Fact]
    public void ServerRunsAndAClientGetsItsProxyUntilItLeaves()
    {
        Play.Menu();
        GameObject server = null, client = null;
        Host.Build(() => { server = VoiceObject("VoiceServer"); client = VoiceObject("VoiceClient"); });
        Host.Step();
        // Starting the server removes the pick UI and client components from the server object. A
        // client then connects and gets a VoiceChatNetworkProxy and a VoiceJoin, and T shows the
        // microphone prompt.
        Play.Do("gui Start Server", "wait 0.1");
        Assert.True(Network.isServer);
        Assert.Contains("Server Running", GUI.Drawn);
        Assert.Null(server.GetComponent<VoiceChatPickUi>());
        Assert.Null(server.GetComponent<VoiceChatUnityClient>());
        Play.Do("gui Start Client", "wait 0.1");
        Assert.True(Network.isClient);
        var proxy = Object.FindObjectOfType<VoiceChatNetworkProxy>();
        Assert.NotNull(proxy);
        Assert.NotNull(client.GetComponent<VoiceJoin>());
        Play.Do("press T");
        Assert.Contains("Select microphone to start recording", GUI.Drawn);

        // The connected client has buffered RPCs; 0.1 s after disconnecting, the proxy is
        // destroyed and none are left buffered for that player.
        var me = Network.player;
        Assert.NotEmpty(Network.BufferedRPCs(me));
        Network.Disconnect();
        Host.Run(0.1f);
        Assert.True(proxy == null);
        Assert.Empty(Network.BufferedRPCs(me));                // the server cleaned up after the leaving player
        Play.NoErrors();
    }

    [Fact]
    public void AClientWithNoServerGetsNoProxy()
    {
        Play.Match();
        // Start Client during a match with no voice server leaves the client unconnected, with no
        // proxy and no pick UI found.
        Play.Do("gui Start Client", "wait 0.2");
        Assert.False(Network.isClient);
        Assert.Null(Object.FindObjectOfType<VoiceChatNetworkProxy>());
        Assert.Null(Object.FindObjectOfType<VoiceChatPickUi>());
        Play.NoErrors();
    }

    // ---- 20: sound ----
    [Fact]
    public void EventsArePostedOnTheirObjectsAndTheMenuMusicStopsWithAFade()
    {
        Play.Menu();
        var menu = G("MainMenuUIManager");
        Assert.Contains("Trinity_SoundBanks", AkSoundEngine.LoadedBanks.Keys);
        // The menu music plays on MainMenuUIManager, and clicking Host stops it with a 2000 ms
        // fade.
        Assert.True(AkSoundEngine.IsPlaying(menu, "Play_Mx_Tnty_UI_Menu"));
        Play.Do("type RoomName Test", "click Host");
        var music = AkSoundEngine.PostedEvents.First(e => e.Name == "Play_Mx_Tnty_UI_Menu");
        Assert.True(music.Stopped);
        Assert.Equal(2000, music.FadeMs);
        // Once the match runs, the ambience plays on Canvas. After the two mouse presses, aiming
        // and the menu music event play on the main camera and the sniper sound plays on Gun.
        Play.Do("wait 1", "type PlayerName Bob", "click RedTeam", "click Laser", "click Ready", "wait 4");
        var cam = Camera.main.gameObject;
        Assert.True(AkSoundEngine.IsPlaying(G("Canvas"), "Play_Amb"));
        Play.Do("press Mouse1", "press Mouse0");
        Assert.True(AkSoundEngine.IsPlaying(cam, "Play_Aiming"));
        Assert.True(AkSoundEngine.IsPlaying(cam, "Play_Mx_Tnty_UI_Menu"));
        Assert.True(AkSoundEngine.IsPlaying(G("Gun"), "Play_Sniper"));
        Play.NoErrors();
    }

    [Fact]
    public void StopEndsOnlyThatEventOnThatObject()
    {
        Play.Match();
        var gm = GameManager.instance;
        var gun = G("Gun").GetComponent<Gun>();
        // The event is posted on both GameManager and Gun. Stopping it on GameManager with 1
        // records FadeMs 1000, and the Gun's copy and GameManager's ambience keep playing.
        gm.PlayEvent("Play_Rifle");
        gun.PlayEvent("Play_Rifle");
        gm.StopEvent("Play_Rifle", 1);
        Assert.False(AkSoundEngine.IsPlaying(gm.gameObject, "Play_Rifle"));
        Assert.True(AkSoundEngine.IsPlaying(gun.gameObject, "Play_Rifle"));
        Assert.True(AkSoundEngine.IsPlaying(gm.gameObject, "Play_Amb"));
        Assert.Equal(1000, AkSoundEngine.PostedEvents.Single(e => e.Stopped && e.Name == "Play_Rifle").FadeMs);
    }

    // ---- 21: level pieces ----
    [Fact]
    public void KillBoxInfoPadSpawnersAndDamageTesterInTheMatch()
    {
        var bob = Play.Match("Blue", "Wall");
        var hs = bob.GetComponent<HealthSystem>();
        // the pickup spawners gave their first orb; the dummy waits for a player in its trigger
        Assert.Equal(2, Count("Orb(Clone)"));
        Assert.Equal(0, Count("TargetDummy(Clone)"));
        // Moving into the dummy's trigger at (20, 1.1, -10) spawns one TargetDummy within 0.1 s
        // and removes the DummySpawner.
        bob.transform.position = new Vector3(20, 1.1f, -10);
        Host.Run(0.1f);
        Assert.Equal(0, Count("DummySpawner"));
        Assert.Equal(1, Count("TargetDummy(Clone)"));

        var info = bob.GetComponentInChildren<Text>();
        // Facing forward from (0, 1.1, -58), 0.6 s of walking shows the info pad's hint, and
        // another 1.5 s clears it.
        bob.transform.position = new Vector3(0, 1.1f, -58);
        bob.transform.rotation = Quaternion.identity;
        Play.Do("axis Vertical 1 0.6");
        Assert.Equal("Capture the open point; hold it to deploy drones", info.text);
        Play.Do("axis Vertical 1 1.5");
        Assert.Equal("", info.text);

        // Holding Z for half a second brings the shield to between 15 and 25 and leaves health at
        // 100.
        Play.Do("hold Z 0.5");
        Assert.InRange(hs.currentSheildValue, 15, 25);
        Assert.Equal(100, hs.currentHealthValue);

        Assert.False(hs.deathByBox);
        // Dropping the player to y -29 sets deathByBox within 0.05 s.
        bob.transform.position = new Vector3(0, -29, 0);
        Host.Run(0.05f);
        Assert.True(hs.deathByBox);
    }

    // spawners told to spawn 0 more, 2 more, or forever every 0.3 s
    [Fact]
    public void SpawnersCountThenRemoveThemselves()
    {
        Play.Match();
        OnStartSpawner[] s = new OnStartSpawner[3];
        Host.Build(() =>
        {
            for (int i = 0; i < 3; i++)
            {
                // Spawner i sits at z i*10 with a count of i and a 0.3 s time, and only spawner 2
                // spawns forever.
                s[i] = Make.Obj("Spawner" + i, null, new Vector3(20, 1, i * 10), typeof(PhotonView)).AddComponent<OnStartSpawner>();
                s[i].itemToSpawn = "HealthPack";
                s[i].time = 0.3f;
                s[i].numberOfItemThatWillBeSpawned = i;
                s[i].infinteSpawn = i == 2;
            }
        });
        // Items are matched to their spawner by exact x 20 and z i*10.
        System.Func<int, int> at = i => Object.FindObjectsOfType<OrbScript>().Count(o => o.transform.position.x == 20 && o.transform.position.z == i * 10);
        Host.Run(0.45f);
        Assert.Equal(1, at(1));                 // the next one waits the delay again
        Host.Run(0.65f);
        // By 1.1 s in all, spawner 0 has made one item, spawner 1 two and the endless one three;
        // both finite spawners have destroyed themselves.
        Assert.Equal(1, at(0));
        Assert.Equal(2, at(1));
        Assert.Equal(3, at(2));
        Assert.True(s[0] == null && s[1] == null && s[2] != null);
        Play.NoErrors();
    }

    // a group taken from the pool stays out while the manager loads another instance
    [Fact]
    public void LoadingAPoolInstanceStacksOnlyThatInstance()
    {
        Play.Match();
        // The prefab preloads one instance. After Spawn takes it, LoadNewInstance must leave it
        // active and add no second active PoolObject.
        var prefab = Host.Prefab("Pooled", go => { go.AddComponent<PhotonView>(); go.AddComponent<PoolObject>().nPreloads = 1; });
        Host.Build(() => Make.Obj("PoolManager", null, typeof(PhotonView), typeof(PoolManager)));
        Host.Step();
        var taken = PoolManager.instance.Spawn<PoolObject>();
        PoolManager.instance.LoadNewInstance(prefab.GetComponent<PoolObject>());
        Assert.True(taken.gameObject.activeSelf);
        Assert.Single(Object.FindObjectsOfType<PoolObject>());
        Play.NoErrors();
    }

    // a bullet of that team flying into a collider on that layer and tag: dies or passes
    [Theory]
    [InlineData(Team.None, 0, "Untagged", true)]
    [InlineData(Team.None, 0, "BulletTag", false)]
    [InlineData(Team.Red, 13, "Untagged", false)]
    [InlineData(Team.Red, 14, "Untagged", true)]
    [InlineData(Team.Blue, 14, "Untagged", false)]
    [InlineData(Team.Blue, 0, "BulletTag", false)]
    [InlineData(Team.Blue, 10, "Untagged", true)]
    public void BulletsDieByTeamAndLayer(Team team, int layer, string tag, bool dies)
    {
        Game.Start();
        Bullet bullet = null;
        Host.Build(() =>
        {
            // A bullet at speed 1000 flies at a one-unit trigger box 5 units ahead. With no team
            // it dies on an untagged layer-0 box but passes BulletTag; red dies on layer 14 but
            // passes 13; blue passes 14 and BulletTag and dies on layer 10.
            var go = Make.Obj("PlayerBullet", null, typeof(Rigidbody));
            go.GetComponent<Rigidbody>().useGravity = false;
            Make.Collider<SphereCollider>(go, Vector3.zero, true).radius = 0.05f;
            bullet = go.AddComponent<Bullet>();
            bullet.bulletSpeed = 1000;
            bullet.willDieWhenHit = true;
            bullet.currentTeam = team;
            var wall = Make.Obj("Thing", null, new Vector3(0, 0, 5));
            wall.layer = layer;
            wall.tag = tag;
            Make.Collider<BoxCollider>(wall, Vector3.zero, true).size = Vector3.one;
        });
        Host.Run(0.5f);
        // After 0.5 s a bullet that passed must be beyond z 6, and 1.1 s later every bullet is
        // gone.
        Assert.Equal(dies, bullet == null);
        Assert.True(dies || bullet.transform.position.z > 6);
        Host.Run(1.1f);                        // timed out
        Assert.True(bullet == null);
    }

    [Fact]
    public void ADamagingBulletLowersARivalsShieldOnceAndLeavesAHole()
    {
        PlayerController al, bob = Two(out al);
        var hs = al.GetComponent<HealthSystem>();
        BulletDamageScript hurts = null, harmless = null;
        Host.Build(() =>
        {
            foreach (bool damage in new[] { true, false })
            {
                // Two bullets start 3 units in front of Al, one shifted 0.3 in x, and move at -20
                // on z. Only the one with canDamagePlayer set is destroyed; Al's shield ends at
                // 40, health stays 100, and one bullet hole is left.
                var go = Make.Obj("EnemyBullet", null, al.transform.position + new Vector3(damage ? 0 : 0.3f, 0.5f, 3), typeof(PhotonView), typeof(Rigidbody));
                go.GetComponent<Rigidbody>().useGravity = false;
                go.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, -20);
                Make.Collider<SphereCollider>(go, Vector3.zero, true).radius = 0.1f;
                var b = go.AddComponent<BulletDamageScript>();
                b.canDamagePlayer = damage;
                if (damage) hurts = b; else harmless = b;
            }
        });
        Host.Run(0.5f);
        Assert.Equal(40, hs.currentSheildValue);
        Assert.Equal(100, hs.currentHealthValue);
        Assert.True(hurts == null);
        Assert.True(harmless != null);
        Assert.Equal(1, Count("bulletHole(Clone)"));
        Play.NoErrors();
    }

    // ---- 22: effects and small UI ----
    [Fact]
    public void EffectsInTheMatchDoWhatTheirCodeSays()
    {
        Play.Menu();
        // 3.5 s after Ready the FadeScreen is still active and OrbHint is hidden; 1.7 s later the
        // fade is gone and the hint shows.
        Play.Do("type RoomName Test", "click Host", "wait 1", "type PlayerName Bob", "click RedTeam", "click Laser", "click Ready", "wait 3.5");
        var fade = G("FadeScreen");
        Assert.True(fade.activeSelf);
        Assert.False(G("OrbHint").activeSelf);               // delayScript: hidden for a second
        Play.Do("wait 1.7");
        Assert.False(fade.activeSelf);                       // FadeOut: 3 s after its animator went on
        Assert.True(G("OrbHint").activeSelf);
        Assert.False(G("CrosshairHit").activeSelf);          // GameView hides the hit markers
        // The marker timer repeats the capture timer's text, the gun camera sits at the main
        // camera's position, and the main camera renders depth.
        Assert.Equal(G("CaptureTimer").GetComponent<Text>().text, G("MarkerTimer").GetComponent<Text>().text);
        var cam = Camera.main.transform;
        Assert.Equal(cam.position, G("GunCamera").transform.position);
        Assert.Equal(DepthTextureMode.Depth, Camera.main.depthTextureMode);
        var label = G("Label").transform;
        // The Label faces the camera, its forward within a dot product of 0.999 of the direction
        // to it.
        Assert.True(Vector3.Dot(label.forward, (cam.position - label.position).normalized) > 0.999f);
        var art = G("Art").transform;
        var turn = art.rotation;
        Host.Step();
        Assert.True(Vector3.Distance(new Vector3(1, 1, 1), (Quaternion.Inverse(turn) * art.rotation).eulerAngles) < 0.05f);   // Rotator: 1° a frame on each axis
        Play.NoErrors();
    }

    [Fact]
    public void ShortLivedEffectsRemoveThemselves()
    {
        Game.Start();
        GameObject spark = null, stun = null, beam = null, drone = null;
        DamageIndicator marker = null;
        HealthSystem owner = null;
        Host.Build(() =>
        {
            // The shooter's and the drone's HealthSystems are disabled, and their death flags are
            // set by hand below.
            spark = Make.Obj("Sparks", null, typeof(ParticleSystem), typeof(ParicalDestory));
            stun = Make.Obj("StunParticle", null, typeof(StunParicales));
            var image = Make.Image("DamageIndicator", null);
            marker = image.gameObject.AddComponent<DamageIndicator>();
            marker.maxTime = 1;
            marker.isHit = true;
            owner = Make.Obj("Shooter", null, typeof(HealthSystem)).GetComponent<HealthSystem>();
            owner.enabled = false;
            beam = Make.Obj("TheBeam", null, typeof(BeamDestoryerOnPlayerDeathScript));
            beam.GetComponent<BeamDestoryerOnPlayerDeathScript>().player = owner;
            drone = Make.Obj("Drone", null, typeof(HealthSystem), typeof(SecondPlayerModel));
            drone.GetComponent<HealthSystem>().enabled = false;
        });
        Host.Run(0.5f);
        // At 0.5 s nothing has been removed yet, and the marker, with a maxTime of 1, is part way
        // faded.
        Assert.True(spark != null && stun != null && beam != null && drone.activeSelf);
        float alpha = marker.GetComponent<CanvasRenderer>().GetAlpha();
        Assert.InRange(alpha, 0.01f, 0.99f);
        // In one step, sparks hitting the drone destroy the sparks, the shooter's death removes
        // the beam, and the drone's death deactivates it; 1.1 s later the stun particle and the
        // marker are gone too.
        Engine.Invoke(spark.GetComponent<ParicalDestory>(), "OnParticleCollision", new object[] { drone });
        owner.death = true;
        drone.GetComponent<HealthSystem>().death = true;
        Host.Step();
        Assert.True(spark == null && beam == null);
        Assert.False(drone.activeSelf);
        Host.Run(1.1f);
        Assert.True(stun == null && marker == null);
        Play.NoErrors();
    }

    [Fact]
    public void BoltsFadesAndTimersMoveTheirValues()
    {
        Game.Start();
        var bolt = Host.Prefab("Bolt", go => { go.AddComponent<LineRenderer>(); go.AddComponent<Lightning>().endPos = new Vector3(0, 0, 10); });
        MatLerp glow = null;
        RandomFadeInOut fader = null;
        HeadShot headshot = null;
        Image vignette = null;
        GameObject end = null;
        Host.Build(() =>
        {
            Make.Obj("Storm", null, typeof(LightningCreator)).GetComponent<LightningCreator>().lightningPrefab = bolt.GetComponent<Lightning>();
            glow = Make.Obj("Shield", null, typeof(MeshRenderer)).AddComponent<MatLerp>();
            glow.timer = 0.1f;
            fader = Make.Obj("Art", null, typeof(MeshRenderer)).AddComponent<RandomFadeInOut>();
            fader.timeModMin = fader.timeModMax = 0.1f;
            headshot = Make.Add<HeadShot>("HeadShot");
            headshot.maxTime = 0.5f;
            vignette = Make.Image("Vignette", null);
            vignette.gameObject.AddComponent<VignetteTest>();
            end = Make.UI("GameOverScreen", null);
            end.AddComponent<GameEndScreen>();
            Make.Button("Rematch", end.transform, null);
        });
        Host.Run(0.05f);
        // The count is 9 after 0.05 s and 12 after one more step.
        Assert.Equal(9, Object.FindObjectsOfType<Lightning>().Length);       // three bolts a frame
        Host.Step();
        Assert.Equal(12, Object.FindObjectsOfType<Lightning>().Length);
        var line = Object.FindObjectsOfType<Lightning>()[0].GetComponent<LineRenderer>();
        // Each bolt's line has 13 points, and the last one is endPos (0, 0, 10).
        Assert.Equal(13, line.positionCount);
        Assert.Equal(new Vector3(0, 0, 10), line.GetPosition(12));
        Assert.False(G("Rematch").activeSelf);                                // GameEndScreen hides its buttons

        var shield = glow.GetComponent<MeshRenderer>();
        // _Opa_power stays at 1 through the 0.1 s timer and then falls. Setting i to 0.0005 turns
        // the fade around, and the step after that leaves the value between 0.01 and 0.02.
        Assert.Equal(1, shield.material.GetFloat("_Opa_power"));
        Host.Run(0.1f);
        Assert.InRange(shield.material.GetFloat("_Opa_power"), 0.9f, 0.99f); // fades from 1 once the delay is over
        glow.i = 0.0005f;
        Host.Step();
        Assert.False(glow.toggle);                                            // turned at the bottom margin
        Host.Step();
        Assert.InRange(shield.material.GetFloat("_Opa_power"), 0.01f, 0.02f);

        var a = new System.Collections.Generic.List<float>();
        // Across 90 steps with a time modifier of 0.1, alpha drops below 0.01 before it climbs
        // back above 0.99.
        for (int i = 0; i < 90; i++) { Host.Step(); a.Add(fader.GetComponent<MeshRenderer>().material.color.a); }
        Assert.True(a.Max() > 0.99f && a.Min() < 0.01f && a.IndexOf(a.Min()) < a.IndexOf(a.Max()));   // fades out and in again

        headshot.isHit = true;
        // HeadShot clears isHit once its 0.5 s maxTime has passed.
        Host.Run(0.5f);
        Assert.False(headshot.isHit);

        // Holding P brings the vignette alpha above 1, and half a second later it is back to 0.
        Play.Do("hold P 0.05");
        Assert.True(vignette.canvasRenderer.GetAlpha() > 1);
        Host.Run(0.5f);
        Assert.Equal(0, vignette.canvasRenderer.GetAlpha(), 3);
        Play.NoErrors();
    }
}
