// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform.
// Plain replacement so the game's scripts build and run without Unity: a real hierarchy with
// local and world position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Keeps local position, rotation, scale and a child list, and works out world values up the
	/// parent chain on each read; SetParent also reports activation changes to Lifecycle.
	/// </summary>
	public class Transform : Component, IEnumerable {
		[NonSerialized] internal Transform _parent;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		Vector3 lp;
		Quaternion lr = Quaternion.identity;
		Vector3 ls = new Vector3(1, 1, 1);

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }

		public Vector3 position {
			get { return _parent == null ? lp : _parent.TransformPoint(lp); }
			set { lp = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return _parent == null ? lr : _parent.rotation * lr; }
			set { lr = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		/// <summary>
		/// Scales are multiplied axis by axis, ignoring parent rotation, unlike Unity, whose
		/// lossyScale is skewed under a rotated, non-uniformly scaled parent.
		/// </summary>
		public Vector3 lossyScale { get { return _parent == null ? ls : Vector3.Scale(_parent.lossyScale, ls); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Transform parent { get { return _parent; } set { SetParent(value, true); } }

		public void SetParent(Transform p, bool worldPositionStays = true) {
			if (p == _parent) return;
			bool was = go.activeInHierarchy;
			Vector3 wp = position;
			Quaternion wr = rotation;
			Vector3 wsc = lossyScale;
			if (_parent != null) _parent.children.Remove(this);
			_parent = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays) {
				position = wp;
				rotation = wr;
				Vector3 ps = p == null ? new Vector3(1, 1, 1) : p.lossyScale;
				ls = new Vector3(Div(wsc.x, ps.x), Div(wsc.y, ps.y), Div(wsc.z, ps.z));
			}
			Lifecycle.ActivationChanged(go, was);
		}

		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 v = lp + lr * Vector3.Scale(ls, p);
			return _parent == null ? v : _parent.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 w) {
			Vector3 v = _parent == null ? w : _parent.InverseTransformPoint(w);
			v = Quaternion.Inverse(lr) * (v - lp);
			return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
		}

		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public Transform Find(string n) {
			Transform t = this;
			foreach (string part in n.Split('/')) {
				Transform next = null;
				foreach (Transform c in t.children) if (c.go.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string n) { return Find(n); }

		public void LookAt(Vector3 worldPosition) {
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d, Vector3.up);
		}

		public void Rotate(Vector3 eulers) { lr = lr * Quaternion.Euler(eulers); }

		public void Translate(Vector3 translation) { position = position + rotation * translation; }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		internal void CopyFrom(Transform t) {
			lp = t.lp; lr = t.lr; ls = t.ls;
			_parent = t._parent;
			if (_parent != null) _parent.children[_parent.children.IndexOf(t)] = this;
			children.AddRange(t.children);
			foreach (Transform c in children) c._parent = this;
		}
	}

	/// <summary>
	/// Only sizeDelta is kept and it sizes nothing, unlike Unity's RectTransform, which lays out
	/// from anchors and size.
	/// </summary>
	public sealed class RectTransform : Transform {
		public Vector2 sizeDelta { get; set; }
	}
}
