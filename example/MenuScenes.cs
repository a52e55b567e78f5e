// Scenes 0 (main menu) and 2 (credits), laid out in code as the editor held them.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static class MenuScenes
    {
        /// <summary>
        /// Shared by every LookedButton: Idle is its starting text colour and Off its ending one,
        /// which goes with the grey endingMat.
        /// </summary>
        static readonly Color Idle = new Color(0.6f, 0.9f, 1f, 1f), Off = new Color(0.4f, 0.4f, 0.4f, 1f);

        /// <summary>
        /// Each scene builds its own camera. The MainCamera tag is what Camera.main looks for, so
        /// scripts that reach the camera that way find this one.
        /// </summary>
        static GameObject Camera()
        {
            var cam = Make.Obj("Main Camera", null, new Vector3(0, 1, -10), typeof(Camera));
            cam.tag = "MainCamera";
            return cam;
        }

        // a menu button with its looks: NewButtonScript materials and text colours, HoloGram flicker while
        // hovered (the pointer enter/exit events the editor's EventTrigger sent), and optionally UiEnabledBlink
        public static Button LookedButton(string name, Transform parent, Action onClick, string caption, bool blink = false)
        {
            var b = Make.Button(name, parent, onClick, caption);
            var looks = b.gameObject.AddComponent<NewButtonScript>();
            looks.startingMat = Make.Material("HoloButton", new Color(0.2f, 0.6f, 1f, 0.8f));
            looks.mouseOverMat = Make.Material("HoloButtonOver", new Color(0.5f, 0.9f, 1f, 1f));
            looks.endingMat = Make.Material("HoloButtonDisabled", new Color(0.3f, 0.3f, 0.3f, 0.5f));
            looks.startingColor = Idle;
            looks.endingColor = Off;
            var holo = b.gameObject.AddComponent<HoloGram>();
            var pointer = b.gameObject.AddComponent<Pointer>();
            // The listeners capture this button's own looks and holo, so pointer enter and exit
            // drive only the button under the pointer.
            pointer.enter.AddListener(() => { looks.MouseOverEnterLanvilia(); holo.MouseOver(); });
            pointer.exit.AddListener(() => { looks.MouseOverExitLanvilia(); holo.MouseUnder(); });
            if (blink)
            {
                b.gameObject.AddComponent<Animator>();
                b.gameObject.AddComponent<UiEnabledBlink>();
            }
            return b;
        }

        public static void Menu()
        {
            Camera();
            var select = Make.Add<selectManager>("selectManager");
            var menu = Make.Add<MainMenuUIManager>("MainMenuUIManager");
            menu.Version = "1";

            var canvas = Make.UI("Canvas", null).transform;
            Make.Text("Title", canvas, "Team shooter").fontSize = 60;

            var main = Make.UI("MainMenuScreen", canvas);
            var field = Make.Image("RoomName", main.transform);
            var placeholder = Make.Text("RoomNamePlaceholder", field.transform, "Enter a room name...");
            var roomName = Make.Text("RoomNameText", field.transform, "");
            // Registers a setter under the field's name. Setting "abc" shows it in RoomNameText
            // and hides the placeholder; setting "" brings the placeholder back.
            Make.Fields["RoomName"] = s => { roomName.text = s; placeholder.gameObject.SetActive(s == ""); };
            // The Text component itself is passed, so enterString sees what the field holds when
            // Host is clicked, not when the scene is built.
            LookedButton("Host", main.transform, () => { menu.selectJoining(false); select.enterString(roomName); }, "Host Game", true);

            var join = Make.UI("JoinScreen", canvas);
            // The join screen starts hidden. Join and Back swap it with the main screen, so only
            // one of the two is shown at a time.
            join.SetActive(false);
            Make.Text("JoinTitle", join.transform, "Games");
            var list = Make.UI("RoomList", join.transform);
            var spawner = list.AddComponent<ButtonSpawner>();
            spawner.rect = (RectTransform)list.transform;
            spawner.buttonPrefab = RoomRow(canvas);

            LookedButton("Join", main.transform, () =>
            {
                menu.selectJoining(true);
                main.SetActive(false);
                join.SetActive(true);
                // The list is refreshed on each opening, so the rows follow the lobby as it stands
                // when Join is pressed.
                spawner.refresh();
            }, "Join Game", true);
            LookedButton("Credits", main.transform, () => menu.LoadCredits(), "Credits");
            LookedButton("Exit", main.transform, () => menu.ExitGame(), "Exit");

            LookedButton("Refresh", join.transform, () => { menu.reJoinlobby(); spawner.refresh(); }, "Refresh");
            LookedButton("Back", join.transform, () => { join.SetActive(false); main.SetActive(true); }, "Back");
        }

        // the room row ButtonSpawner copies: a button joining its room, its Text showing "name n/max"; kept
        // under an inactive holder so it is never messaged or shown, as a prefab asset
        static GameObject RoomRow(Transform canvas)
        {
            var holder = Make.UI("Templates", canvas);
            holder.SetActive(false);
            // This button gets no click action. Its click reaches
            // JoinButtonScript.JoinSelectedRoom by name through OnClickCall, and copies of the row
            // carry both components along.
            var row = Make.Button("RoomButton", holder.transform, null, "Room");
            var joinScript = row.gameObject.AddComponent<JoinButtonScript>();
            var call = row.gameObject.AddComponent<OnClickCall>();
            call.target = joinScript;
            call.method = "JoinSelectedRoom";
            return row.gameObject;
        }

        public static void Credits()
        {
            Camera();
            // global:: is needed because inside MenuScenes the bare name Credits means the static
            // method this line sits in, not the Credits behaviour.
            var credits = Make.Add<global::Credits>("Credits");
            var canvas = Make.UI("Canvas", null).transform;
            var screen = Make.UI("CreditsScreen", canvas);
            Make.Text("CreditsTitle", screen.transform, "Credits").fontSize = 48;
            Make.Text("CreditsText", screen.transform, "A team shooter. Thanks for playing!");
            LookedButton("Back", screen.transform, () => credits.LoadMainScene(), "Main Menu");
        }
    }
}
