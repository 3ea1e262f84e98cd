// Stands in for the game engine (which can't be had here): its objects, scripts, coroutines, triggers and
// frame loop. No renderer, sound, animation or physics solver: colliders are spheres that only meet.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    public class Object {
        internal bool m_dead;
        internal virtual bool dead => m_dead;
        public virtual string name { get; set; }

        /// <summary>A destroyed object equals null, as in the engine.</summary>
        public static bool operator ==(Object a, Object b) => a is null || a.dead ? b is null || b.dead : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>A live copy of the object with its children and components, public fields copied.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
            // Only public fields are copied, and a copied reference to an object inside the
            // hierarchy still points at the original; Unity also copies serialized private fields
            // and remaps such references to the copies.
            List<Component> made = new List<Component>();
            GameObject copy = Copy(original, null, made);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (MonoBehaviour script in made.OfType<MonoBehaviour>()) script.Call("Awake");
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, List<Component> made) {
            GameObject copy = new GameObject(original.name) { tag = original.tag };
            copy.transform.m_parent = parent;
            parent?.m_children.Add(copy.transform);
            copy.transform.m_localPosition = original.transform.m_localPosition;
            copy.transform.m_localRotation = original.transform.m_localRotation;
            foreach (Component component in original.m_components.Where(c => !(c is Transform))) {
                Component made1 = copy.AddComponent(component.GetType(), false);
                foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) field.SetValue(made1, field.GetValue(component));
                made.Add(made1);
            }
            foreach (Transform child in original.transform) Copy(child.gameObject, copy.transform, made);
            return copy;
        }

        /// <summary>Removes the object at the end of the frame in which t seconds have passed.</summary>
        public static void Destroy(Object obj, float t = 0) => Engine.s_destroys.Add(((GameObject)obj, Engine.s_time + t));

        /// <summary>
        /// The cast makes a component passed here throw, whereas Unity accepts a component and
        /// keeps its GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).m_keep = true;

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.s_objects.Concat<Object>(Engine.s_objects.SelectMany(o => o.m_components)).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object {
        internal List<Component> m_components = new List<Component>();
        internal bool m_isPrefab, m_keep;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name) : this(name, false) { }

        GameObject(string name, bool isPrefab) {
            this.name = name;
            m_isPrefab = isPrefab;
            transform = AddComponent<Transform>();
            if (!isPrefab) Engine.s_objects.Add(this);
        }

        /// <summary>An object kept to be copied: never found, started, updated or collided; its copies are.</summary>
        public static GameObject Prefab(string name) => new GameObject(name, true);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T), !m_isPrefab);

        internal Component AddComponent(Type type, bool awake) {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            m_components.Add(component);
            if (awake) (component as MonoBehaviour)?.Call("Awake");
            return component;
        }

        public T GetComponent<T>() where T : Component => m_components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() where T : Component =>
            GetComponent<T>() ?? transform.m_children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        public static GameObject Find(string name) => Engine.s_objects.FirstOrDefault(o => o.name == name);
        public static GameObject FindWithTag(string tag) => Engine.s_objects.FirstOrDefault(o => o.tag == tag);
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool dead => gameObject.dead;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour {
        internal bool m_started;

        internal void Call(string method, params object[] args) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);

        /// <summary>Runs the script's own IEnumerator method of that name as a coroutine.</summary>
        public void StartCoroutine(string methodName) =>
            StartCoroutine((IEnumerator)GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null));

        public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { m_owner = this, m_routine = routine });
    }

    public class Transform : Component, IEnumerable {
        internal Transform m_parent;
        internal List<Transform> m_children = new List<Transform>();
        internal Vector3 m_localPosition;
        internal Quaternion m_localRotation = Quaternion.identity;

        /// <summary>A child rides on its parent; setting the parent keeps the child where it stands.</summary>
        public Transform parent {
            get => m_parent;
            set {
                Vector3 keptPosition = position;
                Quaternion keptRotation = rotation;
                m_parent?.m_children.Remove(this);
                m_parent = value;
                value?.m_children.Add(this);
                position = keptPosition;
                rotation = keptRotation;
            }
        }

        public Vector3 position {
            // No scale enters the world position here; Unity's position also applies the parents'
            // scale.
            get => m_parent is null ? m_localPosition : m_parent.position + m_parent.rotation * m_localPosition;
            set => m_localPosition = m_parent is null ? value : Quaternion.Inverse(m_parent.rotation) * (value - m_parent.position);
        }

        public Quaternion rotation {
            get => m_parent is null ? m_localRotation : m_parent.rotation * m_localRotation;
            set => m_localRotation = m_parent is null ? value : Quaternion.Inverse(m_parent.rotation) * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;

        public void Translate(Vector3 translation) => position = position + rotation * translation;
        public void Rotate(float xAngle, float yAngle, float zAngle) => rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);

        public Transform FindChild(string name) => m_children.FirstOrDefault(c => c.name == name);

        public IEnumerator GetEnumerator() => m_children.ToArray().GetEnumerator();
    }

    public class Collider : Component { }

    public class SphereCollider : Collider {
        public float radius = 0.5f;
    }

    public class WaitForSeconds {
        internal float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public static class Time {
        public static float time => (float)Engine.s_time;
        public static float deltaTime { get; internal set; }
    }

    public static class Random {
        static System.Random s_random = new System.Random();
        /// <summary>The upper bound is left out.</summary>
        public static int Range(int min, int max) => s_random.Next(min, max);
        /// <summary>
        /// This never returns max, whereas Unity's float Range includes both ends.
        /// </summary>
        public static float Range(float min, float max) => min + (float)s_random.NextDouble() * (max - min);
    }

    /// <summary>The engine's player loop: each call of Frame runs one frame.</summary>
    public static class Engine {
        internal class Routine {
            internal MonoBehaviour m_owner;
            internal IEnumerator m_routine;
            internal int m_frame;
            internal double m_time;
        }

        internal static List<GameObject> s_objects = new List<GameObject>();
        internal static List<(GameObject target, double time)> s_destroys = new List<(GameObject, double)>();
        static List<Routine> s_routines = new List<Routine>();
        static HashSet<(SphereCollider, SphereCollider)> s_touching = new HashSet<(SphereCollider, SphereCollider)>();
        static int s_frame;
        internal static double s_time;

        /// <summary>Empties the world and sets the clock back to 0.</summary>
        public static void Reset() {
            foreach (GameObject live in s_objects.ToArray()) Kill(live);
            s_destroys.Clear();
            s_routines.Clear();
            s_touching.Clear();
            s_frame = 0;
            s_time = 0;
            SceneManager.s_next = null;
        }

        /// <summary>Runs that many seconds of frames, 60 to a second.</summary>
        public static void Run(float seconds) {
            for (int i = 0; i < Math.Round(seconds * 60); i++) Frame(1f / 60);
        }

        public static void Frame(float deltaTime) {
            s_frame++;
            s_time += deltaTime;
            Time.deltaTime = deltaTime;
            foreach (MonoBehaviour script in Scripts().Where(s => !s.m_started)) {
                script.m_started = true;
                script.Call("Start");
            }
            Triggers();
            foreach (MonoBehaviour script in Scripts().Where(s => s.m_started)) script.Call("Update");
            foreach (Routine routine in s_routines.ToArray()) {
                if (routine.m_owner.dead) s_routines.Remove(routine);
                else if (routine.m_frame <= s_frame && routine.m_time <= s_time) Resume(routine);
            }
            // OnGUI runs once per frame here; Unity calls it once for each GUI event, often
            // several times a frame.
            foreach (MonoBehaviour script in Scripts()) script.Call("OnGUI");
            foreach (var destroy in s_destroys.Where(d => d.time <= s_time).ToArray()) {
                s_destroys.Remove(destroy);
                Kill(destroy.target);
            }
            SceneManager.Finish();
        }

        static MonoBehaviour[] Scripts() => s_objects.SelectMany(o => o.m_components).OfType<MonoBehaviour>().ToArray();

        /// <summary>Runs a coroutine to its next yield.</summary>
        internal static void Resume(Routine routine) {
            s_routines.Remove(routine);
            if (!routine.m_routine.MoveNext()) return;
            routine.m_frame = s_frame + 1;
            routine.m_time = routine.m_routine.Current is WaitForSeconds wait ? s_time + wait.m_seconds : 0;
            s_routines.Add(routine);
        }

        static void Triggers() {
            SphereCollider[] colliders = s_objects.SelectMany(o => o.m_components).OfType<SphereCollider>().ToArray();
            HashSet<(SphereCollider, SphereCollider)> touching = new HashSet<(SphereCollider, SphereCollider)>();
            for (int i = 0; i < colliders.Length; i++) {
                for (int j = i + 1; j < colliders.Length; j++) {
                    SphereCollider a = colliders[i], b = colliders[j];
                    // Any two overlapping sphere colliders get OnTriggerEnter here, with no
                    // Rigidbody or isTrigger needed, and the test runs once per frame; Unity needs
                    // a trigger collider and a Rigidbody and checks in its physics step.
                    if (Vector3.Distance(a.transform.position, b.transform.position) > a.radius + b.radius) continue;
                    touching.Add((a, b));
                    if (s_touching.Contains((a, b))) continue;
                    foreach (MonoBehaviour script in a.gameObject.m_components.OfType<MonoBehaviour>().ToArray()) script.Call("OnTriggerEnter", b);
                    foreach (MonoBehaviour script in b.gameObject.m_components.OfType<MonoBehaviour>().ToArray()) script.Call("OnTriggerEnter", a);
                }
            }
            s_touching = touching;
        }

        /// <summary>
        /// No OnDestroy message is sent here, unlike Unity.
        /// </summary>
        internal static void Kill(GameObject target) {
            if (target.m_dead) return;
            target.m_dead = true;
            s_objects.Remove(target);
            foreach (Transform child in target.transform) Kill(child.gameObject);
        }
    }
}
