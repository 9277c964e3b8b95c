// Stand-in for the Unity engine's objects and frame loop (UnityEngine): plain objects, no drawing,
// sound or physics. The host and the tests drive it through Engine: one Frame() call a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) { return (a is null || a.destroyed) ? (b is null || b.destroyed) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return base.Equals(other); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj) { Engine.doomed.Add(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			// A child's call keeps its whole root tree; Unity applies DontDestroyOnLoad only to
			// root objects and warns for others.
			var go = target as GameObject ?? ((Component)target).gameObject;
			while (go.transform.parent is not null) go = go.transform.parent.gameObject;
			go.keep = true;
		}

		// Copies the whole object into the scene; references inside the copy point into the copy.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var root = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var copy = Copy(root, null, map);
			copy.name = root.name + "(Clone)";
			// Private fields are copied too; Unity's Instantiate copies only serialized fields.
			foreach (var pair in map)
				if (pair.Key is Component c && c is not Transform)
					for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
						foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						{
							var value = f.GetValue(c);
							f.SetValue(pair.Value, value is Object o && map.TryGetValue(o, out var mapped) ? mapped : value);
						}
			// Rotation is ignored and the copy is awoken only at the next Frame; Unity rotates the
			// copy and awakes an active one inside Instantiate.
			copy.transform.position = position;
			return map[original];
		}

		static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name) { tag = source.tag, active = source.active };
			go.transform.parent = parent;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localScale = source.transform.localScale;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (var c in source.components)
				if (c is not Transform) map[c] = go.AddComponent(c.GetType());
			foreach (Transform child in source.transform) Copy(child.gameObject, go.transform, map);
			return go;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, keep;
		public string tag = "Untagged";
		public readonly Transform transform;

		// A new object joins the running scene.
		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)AddComponent(typeof(Transform));
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		internal bool activeInHierarchy { get { return active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) { active = value; }

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in transform) child.gameObject.SetActiveRecursively(state);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			// Awake waits for the next Frame; Unity calls it inside AddComponent on an active
			// object.
			var c = (Component)Activator.CreateInstance(componentType, true);
			c.go = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

		// Calls the method, whatever its access, on each component that has it.
		public void SendMessage(string methodName, object value = null)
		{
			// A method that no component has is skipped silently; Unity's default SendMessage logs
			// an error when nothing receives it.
			foreach (var c in components.ToArray()) Engine.Send(c, methodName, value);
		}

		/// <summary>
		/// Only whole names match, not Unity's slash paths; an unknown tag gives null here, where
		/// Unity's FindWithTag throws.
		/// </summary>
		public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy); }
		public static GameObject FindWithTag(string tag) { return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy); }
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
	}

	public sealed class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 position
		{
			// The parents' rotation and scale are ignored here, unlike Unity.
			get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
		}

		public Transform parent
		{
			get { return parentTransform; }
			// The local position is kept, so the object moves with its new parent; Unity's parent
			// setter keeps the world position.
			set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
		}

		public Transform FindChild(string name) { return children.FirstOrDefault(c => c.gameObject.name == name); }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine(IEnumerator routine) { StartCoroutine(routine, null); }

		public void StartCoroutine(string methodName, object value)
		{
			StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName, value).Invoke(this, new[] { value }), methodName);
		}

		void StartCoroutine(IEnumerator routine, string methodName)
		{
			// Only a destroyed owner is refused here; Unity also refuses to start a coroutine on
			// an inactive object and logs an error.
			if (destroyed) throw new NullReferenceException();
			var r = new Engine.Routine { owner = this, body = routine, name = methodName };
			Engine.routines.Add(r);
			r.Step();
		}

		// Stops only the coroutines started by name.
		public void StopCoroutine(string methodName) { Engine.routines.RemoveAll(r => r.owner == this && r.name == methodName); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Engine
	{
		internal const float Step = 0.05f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> doomed = new List<Object>();
		internal static readonly List<Routine> routines = new List<Routine>();
		static List<Action> next = new List<Action>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		internal static int frame;
		internal static string levelToLoad;
		// Builds the scene that LoadLevel names, as the host registers it.
		internal static Action<string> Loader;

		internal class Routine
		{
			internal MonoBehaviour owner;
			internal IEnumerator body;
			internal string name;
			internal object wait;
			int yieldFrame;
			float until;

			internal bool Ready()
			{
				if (wait is WWW www) return www.isDone;
				if (wait is WaitForSeconds) return Time.time >= until;
				return frame > yieldFrame;
			}

			internal void Step()
			{
				try
				{
					if (!body.MoveNext()) { routines.Remove(this); return; }
				}
				catch (Exception ex) { Debug.Log(ex); routines.Remove(this); return; }
				wait = body.Current;
				yieldFrame = frame;
				if (wait is WaitForSeconds w) until = Time.time + w.seconds;
			}
		}

		// Whether a coroutine still waits for a server's reply.
		internal static bool Waiting { get { return routines.Any(r => r.wait is WWW); } }

		// Runs the action at the start of the next frame, as a service's answer arrives.
		internal static void Next(Action action) { next.Add(action); }

		internal static void Frame()
		{
			Input.NextFrame();
			var now = next;
			next = new List<Action>();
			foreach (var action in now)
			{
				try { action(); } catch (Exception ex) { Debug.Log(ex); }
			}
			var all = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList();
			foreach (var c in all)
				if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
			foreach (var c in all)
				if (!c.started && Enabled(c)) { c.started = true; Send(c, "Start"); }
			foreach (var c in all)
				if (c.started && Enabled(c) && c.gameObject.activeInHierarchy) Send(c, "Update");
			foreach (var r in routines.ToArray())
			{
				if (!routines.Contains(r)) continue; // stopped by a routine stepped before it
				if (r.owner.destroyed) routines.Remove(r);
				else if (r.Ready()) r.Step();
			}
			foreach (var o in doomed.ToArray()) Kill(o);
			doomed.Clear();
			if (levelToLoad != null)
			{
				var level = levelToLoad;
				levelToLoad = null;
				foreach (var o in objects.ToArray())
					if (o.transform.parent is null && !o.keep) Kill(o);
				Loader?.Invoke(level);
			}
			frame++;
			// Time advances a fixed 0.05 seconds a frame, so 20 frames make a second; Unity's
			// Time.time follows real time.
			Time.time = frame * Step;
		}

		internal static void Run(float seconds)
		{
			for (var end = Time.time + seconds; Time.time < end - Step / 2;) Frame();
		}

		static bool Enabled(Component c) { return !c.destroyed && (c is not Behaviour b || b.enabled); }

		// The method that a message or a coroutine started by name calls, whatever its access.
		internal static MethodInfo Method(Type type, string name, object value)
		{
			var key = (type, name, value != null);
			if (!methods.TryGetValue(key, out var m))
				methods[key] = m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == (value == null ? 0 : 1));
			return m;
		}

		internal static void Send(Component c, string name, object value = null)
		{
			var m = Method(c.GetType(), name, value);
			if (m == null) return;
			try
			{
				var result = m.Invoke(c, value == null ? null : new[] { value });
				if (result is IEnumerator routine) ((MonoBehaviour)c).StartCoroutine(routine);
			}
			catch (Exception ex) { Debug.Log((ex as TargetInvocationException)?.InnerException ?? ex); }
		}

		static void Kill(Object o)
		{
			// A component destroyed on its own gets no OnDestroy here; Unity calls OnDestroy on
			// such a component once it has been awoken.
			if (o is GameObject g)
			{
				foreach (Transform child in g.transform) Kill(child.gameObject);
				g.transform.parent = null;
				objects.Remove(g);
				foreach (var c in g.components)
				{
					if (c.awoken && !c.destroyed) Send(c, "OnDestroy");
					c.destroyed = true;
				}
			}
			else if (o is Component c) c.gameObject.components.Remove(c);
			o.destroyed = true;
		}

		// Takes an object and its children out of the scene, as a prefab: no frames, not found.
		internal static GameObject Prefab(GameObject go)
		{
			objects.Remove(go);
			foreach (Transform child in go.transform) Prefab(child.gameObject);
			return go;
		}

		internal static T[] All<T>() where T : Component
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
		}

		internal static GameObject Named(string name) { return objects.FirstOrDefault(o => o.name == name); }

		// Wires each public field still empty to a scene object named after it, as a scene file
		// does: the object, a component on it, five of them for an array, or a placeholder asset.
		// New objects start parked off screen.
		internal static T Wire<T>(T component) where T : Component
		{
			foreach (var f in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				var type = f.FieldType;
				if (f.GetValue(component) is not null || !typeof(Object).IsAssignableFrom(type.IsArray ? type.GetElementType() : type)) continue;
				if (!type.IsArray) { f.SetValue(component, Make(f.Name, type)); continue; }
				var array = Array.CreateInstance(type.GetElementType(), 5);
				for (var i = 0; i < 5; i++) array.SetValue(Make(f.Name + i, type.GetElementType()), i);
				f.SetValue(component, array);
			}
			return component;
		}

		static object Make(string name, Type type)
		{
			if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
			{
				var asset = (Object)Activator.CreateInstance(type, true);
				asset.name = name;
				return asset;
			}
			var go = Named(name);
			if (go is null)
			{
				go = new GameObject(name);
				go.transform.position = new Vector3(0, 9999, 0);
			}
			return type == typeof(GameObject) ? go : go.GetComponent(type) ?? go.AddComponent(type);
		}

		// A fresh start of the app for each test: an empty scene and empty services.
		internal static void Reset()
		{
			foreach (var o in objects.ToArray()) Kill(o);
			doomed.Clear();
			routines.Clear();
			next.Clear();
			frame = 0;
			Time.time = 0;
			levelToLoad = null;
			Loader = null;
			Application.loadedLevelName = null;
			PlayerPrefs.DeleteAll();
			Input.frames.Clear();
			// Seed 1 repeats the same draws in every test; Unity seeds Random differently on each
			// run.
			Random.generator = new System.Random(1);
			AndroidJavaObject.answers.Clear();
			SA_Singleton<AndroidInAppPurchaseManager>.Reset();
			AndroidInAppPurchaseManager.listing.Clear();
			SPFacebook.Reset();
		}
	}
}
