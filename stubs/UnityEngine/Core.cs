// Stand-in for Unity's engine core (UnityEngine): objects, components, behaviours and their life cycle,
// transforms, coroutines, invokes, time, scenes and the log. Plain, but it runs the game's code as Unity
// would. The static class Engine is not Unity's: it is what the host (example/, tests/) drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type Type;
		public RequireComponent(Type type) { Type = type; }
	}
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute
	{
		/// <summary>
		/// The bounds are dropped here, unlike Unity, whose RangeAttribute keeps them in its min
		/// and max fields.
		/// </summary>
		public RangeAttribute(float min, float max) { }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		static int _nextId;
		readonly int _id = ++_nextId;
		string _name;
		internal bool Destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }
		/// <summary>
		/// This uses the type's short name, while Unity's ToString shows the full type name with
		/// its namespace, such as UnityEngine.GameObject.
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		public override int GetHashCode() { return _id; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && Destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.Destroyed, bNull = (object)b == null || b.Destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t)
		{
			if (obj != null)
				Engine.ScheduleDestroy(obj, t);
		}
		public static void DestroyObject(Object obj) { Destroy(obj, 0); }
		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		/// <summary>
		/// This marks the root of whatever hierarchy holds the object as kept through scene loads,
		/// even when a child is given. Unity expects a root object or a component on one, and warns
		/// otherwise.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null)
				go.transform.root.gameObject.Kept = true;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Engine.Clone(original, position, rotation, null);
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> Components = new List<Component>();
		internal bool Kept;
		bool _active = true;
		Transform _transform;

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Engine.Objects.Add(this);
			// Every object gets a RectTransform as its transform here, where Unity gives plain
			// objects a Transform. Code that tests for a RectTransform therefore always finds one.
			_transform = (Transform)AddComponent(typeof(RectTransform));
			foreach (Type t in components)
				AddComponent(t);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get; set; } = "Untagged";
		public bool activeSelf { get { return _active; } }
		public bool activeInHierarchy
		{
			get { return _active && !Destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (value != _active)
				ChangeActivity(transform, () => _active = value);
		}

		// Makes a change under top, then wakes or puts to sleep the behaviours whose object it turned on or off.
		internal static void ChangeActivity(Transform top, Action change)
		{
			var all = top.Descendants().Select(t => t.gameObject).ToList();
			var before = all.Select(g => g.activeInHierarchy).ToList();
			change();
			if (Engine.Building)
				return;
			for (int i = 0; i < all.Count; i++)
				if (before[i] != all[i].activeInHierarchy)
					foreach (var b in all[i].Components.OfType<MonoBehaviour>().ToList())
						if (before[i])
							b.Deactivate();
						else
							b.Activate();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.Type) == null)
					AddComponent(r.Type);
			var c = (Component)Activator.CreateInstance(type, true);
			c.Attach(this);
			Components.Add(c);
			if (c is MonoBehaviour mb && !Engine.Building && activeInHierarchy)
				mb.Activate();
			return c;
		}

		public T GetComponent<T>() { return Components.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type type) { return Components.FirstOrDefault(type.IsInstanceOfType); }
		public T[] GetComponents<T>() { return Components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>()
		{
			return transform.Descendants().Where(t => t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.Components.OfType<T>()).FirstOrDefault();
		}

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Engine.Send(new[] { this }, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName, object value = null) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			var chain = new List<GameObject>();
			for (Transform t = transform; t != null; t = t.parent)
				chain.Add(t.gameObject);
			if (!Engine.Send(chain, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// This matches the whole name against active objects. Unity's Find also accepts a path
		/// containing '/' and walks the hierarchy along it.
		/// </summary>
		public static GameObject Find(string name)
		{
			return Engine.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		/// <summary>
		/// A tag that no object carries gives an empty array here, and FindGameObjectWithTag gives
		/// null. Unity throws for a tag that is not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.Objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		GameObject _gameObject;
		internal virtual void Attach(GameObject go) { _gameObject = go; }

		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject.transform; } }
		public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }
		public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }
		public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
		public void SendMessage(string methodName, object value = null) { _gameObject.SendMessage(methodName, value); }
		public void SendMessageUpwards(string methodName, object value = null) { _gameObject.SendMessageUpwards(methodName, value); }
	}

	public class Behaviour : Component
	{
		internal bool Enabled = true;
		public bool enabled
		{
			get { return Enabled; }
			set
			{
				if (value == Enabled)
					return;
				Enabled = value;
				if (this is MonoBehaviour mb && gameObject.activeInHierarchy && mb.Awoken)
					Engine.Call(mb, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled { get { return Enabled && gameObject.activeInHierarchy; } }
	}

	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal float Seconds;
		public WaitForSeconds(float seconds) { Seconds = seconds; }
	}
	public class WaitForFixedUpdate : YieldInstruction { }
	public class WaitForEndOfFrame : YieldInstruction { }
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
	/// <summary>
	/// Only isDone is kept. Unity's AsyncOperation also has progress, priority and
	/// allowSceneActivation.
	/// </summary>
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour Owner;
		internal Stack<IEnumerator> Stack = new Stack<IEnumerator>();
		internal object Waiting;
		internal float WaitLeft;
		internal bool Done;
		internal int Since;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool Awoken, Started;
		internal readonly List<Coroutine> Routines = new List<Coroutine>();

		internal void Activate()
		{
			if (!Awoken)
			{
				Awoken = true;
				Engine.Call(this, "Awake");
				if (Destroyed || !gameObject.activeInHierarchy)
					return;
				if (enabled)
					Engine.Call(this, "OnEnable");
				Engine.Call(this, "OnApplicationPause", false);
				if (!Engine.Pending.Contains(this))
					Engine.Pending.Add(this);
			}
			else if (enabled)
				Engine.Call(this, "OnEnable");
		}
		internal void Deactivate()
		{
			if (Awoken && enabled)
				Engine.Call(this, "OnDisable");
			StopAllCoroutines();
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { Owner = this };
			c.Stack.Push(routine);
			Routines.Add(c);
			Engine.Advance(c);
			return c;
		}
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.Method(GetType(), methodName);
			var e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			var c = StartCoroutine(e);
			Named[c] = methodName;
			return c;
		}
		internal readonly Dictionary<Coroutine, string> Named = new Dictionary<Coroutine, string>();
		public void StopCoroutine(string methodName)
		{
			foreach (var c in Named.Where(p => p.Value == methodName).Select(p => p.Key).ToList())
				StopCoroutine(c);
		}
		public void StopCoroutine(Coroutine routine)
		{
			if (routine == null)
				return;
			routine.Done = true;
			Routines.Remove(routine);
			Named.Remove(routine);
		}
		public void StopAllCoroutines()
		{
			foreach (var c in Routines.ToList())
				StopCoroutine(c);
		}

		public void Invoke(string methodName, float time) { Engine.Invokes.Add(new Engine.Invocation { Owner = this, Method = methodName, Left = time }); }
		public void CancelInvoke(string methodName) { Engine.Invokes.RemoveAll(i => i.Owner == this && i.Method == methodName); }
	}

	public class Transform : Component
	{
		Transform _parent;
		internal readonly List<Transform> Children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		internal IEnumerable<Transform> Descendants()
		{
			yield return this;
			foreach (var c in Children.ToList())
				foreach (var d in c.Descendants())
					yield return d;
		}

		public Transform parent { get { return _parent; } set { SetParent(value, true); } }
		public Transform root { get { return _parent == null ? this : _parent.root; } }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			GameObject.ChangeActivity(this, () =>
			{
				_parent?.Children.Remove(this);
				_parent = p;
				p?.Children.Add(this);
			});
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
		}
		static float Div(float a, float b) { return b == 0 ? a : a / b; }

		public Vector3 lossyScale
		{
			get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
		}
		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.rotation * Vector3.Scale(_parent.lossyScale, localPosition) + _parent.position; }
			set
			{
				if (_parent == null)
				{
					localPosition = value;
					return;
				}
				Vector3 v = Quaternion.Inverse(_parent.rotation) * (value - _parent.position), s = _parent.lossyScale;
				localPosition = new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
			}
		}
		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public void Translate(Vector3 translation) { position += rotation * translation; }
		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
		public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d != Vector3.zero)
				rotation = Quaternion.LookRotation(d);
		}
	}

	public class RectTransform : Transform
	{
		/// <summary>
		/// Anchors and pivot are ignored here, so anchoredPosition is just the local position. In
		/// Unity it is the pivot's offset from the anchor reference point.
		/// </summary>
		public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
		public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
		public enum Axis { Horizontal, Vertical }
		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			sizeDelta = axis == Axis.Horizontal ? new Vector2(size, sizeDelta.y) : new Vector2(sizeDelta.x, size);
		}
		public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
		/// <summary>
		/// The rect is built as if the pivot were the centre: sizeDelta (100, 40) gives x -50, y
		/// -20, width 100, height 40. Unity's rect follows the real pivot and anchors.
		/// </summary>
		public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
	}

	public static class Debug
	{
		/// <summary>
		/// Logged is not part of Unity's Debug. Each message also goes to the console with a
		/// "Warning: " or "Error: " prefix, where Unity keeps the log type apart from the text.
		/// </summary>
		public static event Action<string> Logged;
		static void Write(string kind, object message)
		{
			string line = kind + message;
			Console.WriteLine(line);
			Logged?.Invoke(line);
		}
		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
	}

	public static class Time
	{
		public static float timeScale { get; set; } = 1;
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; } = "";
		public static string persistentDataPath { get { return Engine.DataPath("persistent"); } }
		public static string dataPath { get { return Engine.DataPath("data"); } }

		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		public static void LoadLevel(int index) { Engine.RequestLoad(Engine.SceneNames[index]); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLoad(name); }
		/// <summary>
		/// This only logs the address. Unity opens it in the browser or in the app that handles it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	public static class Engine
	{
		internal class Invocation
		{
			public MonoBehaviour Owner;
			public string Method;
			public float Left;
		}

		public static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> Pending = new List<MonoBehaviour>();
		internal static readonly List<Invocation> Invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, float>> _toDestroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
		internal static readonly List<string> SceneNames = new List<string>();
		static string _load;
		static AsyncOperation _loadOp;
		internal static bool Building;
		static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

		public const float Step = 0.02f;
		public static event Action Tick;
		public static event Action FixedTick;
		public static event Action EndFrame;

		public static void RegisterScene(string name, Action build)
		{
			if (!_scenes.ContainsKey(name))
				SceneNames.Add(name);
			_scenes[name] = build;
		}

		public static string DataPath(string kind)
		{
			string p = System.IO.Path.Combine(Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-data"), kind);
			System.IO.Directory.CreateDirectory(p);
			return p;
		}

		public static void Reset()
		{
			foreach (var g in Objects.Where(o => o.transform.parent == null).ToList())
				DestroyNow(g);
			Objects.Clear();
			Pending.Clear();
			Invokes.Clear();
			_toDestroy.Clear();
			_load = null;
			Time.timeScale = 1;
		}

		internal static AsyncOperation RequestLoad(string name)
		{
			if (!_scenes.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return new AsyncOperation { isDone = true };
			}
			_load = name;
			return _loadOp = new AsyncOperation();
		}

		public static void LoadScene(string name)
		{
			foreach (var g in Objects.Where(o => o.transform.parent == null && !o.Kept).ToList())
				DestroyNow(g);
			Application.loadedLevelName = name;
			Application.loadedLevel = SceneNames.IndexOf(name);
			int first = Objects.Count;
			Building = true;
			try
			{
				_scenes[name]();
			}
			finally
			{
				Building = false;
			}
			Awaken(Objects.Skip(first));
			Debug.Log("Scene loaded: " + name);
		}

		// Awake and OnEnable for the active ones among newly built objects.
		static void Awaken(IEnumerable<GameObject> objects)
		{
			foreach (var g in objects.Where(o => o.activeInHierarchy).ToList())
				foreach (var b in g.Components.OfType<MonoBehaviour>().ToList())
					if (!b.Destroyed && g.activeInHierarchy)
						b.Activate();
		}

		internal static MethodInfo Method(Type type, string name)
		{
			if (_methods.TryGetValue((type, name), out var m))
				return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return _methods[(type, name)] = m;
		}

		internal static bool Call(MonoBehaviour b, string name, object arg = null)
		{
			MethodInfo m = Method(b.GetType(), name);
			if (m == null)
				return false;
			object result = Invoke(b, m, arg);
			if (result is IEnumerator e && b.gameObject.activeInHierarchy)
				b.StartCoroutine(e);
			return true;
		}

		static object Invoke(object target, MethodInfo m, object arg)
		{
			if (m == null)
				return null;
			try
			{
				var ps = m.GetParameters();
				return m.Invoke(target, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException);
				return null;
			}
		}

		static void LogException(Exception e)
		{
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		internal static bool Send(IEnumerable<GameObject> targets, string name, object arg)
		{
			bool found = false;
			foreach (var b in targets.SelectMany(g => g.Components.OfType<MonoBehaviour>()).ToList())
				found |= Call(b, name, arg);
			return found;
		}

		public static void Run(float seconds)
		{
			for (int i = 0, n = Math.Max(1, (int)Math.Round(seconds / Step)); i < n; i++)
				Frame();
		}

		static void Each(string method)
		{
			foreach (var b in Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.Components.OfType<MonoBehaviour>()).ToList())
				if (!b.Destroyed && b.isActiveAndEnabled && b.Started)
					Call(b, method);
		}

		public static void Frame()
		{
			// Every frame lasts exactly Step times timeScale here, while Unity measures real frame
			// time. At timeScale 0.5, deltaTime is 0.01 and unscaledTime still grows by 0.02.
			Time.deltaTime = Step * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.unscaledTime += Step;
			Time.frameCount++;
			foreach (var b in Pending.ToList())
				if (b.Destroyed)
					Pending.Remove(b);
				else if (b.isActiveAndEnabled)
				{
					Pending.Remove(b);
					b.Started = true;
					Call(b, "Start");
				}
			if (Time.timeScale > 0)
			{
				// FixedUpdate runs once per frame while timeScale is above zero. Unity runs it as
				// many times per frame as fixedDeltaTime steps fit into the elapsed time, which
				// can be none.
				Each("FixedUpdate");
				FixedTick?.Invoke();
				Resume(o => o is WaitForFixedUpdate);
			}
			foreach (var i in Invokes.ToList())
			{
				if (i.Owner.Destroyed)
				{
					Invokes.Remove(i);
					continue;
				}
				i.Left -= Time.deltaTime;
				if (i.Left > 0 || !Invokes.Contains(i))
					continue;
				Invokes.Remove(i);
				Invoke(i.Owner, Method(i.Owner.GetType(), i.Method), null);
			}
			Each("Update");
			Resume(o => !(o is WaitForFixedUpdate || o is WaitForEndOfFrame));
			Tick?.Invoke();
			Each("LateUpdate");
			// OnGUI is called once per frame with no event here. Unity calls it once for each GUI
			// event, such as layout, repaint and input.
			Each("OnGUI");
			Resume(o => o is WaitForEndOfFrame);
			EndFrame?.Invoke();
			foreach (var d in _toDestroy.ToList())
				if (Time.time >= d.Value)
				{
					_toDestroy.Remove(d);
					DestroyNow(d.Key);
				}
			if (_load != null)
			{
				string name = _load;
				var op = _loadOp;
				_load = null;
				LoadScene(name);
				op.isDone = true;
			}
		}

		static void Resume(Func<object, bool> kind)
		{
			foreach (var c in Objects.SelectMany(g => g.Components.OfType<MonoBehaviour>()).SelectMany(b => b.Routines).ToList())
			{
				if (c.Done || c.Since == Time.frameCount && !(c.Waiting is WaitForEndOfFrame) || !c.Owner.gameObject.activeInHierarchy || !kind(c.Waiting) || !Ready(c))
					continue;
				Advance(c);
			}
		}

		static bool Ready(Coroutine c)
		{
			switch (c.Waiting)
			{
				case WaitForSeconds _:
					return (c.WaitLeft -= Time.deltaTime) <= 0;
				case AsyncOperation a:
					return a.isDone;
				case Coroutine n:
					return n.Done;
				case CustomYieldInstruction y:
					return !y.keepWaiting;
				default:
					return true;
			}
		}

		internal static void Advance(Coroutine c)
		{
			while (!c.Done)
			{
				if (c.Stack.Count == 0)
				{
					c.Done = true;
					c.Owner.Routines.Remove(c);
					c.Owner.Named.Remove(c);
					return;
				}
				IEnumerator e = c.Stack.Peek();
				bool more;
				try
				{
					more = e.MoveNext();
				}
				catch (Exception ex)
				{
					LogException(ex);
					c.Stack.Clear();
					continue;
				}
				if (c.Done)
					return;
				if (!more)
				{
					c.Stack.Pop();
					continue;
				}
				object y = e.Current;
				if (y is IEnumerator nested && !(y is CustomYieldInstruction))
				{
					c.Stack.Push(nested);
					continue;
				}
				c.Waiting = y;
				c.Since = Time.frameCount;
				c.WaitLeft = y is WaitForSeconds w ? w.Seconds : 0;
				if (y is CustomYieldInstruction ci && !ci.keepWaiting || y is Coroutine n && n.Done)
					continue;
				return;
			}
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			_toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.Destroyed)
				return;
			if (obj is GameObject g)
			{
				foreach (var child in g.transform.Children.ToList())
					DestroyNow(child.gameObject);
				bool active = g.activeInHierarchy;
				foreach (var b in g.Components.OfType<MonoBehaviour>().ToList())
					Retire(b, active);
				foreach (var c in g.Components)
					Kill(c);
				g.transform.parent?.Children.Remove(g.transform);
				g.Destroyed = true;
				Objects.Remove(g);
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour b)
					Retire(b, b.gameObject.activeInHierarchy);
				Kill(c);
				c.gameObject.Components.Remove(c);
			}
			else
				obj.Destroyed = true;
		}

		// OnDisable (when its object is active) and OnDestroy, before the behaviour goes.
		static void Retire(MonoBehaviour b, bool active)
		{
			if (active)
				b.Deactivate();
			if (b.Awoken)
				Call(b, "OnDestroy");
		}

		static void Kill(Component c)
		{
			c.Destroyed = true;
			if (c is MonoBehaviour b)
			{
				b.StopAllCoroutines();
				Invokes.RemoveAll(i => i.Owner == b);
				Pending.Remove(b);
			}
		}

		public static void Broadcast(string method, object arg)
		{
			foreach (var b in Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.Components.OfType<MonoBehaviour>()).Where(b => b.Awoken).ToList())
				Call(b, method, arg);
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			bool building = Building;
			Building = true;
			GameObject copy;
			try
			{
				copy = CopyTree(source, map);
				foreach (var pair in map.ToList())
					if (pair.Key is Component && !(pair.Key is Transform))
						CopyFields(pair.Key, pair.Value, map);
			}
			finally
			{
				Building = building;
			}
			copy.name = source.name + "(Clone)";
			if (parent != null)
				copy.transform.SetParent(parent, false);
			if (position.HasValue)
				copy.transform.position = position.Value;
			if (rotation.HasValue)
				copy.transform.rotation = rotation.Value;
			if (!Building)
				Awaken(copy.transform.Descendants().Select(t => t.gameObject));
			return original is GameObject ? copy : (Object)map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
		{
			var g = new GameObject(source.name) { tag = source.tag };
			if (!source.activeSelf)
				g.SetActive(false);
			map[source] = g;
			Transform st = source.transform, gt = g.transform;
			map[st] = gt;
			gt.localPosition = st.localPosition;
			gt.localRotation = st.localRotation;
			gt.localScale = st.localScale;
			((RectTransform)gt).sizeDelta = ((RectTransform)st).sizeDelta;
			foreach (var c in source.Components)
				if (!(c is Transform))
				{
					var copy = (Component)Activator.CreateInstance(c.GetType(), true);
					copy.Attach(g);
					g.Components.Add(copy);
					map[c] = copy;
				}
			foreach (var child in st.Children)
				CopyTree(child.gameObject, map).transform.SetParent(gt, false);
			return g;
		}

		static IEnumerable<FieldInfo> Fields(Type type)
		{
			// Instantiate here copies every non-readonly instance field of types from this
			// assembly, private ones included. Unity copies only serialized fields: public or
			// [SerializeField] ones that are not [NonSerialized].
			for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && f.GetCustomAttribute<NonSerializedAttribute>() == null && (t.Assembly == typeof(Engine).Assembly || f.IsPublic || f.GetCustomAttribute<SerializeField>() != null))
						yield return f;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			if (from is Behaviour b)
				((Behaviour)to).Enabled = b.enabled;
			foreach (var f in Fields(from.GetType()))
				f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null)
				return null;
			if (map.TryGetValue(v, out var mapped))
				return mapped;
			Type t = v.GetType();
			if (v is Object || t.IsValueType || v is string || v is Delegate)
				return v;
			if (v is Events.UnityEvent ev)
			{
				var copy = (Events.UnityEvent)Activator.CreateInstance(t);
				foreach (var call in ev.Persistent)
					copy.AddListener(call.Target != null && map.TryGetValue(call.Target, out var target)
						? (Events.UnityAction)Delegate.CreateDelegate(typeof(Events.UnityAction), target, call.Method) : call);
				return copy;
			}
			if (v is Array a)
			{
				var na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					na.SetValue(CopyValue(a.GetValue(i), map), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (var x in (IList)v)
					nl.Add(CopyValue(x, map));
				return nl;
			}
			if (t.GetCustomAttribute<SerializableAttribute>() != null && t.GetConstructor(Type.EmptyTypes) != null)
			{
				object copy = Activator.CreateInstance(t);
				map[v] = copy;
				CopyFields(v, copy, map);
				return copy;
			}
			// Any other object, such as a dictionary, stays shared between original and copy.
			// Unity does not serialize such fields, so its clone keeps what the field initializer
			// made.
			return v;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>
	/// This class is empty here. Unity's SceneManager provides LoadScene, GetActiveScene and the
	/// sceneLoaded event.
	/// </summary>
	public static class SceneManager
	{
	}
}
