// The host side of the UnityEngine stand-in: what Unity's player does around the game's scripts
// (scene load, the frame loop, input from the device). The start and the tests drive it.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 1f / 60f;

        public static bool Loading;
        public static bool QuitRequested;

        static bool s_QuitSent;
        static GameObject s_ClickNext;
        static GameObject s_MouseDownObject;

        // a fresh world: no objects, time 0, input cleared, default layers, seeded Random, PlayerPrefs from dataPath
        public static void Reset(string dataPath, int seed)
        {
            World.Clear();
            Loading = false;
            QuitRequested = false;
            s_QuitSent = false;
            Time.Reset();
            Input.Reset();
            Physics.Reset();
            LayerMask.ResetLayers();
            Random.InitState(seed);
            s_ClickNext = null;
            s_MouseDownObject = null;
            Directory.CreateDirectory(dataPath);
            Application.persistentDataPath = Path.GetFullPath(dataPath);
            PlayerPrefs.Load();
        }

        // Awake and OnEnable for every component of every active object created while loading, in creation order
        public static void EndLoad()
        {
            Loading = false;
            World.RefreshAll();
        }

        // go and its children leave the scene; Instantiate(go) gives live objects
        public static void MakePrefab(GameObject go)
        {
            bool wasInScene = go.InScene;
            go.m_Prefab = true;
            if (wasInScene) World.RefreshTree(go);
        }

        public static void AddLayer(string name, int index) { LayerMask.s_Names[index] = name; }

        public static IEnumerable<GameObject> SceneObjects() { return World.LiveObjects(); }

        public static void PressKeys(params KeyCode[] keys) { Input.s_PressOnce.UnionWith(keys); }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down) Input.s_HeldNext.Add(key); else Input.s_HeldNext.Remove(key);
        }

        public static void SetMouse(Vector3 screenPos, bool buttonDown)
        {
            Input.s_MousePosNext = screenPos;
            Input.s_MouseNext = buttonDown;
        }

        /// <summary>
        /// Click sends OnMouseDown, OnMouseUp and OnMouseUpAsButton to go within one frame,
        /// whatever lies in front of it. Unity sends them over separate presses to the collider its
        /// raycast hits.
        /// </summary>
        public static void Click(GameObject go)
        {
            s_ClickNext = go;
            Camera cam = null;
            foreach (Camera c in Camera.allCameras)
                if ((c.cullingMask & (1 << go.layer)) != 0 && (cam == null || c.depth > cam.depth)) cam = c;
            if (cam != null) Input.s_MousePosNext = cam.WorldToScreenPoint(go.transform.position);
            Input.s_MouseOnce = true;
        }

        /// <summary>
        /// Each frame sends Start, Update and LateUpdate but never FixedUpdate, and steps physics
        /// once after LateUpdate. Unity's player runs FixedUpdate and physics on a fixed timestep
        /// before Update.
        /// </summary>
        public static void Frame(float dt)
        {
            Time.Advance(dt);
            Input.BeginFrame();
            MouseEvents();

            foreach (MonoBehaviour mb in World.Behaviours())
                if (!mb.m_Started && mb.m_Awoken && !mb.m_Destroyed && mb.isActiveAndEnabled) { mb.m_Started = true; mb.Message("Start", null); }
            foreach (MonoBehaviour mb in World.Behaviours())
                if (mb.m_Started && !mb.m_Destroyed && mb.isActiveAndEnabled) mb.Message("Update", null);
            foreach (MonoBehaviour mb in World.Behaviours()) mb.RunCoroutines(false);
            foreach (MonoBehaviour mb in World.Behaviours())
                if (mb.m_Started && !mb.m_Destroyed && mb.isActiveAndEnabled) mb.Message("LateUpdate", null);
            Physics.Step();
            World.ProcessDestroys();
            foreach (MonoBehaviour mb in World.Behaviours()) mb.RunCoroutines(true);
            Input.EndFrame();
            if (QuitRequested && !s_QuitSent)
            {
                s_QuitSent = true;
                foreach (MonoBehaviour mb in World.Behaviours())
                    if (mb.m_Awoken && !mb.m_Destroyed && mb.gameObject.activeInHierarchy) mb.Message("OnApplicationQuit", null);
            }
        }

        // OnMouseDown/OnMouseUp/OnMouseUpAsButton: for a Click on its object, else for the collider under mouse button 0
        static void MouseEvents()
        {
            if (s_ClickNext != null)
            {
                GameObject go = s_ClickNext;
                s_ClickNext = null;
                s_MouseDownObject = null;
                if (!go || !go.activeInHierarchy) return;
                SendMouse(go, "OnMouseDown");
                SendMouse(go, "OnMouseUp");
                SendMouse(go, "OnMouseUpAsButton");
                return;
            }
            if (Input.GetMouseButtonDown(0))
            {
                s_MouseDownObject = Pick(Input.mousePosition);
                if (s_MouseDownObject != null) SendMouse(s_MouseDownObject, "OnMouseDown");
            }
            else if (Input.GetMouseButtonUp(0) && s_MouseDownObject != null)
            {
                GameObject go = s_MouseDownObject;
                s_MouseDownObject = null;
                if (!go || !go.activeInHierarchy) return;
                SendMouse(go, "OnMouseUp");
                if (Pick(Input.mousePosition) == go) SendMouse(go, "OnMouseUpAsButton");
            }
        }

        // like Unity's, mouse messages reach disabled behaviours too (enabled only gates Start/Update/...)
        static void SendMouse(GameObject go, string message)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_Destroyed && mb.m_Awoken && go.activeInHierarchy) mb.Message(message, null);
            }
        }

        // the nearest collider under a screen point, through each camera from the front one
        static GameObject Pick(Vector3 screenPos)
        {
            var cams = new List<Camera>(Camera.allCameras);
            cams.Sort((a, b) => b.depth.CompareTo(a.depth));
            foreach (Camera cam in cams)
            {
                Vector3 v = cam.ScreenToViewportPoint(screenPos);
                if (v.x < 0f || v.x > 1f || v.y < 0f || v.y > 1f) continue;
                Ray ray = new Ray(cam.ViewportToWorldPoint(new Vector3(v.x, v.y, 0f)) - Vector3.forward * 10000f, Vector3.forward);
                RaycastHit[] hits = Physics.RaycastAll(ray, float.PositiveInfinity, cam.cullingMask & Physics.DefaultRaycastLayers);
                if (hits.Length > 0) return hits[0].collider.gameObject;
            }
            return null;
        }
    }
}
