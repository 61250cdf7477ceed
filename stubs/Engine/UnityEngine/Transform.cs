// Stand-in for the Unity engine: position and rotation in a parent-child hierarchy (no scale).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform mParent;

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return mParent; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				SetParentRaw(value);
				position = p;
				rotation = r;
			}
		}

		internal void SetParentRaw(Transform value)
		{
			if (!ReferenceEquals(mParent, null)) mParent.children.Remove(this);
			mParent = value;
			if (!ReferenceEquals(value, null)) value.children.Add(this);
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public Vector3 position
		{
			get { return ReferenceEquals(mParent, null) ? localPosition : mParent.position + mParent.rotation * localPosition; }
			set { localPosition = ReferenceEquals(mParent, null) ? value : Quaternion.Inverse(mParent.rotation) * (value - mParent.position); }
		}

		public Quaternion rotation
		{
			get { return ReferenceEquals(mParent, null) ? localRotation : mParent.rotation * localRotation; }
			set { localRotation = ReferenceEquals(mParent, null) ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}

		/// <summary>
		/// Set-only here; Unity's eulerAngles can also be read.
		/// </summary>
		public Vector3 eulerAngles { set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 up { get { return rotation * Vector3.up; } }

		public Matrix4x4 worldToLocalMatrix { get { return new Matrix4x4(Quaternion.Inverse(rotation), position); } }

		public void Translate(Vector3 translation) { position += rotation * translation; }

		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z); }

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		/// <summary>
		/// Matches only direct children by exact name; Unity's Find also follows slash-separated
		/// paths.
		/// </summary>
		public Transform FindChild(string name)
		{
			foreach (Transform child in children)
				if (child.name == name) return child;
			return null;
		}
	}
}
