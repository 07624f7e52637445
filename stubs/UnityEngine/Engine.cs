// Stand-in for the Unity 3.x engine (UnityEngine), which cannot be had here: the player loop that Unity
// runs (lifecycle, messages, coroutines, Instantiate/Destroy, level loads), and what a host needs to
// drive it: register scenes, prefabs and resources, step a frame, read what is on screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		/// <summary>
		/// Every frame here lasts exactly FrameTime of real time, so at timeScale 1 FixedUpdate
		/// runs once per Update; in Unity frame length varies, giving zero or several fixed steps
		/// in a frame.
		/// </summary>
		public const float FrameTime = 0.02f;

		// where the engine's lines (log, error, sound, url, page, level...) go
		public static Action<string> Output = Console.WriteLine;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static int buildingPrefab;
		static int holding;
		static readonly List<Component> pendingAwake = new List<Component>();
		static readonly List<MonoBehaviour> unstarted = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> delayed = new List<KeyValuePair<Object, double>>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		static int pendingLevel = -1;
		static float fixedTime;
		static GameObject mouseTarget;
		internal static double time, realtime;
		internal static int frame;
		internal static List<string> gui = new List<string>();
		static List<string> lastGui = new List<string>();

		internal static void Print(string line) {
			Output(line);
		}

		// ---------- the host's part ----------

		public static void AddScene(string name, Action build) {
			scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		// builds a template outside the scene: never updated or found, no Awake
		public static GameObject Prefab(Func<GameObject> build) {
			buildingPrefab++;
			try {
				return build();
			} finally {
				buildingPrefab--;
			}
		}

		public static void AddResource(string path, Object asset) {
			resources[path] = asset;
		}

		public static void LoadScene(string name) {
			Application.LoadLevel(name);
			if (pendingLevel >= 0)
				Load(pendingLevel);
		}

		public static IEnumerable<GameObject> Objects {
			get { return objects.ToArray(); }
		}

		// labels and textures drawn by OnGUI in the last frame
		public static IList<string> GuiLines {
			get { return lastGui; }
		}

		// forgets every object, scene, resource and pref (each test starts from here)
		public static void Reset() {
			foreach (GameObject go in objects)
				go.destroyed = true;
			objects.Clear();
			pendingAwake.Clear();
			unstarted.Clear();
			coroutines.Clear();
			delayed.Clear();
			doomed.Clear();
			scenes.Clear();
			resources.Clear();
			pendingLevel = -1;
			holding = buildingPrefab = 0;
			time = realtime = fixedTime = 0;
			frame = 0;
			mouseTarget = null;
			Time.timeScale = 1;
			Application.platform = RuntimePlatform.WindowsPlayer;
			Application.isWebPlayer = false;
			Screen.width = 1024;
			Screen.height = 768;
			PlayerPrefs.DeleteAll();
			Input.Reset();
			Physics.Reset();
		}

		// the player quits: every object is destroyed (OnDestroy runs), as before Unity writes the prefs
		public static void Quit() {
			// Unity sends OnApplicationQuit to every object before this; the stub only destroys
			// them, calling OnDestroy.
			DestroyRoots(true);
		}

		// one frame of the player loop
		public static void Step() {
			frame++;
			realtime += FrameTime;
			float dt = FrameTime * Time.timeScale;
			Time.deltaTime = dt;
			time += dt;
			Input.NextFrame();
			MouseEvents();
			RunStarts();
			fixedTime += dt;
			while (fixedTime >= FrameTime - 1e-5f) {
				fixedTime -= FrameTime;
				Time.deltaTime = FrameTime;
				Broadcast("FixedUpdate");
				Physics.Step(FrameTime);
				Time.deltaTime = dt;
			}
			Broadcast("Update");
			RunCoroutines();
			gui = new List<string>();
			Broadcast("OnGUI");
			lastGui = gui;
			for (int i = 0; i < delayed.Count; i++) {
				if (time + 1e-5 >= delayed[i].Value) {
					Doom(delayed[i].Key);
					delayed.RemoveAt(i--);
				}
			}
			DestroyDoomed();
			if (pendingLevel >= 0)
				Load(pendingLevel);
		}

		// ---------- levels ----------

		internal static void RequestLoad(string name) {
			int index = scenes.FindIndex(s => s.Key == name);
			if (index < 0)
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			else
				pendingLevel = index;
		}

		internal static void RequestLoad(int index) {
			pendingLevel = index;
		}

		static void Load(int index) {
			pendingLevel = -1;
			DestroyRoots(false);
			Application.loadedLevel = index;
			Application.loadedLevelName = scenes[index].Key;
			Print("level " + scenes[index].Key);
			holding++;
			try {
				scenes[index].Value();
			} finally {
				holding--;
			}
			Flush();
		}

		// ---------- lifecycle ----------

		internal static void Register(GameObject go) {
			if (!go.isPrefab)
				objects.Add(go);
		}

		internal static void Added(Component c) {
			if (c.owner.isPrefab)
				return;
			if (holding > 0)
				pendingAwake.Add(c);
			else if (c.owner.activeSelf)
				Enable(c);
		}

		static void Flush() {
			while (holding == 0 && pendingAwake.Count > 0) {
				Component[] list = pendingAwake.ToArray();
				pendingAwake.Clear();
				foreach (Component c in list)
					if (!c.destroyed && c.owner.activeSelf)
						Enable(c);
			}
		}

		static void Enable(Component c) {
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) {
				if (!mb.awoken) {
					mb.awoken = true;
					unstarted.Add(mb);
					Call(mb, "Awake", null, false);
				}
				if (!mb.destroyed)
					Call(mb, "OnEnable", null, false);
			} else if (c is AudioSource && ((AudioSource)c).playOnAwake) {
				((AudioSource)c).Play();
			}
		}

		internal static void SetActive(List<GameObject> tree, bool state) {
			List<GameObject> changed = tree.FindAll(go => go.activeSelf != state);
			foreach (GameObject go in changed)
				go.activeSelf = state;
			foreach (GameObject go in changed) {
				// Deactivating only stops the object's coroutines; Unity would also call
				// OnDisable, which this stub never sends.
				if (!state)
					coroutines.ForEach(co => { if (co.owner.owner == go) co.dead = true; });
				else if (!go.isPrefab && !go.destroyed && holding == 0)
					foreach (Component c in go.components.ToArray())
						if (!c.destroyed && go.activeSelf)
							Enable(c);
			}
		}

		static void RunStarts() {
			for (int pass = 0; pass < 10 && unstarted.Count > 0; pass++) {
				MonoBehaviour[] list = unstarted.ToArray();
				bool any = false;
				foreach (MonoBehaviour mb in list) {
					if (mb.destroyed || mb.marked) {
						unstarted.Remove(mb);
					} else if (mb.owner.activeSelf) {
						unstarted.Remove(mb);
						mb.started = true;
						any = true;
						Call(mb, "Start", null, false);
					}
				}
				if (!any)
					break;
			}
		}

		static void Broadcast(string message) {
			foreach (GameObject go in objects.ToArray()) {
				if (!go.activeSelf || go.marked || go.destroyed)
					continue;
				foreach (Component c in go.components.ToArray()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.started && !mb.marked && !mb.destroyed && go.activeSelf)
						Call(mb, message, null, false);
				}
			}
		}

		static void MouseEvents() {
			if (Input.TouchPlatform)
				return;
			RaycastHit hit;
			// Only OnMouseDown and OnMouseUp are sent, and only for the left button; Unity also
			// sends OnMouseDrag, OnMouseEnter, OnMouseOver, OnMouseExit and OnMouseUpAsButton.
			if (Input.GetMouseButtonDown(0) && Camera.main && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit)) {
				mouseTarget = hit.collider.gameObject;
				SendEvent(mouseTarget, "OnMouseDown", null);
			}
			if (Input.GetMouseButtonUp(0) && mouseTarget) {
				SendEvent(mouseTarget, "OnMouseUp", null);
				mouseTarget = null;
			}
		}

		// an engine event (mouse, collision, trigger, pause) to the awake behaviours of an active object
		internal static void SendEvent(GameObject go, string message, object arg) {
			if (!go || !go.activeSelf)
				return;
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.awoken && !mb.destroyed)
					Call(mb, message, arg, arg != null);
			}
		}

		// the host's way to send OnApplicationPause and the like to every object
		public static void BroadcastEvent(string message, object arg) {
			foreach (GameObject go in objects.ToArray())
				SendEvent(go, message, arg);
		}

		// ---------- messages ----------

		static MethodInfo Find(Type type, string name, bool hasArg) {
			(Type, string) key = (type, name);
			MethodInfo[] found;
			if (!methods.TryGetValue(key, out found)) {
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && m.GetParameters().Length <= 1)
							list.Add(m);
				methods[key] = found = list.ToArray();
			}
			MethodInfo best = null;
			foreach (MethodInfo m in found)
				if (best == null || (m.GetParameters().Length == 1) == hasArg && (best.GetParameters().Length == 1) != hasArg)
					best = m;
			return best;
		}

		internal static bool Send(GameObject go, string message, object arg, bool hasArg) {
			bool received = false;
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed && Find(mb.GetType(), message, hasArg) != null) {
					received = true;
					Call(mb, message, arg, hasArg);
				}
			}
			return received;
		}

		internal static object Call(MonoBehaviour mb, string message, object arg, bool hasArg) {
			MethodInfo m = Find(mb.GetType(), message, hasArg);
			if (m == null)
				return null;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1) {
				Type pt = ps[0].ParameterType;
				if (arg == null)
					arg = pt.IsValueType ? Activator.CreateInstance(pt) : null;
				else if (!pt.IsInstanceOfType(arg) && arg is IConvertible)
					arg = Convert.ChangeType(arg, pt);
				args = new object[] { arg };
			}
			try {
				return m.Invoke(mb, args);
			} catch (TargetInvocationException e) {
				Report(e.InnerException);
				return null;
			}
		}

		static void Report(Exception e) {
			string where = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
			Print("error " + e.GetType().Name + ": " + e.Message + " " + where);
		}

		// ---------- coroutines ----------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name) {
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.routine = routine;
			co.methodName = name;
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co) {
			try {
				if (!co.routine.MoveNext()) {
					co.dead = true;
					return;
				}
			} catch (Exception e) {
				Report(e);
				co.dead = true;
				return;
			}
			// Only WaitForSeconds delays a coroutine; any other yielded value, including another
			// Coroutine or WaitForEndOfFrame, resumes it next frame, whereas Unity waits for a
			// yielded Coroutine to finish.
			WaitForSeconds wait = co.routine.Current as WaitForSeconds;
			co.yieldedFrame = frame;
			co.resumeAt = wait == null ? 0 : time + wait.seconds;
		}

		static void RunCoroutines() {
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.dead || co.yieldedFrame >= frame || time + 1e-5 < co.resumeAt)
					continue;
				if (co.owner.destroyed)
					co.dead = true;
				else
					Advance(co);
			}
			coroutines.RemoveAll(co => co.dead);
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name) {
			foreach (Coroutine co in coroutines)
				if (co.owner == (object)owner && (name == null || co.methodName == name))
					co.dead = true;
		}

		// ---------- Destroy ----------

		internal static void Destroy(Object o, float t) {
			if (!o)
				return;
			if (t > 0)
				delayed.Add(new KeyValuePair<Object, double>(o, time + t));
			else
				Doom(o);
		}

		// destroys every object at the root (with the kept ones too, when all)
		static void DestroyRoots(bool all) {
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && (all || !go.keep))
					Doom(go);
			DestroyDoomed();
		}

		static void Doom(Object o) {
			if (!o)
				return;
			o.marked = true;
			GameObject go = o as GameObject;
			if (go != null)
				foreach (Transform t in go.transform.SelfAndDescendants()) {
					t.gameObject.marked = true;
					t.gameObject.components.ForEach(c => c.marked = true);
				}
			doomed.Add(o);
		}

		static void DestroyDoomed() {
			while (doomed.Count > 0) {
				Object[] list = doomed.ToArray();
				doomed.Clear();
				foreach (Object o in list)
					DestroyNow(o);
			}
		}

		static void DestroyNow(Object o) {
			if (o.destroyed)
				return;
			GameObject go = o as GameObject;
			Component component = o as Component;
			if (go != null) {
				List<Transform> tree = new List<Transform>(go.transform.SelfAndDescendants());
				foreach (Transform t in tree)
					foreach (Component c in t.gameObject.components.ToArray())
						if (c is MonoBehaviour && ((MonoBehaviour)c).awoken && !c.destroyed)
							Call((MonoBehaviour)c, "OnDestroy", null, false);
				go.transform.SetParent(null);
				foreach (Transform t in tree) {
					coroutines.ForEach(co => { if (co.owner.owner == t.gameObject) co.dead = true; });
					t.gameObject.components.ForEach(c => c.destroyed = true);
					t.gameObject.destroyed = true;
					objects.Remove(t.gameObject);
				}
			} else if (component != null && !(component is Transform)) {
				MonoBehaviour mb = component as MonoBehaviour;
				if (mb != null && mb.awoken)
					Call(mb, "OnDestroy", null, false);
				StopCoroutines(mb, null);
				component.destroyed = true;
				component.owner.components.Remove(component);
			} else if (component == null) {
				o.destroyed = true;
			}
		}

		// ---------- Instantiate ----------

		internal static Object Instantiate(Object original, Vector3? position, Quaternion rotation) {
			if (!original)
				throw new ArgumentException("The thing you want to instantiate is null.");
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone;
			holding++;
			try {
				clone = CloneTree(source, map);
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component && !(pair.Key is Transform))
						CopyFields((Component)pair.Key, (Component)pair.Value, map);
				clone.name = source.name + "(Clone)";
				clone.transform.localPos = position ?? source.transform.position;
				clone.transform.localRot = position.HasValue ? rotation.Normalized() : source.transform.rotation;
			} finally {
				holding--;
			}
			Flush();
			return original is GameObject ? clone : map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map) {
			GameObject go = new GameObject(source.name);
			go.activeSelf = source.activeSelf;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPos = source.transform.localPos;
			go.transform.localRot = source.transform.localRot;
			go.transform.localScl = source.transform.localScl;
			foreach (Component c in source.components.ToArray()) {
				if (c is Transform || c.destroyed)
					continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(go);
				Added(copy);
				map[c] = copy;
			}
			for (int i = 0; i < source.transform.childCount; i++)
				CloneTree(source.transform.Child(i).gameObject, map).transform.SetParent(go.transform);
			return go;
		}

		// Unity's serialization: a script's public fields; every field of the engine's own components
		// but the readonly ones (a collider's id is its own)
		static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map) {
			// Unlike Unity, a private field marked SerializeField and a field whose type is a
			// custom Serializable class are not copied into the clone; such a field keeps the
			// value the clone got when it was created.
			bool engineType = source.GetType().Assembly == typeof(Engine).Assembly;
			for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (engineType && !f.IsInitOnly || f.IsPublic && Serialized(f.FieldType))
						f.SetValue(copy, Map(f.GetValue(source), map));
		}

		static bool Serialized(Type t) {
			if (t.IsArray)
				return Serialized(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return Serialized(t.GetGenericArguments()[0]);
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t);
		}

		static object Map(object value, Dictionary<Object, Object> map) {
			Object o = value as Object;
			Object mapped;
			if (o != null)
				return map.TryGetValue(o, out mapped) ? mapped : o;
			Array array = value as Array;
			if (array != null) {
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(Map(array.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType) {
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(Map(item, map));
				return copy;
			}
			return value;
		}
	}
}
