// Stand-in for the Unity 4 engine (UnityEngine): only the members that the game, the example and the
// tests call. A scene is a list of live objects; Engine.Frame runs one frame: Start for new behaviours,
// Update, due Invokes, then the destroys asked for during the frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {

	/// <summary>The player's side of the engine: the scene, the level builders, the prefabs and the frame.</summary>
	public static class Engine {
		public const float step = 1 / 30f;
		public static Action[] levels;
		internal static List<GameObject> scene = new List<GameObject>();
		internal static HashSet<GameObject> kept = new HashSet<GameObject>();
		internal static List<Object> doomed = new List<Object>();
		internal static List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();

		/// <summary>Empties the scene and the engine's clocks, as a new start of the player would.</summary>
		public static void Reset () {
			scene.Clear(); kept.Clear(); doomed.Clear(); invokes.Clear(); prefabs.Clear(); Social.boards.Clear();
			Time.time = 0; Time.timeScale = 1; AudioListener.volume = 1;
		}

		/// <summary>Takes a built object and its children out of the scene and serves it to Resources.Load.</summary>
		public static void Register (GameObject prefab) {
			foreach (GameObject g in prefab.Tree()) scene.Remove(g);
			prefabs[prefab.name] = prefab;
		}

		public static void Frame () {
			// Each frame's deltaTime is a fixed 1/30 s times timeScale, so timeScale 0 gives 0;
			// Unity measures the real length of the frame instead.
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			for (List<MonoBehaviour> fresh; (fresh = Behaviours().Where(b => !b.started).ToList()).Count > 0; ) {
				foreach (MonoBehaviour b in fresh) {
					if (b && !b.started) { b.started = true; Call(b, "Start"); }
				}
			}
			foreach (MonoBehaviour b in Behaviours().Where(b => b.started).ToList()) {
				if (b) Call(b, "Update");
			}
			for (Tuple<MonoBehaviour, string, float> due; (due = invokes.Where(i => i.Item3 <= Time.time + 1e-4f).OrderBy(i => i.Item3).FirstOrDefault()) != null; ) {
				invokes.Remove(due);
				if (due.Item1) Call(due.Item1, due.Item2);
			}
			List<Object> now = doomed.ToList();
			doomed.Clear();
			foreach (Object o in now) {
				GameObject g = o as GameObject;
				if (g != null) Kill(g);
				else { o.destroyed = true; ((Component)o).gameObject.components.Remove((Component)o); }
			}
		}

		static IEnumerable<MonoBehaviour> Behaviours () {
			return scene.ToList().SelectMany(g => g.components.ToList()).OfType<MonoBehaviour>();
		}

		internal static void Kill (GameObject g) {
			foreach (GameObject part in g.Tree()) {
				part.destroyed = true;
				scene.Remove(part);
				foreach (Component c in part.components) c.destroyed = true;
			}
			if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
		}

		/// <summary>Calls a method by name, private too, as Unity calls its messages; a script's exception comes out as it is.</summary>
		internal static void Call (Component target, string method) {
			Tuple<Type, string> key = Tuple.Create(target.GetType(), method);
			MethodInfo m;
			if (!methods.TryGetValue(key, out m)) {
				m = methods[key] = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			}
			if (m == null) return;
			try { m.Invoke(target, null); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		}
	}

	public class Object {
		public string name;
		internal bool destroyed;

		public static implicit operator bool (Object o) { return (object)o != null && !o.destroyed; }

		public static void Destroy (Object obj) { Engine.doomed.Add(obj); }

		/// <summary>
		/// Only a GameObject can be copied: any other Object makes the cast throw, where Unity's
		/// Instantiate also copies a component together with its object.
		/// </summary>
		public static Object Instantiate (Object original) {
			GameObject copy = ((GameObject)original).Copy();
			copy.name = original.name + "(Clone)";
			return copy;
		}

		public static void DontDestroyOnLoad (Object target) {
			Engine.kept.Add(target as GameObject ?? ((Component)target).gameObject);
		}
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		public readonly Transform transform = new Transform();
		internal List<Component> components = new List<Component>();

		public GameObject (string name) {
			this.name = name;
			transform.gameObject = this;
			Engine.scene.Add(this);
		}

		public Component AddComponent (string className) {
			Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).First(t => t != null);
			return Attach((Component)Activator.CreateInstance(type));
		}

		public T AddComponent<T> () where T : Component, new() { return (T)Attach(new T()); }

		Component Attach (Component c) {
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public Component GetComponent (string type) {
			return components.FirstOrDefault(c => c.GetType().Name == type);
		}

		public void SendMessage (string methodName) {
			foreach (Component c in components.ToList()) Engine.Call(c, methodName);
		}

		public static GameObject Find (string name) {
			return Engine.scene.FirstOrDefault(g => g.name == name);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return Engine.scene.Where(g => g.tag == tag).ToArray();
		}

		internal IEnumerable<GameObject> Tree () {
			return new[] { this }.Concat(transform.children.SelectMany(t => t.gameObject.Tree()));
		}

		/// <summary>A deep copy in the scene: components with their field values, children with their names.</summary>
		internal GameObject Copy () {
			GameObject g = new GameObject(name);
			g.tag = tag;
			g.transform.localPosition = transform.localPosition;
			g.transform.localScale = transform.localScale;
			g.transform.eulerAngles = transform.eulerAngles;
			foreach (Component c in components) g.Attach(c.Clone());
			foreach (Transform child in transform.children) {
				Transform t = child.gameObject.Copy().transform;
				t.parent = g.transform;
				t.localPosition = child.localPosition;
			}
			return g;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Component GetComponent (string type) { return gameObject.GetComponent(type); }

		internal Component Clone () {
			Component c = (Component)MemberwiseClone();
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null) b.started = false;
			return c;
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;
		public AudioSource audio { get { return (AudioSource)GetComponent("AudioSource"); } }

		public void Invoke (string methodName, float time) {
			Engine.invokes.Add(Tuple.Create(this, methodName, Time.time + time));
		}
	}

	/// <summary>The world position is the parent's plus the local one; the parent's rotation and scale are not applied.</summary>
	public sealed class Transform : Component {
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		Vector3 angles;
		Transform up;
		internal List<Transform> children = new List<Transform>();

		public Vector3 position {
			get { return up == null ? localPosition : up.position + localPosition; }
			set { localPosition = up == null ? value : value - up.position; }
		}

		public Transform parent {
			get { return up; }
			set {
				Vector3 world = position;
				if (up != null) up.children.Remove(this);
				up = value;
				if (up != null) up.children.Add(this);
				position = world;
			}
		}

		public Vector3 eulerAngles {
			get { return angles; }
			set { angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
		}

		public Quaternion rotation {
			get { return new Quaternion { eulerAngles = angles }; }
			set { eulerAngles = value.eulerAngles; }
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children[index]; }

		static float Wrap (float degrees) { return ((degrees % 360) + 360) % 360; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static float Distance (Vector3 a, Vector3 b) {
			Vector3 d = a - b;
			return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}
		public override string ToString () {
			return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	/// <summary>Holds the euler angles it stands for.</summary>
	public struct Quaternion {
		public Vector3 eulerAngles;
	}

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }
		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }
		public static Color white { get { return new Color(1, 1, 1); } }
		public override string ToString () {
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	public static class Random {
		static System.Random random = new System.Random();
		/// <summary>max is excluded.</summary>
		public static int Range (int min, int max) { return random.Next(min, max); }
	}

	public static class Time {
		public static float deltaTime, time, timeScale = 1;
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine(message); }
	}

	public static class Screen {
		/// <summary>
		/// Fixed at 480 by 800, where Unity's Screen.width and height are read-only and give the
		/// real screen's size.
		/// </summary>
		public static int width = 480, height = 800;
	}

	public static class Application {
		public static int loadedLevel;

		/// <summary>Destroys every object but the kept ones, at once, and builds level index from the player.</summary>
		public static void LoadLevel (int index) {
			foreach (GameObject g in Engine.scene.ToList()) {
				if (g && g.transform.parent == null && !Engine.kept.Contains(g)) Engine.Kill(g);
			}
			loadedLevel = index;
			Engine.levels[index]();
		}

		/// <summary>
		/// Loads at once, within this call, and returns nothing; Unity's LoadLevelAsync loads over
		/// later frames and returns an AsyncOperation.
		/// </summary>
		public static void LoadLevelAsync (int index) { LoadLevel(index); }

		/// <summary>
		/// Prints the address and opens nothing, where Unity opens it in the browser.
		/// </summary>
		public static void OpenURL (string url) { Console.WriteLine("open " + url); }
	}

	public static class Resources {
		public static Object Load (string path) {
			GameObject prefab;
			// Looks the path up only among objects passed to Engine.Register, by their name; Unity
			// loads assets from Resources folders.
			return Engine.prefabs.TryGetValue(path, out prefab) ? prefab : null;
		}
	}

	/// <summary>An orthographic camera whose view is 10 units high.</summary>
	public sealed class Camera : Component {
		public static Camera main {
			get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => (Camera)g.GetComponent("Camera")).FirstOrDefault(c => c != null); }
		}

		public Vector3 ScreenToWorldPoint (Vector3 p) {
			float height = 10, width = height * Screen.width / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width - 0.5f) * width, c.y + (p.y / Screen.height - 0.5f) * height, c.z + p.z);
		}
	}

	/// <summary>Stand-in for Game Center behind Unity's Social API: keeps each board's best score.</summary>
	public static class Social {
		internal static SortedDictionary<string, long> boards = new SortedDictionary<string, long>();

		/// <summary>
		/// Keeps the best score in memory and calls back true at once, where Unity's Social hands
		/// the score to the platform and calls back when it answers.
		/// </summary>
		public static void ReportScore (long score, string board, Action<bool> callback) {
			long best;
			if (!boards.TryGetValue(board, out best) || score > best) boards[board] = score;
			callback(true);
		}

		public static void ShowLeaderboardUI () {
			Console.WriteLine(boards.Count == 0 ? "leaderboard: no scores" : "leaderboard:");
			foreach (KeyValuePair<string, long> b in boards) Console.WriteLine("  board " + b.Key + ": best " + b.Value);
		}
	}

	public class AudioClip : Object {
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public sealed class AudioSource : Component {
		public void PlayOneShot (AudioClip clip) {
			// Prints the clip's name instead of playing it, and only while volume is above 0;
			// Unity plays it scaled by the listener's volume.
			if (AudioListener.volume > 0) Console.WriteLine("sound " + clip.name);
		}
	}
}
