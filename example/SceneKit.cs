// Helpers the scene builders use to make what a Unity scene file holds: GameObjects with components,
// UI pieces, blank placeholder art and sounds, prefabs, and inspector wiring of persistent listeners.
using System;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class SceneKit
{
    /// <summary>A GameObject under the parent (world position kept at the parent's origin).</summary>
    public static GameObject Go(string name, Transform parent = null, Vector3 localPosition = default(Vector3))
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = localPosition;
        return go;
    }

    /// <summary>A GameObject with one component, returned.</summary>
    public static T Go<T>(string name, Transform parent = null, Vector3 localPosition = default(Vector3)) where T : Component
    {
        return Go(name, parent, localPosition).AddComponent<T>();
    }

    /// <summary>A UI GameObject (with a RectTransform).</summary>
    public static GameObject Ui(string name, Transform parent, Vector2 anchoredPosition = default(Vector2), Vector2 size = default(Vector2))
    {
        GameObject go = Go(name, parent);
        RectTransform rt = go.AddComponent<RectTransform>();
        rt.anchoredPosition = anchoredPosition;
        if (size != Vector2.zero) rt.sizeDelta = size;
        return go;
    }

    public static T Ui<T>(string name, Transform parent, Vector2 anchoredPosition = default(Vector2)) where T : Component
    {
        return Ui(name, parent, anchoredPosition).AddComponent<T>();
    }

    public static Text Text(string name, Transform parent, string text = "", Vector2 anchoredPosition = default(Vector2))
    {
        Text t = Ui<Text>(name, parent, anchoredPosition);
        t.text = text;
        return t;
    }

    public static Image Image(string name, Transform parent, Vector2 anchoredPosition = default(Vector2))
    {
        Image image = Ui<Image>(name, parent, anchoredPosition);
        image.sprite = Sprite(name, 64, 64);
        return image;
    }

    /// <summary>A button with an image; the calls are wired as the inspector would (persistent listeners).</summary>
    public static Button Button(string name, Transform parent, params UnityAction[] onClick)
    {
        Image image = Image(name, parent);
        Button button = image.gameObject.AddComponent<Button>();
        button.targetGraphic = image;
        foreach (UnityAction call in onClick) Wire(button.onClick, call);
        return button;
    }

    /// <summary>
    /// Stretches the graphic over its parent (anchors 0 to 1), as a full-screen panel or a popup's
    /// background is: a tap anywhere on the screen that reaches it stops there.
    /// </summary>
    public static T FullScreen<T>(T graphic) where T : Graphic
    {
        RectTransform rt = graphic.GetComponent<RectTransform>();
        rt.anchorMin = Vector2.zero;
        rt.anchorMax = Vector2.one;
        return graphic;
    }

    /// <summary>A linear CurveFader on the object's own Text or Image.</summary>
    public static CurveFader Fader(GameObject go)
    {
        CurveFader fader = go.AddComponent<CurveFader>();
        Text text = go.GetComponent<Text>();
        Image image = go.GetComponent<Image>();
        fader.targetTexts = text != null ? new[] { text } : new Text[0];
        fader.targetImages = image != null ? new[] { image } : new Image[0];
        fader.targetSpriteRederers = new SpriteRenderer[0];
        fader.fadingCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        return fader;
    }

    /// <summary>An inspector-wired listener.</summary>
    public static void Wire(UnityEventBase ev, UnityAction call)
    {
        UnityEventTools.AddPersistentListener(ev, call);
    }

    /// <summary>A blank sprite (placeholder art) of the given pixel size, 100 pixels a unit.</summary>
    public static Sprite Sprite(string name, int width, int height)
    {
        Sprite sprite = UnityEngine.Sprite.Create(new Texture2D(width, height), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f), 100f);
        sprite.name = name;
        return sprite;
    }

    public static SpriteRenderer SpriteRenderer(string name, Transform parent, int width = 100, int height = 100, Vector3 localPosition = default(Vector3))
    {
        SpriteRenderer sr = Go<SpriteRenderer>(name, parent, localPosition);
        sr.sprite = Sprite(name, width, height);
        return sr;
    }

    /// <summary>A blank sound (placeholder) of the given length.</summary>
    public static AudioClip Clip(string name, float seconds = 0.5f)
    {
        return AudioClip.Create(name, Mathf.Max(1, Mathf.RoundToInt(seconds * 44100)), 1, 44100, false);
    }

    /// <summary>Makes the hierarchy a prefab: kept out of the scene, only copied by Instantiate or the pool.</summary>
    public static T Prefab<T>(T obj) where T : UnityEngine.Object
    {
        return Engine.Asset(obj);
    }

    /// <summary>An animator with a new controller on the GameObject.</summary>
    public static AnimatorController Animator(GameObject go)
    {
        Animator animator = go.GetComponent<Animator>() ?? go.AddComponent<Animator>();
        AnimatorController controller = new AnimatorController();
        animator.runtimeAnimatorController = controller;
        return controller;
    }
}
