// The console host's commands: play the user's input into the scenes and read the screen and the world back as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    // the pointer enter/exit events the editor's EventTrigger sends a UI object (commands `hover` and `leave`)
    public class Pointer : MonoBehaviour
    {
        /// <summary>
        /// both events start empty, so `hover` or `leave` on an object that nobody subscribed to
        /// runs a frame and changes nothing
        /// </summary>
        public UnityEvent enter = new UnityEvent(), exit = new UnityEvent();
    }

    // a persistent onClick call as the editor keeps it on a button (target and method by name), so a copy of
    // the button made by Instantiate calls the copy's own script
    public class OnClickCall : MonoBehaviour
    {
        /// <summary>
        /// the script the click goes to; while it is null the click does nothing and logs nothing
        /// </summary>
        public Component target;
        /// <summary>
        /// called through Engine.Invoke with no arguments; if Invoke reports no such method, each
        /// click logs an error naming the target's type
        /// </summary>
        public string method;

        /// <summary>
        /// expects a Button on the same object; the listener is added once in Awake, so target and
        /// method are read at click time and can be changed later
        /// </summary>
        void Awake()
        {
            GetComponent<Button>().onClick.AddListener(() =>
            {
                if (target != null && !Engine.Invoke(target, method, new object[0]))
                    Debug.LogError("OnClickCall: " + target.GetType().Name + " has no method " + method);
            });
        }
    }

    /// <summary>
    /// state kept between commands: remotes holds the picks of added players until they spawn or
    /// leave, and rematchVotes holds the other players' votes while the game-over screen shows
    /// </summary>
    public static class Commands
    {
        /// <summary>
        /// printed as is by `help`; the usage strings thrown through Need repeat parts of it
        /// </summary>
        public const string Help =
@"Commands (one a line; NAME is an object's name or a button's caption):
  help                      this list
  show                      the screen and the world as text
  click NAME                click an on-screen button (then one frame)
  hover NAME / leave NAME   move the pointer onto / off a button (then one frame)
  type FIELD TEXT...        type into an input field and confirm it (RoomName, PlayerName...; then one frame)
  slide NAME VALUE          set a slider (then one frame)
  hold KEY SECONDS          hold a key for that long, then release it (one more frame for the release);
                            KEY+KEY... holds several at once (hold N+I+C+K 0.1)
  press KEY                 one frame down, one frame up
  down KEY / up KEY         hold a key down until `up` (KEY+KEY... as for hold; then one frame each)
                            KEY: a key (Space, Escape, Tab, P, T, Alpha1 or 1...), a button (Interaction,
                            Crouch, Sprint, Powers, Teleport) or a mouse button (Mouse0 fires, Mouse1 aims)
  axis NAME VALUE [SECONDS] set Horizontal/Vertical/MouseX/MouseY (held until changed, or for SECONDS)
  mouse DX DY               move the mouse for one frame
  wait SECONDS              run the game (60 frames a second)
  gui CAPTION               click an on-screen IMGUI button (then one frame)
  mic DEVICE SECONDS [LEVEL] speak into a microphone (a tone, level 0..1, default 0.5) while running
  addroom NAME PLAYERS MAX  another player's room appears in the lobby (then one frame)
  addplayer NAME [red|blue] [shotgun|rifle|sniper]
                            another player joins the room (then one frame); with a team it picks it, with
                            a class too it is ready, and it spawns when the match runs (at once if it does).
                            NAME of a player already in the room (or #ID, as `show` lists them) picks for it
  move NAME X Y Z           that player's client moves its player there (then one frame)
  hit NAME TARGET DAMAGE    that player's gun hits TARGET: a player by name, RedBase or BlueBase (then one frame)
  rematch NAME              that player clicks Rematch on its game-over screen (again: withdraws the vote)
  disconnect                this peer leaves the voice network (its client loses its proxy; then one frame)
  log [N]                   the last N log lines (default 10)
  quit                      stop";

        /// <summary>
        /// one added player with a class: red and power are its picks, ready records whether
        /// readyClicked was already sent for it, and spawned whether SpawnWaitingPlayers has
        /// handled it
        /// </summary>
        class Remote { public PhotonPlayer player; public bool red, ready, spawned; public Power power; }
        /// <summary>
        /// filled by AddPlayer; SpawnWaitingPlayers drops players who are no longer in the room
        /// </summary>
        static readonly List<Remote> remotes = new List<Remote>();
        /// <summary>
        /// numbers are parsed and printed the same way on any machine culture, so "0.5" always
        /// works and "0,5" never does
        /// </summary>
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>
        /// returns false only for quit and exit; any other line, including one that fails, returns
        /// true so the console keeps reading
        /// </summary>
        public static bool Run(string line, TextWriter o)
        {
            line = (line ?? "").Trim();
            // blank lines and lines starting with # end here, before any frame runs or any waiting
            // player is spawned
            if (line == "" || line.StartsWith("#")) return true;
            // a null separator splits on any whitespace and empty entries are dropped, so runs of
            // spaces count as one; t has at least one word because the line is non-empty after
            // Trim
            string[] t = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            // rest keeps everything after the first word, with its spacing and case, for names
            // with spaces: "click  Join Room" gives cmd "click" and rest "Join Room"
            string cmd = t[0].ToLowerInvariant(), rest = line.Substring(t[0].Length).Trim();
            try
            {
                // only the command word is lowercased; the arguments keep their case
                switch (cmd)
                {
                    case "help": o.WriteLine(Help); break;
                    case "quit": case "exit": return false;
                    case "show": o.Write(Show()); break;
                    case "click": Click(rest, o); break;
                    case "hover": case "leave": Hover(rest, cmd == "hover", o); break;
                    case "type": Type(t, o); break;
                    case "slide": Slide(t, o); break;
                    case "hold": Hold(t, o); break;
                    case "press": Press(t, o); break;
                    case "down": case "up":
                        Need(t, 2, cmd + " KEY[+KEY...]");
                        // ToList resolves every key before any is held or released, so "down
                        // P+Foo" throws in Key and holds nothing
                        foreach (string k in t[1].Split('+').Select(Key).ToList()) { if (cmd == "down") Host.Hold(k); else Host.Release(k); }
                        Host.Step();
                        break;
                    case "disconnect":
                        // read before Disconnect, so the message describes the state the command
                        // found
                        bool on = Network.isServer || Network.isClient;
                        Network.Disconnect();
                        Host.Step();
                        o.WriteLine(on ? "left the voice network" : "not on the voice network");
                        break;
                    case "axis": Axis(t, o); break;
                    case "mouse":
                        Need(t, 3, "mouse DX DY");
                        // the mouse axes are set for exactly one Step and then go back to zero, so
                        // `mouse 5 0` turns the view once
                        Host.SetAxis("Mouse X", Num(t[1])); Host.SetAxis("Mouse Y", Num(t[2]));
                        Host.Step();
                        Host.SetAxis("Mouse X", 0); Host.SetAxis("Mouse Y", 0);
                        break;
                    case "wait": Need(t, 2, "wait SECONDS"); Host.Run(Num(t[1])); break;
                    // uses rest so a caption with spaces is passed whole
                    case "gui": Need(t, 2, "gui CAPTION"); Host.ClickGui(rest); Host.Step(); break;
                    case "mic": Mic(t, o); break;
                    case "addroom":
                        Need(t, 4, "addroom NAME PLAYERS MAX");
                        // the counts are cut to whole numbers by the cast ("2.7" gives 2); a null
                        // from AddLobbyRoom is reported as a name clash, and the frame runs either
                        // way
                        if (Host.AddLobbyRoom(t[1], (int)Num(t[2]), (int)Num(t[3])) == null) o.WriteLine("a room named " + t[1] + " exists already");
                        Host.Step();
                        break;
                    case "addplayer": AddPlayer(t, o); break;
                    case "move": MoveAs(t, o); break;
                    case "hit": HitAs(t, o); break;
                    case "rematch": RematchAs(t, o); break;
                    case "log":
                        // the default is 10; Skip keeps the last n lines, an n bigger than the log
                        // prints all of it, and an n of zero or below prints nothing
                        int n = t.Length > 1 ? (int)Num(t[1]) : 10;
                        foreach (string l in Host.Log.Skip(Math.Max(0, Host.Log.Count - n))) o.WriteLine(l);
                        break;
                    // the word is echoed with its original case
                    default: o.WriteLine("unknown command '" + t[0] + "' (type help)"); break;
                }
            }
            catch (UsageException e) { o.WriteLine("usage: " + e.Message); }
            catch (Exception e) { o.WriteLine("error: " + e.GetType().Name + ": " + e.Message); }
            // runs after every command, even one that failed, so added players spawn as soon as
            // any command finds the match running
            SpawnWaitingPlayers(o);
            // votes live only while the game-over screen shows; leaving it clears them, so the
            // next game over starts with no votes
            if (!AtGameOver(UnityEngine.Object.FindObjectOfType<Ui>())) rematchVotes.Clear();
            return true;
        }

        /// <summary>
        /// marks bad input, which Run prints as "usage:" instead of as an error with its type
        /// </summary>
        class UsageException : Exception { public UsageException(string m) : base(m) { } }
        /// <summary>
        /// n counts the command word too, so `wait SECONDS` needs 2
        /// </summary>
        static void Need(string[] t, int n, string usage) { if (t.Length < n) throw new UsageException(usage); }
        static float Num(string s)
        {
            float v;
            // Float style takes a sign, a decimal point and an exponent ("-1e-1" is -0.1) but no
            // thousands separators
            if (!float.TryParse(s, NumberStyles.Float, Inv, out v)) throw new UsageException("'" + s + "' is not a number");
            return v;
        }

        // ---- input ----
        static readonly string[] ButtonNames = { "Interaction", "Crouch", "Sprint", "Powers", "Teleport" };

        /// <summary>
        /// tries a lone digit first ("7" is Alpha7), then the button names ignoring case and
        /// returning their own spelling ("sprint" is Sprint), then a KeyCode name ignoring case
        /// ("space" is Space)
        /// </summary>
        static string Key(string k)
        {
            if (k.Length == 1 && char.IsDigit(k[0])) return "Alpha" + k;
            foreach (string b in ButtonNames) if (string.Equals(b, k, StringComparison.OrdinalIgnoreCase)) return b;
            KeyCode code;
            // all-digit strings are kept from Enum.TryParse, which would take them as KeyCode
            // numbers; an empty part, as from "A++B", also ends in the throw below
            if (!k.All(char.IsDigit) && Enum.TryParse(k, true, out code)) return code.ToString();
            throw new UsageException("unknown key '" + k + "': a KeyCode name (Space, Alpha1, P, Escape...), " + string.Join("/", ButtonNames) + ", Mouse0 or Mouse1");
        }

        static void Hold(string[] t, TextWriter o)
        {
            // keys and seconds are all parsed before anything is held, so bad input holds no key
            Need(t, 3, "hold KEY[+KEY...] SECONDS");
            var keys = t[1].Split('+').Select(Key).ToList();
            float s = Num(t[2]);
            keys.ForEach(Host.Hold);
            // the finally releases the keys even if running the frames throws, so no key stays
            // down into later commands
            try { Host.Run(s); }
            finally { keys.ForEach(Host.Release); }
            // one more frame, so the game sees the release
            Host.Step();
        }

        static void Press(string[] t, TextWriter o)
        {
            // takes one key; a KEY+KEY list is not split here and reaches Key whole, where it is
            // rejected
            Need(t, 2, "press KEY");
            // the Step after it is the frame that follows Host.Press
            Host.Press(Key(t[1]));
            Host.Step();
        }

        static void Axis(string[] t, TextWriter o)
        {
            Need(t, 3, "axis NAME VALUE [SECONDS]");
            // "axis Mouse X 0.5" arrives as three arguments; the two words are joined into "Mouse
            // X", leaving ["Mouse X", "0.5"]
            var args = t.Skip(1).ToList();
            if (args[0].Equals("Mouse", StringComparison.OrdinalIgnoreCase) && args.Count > 2) { args[0] += " " + args[1]; args.RemoveAt(1); }
            // underscores count as spaces, and the match below ignores spaces and case, so MouseX,
            // mouse_x and "Mouse X" all give "Mouse X"
            string name = args[0].Replace("_", " ");
            string[] known = { "Horizontal", "Vertical", "Mouse X", "Mouse Y" };
            name = known.FirstOrDefault(a => string.Equals(a.Replace(" ", ""), name.Replace(" ", ""), StringComparison.OrdinalIgnoreCase));
            if (name == null || args.Count < 2) throw new UsageException("axis Horizontal|Vertical|MouseX|MouseY VALUE [SECONDS]");
            // without SECONDS no frame runs here: the value is held and acts in the frames later
            // commands run
            Host.SetAxis(name, Num(args[1]));
            if (args.Count > 2)
            {
                // with SECONDS the axis goes back to zero afterwards, in the finally, even if the
                // frames throw
                try { Host.Run(Num(args[2])); }
                finally { Host.SetAxis(name, 0); }
            }
        }

        /// <summary>
        /// a steady 440 Hz sine at the given level is fed to the named device one chunk per frame,
        /// with a frame run after each chunk
        /// </summary>
        static void Mic(string[] t, TextWriter o)
        {
            Need(t, 3, "mic DEVICE SECONDS [LEVEL]");
            string device = t[1];
            // LEVEL defaults to 0.5 and is used as the sine's amplitude
            float seconds = Num(t[2]), level = t.Length > 3 ? Num(t[3]) : 0.5f;
            int rate = VoiceChatSettings.Instance.Frequency;
            const double tone = 440;
            Host.AddMicrophone(device);
            // the frame count is the seconds over the frame length, rounded, and at least 1, so
            // `mic X 0` still sends one chunk
            int frames = Math.Max(1, (int)Math.Round(seconds / Time.frameDuration));
            double due = 0;
            long index = 0;
            for (int f = 0; f < frames; f++)
            {
                // due carries the fraction of a sample from frame to frame: at 16000 Hz and 60
                // frames a second each frame is owed about 266.67 samples, so chunks come out as
                // 266 or 267 and their total keeps pace with the rate
                due += rate * Time.frameDuration;
                int n = (int)due;
                due -= n;
                var chunk = new float[n];
                // index runs on across chunks, so the wave's phase goes on without a jump from one
                // chunk to the next
                for (int i = 0; i < n; i++, index++) chunk[i] = level * (float)Math.Sin(2 * Math.PI * tone * index / rate);
                Host.FeedMicrophone(device, chunk);
                Host.Step();
            }
        }

        // ---- UI ----
        static string Caption(GameObject g)
        {
            // the first Text on the object or any child; null when it has none
            var text = g.GetComponentInChildren<Text>();
            return text != null ? text.text : null;
        }

        // an active object with a T: by name, then by caption, then ignoring case, then by the caption's first word(s)
        static T Find<T>(string name) where T : Component
        {
            // only objects that are active in the hierarchy and carry T themselves are candidates
            var all = Host.SceneObjects.Where(g => g.activeInHierarchy && g.GetComponent<T>() != null).ToList();
            Func<GameObject, bool>[] tests =
            {
                g => g.name == name,
                g => Caption(g) == name,
                g => string.Equals(g.name, name, StringComparison.OrdinalIgnoreCase),
                g => string.Equals(Caption(g), name, StringComparison.OrdinalIgnoreCase),
                g => Caption(g) != null && Caption(g).StartsWith(name + " ", StringComparison.OrdinalIgnoreCase),
            };
            // the tests go from strictest to loosest, and each searches the whole list before the
            // next one is tried, so an exact name anywhere wins over a caption; the last test lets
            // "join" find a button captioned "Join Room"
            foreach (var test in tests)
            {
                var g = all.FirstOrDefault(test);
                if (g != null) return g.GetComponent<T>();
            }
            return null;
        }

        static string Missing(string name, string what)
        {
            // only an inactive object with exactly that name counts as hidden; a caption is not
            // checked here
            bool hidden = Host.SceneObjects.Any(g => g.name == name && !g.activeInHierarchy);
            return hidden ? name + " is not on screen (inactive)" : "no " + what + " named " + name + " on screen";
        }

        // runs the user's action inside the next frame, as the event system does in its Update: what it starts
        // (a join, a scene load at the frame's end) then keeps the engine's and the network's order
        static void InFrame(Action action, TextWriter o, string what)
        {
            // ran tells the finally whether FrameStart fired during the Step
            bool ran = false;
            Action handler = null;
            // the handler is declared as null first so the lambda can refer to itself and
            // unsubscribe
            handler = () =>
            {
                // unsubscribing first makes the action run once, even if Step runs more than one
                // frame
                Engine.FrameStart -= handler;
                ran = true;
                try { action(); }
                catch (Exception e) { Debug.LogException(e); o.WriteLine(what + " threw " + e.GetType().Name + ": " + e.Message); }
            };
            Engine.FrameStart += handler;
            // if FrameStart never fired, the finally removes the handler so it cannot run in a
            // frame of a later command
            try { Host.Step(); }
            finally { if (!ran) Engine.FrameStart -= handler; }
        }

        static void Click(string name, TextWriter o)
        {
            if (name == "") throw new UsageException("click NAME");
            var b = Find<Button>(name);
            if (b == null) { o.WriteLine(Missing(name, "button")); return; }
            // a disabled button still costs one frame, as a real click on it would let the game go
            // on
            if (!b.interactable || !b.enabled) { o.WriteLine(b.name + " is disabled"); Host.Step(); return; }
            // onClick is invoked directly, so its listeners run at frame start, where the event
            // system would run them
            InFrame(() => b.onClick.Invoke(), o, "the click on " + b.name);
        }

        static void Hover(string name, bool enter, TextWriter o)
        {
            if (name == "") throw new UsageException((enter ? "hover" : "leave") + " NAME");
            var p = Find<Pointer>(name);
            if (p == null) { o.WriteLine(Missing(name, "hoverable object")); return; }
            // enter and exit are chosen now, inside the frame the matching event is invoked
            InFrame(() => (enter ? p.enter : p.exit).Invoke(), o, "the pointer on " + p.name);
        }

        static void Type(string[] t, TextWriter o)
        {
            Need(t, 2, "type FIELD TEXT...");
            // field names match ignoring case; the dictionary's own spelling is used from here on
            string key = Make.Fields.Keys.FirstOrDefault(k => string.Equals(k, t[1], StringComparison.OrdinalIgnoreCase));
            if (key == null)
            {
                // on a miss it lists the fields this scene has, or says there are none
                o.WriteLine("no input field " + t[1] + (Make.Fields.Count > 0 ? " (fields here: " + string.Join(", ", Make.Fields.Keys) + ")" : " in this scene"));
                return;
            }
            var field = Make.Fields[key];
            // the words after FIELD are joined with single spaces, so runs of spaces collapse and
            // "type PlayerName" alone types an empty string
            string text = string.Join(" ", t.Skip(2));
            InFrame(() => field(text), o, "the field " + key);
        }

        static void Slide(string[] t, TextWriter o)
        {
            Need(t, 3, "slide NAME VALUE");
            var s = Find<Slider>(t[1]);
            if (s == null) { o.WriteLine(Missing(t[1], "slider")); return; }
            float v = Num(t[2]);
            // set through the Slider's value property, which keeps it inside min..max and fires
            // onValueChanged when it changes
            InFrame(() => s.value = v, o, "the slider " + s.name);
        }

        // ---- other players ----
        static void AddPlayer(string[] t, TextWriter o)
        {
            Need(t, 2, "addplayer NAME [red|blue] [shotgun|rifle|sniper]");
            string name = t[1];
            bool? red = null;
            Power? power = null;
            // options come in any order and the last one of a kind wins; shotgun, rifle and sniper
            // also go by trap, shield and laser
            foreach (string a in t.Skip(2).Select(x => x.ToLowerInvariant()))
            {
                if (a == "red" || a == "blue") red = a == "red";
                else if (a == "shotgun" || a == "trap") power = Power.trap;
                else if (a == "rifle" || a == "shield") power = Power.shield;
                else if (a == "sniper" || a == "laser") power = Power.laser;
                else throw new UsageException("addplayer NAME [red|blue] [shotgun|rifle|sniper]");
            }
            // a class alone is refused, since the ready and spawn steps need the team
            if (power != null && red == null) throw new UsageException("a class needs a team: addplayer NAME red|blue shotgun|rifle|sniper");

            int id;
            // byId only when # is followed by a whole number; "#abc" is looked up as a plain name
            bool byId = name.StartsWith("#") && int.TryParse(name.Substring(1), out id);
            // the local player is left out, so a NAME equal to your own name adds a new remote
            // player with that name
            PhotonPlayer p = !PhotonNetwork.inRoom ? null : PhotonNetwork.playerList.FirstOrDefault(x => x != PhotonNetwork.player
                && (byId ? "#" + x.ID == name : x.name == name));
            // a #ID that matches nobody is reported instead of creating a player named "#5"
            if (p == null && byId) { o.WriteLine("no other player " + name + " in the room"); return; }
            if (p == null)
            {
                p = Host.AddRemotePlayer(name);
                if (p == null) { o.WriteLine("could not add " + name + ": not in a room, or the room is closed or full"); return; }
                o.WriteLine(name + " joined the room as player #" + p.ID);
            }
            // the team is set on the player while acting as it; before the match it is also
            // announced through the Ui's RPCs, after that only Team changes
            if (red != null)
            {
                var ui = UnityEngine.Object.FindObjectOfType<Ui>();
                var view = ui != null ? ui.GetComponent<PhotonView>() : null;
                bool team = red.Value;
                Host.AsPlayer(p, () =>
                {
                    p.Team = team;
                    if (view != null && !Started())
                    {
                        view.RPC("NameAssigner", PhotonTargets.All, p.name, p, team);
                        view.RPC("NumberOfTeamMembers", PhotonTargets.All, false, team, false);
                    }
                });
            }
            if (power != null)
            {
                var r = remotes.FirstOrDefault(x => x.player == p);
                if (r == null) remotes.Add(r = new Remote { player = p });
                // red.Value cannot fail here: a class without a team was refused above
                r.red = red.Value; r.power = power.Value; r.spawned = false;
                // spawned is reset above, so SpawnWaitingPlayers handles this player again once
                // the match runs; before the match readyClicked goes to the master only the first
                // time a class is picked
                if (!Started())
                {
                    var gm = GameManager.instance;
                    var view = gm != null ? gm.GetComponent<PhotonView>() : null;
                    // the ready message is sent as that player, to the master client
                    if (view != null && !r.ready) Host.AsPlayer(p, () => view.RPC("readyClicked", PhotonTargets.MasterClient, true));
                    r.ready = true;
                    o.WriteLine(name + " picked " + (r.red ? "red" : "blue") + " and " + Class(r.power) + " and is ready");
                }
            }
            // after the match has started nothing is printed here: the spawn and its message come
            // from SpawnWaitingPlayers at the end of Run
            Host.Step();
        }

        // another player in the room (not you) and its player in play, or null with the reason written
        static PlayerController PlayedBy(string name, TextWriter o, out PhotonPlayer p)
        {
            // matches a name or #ID among all players, the local one included, so the next check
            // can explain why you are refused
            p = PhotonNetwork.inRoom ? PhotonNetwork.playerList.FirstOrDefault(x => x.name == name || "#" + x.ID == name) : null;
            if (p == null) { o.WriteLine("no player " + name + " in the room"); return null; }
            if (p == PhotonNetwork.player) { o.WriteLine(name + " is you: play your own moves with the other commands"); return null; }
            // checks run in this order: not in the room, then yourself, then no match, and the
            // first failure is printed and returns null
            if (!Started()) { o.WriteLine("not in a match: the game has not started"); return null; }
            var pc = PlayerOf(p);
            if (pc == null) o.WriteLine(name + " has no player in play");
            return pc;
        }

        // that player's own player in play, if any
        static PlayerController PlayerOf(PhotonPlayer p)
        {
            // the first PlayerController whose view is owned by p; null when p is null or has none
            // in play
            return p == null ? null : UnityEngine.Object.FindObjectsOfType<PlayerController>().FirstOrDefault(x => x.myPhotonView != null && x.myPhotonView.owner == p);
        }

        /// <summary>
        /// compares the Ui's private current screen with its game-over display by reference; a
        /// missing Ui is never at game over
        /// </summary>
        static bool AtGameOver(Ui ui) { return ui != null && Field(ui, "g_currentScreen") == (object)ui.g_gameOverDisplay; }

        static void MoveAs(string[] t, TextWriter o)
        {
            Need(t, 5, "move NAME X Y Z");
            // the coordinates are parsed before the player lookup, so bad numbers print usage and
            // nothing moves
            var to = new Vector3(Num(t[2]), Num(t[3]), Num(t[4]));
            PhotonPlayer p;
            var pc = PlayedBy(t[1], o, out p);
            if (pc == null) return;
            // the capture points around the player before the move, compared with those after it
            // to tell which ones it left and which it entered
            var was = PointsAt(pc);
            Host.AsPlayer(p, () => pc.transform.position = to);
            // pushes the new position out straight away instead of waiting for the view's next
            // send
            Host.SendNow(pc.myPhotonView);
            var now = PointsAt(pc);
            // exits are sent before entries, so a point the player only stays in gets neither
            foreach (var cp in was.Except(now)) OnPointAs(p, pc, cp, "OnTriggerExit");
            foreach (var cp in now.Except(was)) OnPointAs(p, pc, cp, "OnTriggerEnter");
            Host.Step();
            o.WriteLine(p.name + " moved to " + V(to) + (now.Count > 0 ? ", in " + string.Join(", ", now.Select(cp => cp.name)) : ""));
        }

        static List<CapturePoint> PointsAt(PlayerController pc)
        {
            var body = pc.GetComponent<CapsuleCollider>();
            // a sphere at the player's position with the capsule's radius, or 0.5 without one;
            // Distinct keeps a point with several colliders once
            return Physics.OverlapSphere(pc.transform.position, body != null ? body.radius : 0.5f)
                .Select(c => c.GetComponent<CapturePoint>()).Where(c => c != null).Distinct().ToList();
        }

        // that player's client's copy of the point sees its own player come in or go out (its LocalPlayer and inRoom)
        static void OnPointAs(PhotonPlayer p, PlayerController pc, CapturePoint cp, string message)
        {
            // the point's LocalPlayer and inRoom are saved, set to what that player's own client
            // would have, and put back in the finally, so the local client's copy is unchanged
            // after the event
            object own = Make.Get(cp, "LocalPlayer");
            bool ownIn = cp.inRoom;
            Make.Set(cp, "LocalPlayer", pc);
            // inRoom is set to the state just before the event: true before an exit, false before
            // an entry
            cp.inRoom = message == "OnTriggerExit";
            try { Host.AsPlayer(p, () => Engine.Invoke(cp, message, new object[] { pc.GetComponent<CapsuleCollider>() })); }
            finally { Make.Set(cp, "LocalPlayer", own); cp.inRoom = ownIn; }
        }

        // what Gun sends when that player's shot hits a player or a base
        static void HitAs(string[] t, TextWriter o)
        {
            Need(t, 4, "hit NAME TARGET DAMAGE");
            float damage = Num(t[3]);
            PhotonPlayer p;
            var shooter = PlayedBy(t[1], o, out p);
            if (shooter == null) return;
            // a player target is matched by exact name and wins over a base; a base is matched by
            // name ignoring case
            var victim = PlayerOf(PhotonNetwork.playerList.FirstOrDefault(x => x.name == t[2]));
            var rivalBase = UnityEngine.Object.FindObjectsOfType<BaseScript>().FirstOrDefault(b => string.Equals(b.name, t[2], StringComparison.OrdinalIgnoreCase));
            if (victim == null && rivalBase == null) { o.WriteLine("unknown target " + t[2] + ": a player in play, RedBase or BlueBase"); return; }
            Host.AsPlayer(p, () =>
            {
                if (victim != null)
                {
                    // for a player, the RPCs go in the order shown: first the killer camera
                    // message, then the damage with the shooter's team and rotation
                    victim.myPhotonView.RPC("MoveCameratoKiller", PhotonTargets.All, shooter.myPhotonView.instantiationId, p);
                    victim.myPhotonView.RPC("damaged", PhotonTargets.All, damage, p.Team, true, victim.transform.position, shooter.transform.rotation);
                }
                else rivalBase.GetComponent<PhotonView>().RPC("EnemyDamage", PhotonTargets.All, (int)damage, p.Team);
            });
            Host.Step();
            o.WriteLine(p.name + " hit " + (victim != null ? victim.myPhotonView.owner.name : rivalBase.name) + " for " + F(damage));
        }

        // each other player's own Rematch button: Ui.Rematch flips its vote and tells the master
        static readonly HashSet<PhotonPlayer> rematchVotes = new HashSet<PhotonPlayer>();
        static void RematchAs(string[] t, TextWriter o)
        {
            Need(t, 2, "rematch NAME");
            PhotonPlayer p;
            if (PlayedBy(t[1], o, out p) == null) return;
            var ui = UnityEngine.Object.FindObjectOfType<Ui>();
            if (!AtGameOver(ui)) { o.WriteLine("the match is not over: no Rematch button"); return; }
            // Add returns false when the vote is already there; it is then removed, so a second
            // `rematch` sends false, withdrawing the vote
            bool vote = rematchVotes.Add(p);
            if (!vote) rematchVotes.Remove(p);
            // sent as that player, to the master client
            Host.AsPlayer(p, () => ui.GetComponent<PhotonView>().RPC("rematch", PhotonTargets.MasterClient, vote));
            o.WriteLine(p.name + (vote ? " voted for the rematch" : " withdrew its rematch vote"));
            Host.Step();
        }

        static bool Started()
        {
            var gm = GameManager.instance;
            return gm != null && gm.gameStarted;
        }

        /// <summary>
        /// trap shows as shotgun and shield as rifle; any other Power shows as sniper, with the
        /// Power's own name after it: Power.shield gives "rifle (shield)"
        /// </summary>
        static string Class(Power p) { return (p == Power.trap ? "shotgun" : p == Power.shield ? "rifle" : "sniper") + " (" + p + ")"; }

        // remote players with a team and class get their "Player" once the match runs, as their own client makes it
        static void SpawnWaitingPlayers(TextWriter o)
        {
            // nothing happens until the match has started and this client is in a room
            if (remotes.Count == 0 || !Started() || !PhotonNetwork.inRoom) return;
            // a copy of the list is walked, so players can be removed during the loop
            foreach (var r in remotes.ToArray())
            {
                if (!PhotonNetwork.playerList.Contains(r.player)) { remotes.Remove(r); continue; }
                if (r.spawned) continue;
                // marked before the spawn, so a failed spawn is reported once and not tried again
                r.spawned = true;
                // a player that already has a PlayerController in play only gets a message
                if (PlayerOf(r.player) != null) { o.WriteLine(r.player.name + " is in play already"); continue; }
                var go = SpawnAs(r.player, r.red, r.power);
                o.WriteLine(go != null ? r.player.name + " spawned (" + (r.red ? "red" : "blue") + ", " + Class(r.power) + ")" : "could not spawn " + r.player.name);
            }
        }

        // what JoinGame.SpawnThePlayerTheFirstTime and CameraTransfer do on that player's client: its team and class
        // picks are read by PlayerController.Awake from its own JoinGame and GameManager, so they hold its picks
        // while it makes its player, and the local client's own picks and weapon are put back afterwards
        static GameObject SpawnAs(PhotonPlayer p, bool red, Power power)
        {
            var gm = GameManager.instance;
            var join = UnityEngine.Object.FindObjectOfType<JoinGame>();
            // without a GameManager or JoinGame nothing is spawned and null comes back, which the
            // caller reports
            if (gm == null || join == null) return null;
            var mouse = UnityEngine.Object.FindObjectOfType<MouseScript>();
            bool ownTeam = join.redTeam;
            Power ownPower = gm.currentPower;
            // the local client's picks are saved before that player's picks are set for the spawn
            var ownWeapon = mouse != null ? mouse.currentWeapon : default(MouseScript.weaponType);
            GameObject go = null;
            try
            {
                Host.AsPlayer(p, () =>
                {
                    p.Team = red;
                    join.redTeam = red;
                    gm.currentPower = power;
                    // a Player at a random checkpoint of its team, made while acting as that
                    // player
                    go = PhotonNetwork.Instantiate("Player", gm.findRandomTeamCheckPoint(red).position, new Quaternion(0, 0, 0, 0), 0);
                    if (go != null && red)
                    {
                        // a red player's rotation has its y and w parts zeroed and is then turned
                        // 180 degrees around y
                        go.transform.rotation = new Quaternion(go.transform.rotation.x, 0, go.transform.rotation.z, 0);
                        go.transform.Rotate(0, 180, 0);
                    }
                });
            }
            finally
            {
                // the finally puts the local picks and weapon back even if the spawn throws
                join.redTeam = ownTeam;
                gm.currentPower = ownPower;
                if (mouse != null) mouse.currentWeapon = ownWeapon;
            }
            return go;
        }

        // ---- show ----
        static string F(float v) { return v.ToString("0.##", Inv); }
        /// <summary>
        /// each part goes through F: "0.##" prints at most two decimals and drops trailing zeros,
        /// so 3.50 is "3.5" and 2 is "2"
        /// </summary>
        static string V(Vector3 v) { return "(" + F(v.x) + ", " + F(v.y) + ", " + F(v.z) + ")"; }
        /// <summary>
        /// null for a null target, and an ArgumentException from Make.Get is read as no value, so a
        /// field name that does not fit shows as "?" and does not break the section
        /// </summary>
        static object Field(object target, string name)
        {
            try { return target == null ? null : Make.Get(target, name); }
            catch (ArgumentException) { return null; }
        }
        /// <summary>
        /// a float through F, no value as "?", anything else in invariant culture
        /// </summary>
        static string Fv(object target, string name)
        {
            object v = Field(target, name);
            return v is float ? F((float)v) : v == null ? "?" : Convert.ToString(v, Inv);
        }
        static string Path(GameObject g)
        {
            var parts = new List<string>();
            // walks up to the root and inserts each name at the front, so the path reads root
            // first: "Canvas/MainMenu/Panel"
            for (Transform t = g.transform; t != null; t = t.parent) parts.Insert(0, t.gameObject.name);
            return string.Join("/", parts);
        }
        /// <summary>
        /// newlines are escaped so each text stays on one output line; quotes inside are left as
        /// they are
        /// </summary>
        static string Quote(string s) { return "\"" + s.Replace("\n", "\\n") + "\""; }
        static string PlayerName(PhotonPlayer p)
        {
            return p == null ? "nobody" : "#" + p.ID + " '" + p.name + "'";
        }
        static IEnumerable<T> All<T>() where T : UnityEngine.Object
        {
            // the Where drops objects that Unity reports as destroyed
            return UnityEngine.Object.FindObjectsOfType<T>().Where(x => x != null);
        }

        public static string Show()
        {
            var s = new StringBuilder();
            // each section runs in its own try, so one that throws prints a single "could not
            // read" line and the rest of the report still appears
            Action<string, Action> section = (title, body) =>
            {
                try { body(); }
                catch (Exception e) { s.AppendLine(title + ": (could not read: " + e.GetType().Name + ": " + e.Message + ")"); }
            };
            string[] sceneNames = { "main menu", "match", "credits" };
            int level = Application.loadedLevel;
            // scene indexes 0 to 2 have names; any other index shows "?"; the time scale shows
            // only when it is not 1 and the lock state only when it is not None
            s.AppendLine("Scene " + level + " (" + (level >= 0 && level < sceneNames.Length ? sceneNames[level] : "?") + "), time " + F(Time.time) + " s, frame "
                + Time.frameCount + (Time.timeScale != 1 ? ", time scale " + F(Time.timeScale) : "")
                + ", cursor " + (Cursor.visible ? "visible" : "hidden") + (Cursor.lockState != CursorLockMode.None ? " " + Cursor.lockState.ToString().ToLowerInvariant() : ""));

            // the active objects are gathered once and shared by the UI sections
            var live = Host.SceneObjects.Where(g => g.activeInHierarchy).ToList();
            section("Screens", () =>
            {
                // canvases are active root objects with a RectTransform or with Canvas in the
                // name; screens are their active descendants directly under the root or named
                // ...Screen, ...Panel or ...Menu, leaving out texts and buttons
                var canvases = live.Where(g => g.transform.parent == null && (g.transform is RectTransform || g.name.Contains("Canvas"))).ToList();
                var screens = live.Where(g => g.transform.parent != null && canvases.Contains(g.transform.root.gameObject)
                    && (g.transform.parent.parent == null || g.name.EndsWith("Screen") || g.name.EndsWith("Panel") || g.name.EndsWith("Menu")))
                    .Where(g => g.GetComponent<Text>() == null && g.GetComponent<Button>() == null)
                    .Select(g => Path(g)).ToList();
                if (screens.Count > 0) s.AppendLine("Screens: " + string.Join(", ", screens));
            });
            section("Texts", () =>
            {
                // a Text directly under a button is left out, because its caption is shown with
                // the button
                var texts = live.Select(g => g.GetComponent<Text>())
                    .Where(t => t != null && t.enabled && !string.IsNullOrEmpty(t.text) && (t.transform.parent == null || t.transform.parent.GetComponent<Button>() == null))
                    .Select(t => "  " + t.name + ": " + Quote(t.text)).ToList();
                if (texts.Count > 0) s.AppendLine("Texts:\n" + string.Join("\n", texts));
            });
            section("Bars", () =>
            {
                // bars are Images filled under 100%, as percentages, followed by each slider's
                // value and range
                var bars = live.Select(g => g.GetComponent<Image>()).Where(i => i != null && i.enabled && i.fillAmount < 1)
                    .Select(i => i.name + " " + F(i.fillAmount * 100) + "%")
                    .Concat(live.Select(g => g.GetComponent<Slider>()).Where(x => x != null)
                        .Select(x => x.name + " " + F(x.value) + " (" + F(x.minValue) + ".." + F(x.maxValue) + ")")).ToList();
                if (bars.Count > 0) s.AppendLine("Bars: " + string.Join(", ", bars));
            });
            section("Buttons", () =>
            {
                // a caption is shown only when it differs from the button's name
                var buttons = live.Select(g => g.GetComponent<Button>()).Where(b => b != null)
                    .Select(b => "  [button" + (b.interactable && b.enabled ? "" : " disabled") + "] " + b.name + (Caption(b.gameObject) != null && Caption(b.gameObject) != b.name ? " " + Quote(Caption(b.gameObject)) : "") + Looks(b)).ToList();
                if (buttons.Count > 0) s.AppendLine("Buttons:\n" + string.Join("\n", buttons));
            });
            // not wrapped in a section, so an exception here is not caught by section
            if (Make.Fields.Count > 0) s.AppendLine("Input fields: " + string.Join(", ", Make.Fields.Keys));
            section("IMGUI", () =>
            {
                // lists what IMGUI drew, with its buttons in brackets when there are any
                if (GUI.Drawn.Count > 0) s.AppendLine("IMGUI: " + string.Join(" | ", GUI.Drawn) + (GUI.Buttons.Count > 0 ? "  (buttons: " + string.Join(", ", GUI.Buttons) + ")" : ""));
            });
            section("Photon", () => ShowPhoton(s));
            section("Players", () => ShowPlayers(s));
            section("World", () => ShowWorld(s));
            section("Minimap", () =>
            {
                var join = UnityEngine.Object.FindObjectOfType<JoinGame>();
                var map = join != null ? join.camera : null;
                if (map == null) return;
                var main = Camera.main;
                // players whose tag object is inactive, by owner name, or by object name when the
                // view has no owner
                var hidden = All<PlayerController>().Where(pc => pc.tag != null && !pc.tag.activeSelf).Select(pc => pc.myPhotonView.owner != null ? pc.myPhotonView.owner.name : pc.name).ToList();
                // the main camera part, with both depths, is printed only when a main camera
                // exists
                s.AppendLine("Minimap: " + (map.isActiveAndEnabled ? "on" : "off") + " at " + V(map.transform.position) + " yaw " + F(map.transform.eulerAngles.y)
                    + (main != null ? " (main camera at " + V(main.transform.position) + " yaw " + F(main.transform.eulerAngles.y) + "), depth " + F(map.GetComponent<Camera>().depth) + " over " + F(main.depth) : "")
                    + ", tags hidden: " + (hidden.Count > 0 ? string.Join(", ", hidden) : "none"));
            });
            section("Voice network", () =>
            {
                var parts = new List<string>();
                // server and client parts may both appear, joined by "and"; with neither the
                // network is "off"
                if (Network.isServer) parts.Add("server running (" + Network.connections.Length + " clients)");
                if (Network.isClient) parts.Add("client #" + Network.player + " connected");
                var proxies = All<VoiceChatNetworkProxy>().Select(x => x.name + " #" + x.NetworkId + (x.IsLocal ? " (yours)" : "")).ToList();
                s.AppendLine("Voice network: " + (parts.Count > 0 ? string.Join(" and ", parts) : "off") + (proxies.Count > 0 ? ", proxies: " + string.Join(", ", proxies) : ""));
            });
            section("Sound", () =>
            {
                var playing = AkSoundEngine.PostedEvents.Where(e => e.IsPlaying).Select(e => e.Name + " on " + e.Target.name).ToList();
                // the last three stopped events, in the order they were posted
                var stopped = AkSoundEngine.PostedEvents.Where(e => e.Stopped).Reverse().Take(3).Reverse()
                    .Select(e => e.Name + " on " + (e.Target != null ? e.Target.name : "a removed object") + " at " + F(e.StoppedAt) + " s (fade " + e.FadeMs + " ms)").ToList();
                if (AkSoundEngine.LoadedBanks.Count > 0) s.AppendLine("Sound banks: " + string.Join(", ", AkSoundEngine.LoadedBanks.Keys));
                if (playing.Count > 0) s.AppendLine("Sounds playing: " + string.Join(", ", playing));
                if (stopped.Count > 0) s.AppendLine("Sounds stopped: " + string.Join(", ", stopped));
            });
            section("Errors", () =>
            {
                var errors = Host.Errors.ToList();
                // the total count, then at most the last five errors, each on its own line
                if (errors.Count > 0) s.AppendLine("Errors (" + errors.Count + ", last " + Math.Min(5, errors.Count) + "):\n  " + string.Join("\n  ", errors.Skip(Math.Max(0, errors.Count - 5))));
            });
            return s.ToString();
        }

        // a button's look: its material, text colour, alpha while it flickers and its blink flag
        static string Looks(Button b)
        {
            // parts are added in this order: material, text colour, alpha, blinking; with none the
            // button shows no brackets
            var parts = new List<string>();
            var image = b.GetComponent<Image>();
            if (image != null && image.material != null) parts.Add(image.material.name);
            var text = b.GetComponentInChildren<Text>();
            // the text colour is shown only for buttons that carry a NewButtonScript
            if (text != null && b.GetComponent<NewButtonScript>() != null) parts.Add("text " + ColorName(text.color));
            var cr = b.GetComponent<CanvasRenderer>();
            if (cr != null && cr.GetAlpha() < 1) parts.Add("alpha " + F(cr.GetAlpha()));
            var anim = b.GetComponent<Animator>();
            // reads the Animator bool named "Falshing"
            if (anim != null && anim.GetBool("Falshing")) parts.Add("blinking");
            return parts.Count > 0 ? " (" + string.Join(", ", parts) + ")" : "";
        }
        /// <summary>
        /// each channel is clamped to 0..1, scaled to 255, rounded and written as two hex digits,
        /// and alpha is left out: (1, 0.5, 0) gives 127.5, rounded to even 128, so "#FF8000"
        /// </summary>
        static string ColorName(Color c) { return "#" + string.Concat(new[] { c.r, c.g, c.b }.Select(x => ((int)Math.Round(Mathf.Clamp01(x) * 255)).ToString("X2"))); }

        static void ShowPhoton(StringBuilder s)
        {
            // the state, then where the client is, on one line; inside a room the room's details
            // end that line and each player follows on its own line
            string where = PhotonNetwork.inRoom ? "in room" : PhotonNetwork.insideLobby ? "in the lobby" : "not in the lobby";
            s.Append("Photon: " + PhotonNetwork.connectionState + (PhotonNetwork.offlineMode ? " (offline mode)" : "") + ", " + where);
            var room = PhotonNetwork.room;
            if (room != null)
            {
                // a room that is visible and open shows no flag
                s.AppendLine(" '" + room.name + "' " + room.playerCount + "/" + room.maxPlayers + (room.visible ? "" : " hidden") + (room.open ? "" : " closed"));
                foreach (var p in PhotonNetwork.playerList)
                    s.AppendLine("  " + PlayerName(p) + (p.isMasterClient ? " master" : "") + (p == PhotonNetwork.player ? " (you)" : "")
                        + " " + (p.Team ? "red" : "blue") + (p.InWaitingRoom ? " waiting" : "")
                        + " kills " + p.Kills + " deaths " + p.Deaths + " captures " + p.Captures + " AI kills " + p.AiKills);
            }
            else s.AppendLine();
            // the lobby's room list, printed only when it has rooms
            var rooms = PhotonNetwork.GetRoomList();
            if (rooms.Length > 0) s.AppendLine("  lobby rooms: " + string.Join(", ", rooms.Select(r => r.name + " " + r.playerCount + "/" + r.maxPlayers)));
        }

        static void ShowPlayers(StringBuilder s)
        {
            // nothing at all is printed when no PlayerController exists
            var players = All<PlayerController>().ToList();
            if (players.Count == 0) return;
            s.AppendLine("Players:");
            foreach (var pc in players)
            {
                var view = pc.GetComponent<PhotonView>();
                var hs = pc.GetComponent<HealthSystem>();
                s.Append("  " + pc.name + " '" + pc.playerName + "' owner " + PlayerName(view != null ? view.owner : null) + (view != null && view.isMine ? " (yours)" : "")
                    + " team " + pc.curTeam + " class " + Class(pc.currentPower));
                // health, shield and death are read through Field by name, so any that cannot be
                // read print "?" or are left out
                if (hs != null)
                    s.Append(" health " + Fv(hs, "currentHealthValue") + "/" + Fv(hs, "maxHealthValue") + " shield " + Fv(hs, "currentSheildValue") + "/" + Fv(hs, "maxSheildValue")
                        + (true.Equals(Field(hs, "death")) ? " DEAD" : ""));
                // a locked flag shows only when the field reads as true, and "(controls off)" when
                // the controller is disabled
                s.AppendLine(" at " + V(pc.transform.position) + (pc.stunned ? " stunned" : "") + (true.Equals(Field(pc, "locked")) ? " locked" : "") + (pc.enabled ? "" : " (controls off)"));
            }
        }

        static void ShowWorld(StringBuilder s)
        {
            foreach (var b in All<BaseScript>())
                s.AppendLine("Base " + b.name + ": team " + b.currrentTeam + " health " + b.baseHealth);
            // capture points are listed in order of their id number
            var points = All<CapturePoint>().OrderBy(c => c.i_CapturePointIdNum).ToList();
            foreach (var c in points)
                s.AppendLine("Capture point " + c.i_CapturePointIdNum + " (" + c.name + "): " + (c.pointState == Team.None ? "neutral" : c.pointState.ToString())
                    + " control " + F(c.f_pointControl) + (c.isLocked ? " locked" : " open") + (true.Equals(Field(c, "isCaptured")) ? " captured" : "")
                    + " red in it " + c.playerListRedNum + " blue in it " + c.playerListBlueNum);
            // the points-locked time is shown only while cPChanged reads true
            foreach (var m in All<CapturePointManager>())
                s.AppendLine("Capture timer " + F(m.timer) + " s, open point " + (m.currentCP != null ? m.currentCP.name : "none")
                    + ", captures " + Fv(m, "numOfTimesCaptured") + (true.Equals(Field(m, "cPChanged")) ? ", points locked " + Fv(m, "cPChangedtimer") + " s" : ""));

            var bots = new List<string>();
            foreach (var a in All<BaseEnemyAI>()) bots.Add(Bot(a, "kamikaze", a.currentTeam, Field(a, "currentState")));
            foreach (var a in All<SecondEnemyAI>()) bots.Add(Bot(a, "shooter", a.currentTeam, Field(a, "currentState")));
            // ThirdAI's team is read through Field, and None is used when that gives no value
            foreach (var a in All<ThirdAI>()) bots.Add(Bot(a, "converter", (Team)(Field(a, "currentTeam") ?? Team.None), Field(a, "currentState")));
            if (bots.Count > 0) s.AppendLine("Bots:\n" + string.Join("\n", bots));

            // health packs and orbs are listed together, each named and placed
            var orbs = All<OrbScript>().Select(x => (x.ifHealthpack ? "health pack " : "orb ") + x.name + " at " + V(x.transform.position)).ToList();
            if (orbs.Count > 0) s.AppendLine("Pickups: " + string.Join(", ", orbs));
            var gm = GameManager.instance;
            // the game line is printed only when a GameManager instance exists
            if (gm != null)
                s.AppendLine("Game: " + (gm.gameStarted ? "started" : "not started") + ", orbs red " + gm.redteamOrbCount + " blue " + gm.blueteamOrbCount
                    + ", ready " + gm.numberOfPlayerWhoAreReady + ", class picked " + Class(gm.currentPower) + (gm.pickedTeam ? "" : ", no team picked"));
        }

        static string Bot(MonoBehaviour a, string kind, Team team, object state)
        {
            var hs = a.GetComponent<HealthSystem>();
            // the state is printed only when it was read, and health only when the bot has a
            // HealthSystem
            return "  " + a.name + " " + kind + " team " + team + (state != null ? " " + state : "")
                + (hs != null ? " health " + Fv(hs, "currentHealthValue") : "") + " at " + V(a.transform.position);
        }
    }
}
