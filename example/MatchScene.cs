// Scene 1, the match: GameManager and JoinGame over the canvas, the main camera with the gun, the minimap, and the
// level: a floor on LevelGeo, walls on layer 10, a kill box, the red base (+z) and blue base (-z) with their start
// points, three capture points (ids 1-3) under CapturePointManager, pickup spawners, level pieces and voice chat.
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace Example
{
    public static class MatchScene
    {
        const float BaseZ = 70;

        static GameObject Block(string name, Transform parent, Vector3 position, Vector3 size, int layer, Material look, bool trigger = false)
        {
            var go = Make.Obj(name, parent, position);
            go.layer = layer;
            Make.Collider<BoxCollider>(go, Vector3.zero, trigger).size = size;
            if (look != null) Make.Renderer(go, look);
            return go;
        }

        public static void Build()
        {
            var canvas = Make.Obj("Canvas", null, typeof(RectTransform), typeof(PhotonView));
            var gm = canvas.AddComponent<GameManager>();
            var join = canvas.AddComponent<JoinGame>();
            Hud hud = MatchHud.Build(canvas, gm, join);

            var cam = MainCamera(hud);
            var mini = Make.Obj("MiniMapCamera", null, new Vector3(0, 50, 0), typeof(UnityEngine.Camera));
            var map = mini.AddComponent<MiniMap>();
            map.Target = cam.transform;
            map.miniMapDis = 30;
            mini.SetActive(false);
            join.camera = map;
            cam.GetComponent<CameraTransfer>().mMap = map;
            Make.Obj("GunCamera", null, typeof(UnityEngine.Camera), typeof(CameraMatchScript)).GetComponent<CameraMatchScript>().mainCamera = cam;

            var level = Make.Obj("Level").transform;
            var floor = Block("Floor", level, new Vector3(0, -0.5f, 0), new Vector3(60, 1, 170), Settings.LevelGeo, Look.Grey);
            floor.AddComponent<MiniMapPlane>();
            foreach (float x in new[] { -30f, 30f }) Block("SideWall", level, new Vector3(x, 2, 0), new Vector3(1, 4, 170), Settings.Walls, Look.Grey);
            foreach (float z in new[] { -85f, 85f }) Block("EndWall", level, new Vector3(0, 2, z), new Vector3(60, 4, 1), Settings.Walls, Look.Grey);
            foreach (var p in new[] { new Vector3(-8, 1.5f, -20), new Vector3(8, 1.5f, 20), new Vector3(8, 1.5f, -48), new Vector3(-8, 1.5f, 48) })
                Block("Cover", level, p, new Vector3(4, 3, 1), Settings.Walls, Look.Grey).AddComponent<CoverScritp>();
            Block("KillBox", level, new Vector3(0, -30, 0), new Vector3(300, 4, 400), 0, null, true).AddComponent<KillBox>();

            var spawns = Make.Obj("SpawnPoints", null, typeof(SpawnPointManager));
            var red = Base("RedBase", true, Look.Red, spawns.transform, out gm.redStartPoints);
            var blue = Base("BlueBase", false, Look.Blue, spawns.transform, out gm.blueStartPoints);
            var manager = spawns.GetComponent<SpawnPointManager>();
            foreach (Transform t in spawns.transform) manager.l_spawnPoints.Add(t.gameObject);
            manager.currentSpawnPoint = manager.l_spawnPoints[0];
            gm.g_redBase = red;
            gm.g_blueBase = blue;
            gm.baseHealth = gm.redHealth = gm.blueHealth = red.GetComponent<BaseScript>().baseHealth;
            gm.costOfEnemy1 = 3;
            gm.costOfEnemy2 = 5;

            var points = CapturePoints(hud);
            cam.GetComponent<MouseScript>().cpManager = points;

            foreach (var s in new[] { ("OrbSpawnerBlueSide", -12f, -20f, "Orb", 5f, false), ("OrbSpawnerRedSide", 12f, 20f, "Orb", 5f, false),
                ("OrbSpawnerMiddle", 12f, 0f, "OrbPickUp", 30f, true), ("HealthPackSpawnerBlue", -12f, -50f, "HealthPack", 10f, false),
                ("HealthPackSpawnerRed", 12f, 50f, "HealthPack", 10f, false) })
            {
                var spawner = Make.Obj(s.Item1, level, new Vector3(s.Item2, 1, s.Item3), typeof(PhotonView)).AddComponent<OnStartSpawner>();
                spawner.itemToSpawn = s.Item4;
                spawner.time = spawner.timer = s.Item5;
                spawner.infinteSpawn = s.Item6;
                spawner.numberOfItemThatWillBeSpawned = s.Item4 == "Orb" ? 2 : 0;
            }
            var dummy = Block("DummySpawner", level, new Vector3(20, 1.5f, -10), new Vector3(3, 3, 3), 0, null, true);
            dummy.AddComponent<PhotonView>();
            var onTrigger = dummy.AddComponent<OnTriggerSpawner>();
            onTrigger.spawnPoint = Make.Obj("DummySpawnPoint", dummy.transform, new Vector3(0, 0, 3)).transform;
            onTrigger.itemToSpawn = "TargetDummy";
            // thin pads on the floor: only a player's feet reach them
            foreach (float z in new[] { -55f, 55f })
                Block("InfoPad", level, new Vector3(0, 0.05f, z), new Vector3(4, 0.1f, 4), 0, Look.White, true)
                    .AddComponent<InteractionScript>().textOutput = "Capture the open point; hold it to deploy drones";

            Make.Obj("VoiceJoin", null, typeof(VoiceJoin));
            var voice = Make.Obj("VoiceChat", null, typeof(VoiceChatPickUi), typeof(VoiceChatUnityServer), typeof(VoiceChatUnityClient));
            voice.GetComponent<VoiceChatUnityServer>().enabled = false;
            voice.GetComponent<VoiceChatUnityClient>().enabled = false;
        }

        // The main camera: look, respawn, the three image effects (blur on for the menus), and the gun with its six
        // models (sniper, shotgun, assault rifle in red and blue), the overheat particle and the bullet spawner
        static GameObject MainCamera(Hud hud)
        {
            var cam = Make.Obj("Main Camera", null, new Vector3(0, 30, -95), typeof(UnityEngine.Camera), typeof(EnableCameraDepthInForward),
                typeof(BlurOptimized), typeof(MotionBlur), typeof(Fisheye), typeof(PhotonView), typeof(CameraTransfer), typeof(PlayerSFXController));
            cam.tag = "MainCamera";
            cam.transform.rotation = Quaternion.Euler(20, 0, 0);
            cam.GetComponent<MotionBlur>().enabled = false;
            cam.GetComponent<Fisheye>().enabled = false;
            var mouse = cam.AddComponent<MouseScript>();
            mouse.UIManager = hud.ui;
            mouse.enabled = false;

            var gunGo = Make.Obj("Gun", cam.transform, new Vector3(0.25f, -0.3f, 0.5f));
            var gun = gunGo.AddComponent<Gun>();
            gun.enabled = false;
            gun.aiming = false;
            int solid = (1 << Settings.LevelGeo) | (1 << Settings.Walls);
            gun.layerMask = solid;
            gun.layerMaskR = solid | (1 << Settings.Blue);
            gun.layerMaskB = solid | (1 << Settings.Red);
            gun.shootgunOffset = 0.05f;
            gun.shotgunHeadShotdamage = 200;
            gun.rifleHeadshotDamage = 20;
            System.Func<string, System.Type, Material, GameObject> model = (name, marker, look) =>
            {
                var m = Make.Obj(name, gunGo.transform, typeof(MeshRenderer), typeof(Animator), marker);
                m.GetComponent<MeshRenderer>().sharedMaterial = look;
                m.SetActive(false);
                return m;
            };
            gun.rifleModelR = model("SniperRed", typeof(SniperModel), Look.Red);
            gun.rifleModelB = model("SniperBlue", typeof(SniperModel), Look.Blue);
            gun.shotgunModelR = model("ShotgunRed", typeof(ShotgunModel), Look.Red);
            gun.shotgunModelB = model("ShotgunBlue", typeof(ShotgunModel), Look.Blue);
            gun.assaultGunModelR = model("AssaultRifleRed", typeof(AssaultModel), Look.Red);
            gun.assaultGunModelB = model("AssaultRifleBlue", typeof(AssaultModel), Look.Blue);
            gun.overHeatParticle = Make.Obj("OverheatParticle", gunGo.transform, typeof(GunOverHeatParicle), typeof(ParticleSystem));
            gun.overHeatParticle.SetActive(false);
            gun.bulletSpawner = Make.Obj("BulletSpawner", gunGo.transform, new Vector3(0, 0, 0.6f));
            Make.Obj("MuzzleFlash", gun.bulletSpawner.transform, typeof(ParticleSystem));
            return cam;
        }

        // A base at one end (red at +z facing -z, blue at -z): its health (BaseScript, synced), the damage sphere
        // on Ignore Raycast, a shield mesh, and two start points in front of it
        static GameObject Base(string name, bool red, Material look, Transform spawns, out Transform[] starts)
        {
            float z = red ? BaseZ : -BaseZ, front = red ? -1 : 1;
            var go = Block(name, null, new Vector3(0, 3, z), new Vector3(10, 6, 4), Settings.LevelGeo, look);
            go.tag = "Base";
            var view = go.AddComponent<PhotonView>();
            var health = go.AddComponent<BaseScript>();
            health.redTeam = red;
            health.damagePerSecond = 10;
            view.ObservedComponents.Add(health);
            var sphere = Make.Obj("DamageSphere", go.transform, typeof(BaseDamageSphere));
            sphere.layer = 2;
            Make.Collider<SphereCollider>(sphere, Vector3.zero, true).radius = 12;
            Make.Obj("Shield", go.transform, new Vector3(0, 0, front * 2.5f), typeof(MeshRenderer), typeof(MatLerp)).GetComponent<MeshRenderer>().sharedMaterial = look;
            starts = new Transform[2];
            for (int i = 0; i < 2; i++)
                starts[i] = Make.Obj((red ? "Red" : "Blue") + "Start" + (i + 1), spawns, new Vector3(i * 8 - 4, 1.2f, z + front * 8), typeof(SpawnPoint)).transform;
            return go;
        }

        // CapturePointManager with capture points 1 (blue side), 2 (middle, open first) and 3 (red side); every
        // point shares the HUD marker, spawns formations for its holder, and has a store selling bots
        static CapturePointManager CapturePoints(Hud hud)
        {
            var go = Make.Obj("CapturePoints", null, typeof(PhotonView));
            var manager = go.AddComponent<CapturePointManager>();
            go.GetComponent<PhotonView>().ObservedComponents.Add(manager);
            manager.timerTime = manager.timer = 20;
            manager.gameView = hud.gameView;
            manager.gameTimer = hud.gameTimer;
            manager.g_drownSpawnedUI = hud.dronesDeployed;
            manager.g_wave = hud.wave;
            var formations = new[] { Prefabs.Get("DroneFormation"), Prefabs.Get("HeavyFormation") };
            manager.capturePoint_b = Point(go.transform, 1, -35, hud.marker, formations, "KamikazeAI");
            manager.capturePoint_g = Point(go.transform, 2, 0, hud.marker, formations, "TargetDummy");
            manager.capturePoint_r = Point(go.transform, 3, 35, hud.marker, formations, "KamikazeAI");
            return manager;
        }

        // a point stands 1.5 above the floor: bots spawn at its position and at its store's, half their height up
        static GameObject Point(Transform parent, int id, float z, baseMarquer marker, GameObject[] formations, string bot)
        {
            var go = Make.Obj("CapturePoint" + id, parent, new Vector3(0, 1.5f, z), typeof(PhotonView));
            Make.Renderer(go, Look.White);
            Make.Collider<BoxCollider>(go, new Vector3(0, 0.5f, 0), true).size = new Vector3(8, 4, 8);
            var point = go.AddComponent<CapturePoint>();
            point.i_CapturePointIdNum = id;
            point.bMark = marker;
            var spawner = go.AddComponent<SpawnerTimeBased>();
            spawner.prefabsFormations = formations;
            spawner.timerToSpawn = 20;

            Transform t = go.transform;
            point.capturePointArt = Make.Obj("Art", t, new Vector3(0, 1.5f, 0), typeof(MeshRenderer), typeof(Rotator), typeof(RandomFadeInOut));
            point.capturePointArtParticle = Make.Obj("ArtParticles", t);
            foreach (string n in new[] { "Sparks", "Glow" })
                Make.Obj(n, point.capturePointArtParticle.transform, typeof(ParticleSystem), typeof(ParicalDestory));
            point.capturePointArtParticle.SetActive(false);
            point.capturePointplatformRed = Make.Obj("PlatformRed", t, typeof(MeshRenderer));
            point.capturePointplatformBlue = Make.Obj("PlatformBlue", t, typeof(MeshRenderer));
            point.capturePointplatformRed.GetComponent<MeshRenderer>().sharedMaterial = Look.Red;
            point.capturePointplatformBlue.GetComponent<MeshRenderer>().sharedMaterial = Look.Blue;
            point.capturePointplatformRed.SetActive(false);
            point.capturePointplatformBlue.SetActive(false);
            Make.Obj("Plane", t, new Vector3(0, -1.49f, 0), typeof(MeshRenderer), typeof(ColorOfPlane));
            Make.Obj("Label", t, new Vector3(0, 3.5f, 0), typeof(LookAtScript));

            var store = Make.Obj("BotStore", t, typeof(EnemySpawnStoreScript));
            Make.Collider<BoxCollider>(store, Vector3.zero, true).size = new Vector3(3, 3, 3);
            store.GetComponent<EnemySpawnStoreScript>().enemyToSpawn = Prefabs.Get(bot);
            return go;
        }
    }
}
