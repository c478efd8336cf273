// Stand-in for part of Unity's UnityEngine: Transform, the hierarchy with local/world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTr;
		internal List<Transform> children = new List<Transform>();
		internal Vector3 localPos = Vector3.zero, scale = Vector3.one;
		internal Quaternion localRot = Quaternion.identity;

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value.Normalized(); } }
		public Vector3 localScale { get { return scale; } set { scale = value; } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return parentTr is null ? localPos : parentTr.TransformPoint(localPos); }
			set { localPos = parentTr is null ? value : parentTr.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentTr is null ? localRot : parentTr.rotation * localRot; }
			set { localRot = (parentTr is null ? value : Quaternion.Inverse(parentTr.rotation) * value).Normalized(); }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		/// <summary>
		/// This is internal in the stub, but public in Unity. It is a plain per-axis product of the
		/// scales up the chain, which ignores the skew that rotated parents give Unity's value. The
		/// parent setter divides by it per axis and keeps the raw value where a parent axis is
		/// zero.
		/// </summary>
		internal Vector3 lossyScale { get { return parentTr is null ? scale : Vector3.Scale(parentTr.lossyScale, scale); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Transform parent
		{
			get { return parentTr; }
			set
			{
				if (ReferenceEquals(value, parentTr)) return;
				for (Transform t = value; t is not null; t = t.parentTr) if (t == this) return;
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if (parentTr is not null) parentTr.children.Remove(this);
				parentTr = value;
				if (value is not null) value.children.Add(this);
				position = p;
				rotation = r;
				if (value is not null) {
					Vector3 ps = value.lossyScale;
					scale = new Vector3(ps.x != 0 ? s.x / ps.x : s.x, ps.y != 0 ? s.y / ps.y : s.y, ps.z != 0 ? s.z / ps.z : s.z);
				}
				else scale = s;
				Engine.Refresh(gameObject);
			}
		}
		internal Transform root { get { Transform t = this; while (t.parentTr is not null) t = t.parentTr; return t; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 w = localPos + localRot * Vector3.Scale(scale, p);
			return parentTr is null ? w : parentTr.TransformPoint(w);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentTr is not null) p = parentTr.InverseTransformPoint(p);
			Vector3 l = Quaternion.Inverse(localRot) * (p - localPos);
			return new Vector3(scale.x != 0 ? l.x / scale.x : 0, scale.y != 0 ? l.y / scale.y : 0, scale.z != 0 ? l.z / scale.z : 0);
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		public void Translate(Vector3 v) { position += TransformDirection(v); }
		public void Rotate(Vector3 eulers) { localRotation = localRot * Quaternion.Euler(eulers); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, Vector3.up);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/')) {
				Transform next = null;
				foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
				if (next is null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}
