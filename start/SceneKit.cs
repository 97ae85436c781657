// The pieces the scene is built from: objects, texts, buttons and blank art, made as the Unity
// scene made them, from the game's own components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;

public static partial class Scene
{
    static readonly Type[] ArtTypes = { typeof(AudioClip), typeof(Sprite), typeof(Material), typeof(Font),
        typeof(TMP_FontAsset), typeof(Texture2D), typeof(Texture) };

    // A new active object under parent (the scene root when null), on the parent's layer unless told.
    public static GameObject Obj(string name, Transform parent = null, string tag = null, string layer = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
            go.layer = parent.gameObject.layer;
        }
        if (tag != null)
            go.tag = tag;
        if (layer != null)
            go.layer = LayerMask.NameToLayer(layer);
        return go;
    }

    // A new object holding a T.
    public static T Add<T>(string name, Transform parent = null, string tag = null) where T : Component
    {
        return Obj(name, parent, tag).AddComponent<T>();
    }

    // Takes the tree out of the scene: Instantiate gives live copies of it.
    public static T Prefab<T>(T c) where T : Component
    {
        EngineHost.MakePrefab(c.gameObject);
        return c;
    }

    public static GameObject Prefab(GameObject go)
    {
        EngineHost.MakePrefab(go);
        return go;
    }

    public static BoxCollider Box(GameObject go, Vector3 size, bool trigger = true)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    // Blank art for every unset clip, sprite, material, font and texture field of c (arrays get one).
    public static T Blank<T>(T c) where T : Component
    {
        for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                Type art = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
                if (Array.IndexOf(ArtTypes, art) < 0)
                    continue;
                if (f.FieldType.IsArray)
                {
                    Array old = (Array)f.GetValue(c);
                    if (old == null || old.Length == 0)
                    {
                        Array a = Array.CreateInstance(art, 1);
                        a.SetValue(Art(art, f.Name), 0);
                        f.SetValue(c, a);
                    }
                }
                else if ((UnityEngine.Object)f.GetValue(c) == null)
                    f.SetValue(c, Art(art, f.Name));
            }
        }
        return c;
    }

    public static UnityEngine.Object Art(Type type, string name)
    {
        UnityEngine.Object o;
        if (type == typeof(AudioClip))
            o = AudioClip.Create(name, 44100, 1, 44100, false);
        else if (type == typeof(Sprite))
            o = Sprite.Create(new Texture2D(100, 100), new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
        else if (type == typeof(Material))
            o = new Material(Shader.Find("Sprites/Default"));
        else if (type == typeof(Texture) || type == typeof(Texture2D))
            o = new Texture2D(4, 4);
        else
            o = (UnityEngine.Object)Activator.CreateInstance(type);
        o.name = name;
        return o;
    }

    // A text on screen that the game animates in and out (TextMeshAnimController over a TextMeshPro).
    public static TextMeshAnimController TextAnim(string name, Transform parent, string text = "")
    {
        GameObject go = Obj(name, parent);
        TextMeshPro tmp = go.AddComponent<TextMeshPro>();
        tmp.text = text;
        TextMeshAnimController anim = go.AddComponent<TextMeshAnimController>();
        anim.obj = go;
        anim.textMesh = tmp;
        return anim;
    }

    public static TextMeshPro Text(string name, Transform parent, string text = "")
    {
        TextMeshPro tmp = Add<TextMeshPro>(name, parent);
        tmp.text = text;
        return tmp;
    }

    // A text whose key the game localizes (LocalizeText).
    public static TextMeshPro Localized(string name, Transform parent, string key)
    {
        TextMeshPro tmp = Text(name, parent, key);
        LocalizeText loc = tmp.gameObject.AddComponent<LocalizeText>();
        loc.key = key;
        return tmp;
    }

    // A clickable Button with its label as a child of the same name.
    public static Button Btn(string name, Transform parent, string label = "", bool visible = false)
    {
        GameObject go = Obj(name, parent);
        Box(go, new Vector3(1, 1, 1));
        Button b = go.AddComponent<Button>();
        b.visible = visible;
        b.textAnim = TextAnim(name, go.transform, label);
        return b;
    }

    // A TextMesh Pro button (Button2) clicked through its ButtonCollider.
    public static Button2 Btn2(string name, Transform parent, string label = "", bool visible = false)
    {
        GameObject go = Obj(name, parent);
        Box(go, new Vector3(1, 1, 1));
        Button2 b = go.AddComponent<Button2>();
        b.visible = visible;
        b.buttonCollider = go.AddComponent<ButtonCollider>();
        TextMeshAnimController text = TextAnim(name, go.transform, label);
        b.textMesh = text.textMesh;
        b.animController = text;
        return b;
    }

    // The text comes in from the left to x (instead of the screen's middle) and leaves to the right.
    public static void AnimAt(AnimController anim, float x, float spread)
    {
        anim.min_x = x - spread;
        anim.center_x = x;
        anim.max_x = x + spread;
    }

    // A ColorAnimation over its own renderer, as the buttons' and menus' highlight animations.
    public static ColorAnimation ColorAnim(string name, Transform parent, bool autostart = false)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<MeshRenderer>();
        ColorAnimation anim = go.AddComponent<ColorAnimation>();
        anim.autostart = autostart;
        return anim;
    }
}
