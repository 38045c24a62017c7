// Stands in for the Unity engine, which is not rebuilt here: objects, components, transforms and
// coroutines, with the members the scripts call. Player.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => Player.doomed.Add(obj);

        public static T FindObjectOfType<T>() where T : Object => Player.Live<T>().FirstOrDefault();

        /// <summary>Copies the object with its children and components; the copy keeps the local pose under parent.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject copy = Copy(source, parent);
            copy.name = source.name + "(Clone)";
            return original is GameObject ? (T)(Object)copy : (T)(Object)copy.components[source.components.IndexOf((Component)(Object)original)];
        }

        static GameObject Copy(GameObject source, Transform parent)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag };
            copy.SetActive(source.activeSelf);
            copy.transform.SetParent(parent);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localEulerAngles = source.transform.localEulerAngles;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components.Skip(1))
            {
                Component clone = (Component)component.MemberwiseClone();
                // Fields are copied shallowly, so arrays and references to objects inside the
                // copied tree stay shared with the original, where Unity copies arrays and points
                // such references at the clone; Awake then waits for the next Step, where Unity
                // calls it during Instantiate.
                clone.awoken = clone.started = false;
                copy.components.Add(clone);
                clone.gameObject = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                Copy(child.gameObject, copy.transform);
            }
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        public string tag = "Untagged";

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            AddComponent<Transform>();
            Player.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only sets the flag: no OnEnable or OnDisable is sent, unlike Unity, and an object first
        /// activated here gets Awake at the next Step rather than at once.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T GetComponent<T>() where T : Component => (T)components.FirstOrDefault(c => c is T);

        /// <summary>Fills null arrays, strings and events as Unity's serializer would for a scene object.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            // Awake waits for the next Step, where Unity calls it during AddComponent on an active
            // object.
            T component = new T { gameObject = this };
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (field.GetValue(component) != null || !(field.IsPublic || field.IsDefined(typeof(SerializeField)))) continue;
                if (field.FieldType.IsArray) field.SetValue(component, Array.CreateInstance(field.FieldType.GetElementType(), 0));
                else if (field.FieldType == typeof(string)) field.SetValue(component, "");
                else if (field.FieldType == typeof(Events.UnityEvent)) field.SetValue(component, new Events.UnityEvent());
            }
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Calls the method of that name after time seconds of game time, even on an inactive object.</summary>
        public void Invoke(string methodName, float time) => Player.Start(this, Later(methodName, time), true);

        IEnumerator Later(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Player.Send(this, methodName);
        }

        public void StartCoroutine(IEnumerator routine) => Player.Start(this, routine, false);

        public static void print(object message) => Debug.Log(message);
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    /// <summary>
    /// A child's world rotation is its parent's plus its own; rotations turn Z, then X, then Y. Scale does
    /// not move children.
    /// </summary>
    public sealed class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        Vector3 localEuler;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Vector3 localEulerAngles { get => localEuler; set => localEuler = Degrees(value); }

        public Vector3 eulerAngles
        {
            // Angles are added axis by axis, while Unity composes the rotations as quaternions, so
            // the two agree when, say, parent and child both turn about y alone.
            get => parent == null ? localEuler : Degrees(parent.eulerAngles + localEuler);
            set => localEulerAngles = parent == null ? value : value - parent.eulerAngles;
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + Rotate(parent.eulerAngles, localPosition);
            set => localPosition = parent == null ? value : Unrotate(parent.eulerAngles, value - parent.position);
        }

        public Transform parent { get => parentTransform; set => SetParent(value); }

        /// <summary>Keeps the world position and rotation.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 keptPosition = position, keptAngles = eulerAngles;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            position = keptPosition;
            eulerAngles = keptAngles;
        }

        public Transform GetChild(int index) => children[index];
        public Vector3 forward => Rotate(eulerAngles, Vector3.forward);
        public void Translate(Vector3 translation) => position += Rotate(eulerAngles, translation);

        /// <summary>Each angle kept in 0..360.</summary>
        static Vector3 Degrees(Vector3 a) => new Vector3((a.x % 360 + 360) % 360, (a.y % 360 + 360) % 360, (a.z % 360 + 360) % 360);

        internal static Vector3 Rotate(Vector3 angles, Vector3 v)
        {
            v = Turn(v, 0, 1, angles.z);
            v = Turn(v, 1, 2, angles.x);
            return Turn(v, 2, 0, angles.y);
        }

        static Vector3 Unrotate(Vector3 angles, Vector3 v)
        {
            v = Turn(v, 2, 0, -angles.y);
            v = Turn(v, 1, 2, -angles.x);
            return Turn(v, 0, 1, -angles.z);
        }

        /// <summary>Turns v in the plane of axes a and b, from a towards b.</summary>
        static Vector3 Turn(Vector3 v, int a, int b, float degrees)
        {
            double r = degrees * Math.PI / 180, cos = Math.Cos(r), sin = Math.Sin(r);
            float[] c = { v.x, v.y, v.z };
            float va = c[a], vb = c[b];
            c[a] = (float)(va * cos - vb * sin);
            c[b] = (float)(va * sin + vb * cos);
            return new Vector3(c[0], c[1], c[2]);
        }
    }
}
