// Stand-in for the Unity engine: a scene object holding a Transform and components.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal readonly bool template;
		bool mActive = true;
		readonly Transform mTransform;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool template)
		{
			this.name = name;
			this.template = template;
			mTransform = new Transform();
			mTransform.owner = this;
			components.Add(mTransform);
			if (!template) EngineLoop.objects.Add(this);
		}

		public Transform transform { get { return mTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return mActive; } }

		public bool activeInHierarchy
		{
			get { return mActive && (ReferenceEquals(mTransform.parent, null) || mTransform.parent.owner.activeInHierarchy); }
		}

		internal bool inScene
		{
			get { return !template && !destroyed && (ReferenceEquals(mTransform.parent, null) || mTransform.parent.owner.inScene); }
		}

		internal bool running { get { return inScene && activeInHierarchy; } }

		internal void SetActiveRaw(bool value) { mActive = value; }

		/// <summary>
		/// Turning an object off calls no OnDisable, unlike Unity; turning it on wakes its
		/// components through EngineLoop.Activate only when it is in the scene.
		/// </summary>
		public void SetActive(bool value)
		{
			if (mActive == value) return;
			mActive = value;
			if (value && running) EngineLoop.Activate(this);
		}

		public T AddComponent<T>() where T : Component { return (T)EngineLoop.AddComponent(this, typeof(T)); }

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T found) return found;
			return default(T);
		}

		public T GetComponentInChildren<T>()
		{
			if (!mActive) return default(T);
			T found = GetComponent<T>();
			if (found != null) return found;
			foreach (Transform child in mTransform.children)
			{
				found = child.owner.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> list = new List<T>();
			Collect(list);
			return list.ToArray();
		}

		void Collect<T>(List<T> list)
		{
			if (!mActive) return;
			foreach (Component c in components)
				if (c is T found) list.Add(found);
			foreach (Transform child in mTransform.children) child.owner.Collect(list);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			EngineLoop.SendMessage(this, methodName, null, options);
		}

		public void SendMessage(string methodName, object value)
		{
			EngineLoop.SendMessage(this, methodName, new object[] { value }, SendMessageOptions.RequireReceiver);
		}

		/// <summary>
		/// An undefined tag gives null here, unlike Unity, which throws; only running objects
		/// match, and the first one created wins.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in EngineLoop.objects)
				if (go.tag == tag && go.running) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return EngineLoop.objects.FindAll(go => go.tag == tag && go.running).ToArray();
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
