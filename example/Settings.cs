// The project settings as the editor held them: layer names and the input manager's buttons and axes.
using UnityEngine;

namespace Example
{
    public static class Settings
    {
        /// <summary>
        /// These numbers must stay in step with the names Apply gives them. Prefabs builds the
        /// pickup mask as 1 &lt;&lt; LevelGeo (256) and puts the player's tag marker on Tags.
        /// </summary>
        public const int LevelGeo = 8, Walls = 10, Tags = 12, Red = 13, Blue = 14, TargetImage = 16;

        public static void Apply()
        {
            Host.SetLayer(LevelGeo, "LevelGeo");
            Host.SetLayer(Walls, "Walls");
            Host.SetLayer(Tags, "Tags");
            Host.SetLayer(Red, "RedTeam");
            Host.SetLayer(Blue, "BlueTeam");
            Host.SetLayer(TargetImage, "TargetImage");
            foreach (string axis in new[] { "Horizontal", "Vertical", "Mouse X", "Mouse Y" }) Host.SetAxis(axis, 0);
            Host.SetButton("Crouch", "LeftControl");
            Host.SetButton("Sprint", "LeftShift");
            Host.SetButton("Powers", "E");
            Host.SetButton("Teleport", "Q");
            Host.SetButton("Interaction", "R");
        }
    }
}
