// Stand-in for the Unity engine: MonoBehaviour with its messages, Invoke and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awakened, enabledNow, started;

        public static void print(object message) => Debug.Log(message);

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));

        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);

        public Coroutine StartCoroutine(string methodName) =>
            StartCoroutine((IEnumerator)Method(GetType(), methodName, 0)?.Invoke(this, null), methodName);

        public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);

        Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this, routine = routine, name = methodName };
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var c in Engine.coroutines.Where(c => c.owner == this && c.name == methodName)) c.stopped = true;
        }

        public void StopAllCoroutines()
        {
            foreach (var c in Engine.coroutines.Where(c => ReferenceEquals(c.owner, this))) c.stopped = true;
        }

        /// <summary>Awake once and OnEnable or OnDisable as the object's state now asks.</summary>
        internal void Sync()
        {
            bool active = gameObject.activeInHierarchy;
            if (active && !awakened)
            {
                awakened = true;
                Message("Awake");
                active = gameObject.activeInHierarchy;
            }
            bool on = active && m_enabled && !destroyed;
            if (on && !enabledNow)
            {
                enabledNow = true;
                Message("OnEnable");
            }
            else if (!on && enabledNow)
            {
                enabledNow = false;
                Message("OnDisable");
            }
            if (!active) StopAllCoroutines();
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo Method(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name, parameters), out var m)) return m;
            for (var t = type; m == null && t != null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == parameters);
            return methods[(type, name, parameters)] = m;
        }

        /// <summary>Calls the named method if the script has one, as Unity's messages do.</summary>
        internal void Message(string name, object arg = null)
        {
            var m = arg != null ? Method(GetType(), name, 1) ?? Method(GetType(), name, 0) : Method(GetType(), name, 0);
            if (m == null) return;
            try { m.Invoke(this, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Engine.LogException(e.InnerException); }
        }
    }

    public class YieldInstruction { }

    public class WaitForEndOfFrame : YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime
    {
        public float waitTime;
        public WaitForSecondsRealtime(float time) { waitTime = time; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal bool stopped, done, endOfFrame, realtime;
        internal float until;
        internal int frame;

        internal void Step()
        {
            if (stopped || !owner || routine == null) { done = true; return; }
            bool more = false;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Engine.LogException(e); }
            if (!more || stopped) { done = true; return; }
            var current = routine.Current;
            endOfFrame = current is WaitForEndOfFrame;
            realtime = current is WaitForSecondsRealtime;
            // Step sets a wait only for WaitForEndOfFrame, WaitForSeconds and
            // WaitForSecondsRealtime, and Ready checks only that wait. Any other yielded value, a
            // Coroutine or nested IEnumerator included, therefore waits a single frame. Unity
            // instead waits until the yielded routine has finished.
            until = current is WaitForSeconds w ? Time.time + w.seconds
                : current is WaitForSecondsRealtime r ? Time.unscaledTime + r.waitTime : 0;
            frame = Time.frameCount + (endOfFrame && !Engine.inEndOfFrame ? 0 : 1);
        }

        internal bool Ready(bool endPhase) =>
            !done && !stopped && endOfFrame == endPhase && Time.frameCount >= frame
            && (realtime ? Time.unscaledTime : Time.time) >= until;
    }
}
