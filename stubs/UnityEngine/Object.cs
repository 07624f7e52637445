// Stand-in for the Unity 3.x engine (UnityEngine), which cannot be had here: Object, GameObject,
// Component and MonoBehaviour with Unity's null semantics, activity, messages and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		internal bool marked;
		string objectName = "";

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		public static implicit operator bool(Object o) {
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b) {
			bool aLives = a, bLives = b;
			if (!aLives || !bLives)
				return aLives == bLives;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object o) {
			return o is Object ? this == (Object)o : o == null && !this;
		}

		public override int GetHashCode() {
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public static void Destroy(Object o) {
			Engine.Destroy(o, 0);
		}

		public static void Destroy(Object o, float t) {
			Engine.Destroy(o, t);
		}

		public static Object Instantiate(Object original) {
			return Engine.Instantiate(original, null, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Engine.Instantiate(original, position, rotation);
		}

		public static void DontDestroyOnLoad(Object o) {
			GameObject go = o is Component ? ((Component)o).gameObject : o as GameObject;
			if (go)
				go.keep = true;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool keep;
		internal readonly bool isPrefab;
		readonly Transform transformComponent;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) {
			this.name = name;
			isPrefab = Engine.buildingPrefab > 0;
			transformComponent = new Transform();
			transformComponent.Attach(this);
			Engine.Register(this);
		}

		public Transform transform { get { return transformComponent; } }
		public GameObject gameObject { get { return this; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		// Unity 3: the object's own flag; its children keep theirs
		public bool active {
			get { return activeSelf; }
			set { Engine.SetActive(new List<GameObject> { this }, value); }
		}

		public void SetActiveRecursively(bool state) {
			List<GameObject> tree = new List<GameObject>();
			foreach (Transform t in transform.SelfAndDescendants())
				tree.Add(t.gameObject);
			Engine.SetActive(tree, state);
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.Attach(this);
			Engine.Added(component);
			return component;
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component c in components)
				if (c is T && !c.destroyed)
					return (T)c;
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component {
			foreach (Transform t in transform.SelfAndDescendants()) {
				T c = t.gameObject.activeSelf ? t.gameObject.GetComponent<T>() : null;
				if (c != null)
					return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component {
			List<T> found = new List<T>();
			foreach (Transform t in transform.SelfAndDescendants())
				if (t.gameObject.activeSelf)
					foreach (Component c in t.gameObject.components)
						if (c is T && !c.destroyed)
							found.Add((T)c);
			return found.ToArray();
		}

		public void SendMessage(string methodName) {
			if (!Engine.Send(this, methodName, null, false))
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void SendMessage(string methodName, object value) {
			if (!Engine.Send(this, methodName, value, true))
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// The name is compared whole, so a path made of a parent's name, a slash and a child's
		/// name finds nothing in this stub, while Unity follows such a path down the hierarchy.
		/// </summary>
		public static GameObject Find(string name) {
			foreach (GameObject go in Engine.objects)
				if (go.activeSelf && !go.destroyed && go.name == name)
					return go;
			return null;
		}
	}

	public class Component : Object {
		internal GameObject owner;

		internal void Attach(GameObject go) {
			owner = go;
			go.components.Add(this);
		}

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public Renderer renderer { get { return owner.renderer; } }
		public AudioSource audio { get { return owner.audio; } }
		public Camera camera { get { return owner.camera; } }
		public Collider collider { get { return owner.collider; } }

		public override string name {
			get { return owner.name; }
			set { owner.name = value; }
		}

		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return owner.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
	}

	public class MonoBehaviour : Component {
		internal bool awoken;
		internal bool started;

		/// <summary>
		/// This auto-property starts false in this stub, while in Unity useGUILayout starts true.
		/// </summary>
		public bool useGUILayout { get; set; }

		public Coroutine StartCoroutine(IEnumerator routine) {
			return Engine.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName) {
			IEnumerator routine = Engine.Call(this, methodName, null, false) as IEnumerator;
			return routine == null ? null : Engine.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(string methodName) {
			Engine.StopCoroutines(this, methodName);
		}

		public void StopAllCoroutines() {
			Engine.StopCoroutines(this, null);
		}
	}

	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal double resumeAt;
		internal int yieldedFrame;
		internal bool dead;
	}

	public sealed class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
}
