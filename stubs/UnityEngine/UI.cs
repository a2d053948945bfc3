// Stand-in of Unity's UI package (UnityEngine.UI) and Canvas: widgets that hold their values;
// nothing is drawn. Image.CrossFadeAlpha moves color.a over time in the frame loop.
using System;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        string textValue = "";

        public string text { get => textValue; set => textValue = value ?? ""; }
        public bool resizeTextForBestFit;
    }

    public class Image : Graphic
    {
        [NonSerialized] bool fading, fadeUnscaled;
        [NonSerialized] float fadeFrom, fadeTo, fadeDuration, fadeElapsed;

        /// <summary>Moves color.a to alpha linearly over duration seconds (scaled time unless ignoreTimeScale).</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            // Unity's Graphic.CrossFadeAlpha tweens the CanvasRenderer alpha and leaves color
            // unchanged. Reading color.a here shows a fade that Unity's color would not show.
            fading = false;
            if (Mathf.Approximately(color.a, alpha)) return;
            if (duration <= 0f) { color.a = alpha; return; }
            fading = true;
            fadeUnscaled = ignoreTimeScale;
            fadeFrom = color.a; fadeTo = alpha; fadeDuration = duration; fadeElapsed = 0f;
        }

        internal override void EngineFrame()
        {
            if (!fading) return;
            fadeElapsed += fadeUnscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            color.a = Mathf.Lerp(fadeFrom, fadeTo, fadeElapsed / fadeDuration);
            if (fadeElapsed >= fadeDuration - 1e-5f) { color.a = fadeTo; fading = false; }
        }
    }

    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, selectedColor, disabledColor;
        public float colorMultiplier, fadeDuration;

        public static ColorBlock defaultColorBlock => new ColorBlock
        {
            normalColor = new Color(1f, 1f, 1f, 1f),
            highlightedColor = new Color(0.9607843f, 0.9607843f, 0.9607843f, 1f),
            pressedColor = new Color(0.78431374f, 0.78431374f, 0.78431374f, 1f),
            selectedColor = new Color(0.9607843f, 0.9607843f, 0.9607843f, 1f),
            disabledColor = new Color(0.78431374f, 0.78431374f, 0.78431374f, 0.5f),
            colorMultiplier = 1f,
            fadeDuration = 0.1f,
        };
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public ColorBlock colors = ColorBlock.defaultColorBlock;
    }

    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    public class Slider : Selectable
    {
        float max = 1f, current;

        public float maxValue { get => max; set { max = value; Set(current); } }
        public float value { get => current; set => Set(value); }

        /// <summary>
        /// The lower bound is fixed at 0 here. Unity's Slider also has a minValue and clamps
        /// between it and maxValue.
        /// </summary>
        void Set(float v) => current = Mathf.Clamp(v, 0f, max);
    }

    public class InputField : Selectable
    {
        string textValue = "";

        public string text { get => textValue; set => textValue = value ?? ""; }
    }
}
