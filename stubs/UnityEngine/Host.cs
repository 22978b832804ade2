// Stand-in for Unity: the host's part of the engine (the player loop, messages, coroutines, input), used by the player and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
	/// <summary>
	/// Runs the game: loads scenes, steps frames (Start, Update, coroutines, LateUpdate, end of frame, destruction),
	/// and feeds input, location and compass. Settings: editor or device mode, data folder, system language, SDK level.
	/// </summary>
	public static class Host
	{
		/// <summary>Game time of one frame.</summary>
		public const float FrameTime = Time.step;

		/// <summary>Editor mode; false is an Android device (mobile).</summary>
		public static bool Editor;
		/// <summary>The folder behind Application.persistentDataPath.</summary>
		public static string DataPath = DefaultDataPath;
		public static SystemLanguage Language = SystemLanguage.English;
		/// <summary>Build.VERSION.SDK_INT as AndroidJavaClass answers it.</summary>
		public static int Sdk = 28;
		public static bool LocationEnabledByUser = true;

		private static bool paused;
		/// <summary>Set once Quit has sent OnApplicationQuit; no frames run after it.</summary>
		public static bool QuitRequested { get; private set; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
		private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		private static long stamp;

		private static string DefaultDataPath { get { return Path.Combine(Directory.GetCurrentDirectory(), "PlayerData"); } }

		// ---- Scene building ----

		/// <summary>Loads a scene file: builds all its objects and components, then wakes them in file order.</summary>
		public static void LoadScene(string path) { Wake(SceneLoader.Build(path).ToArray()); }

		/// <summary>One object for each component type named (full name, or short name for the stand-in's types).</summary>
		public static GameObject[] CreateObjects(params string[] componentTypeNames)
		{
			var made = componentTypeNames.Select(n =>
			{
				var type = FindType(n) ?? throw new ArgumentException("Unknown component type: " + n);
				var go = new GameObject(type.Name, false, false);
				go.AddComponent(type);
				return go;
			}).ToArray();
			Wake(made);
			return made;
		}

		/// <summary>A Component type by full name, or by short name when only one type has it (the stand-in's types first).</summary>
		public static Type FindType(string name)
		{
			if (types.TryGetValue(name, out var cached)) return cached;
			for (int attempt = 0; attempt < 2; attempt++)
			{
				var all = AppDomain.CurrentDomain.GetAssemblies()
					.Where(a => a == typeof(Host).Assembly || a.GetReferencedAssemblies().Any(r => r.Name == "UnityEngine"))
					.SelectMany(a => a.GetTypes()).Where(t => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract).ToList();
				var found = all.FirstOrDefault(t => t.FullName == name) ?? all.FirstOrDefault(t => t.Assembly == typeof(Host).Assembly && t.Name == name);
				if (found == null && all.Count(t => t.Name == name) == 1) found = all.First(t => t.Name == name);
				if (found != null) return types[name] = found;
				try { Assembly.Load("Braravex.DP"); } catch (Exception) { return null; }
			}
			return null;
		}

		internal static void Register(GameObject go)
		{
			go.live = true;
			objects.Add(go);
			behaviours.AddRange(go.components.OfType<Behaviour>());
		}

		/// <summary>Makes the trees live, then sends Awake/OnEnable to the active ones in order.</summary>
		internal static void Wake(params GameObject[] roots)
		{
			var all = roots.SelectMany(r => r.Tree()).ToList();
			foreach (var g in all) if (!g.live) Register(g);
			foreach (var g in all) if (g.activeInHierarchy && !g.destroyed) foreach (var c in g.components.ToArray()) TurnOn(c);
		}

		internal static void WakeComponent(Component c)
		{
			if (c is Behaviour b) behaviours.Add(b);
			if (c.go.activeInHierarchy) TurnOn(c);
		}

		private static void TurnOn(Component c)
		{
			if (!(c is Behaviour b) || b.destroyed || !b.go.activeInHierarchy) return;
			if (!b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake");
			}
			if (b.enabledSelf && !b.isOn && b.go.activeInHierarchy && !b.destroyed)
			{
				b.isOn = true;
				Send(b, "OnEnable");
			}
		}

		private static void TurnOff(Behaviour b)
		{
			if (!b.isOn) return;
			b.isOn = false;
			Send(b, "OnDisable");
		}

		internal static void ActiveChanged(GameObject go, bool was)
		{
			if (!go.live || go.activeInHierarchy == was) return;
			foreach (var g in go.Tree().ToList())
			{
				if (was)
				{
					foreach (var b in g.components.OfType<Behaviour>().ToList())
					{
						TurnOff(b);
						StopCoroutines(b);
					}
				}
				else if (g.activeInHierarchy) foreach (var c in g.components.ToList()) TurnOn(c);
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!b.go.live || !b.awoken || !b.go.activeInHierarchy) return;
			if (b.enabledSelf) TurnOn(b);
			else TurnOff(b);
		}

		/// <summary>Calls a message method by name (private ones too, in base classes too) with the given arguments.</summary>
		internal static void Send(Behaviour b, string message, params object[] args)
		{
			if (!(b is MonoBehaviour)) return;
			var type = b.GetType();
			var key = type.AssemblyQualifiedName + ":" + message;
			if (!methods.TryGetValue(key, out var method))
			{
				for (var t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
				}
				methods[key] = method;
			}
			if (method == null) return;
			try
			{
				var result = method.Invoke(b, args.Length == 0 ? null : args);
				if (result is IEnumerator routine && message == "Start") StartCoroutine((MonoBehaviour)b, routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		private static void SendAll(string message, params object[] args)
		{
			foreach (var b in behaviours.ToArray()) if (b.isOn) Send(b, message, args);
		}

		// ---- Coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.go.live || !owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		private static void Step(Coroutine c)
		{
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more || c.done)
			{
				EndCoroutine(c);
				return;
			}
			var wait = c.routine.Current;
			c.stamp = ++stamp;
			c.frame = Time.frameCount;
			if (wait is IEnumerator nested && !(wait is CustomYieldInstruction)) wait = StartCoroutine(c.owner, nested);
			if (wait is WaitForSeconds w) c.until = Time.now + w.seconds - 1e-6;
			c.wait = wait;
		}

		internal static void EndCoroutine(Coroutine c)
		{
			c.done = true;
			coroutines.Remove(c);
		}

		internal static void StopCoroutines(Behaviour owner)
		{
			foreach (var c in coroutines.Where(c => c.owner == owner).ToList()) EndCoroutine(c);
		}

		private static void RunCoroutines(bool endOfFrame)
		{
			long phase = ++stamp;
			foreach (var c in coroutines.ToArray())
			{
				if (c.done) continue;
				bool ready;
				if (c.wait is WaitForEndOfFrame) ready = endOfFrame && c.stamp < phase;
				else if (c.wait is Coroutine nested) ready = nested.done;
				else if (endOfFrame) ready = false;
				else if (c.wait is WaitForSeconds) ready = Time.now >= c.until;
				else if (c.wait is CustomYieldInstruction custom) ready = !custom.keepWaiting;
				else if (c.wait is AsyncOperation op) ready = op.isDone;
				else ready = c.frame < Time.frameCount;
				if (ready) Step(c);
			}
		}

		// ---- Destruction ----

		internal static void ScheduleDestroy(Object obj, float t)
		{
			pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.now + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				var tree = go.Tree().ToList();
				var all = tree.SelectMany(g => g.components.OfType<Behaviour>()).ToList();
				foreach (var b in all)
				{
					TurnOff(b);
					StopCoroutines(b);
				}
				foreach (var b in all) if (b.awoken) Send(b, "OnDestroy");
				go.transform.SetParentRaw(null);
				foreach (var g in tree)
				{
					g.destroyed = true;
					objects.Remove(g);
					foreach (var c in g.components) c.destroyed = true;
				}
				behaviours.RemoveAll(b => b.destroyed);
			}
			else if (obj is Transform) { }
			else if (obj is Component c)
			{
				if (c is Behaviour b)
				{
					TurnOff(b);
					StopCoroutines(b);
					if (b.awoken) Send(b, "OnDestroy");
					behaviours.Remove(b);
				}
				c.go.components.Remove(c);
				c.destroyed = true;
			}
			else obj.destroyed = true;
		}

		private static void ProcessDestroy()
		{
			while (true)
			{
				var due = pendingDestroy.Where(p => p.Value <= Time.now + 1e-6).ToList();
				if (due.Count == 0) return;
				pendingDestroy.RemoveAll(p => due.Contains(p));
				foreach (var p in due) DestroyNow(p.Key);
			}
		}

		// ---- Frames ----

		/// <summary>One frame: time, audio, Start, Update, coroutines, LateUpdate, end of frame, destruction.</summary>
		public static void Frame()
		{
			if (paused || QuitRequested) return;
			Time.Advance();
			Input.location.Tick();
			foreach (var s in behaviours.OfType<AudioSource>().ToArray()) s.Advance(Time.unscaledDeltaTime);
			var list = behaviours.ToArray();
			foreach (var b in list)
			{
				if (b.isOn && !b.started && !b.destroyed)
				{
					b.started = true;
					Send(b, "Start");
				}
			}
			foreach (var b in list) if (b.isOn && b.started) Send(b, "Update");
			RunCoroutines(false);
			foreach (var b in list) if (b.isOn && b.started) Send(b, "LateUpdate");
			RunCoroutines(true);
			ProcessDestroy();
			Input.down.Clear();
		}

		/// <summary>Runs frames until this much game time has passed; a pending WWW is awaited (up to 10 s) before each frame.</summary>
		public static void Wait(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
			for (int i = 0; i < frames && !paused && !QuitRequested; i++)
			{
				if (WWW.AnyPending) WWW.AwaitPending(TimeSpan.FromSeconds(10));
				Frame();
			}
		}

		// ---- Input ----

		/// <summary>Presses the key for one frame and releases it in the next.</summary>
		public static void Key(KeyCode key)
		{
			Input.Press(key);
			Frame();
			Input.Release(key);
			Frame();
		}

		public static void Key(string key) { Key(ParseKey(key)); }

		/// <summary>Holds the key down for this much game time, then releases it.</summary>
		public static void Hold(KeyCode key, float seconds)
		{
			Input.Press(key);
			Wait(seconds);
			Input.Release(key);
			Frame();
		}

		public static void Hold(string key, float seconds) { Hold(ParseKey(key), seconds); }

		private static KeyCode ParseKey(string key) { return (KeyCode)Enum.Parse(typeof(KeyCode), key, true); }

		/// <summary>A GPS fix at this position (timestamped now).</summary>
		public static void Gps(double latitude, double longitude) { Input.location.Set(latitude, longitude); }

		/// <summary>The compass heading in degrees.</summary>
		public static void Heading(float degrees) { Input.compass.heading = degrees; }

		/// <summary>Clicks the object (or the first active label showing that text): the pointer click handlers (a Button among them) of it or the nearest parent that has one.</summary>
		public static bool Tap(string name) { return Pointer<IPointerClickHandler>(name, (h, e) => h.OnPointerClick(e)); }

		public static bool Down(string name) { return Pointer<IPointerDownHandler>(name, (h, e) => h.OnPointerDown(e)); }

		public static bool Up(string name) { return Pointer<IPointerUpHandler>(name, (h, e) => h.OnPointerUp(e)); }

		private static bool Pointer<T>(string name, Action<T, PointerEventData> call)
		{
			var go = FindObject(name) ?? objects.FirstOrDefault(g => !g.destroyed && g.activeInHierarchy && g.GetComponent<Text>() is Text label && label.text == name);
			if (go == null)
			{
				Console.WriteLine("Host: no active object " + name);
				return false;
			}
			var data = new PointerEventData();
			for (var t = go.transform; t != null; t = t.parent)
			{
				var handlers = t.gameObject.components.Where(c => c is T && (!(c is Behaviour b) || b.isActiveAndEnabled)).ToList();
				if (handlers.Count == 0) continue;
				if (handlers.OfType<Button>().Any(b => !b.IsInteractable()) && handlers.All(h => h is Button))
				{
					Console.WriteLine("Host: " + name + " is not interactable");
					return false;
				}
				foreach (var h in handlers) call((T)(object)h, data);
				return true;
			}
			Console.WriteLine("Host: nothing on " + name + " takes it");
			return false;
		}

		/// <summary>The first active object named so, or whose path ends so ("PnlCompass/BtnStart").</summary>
		public static GameObject FindObject(string name)
		{
			return objects.FirstOrDefault(g => !g.destroyed && g.activeInHierarchy && ("/" + PathOf(g)).EndsWith("/" + name));
		}

		private static string PathOf(GameObject g)
		{
			var p = g.transform.parent;
			return p == null ? g.name : PathOf(p.gameObject) + "/" + g.name;
		}

		// ---- Screen ----

		/// <summary>The active objects under UIRoot (or all, if there is none), one a line, indented by depth, with what they show.</summary>
		public static string Screen()
		{
			var sb = new StringBuilder();
			var root = FindObject("UIRoot");
			foreach (var g in root != null ? new List<GameObject> { root } : objects.Where(o => o.transform.parent == null && o.activeInHierarchy).ToList())
			{
				Describe(g, 0, sb);
			}
			return sb.ToString();
		}

		private static void Describe(GameObject g, int depth, StringBuilder sb)
		{
			if (!g.activeSelf) return;
			sb.Append(' ', depth * 2).Append(g.name);
			if (g.transform.localEulerAngles.z != 0f) sb.Append(" rot=").Append(g.transform.localEulerAngles.z.ToString("0", CultureInfo.InvariantCulture));
			foreach (var c in g.components)
			{
				string off = c is Behaviour b && !b.enabled ? " (off)" : "";
				if (c is Text text) sb.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"').Append(ColorText(text.color)).Append(off);
				else if (c is Image image)
				{
					sb.Append(" img=").Append(image.sprite != null ? image.sprite.name : "-");
					if (image.fillAmount < 1f) sb.Append(" fill=").Append(image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
					sb.Append(ColorText(image.color)).Append(off);
				}
				else if (c is Button button) sb.Append(button.IsInteractable() ? " [button]" : " [button disabled]").Append(off);
				else if (c is CanvasGroup group && group.alpha < 1f) sb.Append(" alpha=").Append(group.alpha.ToString("0.00", CultureInfo.InvariantCulture));
			}
			sb.Append('\n');
			foreach (var child in g.transform.children) Describe(child.gameObject, depth + 1, sb);
		}

		private static string ColorText(Color c)
		{
			if (c == Color.white) return "";
			Color32 c32 = c;
			return string.Format(" #{0:X2}{1:X2}{2:X2}", c32.r, c32.g, c32.b) + (c32.a < 255 ? c32.a.ToString("X2") : "");
		}

		// ---- Application ----

		/// <summary>OnApplicationFocus(false), then OnApplicationPause(true); no frames run until Resume.</summary>
		public static void Pause()
		{
			if (paused) return;
			SendAll("OnApplicationFocus", false);
			SendAll("OnApplicationPause", true);
			paused = true;
		}

		public static void Resume()
		{
			if (!paused) return;
			paused = false;
			SendAll("OnApplicationPause", false);
			SendAll("OnApplicationFocus", true);
		}

		/// <summary>Sends OnApplicationQuit and ends the game: no frames run after it.</summary>
		public static void Quit()
		{
			if (QuitRequested) return;
			QuitRequested = true;
			SendAll("OnApplicationQuit");
		}

		/// <summary>Drops every object, coroutine, input and setting, for a clean start.</summary>
		public static void Reset()
		{
			foreach (var g in objects)
			{
				g.destroyed = true;
				foreach (var c in g.components) c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			pendingDestroy.Clear();
			Time.now = Time.unscaledNow = 0;
			Time.frameCount = 0;
			Input.Reset();
			Resources.ClearCache();
			WWW.ResetClient();
			Editor = false;
			DataPath = DefaultDataPath;
			Language = SystemLanguage.English;
			Sdk = 28;
			LocationEnabledByUser = true;
			paused = QuitRequested = false;
		}
	}
}
