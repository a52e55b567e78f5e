// Scene 1's canvas: the Ui and its screens (team select, start timers, game view HUD, loadout, game over, pause) as
// the editor held them; Ui.Awake hides the screens itself.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    // what the rest of the match scene wires to the canvas
    public class Hud
    {
        public Ui ui;
        public GameView gameView;
        public GameTimer gameTimer;
        public GameObject dronesDeployed, wave;
        public baseMarquer marker;
    }

    public static class MatchHud
    {
        static GameObject Hold(Component c, params Type[] holders)
        {
            foreach (Type t in holders) c.gameObject.AddComponent(t);
            return c.gameObject;
        }
        static GameObject Panel(string name, Transform parent, params Type[] holders)
        {
            var go = Make.Obj(name, parent, typeof(RectTransform));
            foreach (Type t in holders) go.AddComponent(t);
            return go;
        }
        static GameObject Hidden(GameObject go) { go.SetActive(false); return go; }
        static GameObject Labelled(Image image, string text) { Make.Text(image.name + "Text", image.transform, text); return image.gameObject; }

        public static Hud Build(GameObject canvas, GameManager gm, JoinGame join)
        {
            var hud = new Hud();
            var root = Make.Obj("Ui", canvas.transform, typeof(RectTransform), typeof(PhotonView));
            var ui = hud.ui = root.AddComponent<Ui>();
            ui.layerMask = (1 << Settings.LevelGeo) | (1 << Settings.Walls) | (1 << Settings.Red) | (1 << Settings.Blue);
            Transform c = root.transform;

            var startTimer = Timer("StartTimerScreen", c);
            ui.g_gameStartTimer = startTimer;
            ui.restartTimer = Timer("RestartTimerScreen", c);
            var fade = Make.Image("FadeScreen", c).gameObject;
            var fadeAnim = fade.AddComponent<Animator>();
            fadeAnim.enabled = false;
            fade.AddComponent<FadeOut>().anime = fadeAnim;
            Hidden(fade);
            TeamSelectScreen(ui, gm, c, fade, startTimer);
            GameViewScreen(hud, c);
            LoadoutScreen(ui, c);
            GameOverScreen(ui, c);
            PauseScreen(ui, c);

            var failed = Panel("FailedToCreateRoomScreen", c);
            Make.Text("FailedText", failed.transform, "Could not create the room: that name is taken");
            Make.Button("BackToMenu", failed.transform, join.OnClick, "Back to the menu");
            join.failedToCreateRoom = Hidden(failed);
            return hud;
        }

        static GameObject Timer(string name, Transform parent)
        {
            var go = Panel(name, parent, typeof(GameStartTimer));
            Make.Text(name.Replace("Screen", "Text"), go.transform, "3");
            return Hidden(go);
        }

        // Team select: the name field, team and class buttons, Ready, the waiting players and the ready check
        static void TeamSelectScreen(Ui ui, GameManager gm, Transform canvas, GameObject fade, GameObject startTimer)
        {
            var screen = ui.g_teamSelect = Panel("TeamSelectScreen", canvas, typeof(TeamSelect));
            Transform s = screen.transform;
            Make.Text("TeamSelectTitle", s, "Type your name, pick a team and a class, then Ready");
            var name = Make.Text("PlayerNameInput", s);
            Make.Fields["PlayerName"] = typed =>
            {
                if (!name.gameObject.activeInHierarchy) return;
                name.text = typed;
                ui.enterName(name);
            };
            ui.redButton = Make.Button("RedTeam", s, ui.NewRedTeamMember, "Red team");
            ui.blueButton = Make.Button("BlueTeam", s, ui.NewBlueTeamMember, "Blue team");
            ui.textred = Make.Text("RedTeamCount", s, "0").gameObject;
            ui.textblue = Make.Text("BlueTeamCount", s, "0").gameObject;
            Make.Button("Trap", s, gm.Trap, "Trap - shotgun");
            Make.Button("Wall", s, gm.Wall, "Wall - assault rifle");
            Make.Button("Laser", s, gm.Laser, "Laser - sniper");

            var check = Panel("ReadyCheck", s, typeof(PhotonView)).AddComponent<PlayerCanStartTheGame>();
            check.g_fadeObject = fade;
            check.g_gameStartTimer = startTimer;
            var ready = MenuScenes.LookedButton("Ready", s, null, "Ready");
            ready.gameObject.AddComponent<StartButton>();
            ready.interactable = false;
            var caption = ready.transform.GetChild(0).GetComponent<Text>();
            bool isReady = false;
            ready.onClick.AddListener(() =>
            {
                isReady = !isReady;
                caption.text = isReady ? "Not ready" : "Ready";
                check.ReadyClicked(isReady);
            });

            var list = Panel("PlayerList", s, typeof(PhotonView)).AddComponent<PlayerList>();
            list.redPanel = Make.UI("RedPanel", list.transform);
            list.bluePanel = Make.UI("BluePanel", list.transform);
            list.redPanel.transform.localPosition = new Vector3(-300, 0, 0);
            list.bluePanel.transform.localPosition = new Vector3(300, 0, 0);
            list.textBox = Make.Text("RedPlayer", list.redPanel.transform).gameObject;
            list.textBox2 = Make.Text("BluePlayer", list.bluePanel.transform).gameObject;
        }

        // The in-game HUD: crosshairs and hit markers, kill streak markers, the capture point marker and timer,
        // health/shield/cooldown gauges, base health, team display, respawn output and the value holders
        static void GameViewScreen(Hud hud, Transform canvas)
        {
            Ui ui = hud.ui;
            var screen = ui.g_gameView = Panel("GameViewScreen", canvas);
            var view = hud.gameView = screen.AddComponent<GameView>();
            Transform v = screen.transform;

            ui.g_crossHair = Hold(Make.Image("Crosshair", v), typeof(CrossHair));
            ui.g_shotgunCrossHair = Hold(Make.Image("ShotgunCrosshair", v), typeof(ShotGunCrossHair));
            ui.g_scope = Hold(Make.Image("Scope", v), typeof(Scope));
            view.crossHairHsIndicator = Make.Image("CrosshairHit", v).gameObject;
            view.shotgunCrossHairHsIndicator = Make.Image("ShotgunCrosshairHit", v).gameObject;
            view.scopeHsIndicator = Make.Image("ScopeHit", v).gameObject;
            Func<string, string, GameObject> streak = (n, t) => { var i = Make.Image(n, v); i.color = Color.yellow; return Hidden(Labelled(i, t)); };
            view.kill1 = streak("Kill", "KILL");
            view.doubleKill = streak("DoubleKill", "DOUBLE KILL");
            view.Triplekill1 = streak("TripleKill", "TRIPLE KILL");

            var marker = Make.Image("CapturePointMarker", v);
            marker.fillAmount = 0;
            hud.marker = marker.gameObject.AddComponent<baseMarquer>();
            hud.marker.baseMarquerImage = marker;
            hud.marker.myphotonView = marker.gameObject.AddComponent<PhotonView>();
            view.BaseMarquer = marker.gameObject;
            var markerTimer = Make.Text("MarkerTimer", marker.transform);
            hud.gameTimer = Make.Text("CaptureTimer", v, "20").gameObject.AddComponent<GameTimer>();
            hud.gameTimer.markerCopy = markerTimer.gameObject;
            hud.dronesDeployed = Hidden(Make.Text("DronesDeployed", v, "Drones deployed: the points are locked").gameObject);
            hud.wave = Hidden(Make.Text("Wave", v, "Wave incoming").gameObject);
            var points = Panel("CapturePointHud", v).AddComponent<CapturePointUi>();
            points.leftPoint2 = Make.Image("LeftPoint", points.transform);
            points.midPoint2 = Make.Image("MidPoint", points.transform);
            points.rightPoint2 = Make.Image("RightPoint", points.transform);

            Func<string, Type, Type, GameObject> bar = (n, holder, fill) =>
            {
                var go = Make.UI(n, v);
                go.AddComponent<Slider>().value = 1;
                go.AddComponent(holder);
                Hold(Make.Image(n + "Bar", go.transform), fill);
                return go;
            };
            ui.healthValue = bar("Health", typeof(HealthValue), typeof(HealthBar));
            ui.shieldValue = bar("Shield", typeof(ShieldValue), typeof(ShieldBar));
            ui.cooldownValue = Hold(Make.Image("PowerCooldown", v), typeof(Slider), typeof(CooldownValue));
            ui.teleportCooldownValue = Hold(Make.Image("TeleportCooldown", v), typeof(Slider), typeof(TeleportCooldownValue));
            ui.cooldownValue.GetComponent<Slider>().value = ui.teleportCooldownValue.GetComponent<Slider>().value = 1;
            ui.overHeatValue = Labelled(Make.Image("Overheating", v), "OVERHEATING");
            ui.overHeatValue.AddComponent<OverHeatValue>();
            ui.freeze = Labelled(Make.Image("Frozen", v), "FROZEN");
            ui.freeze.AddComponent<Freeze>();
            var vignette = Make.Image("Vignette", v);
            vignette.gameObject.AddComponent<Animator>();
            ui.im_VignetteImage = Hold(vignette, typeof(VignetteTest));
            ui.im_ShieldFlashImage = Hidden(Labelled(Make.Image("ShieldFlash", v), "SHIELD DOWN"));

            ui.g_playerName = Hold(Make.Text("PlayerName", v), typeof(PlayerNameDisplay));
            ui.outputScreen = Hold(Make.Text("Output", v), typeof(OutputScreen));
            Hold(Make.Text("AiOutput", v), typeof(AiOutputScreen));
            ui.redBaseHealth = Hold(Make.Text("RedBaseHealth", v, "100%"), typeof(RedBaseHealth));
            ui.blueBaseHealth = Hold(Make.Text("BlueBaseHealth", v, "100%"), typeof(BlueBaseHealth));
            ui.redTeamHealthBar = Hold(Make.Image("RedBaseBar", v), typeof(RedTeamBlinker), typeof(RedTeamHealthScoreDisplay));
            ui.blueTeamHealthBar = Hold(Make.Image("BlueBaseBar", v), typeof(BlueTeamBlinker), typeof(BlueTeamHealthScoreDisplay));
            Hold(Make.Text("RedDeaths", v), typeof(RedTeamDeathScoreDisplay));
            Hold(Make.Text("BlueDeaths", v), typeof(BlueTeamDeathScoreDisplay));
            var team = Panel("TeamDisplay", v).AddComponent<TeamDisplay>();
            ui.teamDisplay = team.gameObject;
            ui.teamDisplayRed = team.teamDisplayRed = Hidden(Make.Text("RedTeamDisplay", team.transform, "RED TEAM").gameObject);
            ui.teamDisplayBlue = team.teamDisplayBlue = Hidden(Make.Text("BlueTeamDisplay", team.transform, "BLUE TEAM").gameObject);

            Hold(Make.Text("Ammo", v), typeof(AmmoValue));
            Hold(Make.Text("Orbs", v), typeof(OrbValue));
            Hold(Make.Text("Deaths", v), typeof(DeathDisplay));
            Hold(Make.Text("Sprint", v), typeof(SprintBar));
            Hold(Make.Text("Skill1", v), typeof(Skill1));
            Hold(Make.Text("Skill2", v), typeof(Skill2));
            Hold(Make.Text("Skill3", v), typeof(Skill3));
            Hold(Make.Text("Popcorn1", v), typeof(Popcorn1));
            Hold(Make.Text("Popcorn2", v), typeof(Popcorn2));
            Hold(Make.Text("Popcorn3", v), typeof(Popcorn3));
            var hint = Hold(Make.Text("OrbHint", v, "Orbs buy bots at a point your team holds (R)"), typeof(OrbHints));
            Panel("OrbHintDelay", v).AddComponent<delayScript>().delayedObject = hint;
        }

        static void LoadoutScreen(Ui ui, Transform canvas)
        {
            var panel = ui.g_loadoutSelect = Panel("LoadoutScreen", canvas, typeof(LoadoutIcons));
            Make.Text("Loadout1", panel.transform, "1: Trap - shotgun");
            Make.Text("Loadout2", panel.transform, "2: Wall - assault rifle");
            Make.Text("Loadout3", panel.transform, "3: Laser - sniper");
        }

        // The end screen: winner, one GameOverList column per team ("RedText"/"BlueText" rows with seven child
        // texts), Rematch and Exit
        static void GameOverScreen(Ui ui, Transform canvas)
        {
            var screen = ui.g_gameOverDisplay = Panel("GameOverScreen", canvas);
            var end = screen.AddComponent<GameEndScreen>();
            Make.Text("Winner", screen.transform).gameObject.AddComponent<WinnerDisplay>();
            Column("RedColumn", "RedText", screen.transform, -300);
            Column("BlueColumn", "BlueText", screen.transform, 300);
            end.buttons = new[] { Make.Button("Rematch", screen.transform, ui.Rematch), Make.Button("Exit", screen.transform, () => { ui.selectionManagerDestroy(); ui.ExitGame(); }) };
        }

        static void Column(string name, string row, Transform parent, float x)
        {
            var column = Make.Obj(name, parent, new Vector3(x, 200, 0), typeof(RectTransform)).AddComponent<GameOverList>();
            var template = Make.Text(row, column.transform, "Name");
            foreach (string head in new[] { "Kills", "Deaths", "Captures", "AI kills", "", "", "" })
                Make.Text(head == "" ? "Blank" : head.Replace(" ", ""), template.transform, head);
            column.TeamtextBox = template.gameObject;
            column.teamColor = true;
        }

        static void PauseScreen(Ui ui, Transform canvas)
        {
            var screen = ui.g_pauseScreen = Panel("PauseScreen", canvas, typeof(pauseScreen));
            Transform s = screen.transform;
            Make.Text("PauseTitle", s, "Paused");
            Make.Button("Resume", s, ui.ResumeFromPause);
            Make.Button("Exit", s, () => { ui.selectionManagerDestroy(); ui.ExitGame(); }, "Exit game");
            var sens = Make.UI("Sensitivity", s).AddComponent<Slider>();
            sens.minValue = 0.5f;
            sens.maxValue = 20;
            var holder = sens.gameObject.AddComponent<SensitivitySlider>();
            holder.sensitivitySlider = sens;
            sens.onValueChanged.AddListener(value => holder.changeSens());
            var volume = Make.UI("Volume", s).AddComponent<Slider>();
            volume.value = 1;
            volume.gameObject.AddComponent<VolumeSlider>();
            ui.volume = volume.gameObject;
        }
    }
}
