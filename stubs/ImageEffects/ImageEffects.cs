// Stand-in for Unity Standard Assets image effects: camera effects reduced to behaviours that are only switched on and off (no rendering).
namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : UnityEngine.MonoBehaviour { }
    public class MotionBlur : UnityEngine.MonoBehaviour { }
    public class Fisheye : UnityEngine.MonoBehaviour { }
}
