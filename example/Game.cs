// Starts the game as the built player would: project settings, prefabs, the three scenes, then scene 0.
using UnityEngine;

namespace Example
{
    public static class Game
    {
        public static void Start()
        {
            Host.Reset();
            Make.Fields.Clear();
            Settings.Apply();
            Prefabs.Register();
            Host.RegisterScene(0, () => { Make.Fields.Clear(); MenuScenes.Menu(); });
            Host.RegisterScene(1, () => { Make.Fields.Clear(); MatchScene.Build(); });
            Host.RegisterScene(2, () => { Make.Fields.Clear(); MenuScenes.Credits(); });
            Host.LoadScene(0);
        }
    }
}
