/*
 * Drives the menu, lobby and match screens through scripted input and checks the network, UI,
 * sound and scene state that results. It has one test per user-facing job, followed by theory
 * tests for the rules those jobs rest on. Every test starts from Play.Menu, HostRoom or
 * Play.Match, sends command strings through Play.Do, then asserts on PhotonNetwork,
 * GameManager.instance, the Ui object and the banks and events AkSoundEngine recorded. The static
 * helpers look objects up by name among the active scene objects, so a hidden object reads as
 * absent.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;
using Example;

// Jobs 1-5, 14 and 15: main menu, hosting, joining, team select, ready and start, rematch and leave, pause.
public class MenuAndLobbyTests
{
    /// <summary>
    /// Returns the first scene object with exactly this name that is active in the hierarchy, or
    /// null if there is none. An object under an inactive parent counts as absent, which lets
    /// checks such as the FadeScreen one treat null as hidden.
    /// </summary>
    static GameObject Obj(string name) { return Host.SceneObjects.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
    /// <summary>
    /// Obj's null result is dereferenced here, so asking for a hidden or absent button throws a
    /// NullReferenceException instead of returning null.
    /// </summary>
    static Button Btn(string name) { return Obj(name).GetComponent<Button>(); }
    /// <summary>
    /// Looked up again on every read, so after a scene load it finds the new scene's Ui; a test
    /// that keeps it in a local still holds the reference it read first.
    /// </summary>
    static Ui TheUi { get { return Object.FindObjectOfType<Ui>(); } }
    /// <summary>
    /// First throws InvalidOperationException when no player in PhotonNetwork.playerList has the
    /// name, so a wrong name fails at the lookup rather than at the assertion.
    /// </summary>
    static PhotonPlayer Other(string name) { return PhotonNetwork.playerList.First(p => p.name == name); }
    /// <summary>
    /// Keeps only Texts on objects whose names end in (Clone), the instantiated rows, and skips the
    /// panel's fixed labels; the order is the hierarchy order, which the tests compare with the
    /// expected order of names.
    /// </summary>
    static string[] Rows(GameObject panel) { return panel.GetComponentsInChildren<Text>().Where(t => t.name.EndsWith("(Clone)")).Select(t => t.text).ToArray(); }

    // from the menu: type a room name, host, wait for the team select
    static void HostRoom(string room = "Test")
    {
        Play.Menu();
        // Nothing here checks that hosting worked, so a failure to host shows up only in the
        // caller's later assertions.
        Play.Do("type RoomName " + room, "click Host", "wait 1");
    }

    // a 2-player match: Ann (red sniper, remote) and the local Bob (blue rifle), started
    static void TwoPlayerMatch()
    {
        Play.Match("Blue", "Wall", "Bob", "addplayer Ann red laser");
        // Makes a match that did not start fail here rather than in a later, less clear assertion.
        Assert.True(GameManager.instance.gameStarted);
    }

    static void BlueBaseFalls()
    {
        // Health is set straight to zero, not through damage; after the 0.2 s wait, callers expect
        // the game-over display to be up.
        GameManager.instance.g_blueBase.GetComponent<BaseScript>().baseHealth = 0;
        Play.Do("wait 0.2");
    }

    // ---- one test per job ----

    [Fact]
    public void MainMenuConnectsPlaysMusicAndSwitchesScenes()
    {
        Play.Menu();
        // Reaching the menu must already have connected to Photon, entered the lobby, loaded the
        // sound bank and started the menu music.
        Assert.True(PhotonNetwork.connected && PhotonNetwork.insideLobby);
        Assert.Contains("Trinity_SoundBanks", AkSoundEngine.LoadedBanks.Keys);
        Assert.Contains(AkSoundEngine.PostedEvents, e => e.Name == "Play_Mx_Tnty_UI_Menu" && e.IsPlaying);
        var host = Btn("Host");
        // The animator flag Falshing is on while the button is interactable; the steps below check
        // that its material changes between HoloButton, HoloButtonOver and HoloButtonDisabled.
        Assert.True(host.GetComponent<Animator>().GetBool("Falshing"));
        Play.Do("hover Host", "wait 0.3");
        Assert.Equal("HoloButtonOver", host.GetComponent<Image>().material.name);
        // Hovering also brings the renderer alpha below 1, and leaving brings it back to exactly
        // 1.
        Assert.True(host.GetComponent<CanvasRenderer>().GetAlpha() < 1);
        Play.Do("leave Host");
        Assert.Equal("HoloButton", host.GetComponent<Image>().material.name);
        Assert.Equal(1f, host.GetComponent<CanvasRenderer>().GetAlpha());
        // Interactable is switched off directly, and after 0.1 s the disabled material shows and
        // the flashing flag follows interactable.
        host.interactable = false;
        Play.Do("wait 0.1");
        Assert.Equal("HoloButtonDisabled", host.GetComponent<Image>().material.name);
        Assert.False(host.GetComponent<Animator>().GetBool("Falshing"));

        // Credits is level 2 and the menu is level 0; after the return the client must still be in
        // the lobby. Exit is checked through Application.quitRequested instead of really quitting.
        Play.Do("click Credits", "wait 0.1");
        Assert.Equal(2, Application.loadedLevel);
        Play.Do("click Main Menu", "wait 0.5");
        Assert.Equal(0, Application.loadedLevel);
        Assert.True(PhotonNetwork.insideLobby);
        Play.Do("click Exit");
        Assert.True(Application.quitRequested);
        Play.NoErrors();
    }

    [Fact]
    public void HostingCreatesTheTypedRoomAndShowsTheTeamSelect()
    {
        Play.Menu();
        // The Credits round trip first shows that hosting still works after the menu scene has
        // been reloaded.
        Play.Do("click Credits", "wait 0.1", "click Main Menu", "wait 0.5", "type RoomName Arena", "click Host", "wait 1");
        Assert.Equal(1, Application.loadedLevel);
        // Hosting loads level 1 and stops the menu music with a 2000 ms fade.
        Assert.Contains(AkSoundEngine.PostedEvents, e => e.Name == "Play_Mx_Tnty_UI_Menu" && e.Stopped && e.FadeMs == 2000);
        Assert.Equal("Arena", PhotonNetwork.room.name);
        // The room takes the typed name, holds six players, is visible in the lobby and makes this
        // client master; selectManager keeps the same name.
        Assert.Equal(6, PhotonNetwork.room.maxPlayers);
        Assert.True(PhotonNetwork.room.visible && PhotonNetwork.isMasterClient);
        Assert.True(TheUi.g_teamSelect.activeSelf);
        Assert.Equal("Arena", Object.FindObjectOfType<selectManager>().roomName);
        Play.NoErrors();
    }

    [Fact]
    public void JoiningListsEachRoomAndJoinsTheClickedOne()
    {
        Play.Menu();
        // Each addroom gives a name, a player count and a maximum, and each room's button is
        // labelled name count/max.
        Play.Do("addroom Alpha 2 6", "addroom Beta 1 4", "click Join");
        var rows = Object.FindObjectOfType<ButtonSpawner>().currentButtonsInScene;
        Assert.Equal(new[] { "Alpha 2/6", "Beta 1/4" }, rows.Select(r => r.GetComponentInChildren<Text>().text));
        // Rows are spaced 35 units apart from 35 downward: Alpha at 35 and Beta at 0. rows is the
        // spawner's live list, so Gamma, added while the list is open, is read from it as the
        // third row at -35.
        Assert.Equal(new[] { 35f, 0f }, rows.Select(r => r.transform.localPosition.y));
        Play.Do("addroom Gamma 3 6");
        Assert.Equal(3, Host.SceneObjects.Count(g => g.name == "RoomButton(Clone)"));
        Assert.Equal(-35f, rows[2].transform.localPosition.y);

        // Clicking a row joins that room. Level 1 loads, the room holds the host plus this client,
        // and this client is not master.
        Play.Do("click Beta 1/4", "wait 1");
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal("Beta", PhotonNetwork.room.name);
        Assert.Equal(2, PhotonNetwork.room.playerCount);
        Assert.False(PhotonNetwork.isMasterClient);
        Assert.True(TheUi.g_teamSelect.activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void TeamSelectNamesPicksAndListsTheWaitingPlayers()
    {
        HostRoom();
        // Ann and Cid join first. Bob names himself, picks red and Wall, and the rows are read
        // only after a 2.1 s wait.
        Play.Do("addplayer Ann red", "addplayer Cid blue", "type PlayerName Bob", "click RedTeam", "click Wall", "wait 2.1");
        Assert.Equal("Bob", PhotonNetwork.player.name);
        // Red is stored twice: as true in the Photon player's Team flag, which blue sets false,
        // and in JoinGame.redTeam. Picking Wall sets Power.shield.
        Assert.True(PhotonNetwork.player.Team && Object.FindObjectOfType<JoinGame>().redTeam);
        Assert.Equal(Power.shield, GameManager.instance.currentPower);
        Assert.True(Btn("Ready").interactable);
        var list = Object.FindObjectOfType<PlayerList>();
        // In either panel the local player's row comes first, ahead of players who joined earlier.
        Assert.Equal(new[] { "Bob", "Ann" }, Rows(list.redPanel));
        Assert.Equal(new[] { "Cid" }, Rows(list.bluePanel));

        Play.Do("click BlueTeam", "wait 2.1");
        Assert.False(PhotonNetwork.player.Team || Object.FindObjectOfType<JoinGame>().redTeam);
        // After the switch the counters read red 1 (Ann) and blue 2 (Bob and Cid).
        Assert.Equal("1", Obj("RedTeamCount").GetComponent<Text>().text);
        Assert.Equal("2", Obj("BlueTeamCount").GetComponent<Text>().text);
        Assert.Equal(new[] { "Ann" }, Rows(list.redPanel));
        Assert.Equal(new[] { "Bob", "Cid" }, Rows(list.bluePanel));
        var blue = list.currentButtonsInScene.Where(g => g.transform.parent == list.bluePanel.transform).ToList();
        // The first blue row sits at textBox2's height and each later row 15 units lower, compared
        // to three decimals.
        Assert.Equal(list.textBox2.transform.position.y, blue[0].transform.position.y, 3);
        Assert.Equal(15f, blue[0].transform.position.y - blue[1].transform.position.y, 3);
        Play.NoErrors();
    }

    [Fact]
    public void ReadyPlayersCountDownAndStartTheMatch()
    {
        HostRoom();
        // Ann joins with a team and a class, so once Bob clicks Ready the count is 2 and the
        // countdown shows 3.
        Play.Do("addplayer Ann blue laser", "type PlayerName Bob", "click RedTeam", "click Wall", "click Ready", "wait 0.5");
        var ui = TheUi;
        Assert.Equal(2, GameManager.instance.numberOfPlayerWhoAreReady);
        Assert.True(ui.g_gameStartTimer.activeSelf);
        Assert.Equal("3", ui.g_gameStartTimer.GetComponentInChildren<Text>().text);
        // At 2.1 s in all, the timer reads 1 and the FadeScreen is active, but the match starts
        // only after a further 1.5 s.
        Play.Do("wait 1.6");
        Assert.Equal("1", ui.g_gameStartTimer.GetComponentInChildren<Text>().text);
        Assert.True(Obj("FadeScreen") != null);
        Assert.False(GameManager.instance.gameStarted);
        Play.Do("wait 1.5");

        Assert.True(GameManager.instance.gameStarted);
        // Starting closes the room and hides it from the lobby, swaps the team select for the game
        // view, turns off the blur and locks the cursor.
        Assert.False(PhotonNetwork.room.open || PhotonNetwork.room.visible);
        Assert.True(ui.g_gameView.activeSelf);
        Assert.False(ui.g_teamSelect.activeSelf);
        Assert.False(Object.FindObjectOfType<BlurOptimized>().enabled);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        var me = Play.Local;
        Assert.Equal(Team.Red, Object.FindObjectOfType<JoinGame>().teamSelected);
        // The local player spawns within half a unit, on x and z, of some red start point, and
        // mouse look starts at a yaw of 180 degrees.
        Assert.Contains(GameManager.instance.redStartPoints, t => Mathf.Abs(t.position.x - me.transform.position.x) < 0.5f && Mathf.Abs(t.position.z - me.transform.position.z) < 0.5f);
        Assert.Equal(180f, Camera.main.GetComponent<MouseScript>().yRotation);
        Assert.True(Camera.main.GetComponent<MouseScript>().enabled && Camera.main.GetComponentInChildren<Gun>().enabled && me.GetComponent<Powers>().enabled);
        // Each capture point's private LocalPlayer field, read through Make.Get, must hold the
        // local player.
        Assert.All(Object.FindObjectsOfType<CapturePoint>(), c => Assert.Same(me, Make.Get(c, "LocalPlayer")));
        Assert.True(Object.FindObjectOfType<JoinGame>().camera.gameObject.activeSelf);
        Assert.NotNull(Play.Player("Ann"));
        Play.NoErrors();
    }

    [Fact]
    public void RematchWhenAllVoteResetsTheMatch()
    {
        Play.Match("Blue", "Wall", "Bob", "addplayer Ann red laser", "addplayer Cid red rifle");
        // Ann's kills are set to 4 before the base falls, so the check after the reset can show
        // they went back to 0.
        Other("Ann").Kills = 4;
        BlueBaseFalls();
        var ui = TheUi;
        Assert.True(ui.g_gameOverDisplay.activeSelf);
        // Game over disables the local PlayerController.
        Assert.False(Play.Local.enabled);
        // The local vote and the remote votes from Ann and Cid all come in before the 0.2 s wait
        // after which the reset is checked.
        Play.Do("click Rematch");
        Play.Do("rematch Ann", "rematch Cid");
        Play.Do("wait 0.2");
        Assert.False(ui.g_gameOverDisplay.activeSelf);
        Assert.True(ui.g_gameView.activeSelf && ui.restartTimer.activeSelf);
        // Every base, red included, comes back at blueHealthMax.
        Assert.All(Object.FindObjectsOfType<BaseScript>(), b => Assert.Equal(GameManager.instance.blueHealthMax, b.baseHealth));
        Assert.Equal(0, Other("Ann").Kills);
        var points = Object.FindObjectOfType<CapturePointManager>();
        // The capture timer restarts within half a second below timerTime.
        Assert.InRange(points.timer, points.timerTime - 0.5f, points.timerTime);
        // Control stays off for the 3.5 s restart timer; after it the player and mouse look are
        // enabled again.
        Play.Do("wait 3.5");
        Assert.True(Play.Local.enabled);
        Assert.True(Camera.main.GetComponent<MouseScript>().enabled);
        Other("Ann").Kills = 1;
        BlueBaseFalls();                                          // the second end screen: each row its own player's figures
        var red = Object.FindObjectsOfType<GameOverList>().First(l => l.name == "RedColumn");
        // Each row pairs the clone Text with its first child's Text, so the red column must read
        // Ann 1 and Cid 0, the second game's figures, not the first game's 4.
        Assert.Equal(new[] { "Ann 1", "Cid 0" }, red.GetComponentsInChildren<Text>().Where(t => t.name.EndsWith("(Clone)")).Select(t => t.text + " " + t.transform.GetChild(0).GetComponent<Text>().text));
        Play.NoErrors();
    }

    [Fact]
    public void PauseStopsPlayAndEscapeOrResumeGoesBack()
    {
        Play.Match();
        var ui = TheUi;
        var me = Play.Local;
        // Escape opens the pause screen. The game view hides, the cursor is confined and visible,
        // and mouse look, gun, powers and the JoinGame camera all turn off.
        Play.Do("press Escape");
        Assert.True(ui.g_pauseScreen.activeSelf);
        Assert.False(ui.g_gameView.activeSelf);
        Assert.Equal(CursorLockMode.Confined, Cursor.lockState);
        Assert.True(Cursor.visible);
        Assert.False(Camera.main.GetComponent<MouseScript>().enabled || Camera.main.GetComponentInChildren<Gun>().enabled || me.GetComponent<Powers>().enabled);
        Assert.False(Object.FindObjectOfType<JoinGame>().camera.gameObject.activeSelf);
        Vector3 at = me.transform.position;
        // Pushing forward for half a second while paused must leave z unchanged to two decimals.
        Play.Do("axis Vertical 1 0.5");
        Assert.Equal(at.z, me.transform.position.z, 2);

        // A second Escape resumes; Resume does the same, and only after it does forward input
        // change z.
        Play.Do("press Escape");
        Assert.False(ui.g_pauseScreen.activeSelf);
        Assert.True(ui.g_gameView.activeSelf && Object.FindObjectOfType<JoinGame>().camera.gameObject.activeSelf);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Play.Do("press Escape", "click Resume", "axis Vertical 1 0.5");
        Assert.True(ui.g_gameView.activeSelf);
        var miniMap = Object.FindObjectOfType<JoinGame>().camera;
        // The JoinGame camera must come back active and with locked false.
        Assert.True(miniMap.gameObject.activeSelf && !miniMap.locked);
        Assert.True(Camera.main.GetComponent<MouseScript>().enabled && Camera.main.GetComponentInChildren<Gun>().enabled && me.GetComponent<Powers>().enabled);
        Assert.NotEqual(at.z, me.transform.position.z, 1);
        Play.NoErrors();
    }

    // ---- the rules the jobs rest on ----

    [Theory]
    [InlineData("", "", "Room")]
    [InlineData("Arena", "Arena", "Arena1")]
    [InlineData("Arena Arena1", "Arena", "Arena2")]
    [InlineData("Arena Arena1", "Other", "Other")]
    [InlineData("Arena1 Arena", "Arena", null)]
    public void RoomNameGetsACounterAndATakenNameFails(string listed, string typed, string expected)
    {
        Play.Menu();
        // Listed names are split on spaces and empty pieces are dropped, so the empty case lists
        // no rooms; each listed room has one player of six.
        foreach (string r in listed.Split(' ').Where(r => r != "")) Play.Do("addroom " + r + " 1 6");
        Play.Do("type RoomName " + typed, "click Host", "wait 1");
        // Expected results: nothing typed gives Room; Arena with Arena listed gives Arena1; with
        // Arena and Arena1 listed it gives Arena2; an unlisted name is kept; with Arena1 listed
        // before Arena, typing Arena expects null, meaning no room is created.
        if (expected != null)
        {
            Assert.Equal(expected, PhotonNetwork.room.name);
            return;
        }
        // On failure there is no room, the failedToCreateRoom panel shows, the team select stays
        // hidden, and BackToMenu returns to level 0.
        Assert.False(PhotonNetwork.inRoom);
        Assert.True(Object.FindObjectOfType<JoinGame>().failedToCreateRoom.activeSelf);
        Assert.False(TheUi.g_teamSelect.activeSelf);
        Play.Do("click BackToMenu", "wait 0.5");
        Assert.Equal(0, Application.loadedLevel);
    }

    [Theory]
    [InlineData("", "Player ")]
    [InlineData("Ann", "Ann1")]
    [InlineData("Cid", "Cid")]
    public void PlayerNameFallsBackAndATakenNameGetsAOne(string typed, string expected)
    {
        HostRoom();
        // An empty name becomes Player followed by a space, a name Ann already has gets 1 added,
        // and a free name is kept; in each case Ann keeps her own name.
        Play.Do("addplayer Ann red", "type PlayerName " + typed, "click BlueTeam", "wait 0.1");
        Assert.Equal(expected, PhotonNetwork.player.name);
        Assert.Equal("Ann", Other("Ann").name);
    }

    [Fact]
    public void TeamCountsDisableAFullTeamsButton()
    {
        HostRoom();
        Play.Do("type PlayerName Bob", "addplayer Ann red", "addplayer Cid red");
        // With two red players the red button stays enabled. A third makes the count 3 and
        // disables it, while blue stays enabled.
        Assert.True(Btn("RedTeam").enabled);
        Play.Do("addplayer Dee red", "wait 0.1");
        Assert.Equal("3", Obj("RedTeamCount").GetComponent<Text>().text);
        Assert.False(Btn("RedTeam").enabled);
        Assert.True(Btn("BlueTeam").enabled);
        // Play.Do returns a report string, and clicking a disabled button must report disabled
        // while changing neither Team nor pickedTeam.
        string said = Play.Do("click RedTeam");
        Assert.Contains("disabled", said);
        Assert.False(PhotonNetwork.player.Team);
        Assert.False(GameManager.instance.pickedTeam);

        // Adding Cid again as blue leaves both counters at 2 and enables red again; Bob joining
        // red fills it to 3 and disables it once more.
        Play.Do("addplayer Cid blue", "wait 0.1");
        Assert.Equal("2", Obj("RedTeamCount").GetComponent<Text>().text);
        Assert.Equal("2", Obj("BlueTeamCount").GetComponent<Text>().text);
        Assert.True(Btn("RedTeam").enabled);
        Play.Do("click RedTeam", "wait 0.1");
        Assert.True(PhotonNetwork.player.Team);
        Assert.Equal("3", Obj("RedTeamCount").GetComponent<Text>().text);
        Assert.False(Btn("RedTeam").enabled);
    }

    [Theory]
    [InlineData("click Laser", false)]
    [InlineData("click BlueTeam", false)]
    [InlineData("click RedTeam,click Trap", true)]
    [InlineData("click Wall,click BlueTeam", true)]
    public void StartButtonNeedsATeamAndAClass(string picks, bool interactable)
    {
        HostRoom();
        // picks holds commands separated by commas. Ready becomes interactable only when both a
        // team and a class are picked, in either order.
        Play.Do(picks.Split(','));
        Play.Do("wait 0.1");
        Assert.Equal(interactable, Btn("Ready").interactable);
    }

    [Fact]
    public void ReadyIsCountedAndUnreadyingCancelsTheCountdown()
    {
        HostRoom();
        // Ann joins ready, so the count is 1 before Bob's Ready, and a single ready player shows
        // no countdown.
        Play.Do("addplayer Ann red laser", "click BlueTeam", "click Trap", "wait 0.1");
        Assert.Equal(1, GameManager.instance.numberOfPlayerWhoAreReady);
        Assert.False(TheUi.g_gameStartTimer.activeSelf);
        Play.Do("click Ready", "wait 2.2");
        Assert.Equal(2, GameManager.instance.numberOfPlayerWhoAreReady);
        Assert.True(TheUi.g_gameStartTimer.activeSelf);
        // Not ready brings the count back to 1 and hides the timer, and 4 s later the match has
        // still not started.
        Play.Do("click Not ready", "wait 0.1");
        Assert.Equal(1, GameManager.instance.numberOfPlayerWhoAreReady);
        Assert.False(TheUi.g_gameStartTimer.activeSelf);
        Play.Do("wait 4");
        Assert.False(GameManager.instance.gameStarted);
        Assert.True(TheUi.g_teamSelect.activeSelf);

        // With Eve added and Bob not ready the timer stays off. His Ready then brings the count to
        // 3, and the match starts 4 s later.
        Play.Do("addplayer Eve red shotgun", "wait 0.5");
        Assert.False(TheUi.g_gameStartTimer.activeSelf);
        Play.Do("click Ready", "wait 2.1");
        Assert.NotNull(Obj("FadeScreen"));                      // the new countdown fades in again
        Play.Do("wait 1.9");
        Assert.Equal(3, GameManager.instance.numberOfPlayerWhoAreReady);
        Assert.True(GameManager.instance.gameStarted);
        Play.NoErrors();
    }

    [Fact]
    public void RematchNeedsEveryVoteAndTheButtonsSurviveTab()
    {
        TwoPlayerMatch();
        // Tab is held before the end to check that the Rematch and Exit buttons still appear on
        // the game-over display afterwards.
        Play.Do("hold Tab 0.2");
        BlueBaseFalls();
        var ui = TheUi;
        Assert.True(ui.g_gameOverDisplay.activeSelf);
        Assert.NotNull(Obj("Rematch"));
        Assert.NotNull(Obj("Exit"));
        // The local Rematch is clicked three times and Ann votes once; the display goes away, and
        // the blue base is back at full health, only after the third local click.
        Play.Do("click Rematch", "wait 0.2");
        Assert.True(ui.g_gameOverDisplay.activeSelf);
        Play.Do("click Rematch");
        Play.Do("rematch Ann");
        Play.Do("wait 0.2");
        Assert.True(ui.g_gameOverDisplay.activeSelf);
        Play.Do("click Rematch", "wait 0.2");
        Assert.False(ui.g_gameOverDisplay.activeSelf);
        Assert.Equal(GameManager.instance.blueHealthMax, GameManager.instance.g_blueBase.GetComponent<BaseScript>().baseHealth);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ExitLeavesForTheMenuAndTheNextHostUsesItsName(bool fromGameOver)
    {
        TwoPlayerMatch();
        // On the game-over path the local player votes Rematch before Exit; otherwise Exit is
        // reached from the pause menu.
        if (fromGameOver) { BlueBaseFalls(); Play.Do("click Rematch"); } else Play.Do("press Escape");
        Play.Do("click Exit");
        // Straight after Exit, level 1 is still loaded with only Ann's controller left, and the
        // ready count is 1 after game over or 2 after pause.
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(new[] { "Ann" }, Object.FindObjectsOfType<PlayerController>().Select(p => p.myPhotonView.owner.name));
        Assert.Equal(fromGameOver ? 1 : 2, GameManager.instance.numberOfPlayerWhoAreReady);
        // Half a second later the menu is back with no controllers and exactly one selectManager,
        // and hosting again uses the newly typed name.
        Play.Do("wait 0.5");
        Assert.Equal(0, Application.loadedLevel);
        Assert.Empty(Object.FindObjectsOfType<PlayerController>());
        Assert.Single(Object.FindObjectsOfType<selectManager>());
        Play.Do("type RoomName Second", "click Host", "wait 1");
        Assert.Equal("Second", PhotonNetwork.room.name);
        Assert.True(TheUi.g_teamSelect.activeSelf);
    }

    [Fact]
    public void NickDisconnectsToTheCreditsAndTheEndZoneFreezesTheGame()
    {
        Play.Match();
        var me = Play.Local;
        Camera.main.transform.SetParent(me.transform); // the rig EndTrigger reads: the camera under its player
        // The trigger is 4 by 3 by 4 at (-25, 1.5, 0). Placing the player inside it sets timeScale
        // to 0 and turns off the game view, movement, mouse look and gun.
        Host.Build(() => Make.Obj("EndZone", null, new Vector3(-25, 1.5f, 0), typeof(BoxCollider), typeof(EndTrigger)).GetComponent<BoxCollider>().isTrigger = true);
        Object.FindObjectOfType<EndTrigger>().GetComponent<BoxCollider>().size = new Vector3(4, 3, 4);
        me.transform.position = new Vector3(-25, 1.5f, 0);
        Play.Do("wait 0.2");
        Assert.Equal(0f, Time.timeScale);
        Assert.False(TheUi.g_gameView.activeSelf);
        Assert.False(me.enabled || Camera.main.GetComponent<MouseScript>().enabled || Camera.main.GetComponentInChildren<Gun>().enabled);
        Play.NoErrors();

        Play.Match();
        // In a fresh match, holding N, I, C and K together loads the credits level 2 and
        // disconnects from Photon.
        Play.Do("hold N+I+C+K 0.1", "wait 0.2");
        Assert.Equal(2, Application.loadedLevel);
        Assert.False(PhotonNetwork.connected);
    }
}
