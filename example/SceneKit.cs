using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small helpers the scene builders share: what a scene file would hold, made in code.
/// </summary>
public static class SceneKit
{
    /// <summary>A new object under parent (world position when given), with tag, layer and active state.</summary>
    public static GameObject Obj(string name, GameObject parent = null, Vector3? position = null, string tag = null, int layer = 0, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        if (position.HasValue) go.transform.position = position.Value;
        if (tag != null) go.tag = tag;
        go.layer = layer;
        go.SetActive(active);
        return go;
    }

    /// <summary>Adds a component and fills it in, as the inspector would.</summary>
    public static T Add<T>(this GameObject go, Action<T> init = null) where T : Component
    {
        var c = go.AddComponent<T>();
        init?.Invoke(c);
        return c;
    }

    /// <summary>A UI object (RectTransform) under parent.</summary>
    public static GameObject Ui(string name, GameObject parent, bool active = true)
    {
        var go = Obj(name, parent, active: active);
        go.AddComponent<RectTransform>();
        return go;
    }

    public static Text Label(string name, GameObject parent, string text = "", bool active = true) =>
        Ui(name, parent, active).Add<Text>(t => t.text = text);

    public static Button Button(string name, GameObject parent, string caption, bool active = true)
    {
        var go = Ui(name, parent, active);
        go.Add<Text>(t => t.text = caption);
        return go.Add<Button>();
    }

    public static InputField Field(string name, GameObject parent) => Ui(name, parent).Add<InputField>();

    public static Slider Slider(string name, GameObject parent, float max, float value = 0, bool active = true) =>
        Ui(name, parent, active).Add<Slider>(s => { s.maxValue = max; s.value = value; });

    public static Toggle Toggle(string name, GameObject parent, bool on) => Ui(name, parent).Add<Toggle>(t => t.isOn = on);

    /// <summary>A silent placeholder clip of the given length (missing art).</summary>
    public static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    /// <summary>A host-made prefab: it never ticks; Instantiate makes live copies.</summary>
    public static GameObject Prefab(string name, string tag = null, int layer = 0) => Engine.Prefab(Obj(name, tag: tag, layer: layer));
}
