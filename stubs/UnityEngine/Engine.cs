// Stand-in for the Unity engine (not Unity; it draws nothing): the loaded scene, the frame loop that
// the host runs, physics, and the messages that it sends to scripts by name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<(GameObject obj, float time)> destroys = new List<(GameObject, float)>();
        static HashSet<(BoxCollider, BoxCollider)> contacts = new HashSet<(BoxCollider, BoxCollider)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int frame;

        // Runs frames for that much game time
        public static void Run(float seconds)
        {
            for (int i = 0; i < MathF.Round(seconds / Time.fixedDeltaTime); ++i)
                Step();
        }

        // One frame: Start, FixedUpdate, physics, Update, coroutines, OnGUI, then the frame's destroys and scene load
        public static void Step()
        {
            frame++;
            // Every frame here lasts exactly Time.fixedDeltaTime and runs one FixedUpdate. In
            // Unity, frame length varies, and a frame may run zero or several FixedUpdates.
            Time.time = frame * Time.fixedDeltaTime;
            StartScripts();
            Send("FixedUpdate");
            Physics();
            Send("Update");
            foreach (MonoBehaviour script in FindObjectsOf<MonoBehaviour>())
                script.Resume();
            Send("OnGUI");
            Input.keysDown.Clear();
            foreach (var due in destroys.Where(d => d.time <= Time.time + 0.0001f).ToList())
            {
                destroys.Remove(due);
                Remove(due.obj);
            }
            if (SceneManager.LoadPending())
                StartScripts();
        }

        // Every object of the loaded scene, active or not
        internal static IEnumerable<GameObject> Scene() => roots.ToList().SelectMany(root => root.transform.Tree()).Select(t => t.gameObject);

        // Replaces the scene's objects by a new scene's
        internal static void Clear()
        {
            roots.ToList().ForEach(Remove);
            destroys.Clear();
            contacts.Clear();
        }

        internal static object Call(object target, string name, object[] args)
        {
            var key = (target.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                var types = args.Select(a => a.GetType()).ToArray();
                methods[key] = method = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, types);
            }
            return method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        static List<T> FindObjectsOf<T>() where T : Component => Scene().SelectMany(o => o.components.OfType<T>()).ToList();

        static void StartScripts()
        {
            foreach (MonoBehaviour script in FindObjectsOf<MonoBehaviour>().Where(s => !s.started && s.isActiveAndEnabled))
            {
                script.started = true;
                Call(script, "Start", new object[0]);
            }
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour script in FindObjectsOf<MonoBehaviour>())
            {
                if (script.started && script.isActiveAndEnabled)
                    Call(script, message, new object[0]);
            }
        }

        static void Remove(GameObject obj)
        {
            if (obj.destroyed)
                return;
            if (obj.transform.parent == null)
                roots.Remove(obj);
            else
                obj.transform.parent.children.Remove(obj.transform);
            foreach (Transform t in obj.transform.Tree())
            {
                t.gameObject.destroyed = true;
                t.gameObject.components.ForEach(c => c.destroyed = true);
            }
        }

        // Velocities (with forces and gravity) move the bodies; box colliders that start or stop
        // overlapping send OnTriggerEnter or OnTriggerExit to the scripts of both objects
        static void Physics()
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                body.velocity += (body.force + new Vector3(0, body.useGravity ? -9.81f : 0, 0)) * Time.deltaTime;
                body.force = new Vector3();
                body.position += body.velocity * Time.deltaTime;
            }
            // Every overlapping pair of box colliders counts as a trigger contact, with no
            // isTrigger flag or Rigidbody needed. Unity sends trigger messages only when one
            // collider is a trigger and one of the objects has a Rigidbody.
            var boxes = Object.FindObjectsOfType<BoxCollider>();
            var touching = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Length; ++i)
            {
                for (int j = i + 1; j < boxes.Length; ++j)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    // The boxes are axis-aligned and ignore the transform's rotation and scale,
                    // unlike Unity's BoxCollider, which turns and scales with its object.
                    Vector3 d = a.transform.position - b.transform.position, reach = (a.size + b.size) * 0.5f;
                    if (a.gameObject != b.gameObject && MathF.Abs(d.x) < reach.x && MathF.Abs(d.y) < reach.y && MathF.Abs(d.z) < reach.z)
                        touching.Add(a.id < b.id ? (a, b) : (b, a));
                }
            }
            var entered = touching.Except(contacts).ToList();
            var exited = contacts.Except(touching).Where(p => p.Item1.gameObject.activeInHierarchy && p.Item2.gameObject.activeInHierarchy && p.Item1 != null && p.Item2 != null).ToList();
            contacts = touching;
            foreach (var (a, b) in entered)
            {
                a.gameObject.SendMessage("OnTriggerEnter", b);
                b.gameObject.SendMessage("OnTriggerEnter", a);
            }
            foreach (var (a, b) in exited)
            {
                a.gameObject.SendMessage("OnTriggerExit", b);
                b.gameObject.SendMessage("OnTriggerExit", a);
            }
        }
    }
}
