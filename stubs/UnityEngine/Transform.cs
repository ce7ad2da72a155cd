// Stand-in for the Unity engine: Transform (hierarchy, positions) and RectTransform (anchors and rect).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		[NonSerialized] internal Vector3 localPos;
		[NonSerialized] internal Quaternion localRot = Quaternion.identity;
		[NonSerialized] internal Vector3 localScl = Vector3.one;

		internal virtual void CopyFrom(Transform other)
		{
			localPos = other.localPos;
			localRot = other.localRot;
			localScl = other.localScl;
		}

		// Takes the place of the object's plain Transform when a RectTransform is added.
		internal void Replace(Transform other)
		{
			CopyFrom(other);
			parentTransform = other.parentTransform;
			children = other.children;
			if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(other)] = this;
			foreach (Transform child in children) child.parentTransform = this;
		}

		public Transform parent { get => parentTransform; set => SetParent(value, true); }
		public Transform root { get { Transform t = this; while (t.parentTransform != null) t = t.parentTransform; return t; } }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		public Vector3 localPosition { get => localPos; set => localPos = value; }
		public Vector3 position
		{
			// World position adds the parent's world position to the local one, ignoring the
			// parent's rotation and scale. Unity applies both, so the results match Unity's only
			// under unrotated, unscaled parents.
			get => parentTransform == null ? localPos : parentTransform.position + localPos;
			// This is the same simplification: the parent's world position is subtracted without
			// undoing its rotation or scale.
			set => localPos = parentTransform == null ? value : value - parentTransform.position;
		}
		public Quaternion rotation
		{
			get => parentTransform == null ? localRot : parentTransform.rotation * localRot;
			set => localRot = parentTransform == null ? value : Inverse(parentTransform.rotation) * value;
		}
		public Vector3 localScale { get => localScl; set => localScl = value; }
		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = parentTransform == null ? Vector3.one : parentTransform.lossyScale;
				return new Vector3(s.x * localScl.x, s.y * localScl.y, s.z * localScl.z);
			}
		}

		static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

		public void SetParent(Transform newParent) => SetParent(newParent, true);

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (newParent == parentTransform) return;
			for (Transform t = newParent; t != null; t = t.parentTransform)
				if (t == this) return;
			GameObject g = gameObject;
			bool wasActive = g.activeInHierarchy;
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			if (parentTransform == null) g.keep = false;
			else
			{
				if (newParent == null) g.keep = root.gameObject.keep;
				parentTransform.children.Remove(this);
			}
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
			}
			if (wasActive != g.activeInHierarchy) EngineHost.ActivationChanged(g, !wasActive);
		}

		public void SetAsFirstSibling()
		{
			// A root transform keeps its place here, where Unity moves a root object to the top of
			// the scene's hierarchy.
			if (parentTransform == null) return;
			parentTransform.children.Remove(this);
			parentTransform.children.Insert(0, this);
		}

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in t.children)
					if (child.name == part) { next = child; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
	}

	public sealed class RectTransform : Transform
	{
		[NonSerialized] internal Vector2 min = new Vector2(0.5f, 0.5f), max = new Vector2(0.5f, 0.5f), pivotPoint = new Vector2(0.5f, 0.5f), size = new Vector2(100, 100);

		internal override void CopyFrom(Transform other)
		{
			base.CopyFrom(other);
			if (other is RectTransform r) { min = r.min; max = r.max; pivotPoint = r.pivotPoint; size = r.size; }
		}

		public Vector2 anchorMin { get => min; set { Vector2 a = anchoredPosition; min = value; anchoredPosition = a; } }
		public Vector2 anchorMax { get => max; set { Vector2 a = anchoredPosition; max = value; anchoredPosition = a; } }
		public Vector2 pivot { get => pivotPoint; set => pivotPoint = value; }
		public Vector2 sizeDelta { get => size; set => size = value; }

		Vector2 AnchorReference()
		{
			if (!(parentTransform is RectTransform p)) return Vector2.zero;
			Rect r = p.rect;
			return new Vector2(r.x + r.width * (min.x + (max.x - min.x) * pivotPoint.x), r.y + r.height * (min.y + (max.y - min.y) * pivotPoint.y));
		}

		public Vector2 anchoredPosition
		{
			get => (Vector2)localPos - AnchorReference();
			set { Vector2 p = AnchorReference() + value; localPos = new Vector3(p.x, p.y, localPos.z); }
		}

		public Rect rect
		{
			get
			{
				Vector2 s = size;
				if (parentTransform is RectTransform p)
				{
					Rect r = p.rect;
					s += new Vector2(r.width * (max.x - min.x), r.height * (max.y - min.y));
				}
				return new Rect(-pivotPoint.x * s.x, -pivotPoint.y * s.y, s.x, s.y);
			}
		}
	}
}
