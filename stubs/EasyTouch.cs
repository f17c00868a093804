// Replaces the EasyTouch plugin (HedgehogTeam.EasyTouch) with a small working gesture reader:
// only the events and settings the scripts call. Each frame it reads the engine's touches.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public int fingerIndex;
        public Vector2 position;
        public GameObject pickedObject;
        public Camera pickedCamera;

        /// <summary>The point under the finger, z units in front of the camera.</summary>
        public Vector3 GetTouchToWorldPoint(float z) =>
            (pickedCamera ? pickedCamera : Camera.main).ScreenToWorldPoint(new Vector3(position.x, position.y, z));
    }

    public class EasyTouch : MonoBehaviour
    {
        public delegate void TouchStartHandler(Gesture gesture);
        public delegate void SimpleTapHandler(Gesture gesture);
        public delegate void DoubleTapHandler(Gesture gesture);

        static TouchStartHandler touchStart;
        static SimpleTapHandler simpleTap;
        static DoubleTapHandler doubleTap;

        public static event TouchStartHandler On_TouchStart { add { Ensure(); touchStart += value; } remove { touchStart -= value; } }
        public static event SimpleTapHandler On_SimpleTap { add { Ensure(); simpleTap += value; } remove { simpleTap -= value; } }
        public static event DoubleTapHandler On_DoubleTap { add { Ensure(); doubleTap += value; } remove { doubleTap -= value; } }

        /// <summary>A tap lifts within this time and distance of going down; a double tap follows within the time.</summary>
        const float tapTime = 0.3f, tapDistance = 30;

        static EasyTouch instance;
        public bool enableAutoSelect = true;
        public bool autoUpdatePickedObject = true;
        public LayerMask pickableLayers3D = -1;
        public List<Camera> touchCameras = new List<Camera>();
        [NonSerialized] readonly Dictionary<int, (Gesture gesture, Vector2 start, float time)> down = new Dictionary<int, (Gesture, Vector2, float)>();
        [NonSerialized] (Vector2 position, float time)? lastTap;

        static EasyTouch Ensure()
        {
            if (!instance) instance = new GameObject("EasyTouch").AddComponent<EasyTouch>();
            return instance;
        }

        public static void AddCamera(Camera cam)
        {
            if (!Ensure().touchCameras.Contains(cam)) instance.touchCameras.Add(cam);
        }

        public static void RemoveCamera(Camera cam) => Ensure().touchCameras.Remove(cam);
        public static void SetEnableAutoSelect(bool enable) => Ensure().enableAutoSelect = enable;
        public static void SetAutoUpdatePickedObject(bool value) => Ensure().autoUpdatePickedObject = value;
        public static LayerMask Get3DPickableLayer() => Ensure().pickableLayers3D;
        public static void Set3DPickableLayer(LayerMask mask) => Ensure().pickableLayers3D = mask;

        /// <summary>The main camera is a touch camera from the start.</summary>
        void Start()
        {
            if (Camera.main && !touchCameras.Contains(Camera.main)) touchCameras.Insert(0, Camera.main);
        }

        /// <summary>The object under the finger, by a ray from each touch camera.</summary>
        void Pick(Gesture g)
        {
            g.pickedObject = null;
            g.pickedCamera = null;
            if (!enableAutoSelect) return;
            foreach (var cam in touchCameras.ToArray())
                if (cam && Physics.Raycast(cam.ScreenPointToRay(g.position), out var hit, float.PositiveInfinity, pickableLayers3D))
                {
                    g.pickedObject = hit.collider.gameObject;
                    g.pickedCamera = cam;
                    return;
                }
        }

        void Update()
        {
            // Only the engine's touches are read, while EasyTouch also turns mouse input into
            // touches.
            foreach (var t in Input.touches)
            {
                if (t.phase == TouchPhase.Began)
                {
                    var g = new Gesture { fingerIndex = t.fingerId, position = t.position };
                    Pick(g);
                    down[t.fingerId] = (g, t.position, Time.unscaledTime);
                    touchStart?.Invoke(g);
                    continue;
                }
                if (!down.TryGetValue(t.fingerId, out var d)) continue;
                d.gesture.position = t.position;
                if (autoUpdatePickedObject) Pick(d.gesture);
                if (t.phase != TouchPhase.Ended) continue;
                down.Remove(t.fingerId);
                if (Time.unscaledTime - d.time > tapTime || Vector2.Distance(d.start, t.position) > tapDistance) continue;
                simpleTap?.Invoke(d.gesture);
                if (lastTap is var (p, time) && Time.unscaledTime - time <= tapTime && Vector2.Distance(p, t.position) <= tapDistance)
                {
                    lastTap = null;
                    doubleTap?.Invoke(d.gesture);
                }
                else lastTap = (t.position, Time.unscaledTime);
            }
        }
    }
}
