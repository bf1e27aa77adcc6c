// Stand-in for Unity's player loop: the life of scripts (Awake, OnEnable/OnDisable, Start, Update,
// LateUpdate), frames of 0.02 s, coroutines, scene loading, Instantiate and the trigger contacts
// that the host reports in place of physics. Called by the host example, not by the game.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine { public MonoBehaviour owner; public IEnumerator steps; public float wait; public float started; }
        class Contact { public Collider other, trigger; public bool begun, ending; }

        /// <summary>The scene's objects; a prefab's leave it through Prefab.</summary>
        public static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> doomed = new List<Object>();
        internal static List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static int? nextScene;
        static bool loading;
        static List<Routine> routines = new List<Routine>();
        static List<Contact> contacts = new List<Contact>();

        public static void Frame()
        {
            Time.time += Time.deltaTime;
            foreach (var c in contacts.ToList())
            {
                contacts.Remove(c);
                if (!Touching(c.other) || !Touching(c.trigger)) continue;
                string message = c.ending ? "OnTriggerExit" : c.begun ? "OnTriggerStay" : "OnTriggerEnter";
                if (!c.ending) contacts.Add(c);
                c.begun = true;
                Send(c.trigger, message, c.other);
                Send(c.other, message, c.trigger);
            }
            foreach (var m in Scripts()) if (m.live && !m.started) { m.started = true; Call(m, "Start"); }
            foreach (var m in Scripts()) if (m.live && m.started) Call(m, "Update");
            foreach (var r in routines.ToList())
            {
                if (r.owner == null || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (r.started < Time.time && (r.wait -= Time.deltaTime) <= 1e-4f && !Step(r)) routines.Remove(r);
            }
            foreach (var m in Scripts()) if (m.live && m.started) Call(m, "LateUpdate");
            Input.pressed.Clear();
            Flush();
            if (nextScene is int scene)
            {
                nextScene = null;
                foreach (var g in objects.Where(g => g.transform.parent == null && !g.kept).ToList()) Kill(g);
                int before = objects.Count;
                loading = true;
                SceneManager.builders[scene]();
                loading = false;
                foreach (var g in objects.Skip(before).Where(g => g.transform.parent == null).ToList()) Refresh(g);
                // Loads are marked done as soon as the new scene is built, even when
                // allowSceneActivation is false, whereas Unity holds such a scene back until the
                // flag is set.
                loads.ForEach(l => l.isDone = true);
                loads.Clear();
                Flush();
            }
        }

        /// <summary>The host says when OTHER's collider starts or stops touching a trigger.</summary>
        public static void Touch(Collider other, Collider trigger, bool touching)
        {
            if (touching) contacts.Add(new Contact { other = other, trigger = trigger });
            else contacts.Where(c => c.other == other && c.trigger == trigger).ToList().ForEach(c => c.ending = true);
        }

        /// <summary>Takes a prefab's objects out of the scene: they are copied by Instantiate, never run.</summary>
        public static void Prefab(GameObject root)
        {
            objects.Remove(root);
            foreach (Transform t in root.transform) Prefab(t.gameObject);
        }

        /// <summary>Calls a script's method by name, public or not, as Unity sends messages; errors are logged.</summary>
        public static void Call(MonoBehaviour script, string method, object arg = null)
        {
            var m = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try { m?.Invoke(script, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Console.WriteLine($"Exception in {script.GetType().Name}.{method}: {e.InnerException}"); }
        }

        static bool Touching(Collider c) => c != null && c.enabled && c.gameObject.activeInHierarchy;

        /// <summary>To the collider's object and to the object of the Rigidbody above it.</summary>
        static void Send(Collider to, string message, Collider arg)
        {
            var body = to.transform;
            while (body != null && body.GetComponent<Rigidbody>() == null) body = body.parent;
            foreach (var g in new[] { to.gameObject, body?.gameObject }.Distinct().Where(g => g != null))
                g.SendMessage(message, arg);
        }

        static List<MonoBehaviour> Scripts() =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(m => m.live).ToList();

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            var r = new Routine { owner = owner, steps = steps, started = Time.time };
            if (Step(r)) routines.Add(r);
        }

        static bool Step(Routine r)
        {
            if (!r.steps.MoveNext()) return false;
            // Only WaitForSeconds delays a step here. Any other yielded value, such as an
            // AsyncOperation or a nested IEnumerator, waits just one frame, whereas Unity waits
            // for it to finish.
            r.wait = (r.steps.Current as WaitForSeconds)?.seconds ?? 0;
            return true;
        }

        /// <summary>Awake once, then OnEnable or OnDisable as the script's object and switch now stand.</summary>
        internal static void Refresh(MonoBehaviour m)
        {
            if (loading || m.destroyed) return;
            bool active = m.gameObject.activeInHierarchy;
            if (active && !m.awoken) { m.awoken = true; Call(m, "Awake"); }
            bool live = active && m.enabled;
            if (live == m.live) return;
            m.live = live;
            Call(m, live ? "OnEnable" : "OnDisable");
        }

        internal static void Refresh(GameObject g)
        {
            foreach (var m in g.GetComponents<MonoBehaviour>()) Refresh(m);
            foreach (Transform t in g.transform) Refresh(t.gameObject);
        }

        static void Flush()
        {
            foreach (var o in doomed.ToList()) Kill(o);
            doomed.Clear();
        }

        static void Kill(Object o)
        {
            o.destroyed = true;
            if (o is Component c) { c.gameObject.components.Remove(c); return; }
            var g = (GameObject)o;
            foreach (Transform t in g.transform) Kill(t.gameObject);
            g.components.ForEach(k => k.destroyed = true);
            g.transform.parentTransform?.children.Remove(g.transform);
            objects.Remove(g);
        }

        internal static T Clone<T>(T original, Vector3 position) where T : Object
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var source = (original as Component)?.gameObject ?? (GameObject)(Object)original;
            var copy = Copy(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (var c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
                for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(c, Remap(f.GetValue(c), map));
            copy.transform.position = position;
            Refresh(copy);
            return (T)map[original];
        }

        static GameObject Copy(GameObject g, Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(g.name, g.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes) { tag = g.tag, active = g.active };
            map[g] = copy;
            map[g.transform] = copy.transform;
            copy.transform.localPosition = g.transform.localPosition;
            copy.transform.localEulerAngles = g.transform.localEulerAngles;
            copy.transform.parentTransform = parent;
            parent?.children.Add(copy.transform);
            foreach (var c in g.components.Skip(1))
            {
                var k = (Component)c.Copy();
                map[c] = k;
                copy.components.Add(k);
            }
            foreach (Transform t in g.transform) Copy(t.gameObject, copy.transform, map);
            return copy;
        }

        /// <summary>A reference into the copied hierarchy, also in arrays and event listeners, points at the copy.</summary>
        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (value is UnityEvent e) return new UnityEvent { calls = e.calls.Select(c => ((Object)Remap(c.target, map), c.method)).ToList() };
            // Only Objects, UnityEvents and arrays are remapped, so lists and dictionaries stay
            // shared with the original after the shallow field copy; Unity's Instantiate gives the
            // copy its own.
            if (!(value is Array a)) return value;
            var copy = (Array)a.Clone();
            for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
            return copy;
        }
    }
}
