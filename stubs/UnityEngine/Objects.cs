// Stand-in for the Unity engine (objects, frames, coroutines, triggers, raycasts, scenes): what the scripts and the example call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		// a copy of the object and its components, their fields as they are, at the root; awoken at once
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
			foreach (Component c in original.components)
			{
				Component k = (Component)c.MemberwiseClone();
				k.gameObject = copy;
				copy.components.Add(k);
			}
			copy.transform.position = position;
			Engine.Awaken();
			return copy;
		}

		// the object leaves at the end of the frame
		public static void Destroy(GameObject obj) => Engine.destroyed.Add(obj);
	}

	public class GameObject : Object
	{
		public string name, tag = "Untagged";
		public readonly Transform transform;
		public bool activeSelf { get; private set; } = true;
		internal readonly List<Component> components = new List<Component>();
		internal int stage; // 0 new, 1 awoken, 2 started

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.scene.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			activeSelf = value;
			if (value)
				Engine.Awaken();
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		/// <summary>
		/// A tag no object has gives null in this stub, unlike Unity, which throws for a tag that
		/// is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => Engine.scene.Find(g => g.tag == tag && g.activeInHierarchy);

		// calls the method of that name, private too, on each script of the object
		internal void Send(string method, params object[] args)
		{
			foreach (MonoBehaviour m in components.OfType<MonoBehaviour>())
				m.Call(method, args);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public string name => gameObject.name;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	// position only: rotation and scale are not modelled
	public class Transform : Component
	{
		public Vector3 localPosition, eulerAngles;
		public Transform parent { get; private set; }
		readonly List<Transform> children = new List<Transform>();

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		public void SetParent(Transform p)
		{
			Vector3 world = position;
			parent?.children.Remove(this);
			parent = p;
			p?.children.Add(this);
			position = world;
		}

		public Transform GetChild(int index) => children[index];
	}

	public class MonoBehaviour : Component
	{
		internal object Call(string method, params object[] args) =>
			GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);

		public void StartCoroutine(string methodName, object value = null) =>
			Engine.Step(new Routine { owner = this, body = (IEnumerator)(value == null ? Call(methodName) : Call(methodName, value)) });

		public void Invoke(string methodName, float time) => Engine.Step(new Routine { owner = this, body = Later(methodName, time) });

		IEnumerator Later(string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			Call(methodName);
		}
	}

	class Routine
	{
		public MonoBehaviour owner;
		public IEnumerator body;
		public float until;
		public int frame;
	}

	// an axis-aligned box around its object's position
	public class Collider2D : Component
	{
		public float size = 0.4f;

		// whether a box of size s around p overlaps this one
		internal bool Overlaps(Vector3 p, float s) => Math.Abs(p.x - transform.position.x) < (size + s) / 2 && Math.Abs(p.y - transform.position.y) < (size + s) / 2;
	}

	public static class Physics2D
	{
		// the nearest active collider on the segment, leaving out those that hold the origin
		public static RaycastHit2D Raycast(Vector3 origin, Vector3 direction, float distance)
		{
			RaycastHit2D hit = new RaycastHit2D();
			foreach (Collider2D c in Engine.Colliders().Where(c => !c.Overlaps(origin, 0)))
			{
				Vector3 o = origin - c.transform.position;
				float enter = 0, exit = distance;
				if (Slab(o.x, direction.x, c.size / 2, ref enter, ref exit) && Slab(o.y, direction.y, c.size / 2, ref enter, ref exit))
				{
					distance = enter;
					hit.collider = c;
				}
			}
			return hit;
		}

		// narrows [enter, exit] to where the ray is within h of the box's centre on one axis; o is the origin's offset from it
		static bool Slab(float o, float d, float h, ref float enter, ref float exit)
		{
			if (d == 0)
				return Math.Abs(o) <= h;
			float t1 = (-h - o) / d, t2 = (h - o) / d;
			enter = Math.Max(enter, Math.Min(t1, t2));
			exit = Math.Min(exit, Math.Max(t1, t2));
			return enter <= exit;
		}
	}

	// keeps each parameter's last value; plays nothing
	public class Animator : Component
	{
		public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		public void SetTrigger(string name) => parameters[name] = true;
		public void SetFloat(string name, float value) => parameters[name] = value;
		public void SetBool(string name, bool value) => parameters[name] = value;
	}

	// draws nothing
	public class SpriteRenderer : Component
	{
		public Color color;
	}

	// the scene's objects and its frames, which the example runs
	public static class Engine
	{
		public static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<GameObject> destroyed = new List<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		public static void Run(float seconds)
		{
			for (int n = (int)Math.Round(seconds * Application.targetFrameRate); n > 0; n--)
				Frame();
		}

		public static void Frame()
		{
			Time.deltaTime = Time.timeScale / Application.targetFrameRate;
			Time.time += Time.deltaTime;
			Time.frameCount++;
			Send("Start", 1, 2);
			// FixedUpdate runs exactly once per frame here, while Unity runs it on its own fixed
			// time step, zero or more times per frame.
			Send("FixedUpdate", 2, 2);
			Triggers();
			Send("Update", 2, 2);
			foreach (Routine r in routines.ToList())
				if (r.frame < Time.frameCount && Time.time >= r.until)
					Step(r);
			scene.RemoveAll(destroyed.Contains);
			destroyed.Clear();
			routines.RemoveAll(r => !scene.Contains(r.owner.gameObject));
		}

		// runs the routine up to its next yield: null waits a frame, WaitForSeconds that much game time
		internal static void Step(Routine r)
		{
			routines.Remove(r);
			if (!r.body.MoveNext())
				return;
			r.until = Time.time + ((r.body.Current as WaitForSeconds)?.seconds ?? 0);
			r.frame = Time.frameCount;
			routines.Add(r);
		}

		// to each active object at that stage, which moves on to the next
		static void Send(string method, int stage, int next)
		{
			foreach (GameObject g in scene.ToList())
				if (g.stage == stage && g.activeInHierarchy)
				{
					g.stage = next;
					g.Send(method);
				}
		}

		internal static IEnumerable<Collider2D> Colliders() => scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>());

		static void Triggers()
		{
			List<Collider2D> all = Colliders().ToList();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
					if (all[i].Overlaps(all[j].transform.position, all[j].size))
						now.Add((all[i], all[j]));
			foreach ((Collider2D a, Collider2D b) in now)
				Touch(a, b, touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
			foreach ((Collider2D a, Collider2D b) in touching.Except(now))
				Touch(a, b, "OnTriggerExit2D");
			touching = now;
		}

		static void Touch(Collider2D a, Collider2D b, string method)
		{
			a.gameObject.Send(method, b);
			b.gameObject.Send(method, a);
		}

		// once, when the object is first active
		internal static void Awaken() => Send("Awake", 0, 1);

		internal static void Clear()
		{
			scene.Clear();
			destroyed.Clear();
			routines.Clear();
			touching.Clear();
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

		// ends every object of the scene, builds the one registered under that name and awakes it
		public static void LoadScene(string sceneName)
		{
			Engine.Clear();
			builders[sceneName]();
			Engine.Awaken();
		}
	}
}
