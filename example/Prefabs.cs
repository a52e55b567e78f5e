// The prefabs as the editor's Resources folder held them: the player, shots, powers, bots, formations, pickups and
// the effects (art: a blank object with its PhotonView, as every name given to PhotonNetwork.Instantiate needs one).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    // the few materials the scenes and prefabs share
    public static class Look
    {
        /// <summary>
        /// These are static readonly fields, so they are made before Look is first used. Prefabs
        /// hold these same material objects, so changing one changes every prefab that uses it.
        /// </summary>
        public static readonly Material Red = Make.Material("Red", Color.red), Blue = Make.Material("Blue", Color.blue),
            RedFrozen = Make.Material("RedFrozen", new Color(0.6f, 0.6f, 1)), BlueFrozen = Make.Material("BlueFrozen", new Color(0.5f, 0.8f, 1)),
            RedShield = Make.Material("RedShield", new Color(1, 0.5f, 0)), BlueShield = Make.Material("BlueShield", new Color(0, 0.32f, 0.69f)),
            White = Make.Material("White", Color.white), Grey = Make.Material("Grey", Color.grey), Orb = Make.Material("Orb", Color.yellow),
            Health = Make.Material("HealthPack", Color.green), Marker = Make.Material("TeleportMarker", Color.cyan);
    }

    public static class Prefabs
    {
        // effects, ragdolls and bullet holes: art that isn't here
        static readonly string[] Art =
        {
            "Body hit RED", "Titanfall bullet impact BLUE", "shield sparks", "hit wall particle", "bulletHole", "bulletHole2", "bulletHole3",
            "shield out particle", "Particle Enemy Death", "enemy destroyed", "HeavyRagdollRed", "HeavyRagdollBlue", "hoveringRagdollRed",
            "hoveringRagdollBlue", "Laser bombardment3", "wall shield out RED", "wall shield out BLUE", "shield in RED", "shield in BLUE"
        };

        /// <summary>
        /// This is a direct cast: a name that loads nothing gives null, but an asset that is not a
        /// GameObject throws.
        /// </summary>
        public static GameObject Get(string name) { return (GameObject)Resources.Load(name); }

        public static void Register()
        {
            foreach (string name in Art) Host.Prefab(name, go => go.AddComponent<PhotonView>());
            // TrapBullet's builder fetches this prefab through Get, and it is registered earlier
            // in this list.
            Host.Prefab("stun explode 2", go => { go.AddComponent<PhotonView>(); go.AddComponent<StunParicales>(); });
            // The marker and the walls get no PhotonView, so PhotonNetwork.Instantiate refuses
            // them. They reach the game only through Get, when Player hands them to Powers.
            Host.Prefab("TeleportMarker", go => Make.Renderer(go, Look.Marker));
            Host.Prefab("WallRed", go => Wall(go, Look.Red));
            Host.Prefab("WallBlue", go => Wall(go, Look.Blue));
            // The Image is a child of the prefab root, and Player finds it with
            // GetComponentInChildren.
            Host.Prefab("DamageIndicator", go =>
            {
                var image = Make.Image("DamageIndicator", go.transform);
                image.color = Color.red;
                image.gameObject.AddComponent<DamageIndicator>().maxTime = 1;
            });
            // Compared with TrapBullet, PlayerBullet is fast (4000 against 600), thin (radius 0.05
            // against 0.15) and dies on contact. The trap falls under gravity, survives contact
            // and carries a Stun of radius 8.
            Host.Prefab("PlayerBullet", go => Shot(go, 4000, true, 1.5f));
            Host.Prefab("TrapBullet", go =>
            {
                Shot(go, 600, false, 5).useGravity = true;
                var stun = go.AddComponent<Stun>();
                stun.radius = 8;
                stun.pf_stunParticle = Get("stun explode 2");
            });
            // Lightning requires a LineRenderer, and the PhotonView lets the beam be
            // network-instantiated.
            Host.Prefab("TheBeam", go =>
            {
                go.AddComponent<PhotonView>();
                go.AddComponent<LineRenderer>();
                go.AddComponent<Lightning>();
                go.AddComponent<BeamDestoryerOnPlayerDeathScript>();
            });
            // Orb and OrbPickUp differ only in mustPickUpItem. HealthPack is the only one with
            // ifHealthpack set.
            Host.Prefab("Orb", go => Pickup(go, Look.Orb, false, false));
            Host.Prefab("OrbPickUp", go => Pickup(go, Look.Orb, false, true));
            Host.Prefab("HealthPack", go => Pickup(go, Look.Health, true, false));
            Host.Prefab("KamikazeAI", Kamikaze);
            Host.Prefab("TargetDummy", go => Drone(go, false));
            Host.Prefab("DroneFormation", go => Formation(go, false));
            Host.Prefab("HeavyFormation", go => Formation(go, true));
            Host.Prefab("Player", Player);
        }

        /// <summary>
        /// The box is centred 0.5 up with height 3, so it reaches from 1 below the pivot to 2 above
        /// it; it is 4 wide and 0.5 thick.
        /// </summary>
        static void Wall(GameObject go, Material m)
        {
            Make.Collider<BoxCollider>(go, new Vector3(0, 0.5f, 0)).size = new Vector3(4, 3, 0.5f);
            Make.Renderer(go, m);
            go.AddComponent<WallScript>();
        }

        // a networked body pushed forward at spawn (Bullet); the player's shots die on contact, the trap lands
        static Rigidbody Shot(GameObject go, float speed, bool dies, float life)
        {
            go.tag = "BulletTag";
            // Layer 2 is Unity's built-in Ignore Raycast layer, so raycasts on the default layers
            // pass through shots. Pickups and the gun collider use it too.
            go.layer = 2;
            go.AddComponent<PhotonView>();
            var body = go.AddComponent<Rigidbody>();
            // Gravity starts off; the returned body lets TrapBullet switch it back on.
            body.useGravity = false;
            // The flag passed here follows dies: the player's shot gets it with radius 0.05, the
            // trap goes without it at 0.15.
            Make.Collider<SphereCollider>(go, Vector3.zero, dies).radius = dies ? 0.05f : 0.15f;
            var bullet = go.AddComponent<Bullet>();
            bullet.bulletSpeed = speed;
            bullet.willDieWhenHit = dies;
            bullet.lifeTime = life;
            return body;
        }

        // the trigger reaches only the player's feet, so one touch is one pickup
        static void Pickup(GameObject go, Material m, bool health, bool press)
        {
            go.layer = 2;
            go.AddComponent<PhotonView>();
            Make.Collider<SphereCollider>(go, Vector3.zero, true).radius = 0.08f;
            Make.Renderer(go, m);
            var orb = go.AddComponent<OrbScript>();
            // 1 << 8 = 256, a mask of the LevelGeo layer alone.
            orb.myLayerMask = 1 << Settings.LevelGeo;
            orb.ifHealthpack = health;
            orb.HealthincreaseOnPickup = 25;
            orb.b_mustHaveLessThenMaxHealthToAHealth = true;
            orb.mustPickUpItem = press;
        }

        // bots turn to face their target (LookAt), so the body is centred on the pivot: spawn them half their height up
        static HealthSystem Unit(GameObject go, float height, float health, float shield)
        {
            go.tag = "Enemy";
            // Frozen rotation keeps physics from tipping the unit, so only its scripts turn it.
            go.AddComponent<Rigidbody>().freezeRotation = true;
            // The capsule is centred on the pivot. Height 2 (Kamikaze) spans 1 below to 1 above;
            // height 3 (drones) spans 1.5 each way.
            var body = Make.Collider<CapsuleCollider>(go, Vector3.zero);
            body.height = height;
            go.AddComponent<PhotonView>();
            var hs = go.AddComponent<HealthSystem>();
            hs.currentUnitType = HealthSystem.unitType.enemyType;
            hs.maxHealthValue = health;
            hs.maxSheildValue = shield;
            return hs;
        }

        static void Kamikaze(GameObject go)
        {
            // Kamikaze is lighter and quicker than a normal drone: 60 health, no shield, speed 4
            // and detection 12, against 100, 20, 3.5 and 10.
            Unit(go, 2, 60, 0);
            var agent = go.AddComponent<NavMeshAgent>();
            agent.speed = 4;
            var ai = go.AddComponent<BaseEnemyAI>();
            ai.agent = agent;
            ai.f_detectionDistance = 12;
            Make.Renderer(Make.Obj("Body", go.transform), Look.White);
        }

        // SecondEnemyAI's shooter drone; the heavy one also carries ThirdAI, which SetTeam reaches through the same RPC
        static void Drone(GameObject go, bool heavy)
        {
            Unit(go, 3, heavy ? 300 : 100, heavy ? 50 : 20);
            var agent = go.AddComponent<NavMeshAgent>();
            agent.speed = heavy ? 2 : 3.5f;
            var ai = go.AddComponent<SecondEnemyAI>();
            ai.agent = agent;
            // isNormalEnemyType is the inverse of heavy, so TargetDummy counts as normal and the
            // HeavyFormation drones do not.
            ai.isNormalEnemyType = !heavy;
            ai.f_detectionDistance = 10;
            ai.redBaseColor = Look.Red; ai.redShieldColor = Look.RedShield;
            ai.blueBaseColor = Look.Blue; ai.blueShieldColor = Look.BlueShield;
            Make.Obj("Body", go.transform).AddComponent<MeshRenderer>().sharedMaterials = new[] { Look.White, Look.Grey };
            // Shots leave 0.6 ahead of and 0.5 above the pivot, and the target marker hangs 2
            // above it.
            ai.bulletSpawn = Make.Obj("BulletSpawn", go.transform, new Vector3(0, 0.5f, 0.6f));
            ai.targetImageCanvas = Make.Obj("TargetImageCanvas", go.transform, new Vector3(0, 2, 0), typeof(RectTransform));
            ai.targetImage = Make.Image("TargetImage", ai.targetImageCanvas.transform).gameObject;
            if (heavy)
            {
                var third = go.AddComponent<ThirdAI>();
                third.f_detectionRange = 6;
                third.b_AiAlive = true;
                third.f_distanceToBase = 1000;
            }
            go.AddComponent<SecondPlayerModel>();
        }

        // a 2x2 group spawned by SpawnerTimeBased on a captured point (1.5 above the floor)
        static void Formation(GameObject go, bool heavy)
        {
            // The root has its own PhotonView besides the four drones' views, so Instantiate
            // stamps five views. The root's view comes first in GetComponentsInChildren, so its id
            // becomes the instantiationId of them all.
            go.AddComponent<PhotonView>();
            for (int i = 0; i < 4; i++)
                Drone(Make.Obj((heavy ? "Heavy" : "Drone") + (i + 1), go.transform, new Vector3(i % 2 * 3 - 1.5f, 0, i / 2 * 3 - 1.5f)), heavy);
        }

        // The player: its colliders sit on the root (tagged "Player") so trigger scripts find its components on
        // c.gameObject; the feet box is the lowest solid part, so crouching reshapes the walking capsule above it.
        static void Player(GameObject p)
        {
            p.tag = "Player";
            var body = p.AddComponent<Rigidbody>();
            body.freezeRotation = true;
            body.mass = 80;
            body.drag = 1;
            var view = p.AddComponent<PhotonView>();
            // The walking capsule is centred at 0.09 with height 1.95, so it spans about -0.89 to
            // 1.07. The feet box below it covers -1.1 to -0.9.
            var walk = Make.Collider<CapsuleCollider>(p, new Vector3(0, 0.09f, 0));
            walk.radius = 0.6f;
            walk.height = 1.95f;
            // The hit zones stack up the body: the head sphere spans 1.05 to 1.55, the upper box
            // 0.35 to 0.95 and the lower box -0.15 to 0.35. These three go to PlayerController as
            // Head, UprChest and LowerChest.
            var head = Make.Collider<SphereCollider>(p, new Vector3(0, 1.3f, 0), true);
            head.radius = 0.25f;
            var upper = Make.Collider<BoxCollider>(p, new Vector3(0, 0.65f, 0), true);
            upper.size = new Vector3(0.8f, 0.6f, 0.5f);
            var lower = Make.Collider<BoxCollider>(p, new Vector3(0, 0.1f, 0), true);
            lower.size = new Vector3(0.8f, 0.5f, 0.5f);
            Make.Collider<BoxCollider>(p, new Vector3(0, -1, 0)).size = new Vector3(1.2f, 0.2f, 1.2f);

            var pc = p.AddComponent<PlayerController>();
            // The ground check is a sphere of radius 0.15 centred 1.05 below the pivot, covering
            // -1.2 to -0.9, so it reaches just past the feet box's bottom at -1.1.
            pc.jumpOffset = new Vector3(0, -1.05f, 0);
            pc.jumpSphereRadius = 0.15f;
            pc.jumpHeight = 6;
            pc.slowSpeed = 3;
            pc.walkingcollider = p;
            pc.walkingMaterial = new PhysicMaterial { name = "Airborne" };
            pc.Head = head; pc.UprChest = upper; pc.LowerChest = lower;
            // This is the DamageIndicator on the registered prefab itself, not on a copy made for
            // this player.
            pc.damageIndicator = Get("DamageIndicator").GetComponentInChildren<DamageIndicator>();
            var hs = p.AddComponent<HealthSystem>();
            hs.maxHealthValue = 100;
            hs.maxSheildValue = 50;
            var powers = p.AddComponent<Powers>();
            powers.enabled = false;
            powers.g_teleportGizmo = Get("TeleportMarker");
            powers.WallRed = Get("WallRed");
            powers.WallBlue = Get("WallBlue");
            p.AddComponent<Stamina>();
            var sync = p.AddComponent<CustomPhotonView>();
            sync.player = pc;
            // These two components are what the view writes and reads at each network tick.
            // CustomPhotonView reaches the PlayerController through sync.player.
            view.ObservedComponents = new List<Component> { sync, p.AddComponent<PhotonViewVoiceChat>() };
            p.AddComponent<DamageTester>();

            Make.Text("InfoText", p.transform).transform.localPosition = new Vector3(0, 2.2f, 0);
            // Model, NameDisplay and Tag each carry a PhotonView, so with the root a player has
            // four. Actor 1 instantiating for the first time since joining gets view ids 1001 to
            // 1004.
            var model = Make.Obj("Model", p.transform, typeof(SkinnedMeshRenderer), typeof(Animator), typeof(PhotonView));
            model.GetComponent<SkinnedMeshRenderer>().sharedMaterial = Look.White;
            var look = model.AddComponent<TeamLook>();
            look.mat_teamRed = new[] { Look.Red }; look.mat_teamBlue = new[] { Look.Blue };
            look.mat_teamRedFrozen = new[] { Look.RedFrozen }; look.mat_teamBlueFrozen = new[] { Look.BlueFrozen };
            // These are chained assignments, so the three fields on each line share one array
            // instance; changing an element through one shows in the other two.
            look.mat_sniperModelR = look.mat_shotgunModelR = look.mat_rifleModelR = new[] { Look.Red };
            look.mat_sniperModelB = look.mat_shotgunModelB = look.mat_rifleModelB = new[] { Look.Blue };

            var gun = Make.Obj("GunCollider", p.transform, new Vector3(0.4f, 0.5f, 0.5f));
            gun.layer = 2;
            pc.gunCollider = Make.Collider<CapsuleCollider>(gun, Vector3.zero, true);
            pc.gunCollider.radius = 0.1f;
            pc.gunCollider.height = 0.8f;
            // Each weapon is a hidden child of GunCollider with a grey MeshRenderer and its marker
            // component. The same object goes to both TeamLook and PlayerController.
            System.Func<string, System.Type, GameObject> weapon = (name, marker) =>
            {
                var w = Make.Obj(name, gun.transform, typeof(MeshRenderer), marker);
                w.GetComponent<MeshRenderer>().sharedMaterial = Look.Grey;
                w.SetActive(false);
                return w;
            };
            look.sniperModel = pc.sniper = weapon("SniperModel", typeof(SniperModel));
            look.shotgunModel = pc.shotgun = weapon("ShotgunModel", typeof(ShotgunModel));
            look.rifleModel = pc.rifle = weapon("RifleModel", typeof(AssaultModel));

            var display = Make.Obj("NameDisplay", p.transform, new Vector3(0, 2.4f, 0), typeof(PhotonView));
            var names = display.AddComponent<NameDisplay>();
            names.g_rotator = Make.Obj("Rotator", display.transform);
            names.textName = Make.Text("Name", names.g_rotator.transform).gameObject;
            System.Func<string, GameObject> icon = name => { var i = Make.Image(name, names.g_rotator.transform).gameObject; i.SetActive(false); return i; };
            names.g_rifleClass = icon("RifleClass");
            names.g_shotgunClass = icon("ShotgunClass");
            names.g_sniperClass = icon("SniperClass");
            pc.nameDisplay = display;

            // PlayerController's own tag field holds a GameObject and hides Component.tag. This
            // line sets the marker object, while p.tag above set the "Player" tag string.
            pc.tag = Make.Obj("Tag", p.transform, new Vector3(0, 3, 0), typeof(PhotonView), typeof(MeshRenderer), typeof(Tag));
            pc.tag.layer = Settings.Tags;
            Make.Obj("TeleportSpawner", p.transform, typeof(TeleportSpawner), typeof(TrailRenderer)).GetComponent<TrailRenderer>().enabled = false;
        }
    }
}
