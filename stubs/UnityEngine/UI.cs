// Stand-in for the engine's (Unity 5) UI: Text, Image, Button, Slider, CanvasRenderer and UnityEvent, plain state holders.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T>(T arg);
    public class UnityEvent
    {
        List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction a) { calls.Add(a); }
        public void Invoke() { foreach (UnityAction a in calls.ToArray()) a(); }
    }
    public class UnityEvent<T>
    {
        List<UnityAction<T>> calls = new List<UnityAction<T>>();
        public void AddListener(UnityAction<T> a) { calls.Add(a); }
        public void Invoke(T v) { foreach (UnityAction<T> a in calls.ToArray()) a(v); }
    }
}

namespace UnityEngine
{
    public class CanvasRenderer : Component
    {
        [NonSerialized] float from = 1, to = 1, start, duration;
        public void SetAlpha(float a) { from = to = a; duration = 0; }
        public float GetAlpha() { return duration <= 0 ? to : Mathf.Lerp(from, to, (Time.time - start) / duration); }
        internal void Fade(float alpha, float time) { from = GetAlpha(); to = alpha; start = Time.time; duration = time; }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public Material material;
        public CanvasRenderer canvasRenderer { get { return GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>(); } }
        /// <summary>
        /// ignoreTimeScale is ignored and the fade always follows Time.time, whereas Unity fades on
        /// unscaled time when the flag is true.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { canvasRenderer.Fade(alpha, duration); }
    }
    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }
    public class Image : Graphic
    {
        public enum Origin360 { Bottom, Right, Top, Left }
        public float fillAmount = 1;
        public int fillOrigin;
    }
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public float minValue, maxValue = 1;
        [SerializeField] float current;
        public SliderEvent onValueChanged = new SliderEvent();
        public float value
        {
            get { return current; }
            set { float v = Mathf.Clamp(value, minValue, maxValue); if (v == current) return; current = v; onValueChanged.Invoke(v); }
        }
    }
}
