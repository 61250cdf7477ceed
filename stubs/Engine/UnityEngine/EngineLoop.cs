// Stand-in for the Unity engine: the scene and the frame driver (a stand-in extra: the host calls Step to run a frame, Clear to empty the scene).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public int frame;
			public double until;
		}

		class Pending
		{
			public MonoBehaviour owner;
			public string method;
			public double due;
			public float rate;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Pending> invokes = new List<Pending>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		static int frame;
		static double now;

		public static GameObject Prefab(string name) { return new GameObject(name, true); }

		/// <summary>
		/// A frame runs Start for behaviours not yet started, then Update, due invokes, resumable
		/// coroutines and queued destroys; FixedUpdate, LateUpdate and OnDisable are never called,
		/// unlike Unity's player loop.
		/// </summary>
		public static void Step(float deltaTime)
		{
			frame++;
			now += deltaTime;
			Time.time = (float)now;
			Time.deltaTime = deltaTime;

			RunStarts();
			foreach (MonoBehaviour mb in Running())
				if (mb.started && mb.enabled && mb.IsAlive()) Call(mb, "Update", null);
			RunInvokes();
			RunRoutines();
			RunDestroys();
			Input.EndFrame();
		}

		public static void Clear()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			routines.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			frame = 0;
			now = 0;
			Time.time = 0f;
			Time.deltaTime = 0f;
			Input.Reset();
			Application.isMobilePlatform = false;
		}

		static List<MonoBehaviour> Running()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.running) continue;
				foreach (Component c in go.components)
					if (c is MonoBehaviour mb && mb.awoken) list.Add(mb);
			}
			return list;
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 100; pass++)
			{
				List<MonoBehaviour> waiting = Running().FindAll(mb => !mb.started && mb.enabled);
				if (waiting.Count == 0) return;
				foreach (MonoBehaviour mb in waiting)
				{
					if (mb.started || !mb.IsAlive()) continue;
					mb.started = true;
					Call(mb, "Start", null);
				}
			}
		}

		static void RunInvokes()
		{
			foreach (Pending p in invokes.ToArray())
			{
				if (!p.owner.IsAlive())
				{
					invokes.Remove(p);
					continue;
				}
				if (p.due > now + 1e-6) continue;
				if (p.rate > 0f) p.due += p.rate;
				else invokes.Remove(p);
				Call(p.owner, p.method, null);
			}
		}

		static void RunRoutines()
		{
			foreach (Routine r in routines.ToArray())
			{
				if (!r.owner.IsAlive() || !r.owner.gameObject.activeInHierarchy)
				{
					routines.Remove(r);
					continue;
				}
				object wait = r.body.Current;
				// A yielded WWW waits until isDone, a WaitForSeconds until its end time (started
				// at 1.0 with 0.5 s and 0.2 s frames, it resumes at 1.6), and any other value,
				// null included, waits one frame; a yielded nested coroutine is therefore not
				// awaited as Unity would.
				if (wait is WWW www ? !www.isDone : wait is WaitForSeconds ? r.until > now + 1e-6 : r.frame == frame) continue;
				routines.Remove(r);
				Resume(r);
			}
		}

		static void Resume(Routine r)
		{
			bool more;
			try
			{
				more = r.body.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				return;
			}
			if (!more) return;
			r.frame = frame;
			WaitForSeconds seconds = r.body.Current as WaitForSeconds;
			if (seconds != null) r.until = now + seconds.seconds;
			routines.Add(r);
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Resume(new Routine { owner = owner, body = routine });
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			invokes.Add(new Pending { owner = owner, method = method, due = now + time, rate = rate });
		}

		static MethodInfo Find(Type type, string name, int argCount)
		{
			string key = type.FullName + ":" + name + ":" + argCount;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (m.Name == name && m.GetParameters().Length == argCount)
					{
						found = m;
						break;
					}
				}
			}
			methods[key] = found;
			return found;
		}

		static bool Call(MonoBehaviour mb, string name, object[] args)
		{
			MethodInfo m = Find(mb.GetType(), name, args == null ? 0 : args.Length);
			if (m == null) return false;
			try
			{
				m.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
			return true;
		}

		/// <summary>
		/// Calls the method on every MonoBehaviour of the object even when the object is inactive
		/// or not yet awake, whereas Unity sends no messages to inactive objects.
		/// </summary>
		internal static void SendMessage(GameObject go, string name, object[] args, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && Call(mb, name, args)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver on " + go.name);
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = go;
			go.components.Add(c);
			if (go.running) Wake(c);
			return c;
		}

		static void Wake(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || !mb.IsAlive()) return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake", null);
			}
			if (mb.enabled && mb.IsAlive() && mb.gameObject.running) Call(mb, "OnEnable", null);
		}

		internal static void Activate(GameObject go)
		{
			if (!go.activeSelf) return;
			foreach (Component c in go.components.ToArray()) Wake(c);
			foreach (Transform child in go.transform.children.ToArray()) Activate(child.owner);
		}

		internal static void OnEnabled(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb != null && mb.awoken && mb.IsAlive() && mb.gameObject.running) Call(mb, "OnEnable", null);
		}

		internal static void Destroy(Object o)
		{
			if (Object.IsDead(o) || destroyQueue.Contains(o)) return;
			destroyQueue.Add(o);
		}

		static void RunDestroys()
		{
			while (destroyQueue.Count > 0)
			{
				Object[] batch = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in batch)
				{
					if (Object.IsDead(o)) continue;
					GameObject go = o as GameObject;
					if (go != null)
					{
						if (!ReferenceEquals(go.transform.parent, null)) go.transform.parent.children.Remove(go.transform);
						DestroyTree(go);
					}
					else
					{
						Component c = (Component)o;
						// OnDestroy runs without a preceding OnDisable, while Unity calls
						// OnDisable first on an enabled behaviour.
						if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy", null);
						c.destroyed = true;
						c.gameObject.components.Remove(c);
					}
				}
			}
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.owner);
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy", null);
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			objects.Remove(go);
		}

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map, pair.Key.GetType());
			root.name = source.name + "(Clone)";
			root.transform.localPosition = position ?? source.transform.position;
			root.transform.localRotation = rotation ?? source.transform.rotation;
			if (root.running) Activate(root);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			go.layer = source.layer;
			go.SetActiveRaw(source.activeSelf);
			go.transform.SetParentRaw(parent);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.owner = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children) CloneTree(child.owner, go.transform, map);
			return go;
		}

		static void CopyFields(object source, object target, Dictionary<Object, Object> map, Type type)
		{
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					object value;
					if (CopyValue(f.GetValue(source), map, out value)) f.SetValue(target, value);
				}
			}
		}

		static bool CopyValue(object value, Dictionary<Object, Object> map, out object copy)
		{
			copy = value;
			// Any struct is copied as is, serializable or not, whereas Unity's Instantiate copies
			// only serializable fields and leaves a non-serializable struct field at its initial
			// value.
			if (value == null || value is string || value.GetType().IsValueType) return true;
			Object o = value as Object;
			if (!ReferenceEquals(o, null))
			{
				Object mapped;
				if (map.TryGetValue(o, out mapped)) copy = mapped;
				return true;
			}
			Type type = value.GetType();
			if (type.IsArray)
			{
				Array source = (Array)value, array = Array.CreateInstance(type.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++)
				{
					object element;
					CopyValue(source.GetValue(i), map, out element);
					array.SetValue(element, i);
				}
				copy = array;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					object element;
					CopyValue(item, map, out element);
					list.Add(element);
				}
				copy = list;
				return true;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && (type.Namespace == null || !type.Namespace.StartsWith("System")))
			{
				copy = memberwiseClone.Invoke(value, null);
				CopyFields(value, copy, map, type);
				return true;
			}
			return false;
		}
	}
}
