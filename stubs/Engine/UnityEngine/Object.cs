// Stand-in for the Unity engine: the base of engine objects; a destroyed object compares equal to null.
namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string mName = string.Empty;

		public virtual string name { get { return mName; } set { mName = value; } }

		internal virtual bool IsAlive() { return !destroyed; }

		internal static bool IsDead(Object o) { return ReferenceEquals(o, null) || !o.IsAlive(); }

		public static bool operator ==(Object a, Object b)
		{
			bool deadA = IsDead(a), deadB = IsDead(b);
			if (deadA || deadB) return deadA && deadB;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsDead(o); }

		public static void Destroy(Object o) { EngineLoop.Destroy(o); }

		public static Object Instantiate(Object original) { return EngineLoop.Instantiate(original, null, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return EngineLoop.Instantiate(original, position, rotation);
		}

		/// <summary>
		/// Gives just the name here, whereas Unity also appends the type in parentheses.
		/// </summary>
		public override string ToString() { return name; }
	}

	[System.AttributeUsage(System.AttributeTargets.Field)]
	public class SerializeField : System.Attribute { }

	[System.AttributeUsage(System.AttributeTargets.Class)]
	public class AddComponentMenu : System.Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}
