// Stand-in for the Unity engine (Unity 4 API): the host's side. The host registers a scene builder for each build index,
// loads a level, sets the input of each frame and runs frames; this class calls the scripts' lifecycle methods,
// messages, coroutines and invokes the way Unity does, on a clock the host advances.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal sealed class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float time;
		}

		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
		static bool building;
		static double fixedAccumulator;

		internal static int frameCount;
		internal static int loadedLevel = -1;
		internal static int pendingLevel = -1;
		internal static bool quitRequested;

		/// <summary>Where log lines go (Debug.Log, LogError, print, level loads).</summary>
		public static Action<string> Output = Console.WriteLine;
		/// <summary>Every error logged since the last Reset: LogError, exceptions in scripts, messages with no receiver.</summary>
		public static readonly List<string> Errors = new List<string>();
		/// <summary>True once Application.Quit has disabled everything.</summary>
		public static bool HasQuit { get; private set; }
		/// <summary>Every live object of the running scene, active or not (prefabs are not part of it).</summary>
		public static IList<GameObject> SceneObjects { get { return objects.AsReadOnly(); } }

		public static void RegisterScene(int buildIndex, Action build) { scenes[buildIndex] = build; }
		public static void SetLayer(int layer, string name) { LayerMask.names[layer] = name; }
		public static void SetScreen(int width, int height) { Screen.w = width; Screen.h = height; }
		public static void SetDataPath(string path) { Application.dataPath = path; }
		public static void Seed(int seed) { Random.seed = seed; }

		/// <summary>Takes a host-made object out of the running scene: a template for Instantiate, never found or updated.</summary>
		public static GameObject Prefab(GameObject root)
		{
			foreach (Transform t in root.transform.SelfAndDescendants())
			{
				t.gameObject.isPrefab = true;
				objects.Remove(t.gameObject);
			}
			return root;
		}

		/// <summary>The input of the next frame: its touches, the keys and mouse buttons held, the mouse position and axes.</summary>
		public static void SetInput(IEnumerable<Touch> touches, IEnumerable<KeyCode> keysHeld, Vector3 mousePosition)
		{
			Input.touchList = new List<Touch>(touches);
			Input.held = new HashSet<KeyCode>(keysHeld);
			Input.mouse = mousePosition;
		}
		public static void SetAxis(string axisName, float value) { Input.axes[axisName] = value; }

		/// <summary>Forgets the running game: its objects, coroutines, invokes, clock, input and errors.</summary>
		public static void Reset()
		{
			objects.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); Errors.Clear();
			frameCount = 0; loadedLevel = -1; pendingLevel = -1; quitRequested = false; HasQuit = false; fixedAccumulator = 0;
			Time.scaledTime = 0; Time.realTime = 0; Time.frameDelta = 0; Time.timeScale = 1f;
			Input.touchList.Clear(); Input.held.Clear(); Input.heldBefore.Clear(); Input.axes.Clear();
		}

		/// <summary>Loads a level now (the host's first load); scripts use Application.LoadLevel, done at the end of the frame.</summary>
		public static void LoadLevel(int buildIndex)
		{
			pendingLevel = -1;
			Load(buildIndex);
		}

		/// <summary>One frame of unscaled length dt: starts, fixed steps due, Update, coroutines, invokes, LateUpdate, destroys, then a level load or quit asked for.</summary>
		public static void Frame(float dt)
		{
			if (HasQuit) return;
			frameCount++;
			Time.realTime += dt;
			float scaled = dt * Time.timeScale;
			Time.scaledTime += scaled;
			Time.frameDelta = scaled;

			ForEachBehaviour(b => { });
			fixedAccumulator += scaled;
			// No limit on fixed steps per frame here: a long dt runs every step due, where Unity
			// stops at Time.maximumDeltaTime.
			while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.frameDelta = Time.fixedDeltaTime;
				ForEachBehaviour(b => Call(b, "FixedUpdate"));
				foreach (Rigidbody body in All<Rigidbody>())
				{
					// Bodies in this stub only coast under drag; Unity's physics also applies
					// gravity and resolves collisions.
					body.velocity = body.velocity * Math.Max(0f, 1f - body.drag * Time.fixedDeltaTime);
					body.transform.position = body.transform.position + body.velocity * Time.fixedDeltaTime;
				}
			}
			Time.frameDelta = scaled;

			ForEachBehaviour(b => Call(b, "Update"));
			RunCoroutines();
			foreach (Invocation inv in invokes.ToArray())
				if (Time.time >= inv.time)
				{
					invokes.Remove(inv);
					if (!inv.owner.isDestroyed && !Call(inv.owner, inv.method))
						Error("Error: Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
				}
			ForEachBehaviour(b => Call(b, "LateUpdate"));

			foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray())
				if (Time.time >= d.Value)
				{
					destroyQueue.Remove(d);
					DestroyNow(d.Key);
				}

			if (pendingLevel >= 0) LoadLevel(pendingLevel);
			if (quitRequested) Quit();
			Input.heldBefore = new HashSet<KeyCode>(Input.held);
		}

		// Application.Quit: everything is disabled (OnDisable runs) and the run ends
		static void Quit()
		{
			// No OnApplicationQuit message is sent here, unlike Unity, which sends it to
			// behaviours before quitting.
			Write("Quit");
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy) Deactivated(go);
			HasQuit = true;
		}

		static void Load(int buildIndex)
		{
			Action build;
			if (!scenes.TryGetValue(buildIndex, out build))
			{
				Error("Error: Level " + buildIndex + " couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			Write("Loaded level " + buildIndex);
			foreach (GameObject go in objects.ToArray())
				if ((object)go.transform.parent == null && !go.persistent) DestroyNow(go);
			bool isFirstScene = loadedLevel < 0;
			loadedLevel = buildIndex;

			int first = objects.Count;
			building = true;
			try { build(); }
			catch (Exception e) { Exception(e); }
			finally { building = false; }
			List<GameObject> created = objects.Skip(first).ToList();

			// the new scene's Awake, then its Start, then OnLevelWasLoaded to every object (the scripts that carry a
			// state into the menu across a load set it there, after the menu's Start); not for the scene the game starts in
			foreach (GameObject go in created)
				if (!go.isDestroyed && go.activeInHierarchy) Activated(go);
			foreach (GameObject go in created)
				if (!go.isDestroyed && go.activeInHierarchy)
					foreach (MonoBehaviour b in Behaviours(go)) Started(b);
			if (isFirstScene) return;
			foreach (GameObject go in objects.ToArray())
				if (!go.isDestroyed && go.activeInHierarchy)
					foreach (MonoBehaviour b in Behaviours(go)) Send(b, "OnLevelWasLoaded", buildIndex, true);
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static void Added(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && !building && !c.gameObject.isPrefab && c.gameObject.activeInHierarchy) Awake(b);
		}

		internal static IEnumerable<T> All<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject go in objects)
				if (!go.isDestroyed && go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is T && !c.isDestroyed) found.Add((T)c);
			return found;
		}

		internal static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in objects)
				if (!go.isDestroyed && go.activeInHierarchy)
				{
					Component c = go.GetComponent(type);
					if (c != null) return c;
				}
			return null;
		}

		internal static GameObject Find(string name)
		{
			string[] path = name.Split(new[] { '/' }, 2);
			foreach (GameObject go in objects)
			{
				if (go.isDestroyed || !go.activeInHierarchy || go.name != path[0]) continue;
				if (path.Length == 1) return go;
				if ((object)go.transform.parent != null) continue;
				Transform t = go.transform.Find(path[1]);
				if ((object)t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		static IEnumerable<MonoBehaviour> Behaviours(GameObject go) { return go.components.OfType<MonoBehaviour>().ToArray(); }

		static void ForEachBehaviour(Action<MonoBehaviour> action)
		{
			foreach (GameObject go in objects.ToArray())
				foreach (MonoBehaviour b in Behaviours(go))
				{
					if (b.isDestroyed || !b.enabled || !b.awoken || !go.activeInHierarchy) continue;
					Started(b);
					if (!b.isDestroyed && go.activeInHierarchy) action(b);
				}
		}

		static void Awake(MonoBehaviour b)
		{
			b.awoken = true;
			Call(b, "Awake");
			// The flag is set but OnEnable is never called in this stub; Unity calls OnEnable
			// right after Awake and again on each later activation.
			if (b.enabled && !b.isDestroyed) b.enableCalled = true;
		}

		static void Started(MonoBehaviour b)
		{
			if (b.started || !b.awoken || !b.enabled) return;
			b.started = true;
			MethodInfo start = Methods(b.GetType(), "Start").FirstOrDefault(m => m.GetParameters().Length == 0);
			if (start == null) return;
			IEnumerator routine = Invoke(b, start, new object[0]) as IEnumerator;
			if (routine != null) b.StartCoroutine(routine);
		}

		internal static void ChangeActive(GameObject root, Action change)
		{
			List<GameObject> tree = root.transform.SelfAndDescendants().Select(t => t.gameObject).ToList();
			List<bool> before = tree.Select(g => g.activeInHierarchy).ToList();
			change();
			if (root.isPrefab || root.isDestroyed || building) return;
			for (int i = 0; i < tree.Count; i++)
			{
				bool now = tree[i].activeInHierarchy;
				if (before[i] && !now) Deactivated(tree[i]);
				else if (!before[i] && now) Activated(tree[i]);
			}
		}

		// a deactivated object's behaviours get OnDisable and their coroutines stop
		static void Deactivated(GameObject go)
		{
			foreach (MonoBehaviour b in Behaviours(go))
			{
				if (b.enableCalled)
				{
					b.enableCalled = false;
					Call(b, "OnDisable");
				}
				foreach (Coroutine c in coroutines)
					if ((object)c.owner == b) c.done = true;
			}
		}

		static void Activated(GameObject go)
		{
			foreach (MonoBehaviour b in Behaviours(go))
			{
				if (b.isDestroyed) continue;
				if (!b.awoken) Awake(b);
				else if (b.enabled) b.enableCalled = true;
			}
		}

		internal static void QueueDestroy(Object obj, float delay) { destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj.isDestroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				List<Transform> tree = go.transform.SelfAndDescendants().ToList();
				foreach (Transform t in tree)
					if (t.gameObject.activeInHierarchy) Deactivated(t.gameObject);
				foreach (Transform t in tree)
				{
					// No OnDestroy message is sent to the removed behaviours here, unlike Unity.
					t.gameObject.isDestroyed = true;
					foreach (Component c in t.gameObject.components) c.isDestroyed = true;
					objects.Remove(t.gameObject);
				}
				if ((object)go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				return;
			}
			MonoBehaviour b = obj as MonoBehaviour;
			if (b != null && b.enableCalled)
			{
				b.enableCalled = false;
				Call(b, "OnDisable");
			}
			Component comp = obj as Component;
			// A Transform is only marked destroyed and stays on its object; Unity refuses to
			// destroy a Transform and logs an error instead.
			if (comp != null && !(comp is Transform)) comp.gameObject.components.Remove(comp);
			obj.isDestroyed = true;
		}

		// coroutines: yield null resumes next frame, WaitForSeconds in scaled time, a Coroutine when it ends
		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.done && !c.owner.isDestroyed)
				{
					if (c.resumeFrame > frameCount || Time.time < c.resumeTime) continue;
					if (c.waitFor != null && !c.waitFor.done) continue;
					Step(c);
				}
				if (c.done || c.owner.isDestroyed) coroutines.Remove(c);
			}
		}

		internal static void Step(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
			}
			catch (Exception e)
			{
				Exception(e);
				c.done = true;
				return;
			}
			object y = c.routine.Current;
			c.resumeFrame = frameCount + 1;
			c.resumeTime = float.NegativeInfinity;
			c.waitFor = y as Coroutine;
			WaitForSeconds wait = y as WaitForSeconds;
			if (wait != null) c.resumeTime = Time.time + wait.seconds;
		}

		// messages: 0 the object, 1 the object and its active children, -1 the object and its parents
		internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options, int direction)
		{
			IEnumerable<GameObject> targets;
			if (direction > 0) targets = go.transform.SelfAndDescendants().Select(t => t.gameObject);
			else if (direction < 0) targets = Ancestors(go);
			else targets = new[] { go };
			bool received = false;
			foreach (GameObject target in targets.ToArray())
				if (!target.isDestroyed && target.activeInHierarchy)
					foreach (MonoBehaviour b in Behaviours(target))
						if (!b.isDestroyed && Send(b, name, value, hasValue)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Error("Error: SendMessage " + name + " has no receiver!");
		}

		static IEnumerable<GameObject> Ancestors(GameObject go)
		{
			for (Transform t = go.transform; (object)t != null; t = t.parent) yield return t.gameObject;
		}

		static bool Send(MonoBehaviour b, string name, object value, bool hasValue)
		{
			foreach (MethodInfo m in Methods(b.GetType(), name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (hasValue && ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
				{
					Invoke(b, m, new[] { value });
					return true;
				}
			}
			return Call(b, name);
		}

		// calls the method with no parameters of that name, if the behaviour has one
		static bool Call(MonoBehaviour b, string name)
		{
			foreach (MethodInfo m in Methods(b.GetType(), name))
				if (m.GetParameters().Length == 0)
				{
					Invoke(b, m, new object[0]);
					return true;
				}
			return false;
		}

		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo[] found;
			if (!methodCache.TryGetValue(key, out found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name));
				methodCache[key] = found = list.ToArray();
			}
			return found;
		}

		static object Invoke(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try { return m.Invoke(b, args); }
			catch (TargetInvocationException e) { Exception(e.InnerException); }
			return null;
		}

		static void Exception(Exception e)
		{
			string at = (e.StackTrace ?? "").Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.Length > 0) ?? "";
			Error(e.GetType().Name + ": " + e.Message + " " + at);
		}

		internal static void Write(string line) { Output(line); }
		internal static void Error(string line)
		{
			Errors.Add(line);
			Output(line);
		}

		// Instantiate: copies the object with its children and components; references inside the original lead to the copy
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneTree(source, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position ?? source.transform.position;
			copy.transform.rotation = rotation ?? source.transform.rotation;
			foreach (KeyValuePair<object, object> pair in map.ToArray())
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			if (!building)
				foreach (Transform t in copy.transform.SelfAndDescendants())
					if (t.gameObject.activeInHierarchy) Activated(t.gameObject);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.name);
			go.layer = source.layer;
			go.tag = source.tag;
			go.activeSelfFlag = source.activeSelfFlag;
			go.transform.localPos = source.transform.localPos;
			go.transform.localRot = source.transform.localRot;
			go.transform.localScl = source.transform.localScl;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components)
				if (!(c is Transform) && !c.isDestroyed)
				{
					Component copy = (Component)Activator.CreateInstance(c.GetType());
					go.Attach(copy);
					map[c] = copy;
				}
			foreach (Transform child in source.transform.children)
			{
				Transform t = CloneTree(child.gameObject, map).transform;
				t.parentT = go.transform;
				go.transform.children.Add(t);
			}
			return go;
		}

		// the fields Unity would serialize: a script's public ones, an engine component's own state
		static void CopyFields(Component source, Component copy, Dictionary<object, object> map)
		{
			for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour)) continue;
				bool engineType = t.Assembly == typeof(Engine).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!engineType && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					f.SetValue(copy, Remap(f.GetValue(source), map));
				}
			}
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			object mapped;
			if (map.TryGetValue(value, out mapped)) return mapped;
			if (value is Material) return new Material((Material)value);
			Type type = value.GetType();
			if (type.IsArray)
			{
				Array source = (Array)value;
				if (source.Rank != 1) return null;
				Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++) copy.SetValue(Remap(source.GetValue(i), map), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) copy.Add(Remap(item, map));
				return copy;
			}
			// Any other reference, such as a plain class instance or a Dictionary, is shared by
			// original and clone; Unity deep-copies serializable classes and leaves fields it does
			// not serialize at the clone's own defaults.
			return value;
		}
	}
}
