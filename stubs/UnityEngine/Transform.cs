// Stand-in of the Unity engine: Transform (parent/child hierarchy with local and world position, rotation and scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> kids = new List<Transform>();
		Transform up_;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return up_; }
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				bool was = go.activeInHierarchy;
				SetParentRaw(value);
				position = p;
				rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(ps.x != 0 ? s.x / ps.x : s.x, ps.y != 0 ? s.y / ps.y : s.y, ps.z != 0 ? s.z / ps.z : s.z);
				Engine.ActiveChanged(go, was);
			}
		}
		internal void SetParentRaw(Transform p)
		{
			if (up_ != null) up_.kids.Remove(this);
			else Engine.roots.Remove(go);
			up_ = p;
			if (p != null) p.kids.Add(this);
			else if (!go.template && !go.destroyed) Engine.roots.Add(go);
		}

		public Vector3 position
		{
			get { return up_ == null ? localPosition : up_.TransformPoint(localPosition); }
			set { localPosition = up_ == null ? value : up_.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return up_ == null ? localRotation : up_.rotation * localRotation; }
			set { localRotation = up_ == null ? value : Quaternion.Inverse(up_.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		/// <summary>
		/// Parent scales are multiplied axis by axis and rotations are ignored. With a rotated
		/// child under a non-uniformly scaled parent, this can differ from Unity, which derives
		/// lossyScale from the world matrix.
		/// </summary>
		public Vector3 lossyScale { get { return up_ == null ? localScale : Vector3.Scale(up_.lossyScale, localScale); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			p = localPosition + localRotation * Vector3.Scale(localScale, p);
			return up_ == null ? p : up_.TransformPoint(p);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (up_ != null) p = up_.InverseTransformPoint(p);
			p = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(localScale.x != 0 ? p.x / localScale.x : 0, localScale.y != 0 ? p.y / localScale.y : 0, localScale.z != 0 ? p.z / localScale.z : 0);
		}

		public void Rotate(Vector3 eulerAngles, Space relativeTo = Space.Self)
		{
			if (relativeTo == Space.Self) localRotation = localRotation * Quaternion.Euler(eulerAngles);
			else rotation = Quaternion.Euler(eulerAngles) * rotation;
		}
		public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) { Rotate(new Vector3(x, y, z), relativeTo); }

		public Transform root { get { return up_ == null ? this : up_.root; } }
		public int childCount { get { return kids.Count; } }
		public Transform GetChild(int index) { return kids[index]; }
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.kids.Find(k => k.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public IEnumerator GetEnumerator() { return kids.ToArray().GetEnumerator(); }
	}

	public enum Space { World, Self }
}
