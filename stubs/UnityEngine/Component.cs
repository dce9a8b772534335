// Stand-in for the Unity engine (not Unity; it draws nothing): components, transforms and scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag
        {
            get => gameObject.tag;
            set => gameObject.tag = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => GetComponentsInChildren(typeof(T)).OfType<T>().FirstOrDefault();

        /// <summary>
        /// This stub also searches inactive parents, unlike Unity's GetComponentInParent, which by
        /// default returns only components on active objects.
        /// </summary>
        public T GetComponentInParent<T>() => transform.Lineage().SelectMany(t => t.gameObject.components).OfType<T>().FirstOrDefault();

        public Component[] GetComponentsInChildren(Type type)
        {
            return transform.Tree().Where(t => t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.components).Where(type.IsInstanceOfType).ToArray();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;

        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    // A child follows its parent's position; rotation and scale are the object's own
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            // A child does not turn or scale with its parent here, unlike Unity, where the world
            // position also applies the parent's rotation and scale.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation.eulerAngles = value;
        }

        public Vector3 forward
        {
            get
            {
                float pitch = eulerAngles.x * Mathf.Deg2Rad, yaw = eulerAngles.y * Mathf.Deg2Rad;
                return new Vector3(MathF.Cos(pitch) * MathF.Sin(yaw), -MathF.Sin(pitch), MathF.Cos(pitch) * MathF.Cos(yaw));
            }
        }

        // Setting the parent keeps the world position
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                if (parentTransform == null)
                    Engine.roots.Remove(gameObject);
                else
                    parentTransform.children.Remove(this);
                parentTransform = value;
                if (value == null)
                    Engine.roots.Add(gameObject);
                else
                    value.children.Add(this);
                position = world;
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void LookAt(Transform target) => LookAt(target.position);

        // Turns the object so that forward points at the point
        public void LookAt(Vector3 point)
        {
            Vector3 d = point - position;
            float pitch = MathF.Atan2(-d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)), yaw = MathF.Atan2(d.x, d.z);
            eulerAngles = new Vector3(pitch * Mathf.Rad2Deg, yaw * Mathf.Rad2Deg, 0);
        }

        // This transform and all below it, parents first
        internal IEnumerable<Transform> Tree() => children.ToList().SelectMany(child => child.Tree()).Prepend(this);

        // This transform and its parents
        internal IEnumerable<Transform> Lineage() => parentTransform == null ? new[] { this } : parentTransform.Lineage().Prepend(this);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    // Scripts: the engine sends them Start, FixedUpdate, Update, OnGUI and trigger messages by name
    public class MonoBehaviour : Behaviour
    {
        class Routine
        {
            public IEnumerator body;
            public int frame;
            public float resumeAt;
        }

        internal bool started;
        readonly List<Routine> routines = new List<Routine>();

        // Runs to the first yield at once; yield null waits a frame, WaitForSeconds waits game time
        public void StartCoroutine(IEnumerator routine)
        {
            // This stub returns nothing, unlike Unity's StartCoroutine, which returns a Coroutine
            // handle.
            var entry = new Routine { body = routine };
            routines.Add(entry);
            Advance(entry);
        }

        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Call(this, methodName, new object[0]));

        /// <summary>
        /// This also ends InvokeRepeating calls, since they run as coroutines in this stub. In
        /// Unity, StopAllCoroutines leaves them running, and only CancelInvoke stops them.
        /// </summary>
        public void StopAllCoroutines() => routines.Clear();

        public void InvokeRepeating(string methodName, float time, float repeatRate) => StartCoroutine(Repeat(methodName, time, repeatRate));

        IEnumerator Repeat(string methodName, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                Engine.Call(this, methodName, new object[0]);
                yield return new WaitForSeconds(repeatRate);
            }
        }

        void Advance(Routine routine)
        {
            if (!routine.body.MoveNext())
                routines.Remove(routine);
            routine.frame = Engine.frame;
            routine.resumeAt = Time.time + ((routine.body.Current as WaitForSeconds)?.seconds ?? 0);
        }

        // Resumes the coroutines that are due; they stop when the object is deactivated
        internal void Resume()
        {
            if (!gameObject.activeInHierarchy)
                routines.Clear();
            foreach (Routine routine in routines.ToList())
            {
                if (routines.Contains(routine) && routine.frame < Engine.frame && Time.time >= routine.resumeAt - 0.0001f)
                    Advance(routine);
            }
        }
    }
}
