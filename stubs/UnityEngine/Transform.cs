// Stand-in for the Unity engine: Transform and RectTransform (hierarchy, positions and scales;
// rotation is kept as Euler angles and does not move positions).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform parentInternal;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPositionValue = new Vector3(0f, 0f, 0f);
		Vector3 localScaleValue = new Vector3(1f, 1f, 1f);
		Vector3 localEulerValue = new Vector3(0f, 0f, 0f);

		public Transform parent
		{
			get { return parentInternal; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform p)
		{
			SetParent(p, true);
		}

		// Moving under an inactive parent (or out of one) sends OnDisable/OnEnable as in Unity.
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 world = position;
			Vector3 worldScale = lossyScale;
			Vector3 worldEuler = eulerAngles;
			bool wasActive = gameObject.activeInHierarchy;
			if (parentInternal != null) Engine.RemoveRef(parentInternal.children, this);
			parentInternal = p;
			p?.children.Add(this);
			if (worldPositionStays)
			{
				position = world;
				Vector3 ps = p == null ? new Vector3(1f, 1f, 1f) : p.lossyScale;
				localScaleValue = new Vector3(Divide(worldScale.x, ps.x), Divide(worldScale.y, ps.y), Divide(worldScale.z, ps.z));
				eulerAngles = worldEuler;
			}
			bool nowActive = gameObject.activeInHierarchy;
			if (!wasActive && nowActive) Engine.Activate(gameObject);
			else if (wasActive && !nowActive) Engine.Deactivate(gameObject);
		}

		static float Divide(float a, float b)
		{
			return b == 0f ? a : a / b;
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		// Direct child by name; "a/b" walks down.
		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.children)
				{
					if (child.gameObject.name == part)
					{
						next = child;
						break;
					}
				}
				if (next == null) return null;
				current = next;
			}
			return current;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		public Vector3 localPosition
		{
			get { return localPositionValue; }
			set { localPositionValue = value; }
		}

		public Vector3 position
		{
			get
			{
				if (parentInternal == null) return localPositionValue;
				Vector3 p = parentInternal.position;
				Vector3 s = parentInternal.lossyScale;
				return new Vector3(p.x + s.x * localPositionValue.x, p.y + s.y * localPositionValue.y, p.z + s.z * localPositionValue.z);
			}
			set
			{
				if (parentInternal == null)
				{
					localPositionValue = value;
					return;
				}
				Vector3 p = parentInternal.position;
				Vector3 s = parentInternal.lossyScale;
				localPositionValue = new Vector3(Divide(value.x - p.x, s.x), Divide(value.y - p.y, s.y), Divide(value.z - p.z, s.z));
			}
		}

		public Vector3 localScale
		{
			get { return localScaleValue; }
			set { localScaleValue = value; }
		}

		public Vector3 lossyScale
		{
			get
			{
				if (parentInternal == null) return localScaleValue;
				Vector3 s = parentInternal.lossyScale;
				return new Vector3(s.x * localScaleValue.x, s.y * localScaleValue.y, s.z * localScaleValue.z);
			}
		}

		public Vector3 localEulerAngles
		{
			get { return localEulerValue; }
			set { localEulerValue = value; }
		}

		// World angles add up along the parent chain, in [0, 360) as Unity reports them.
		public Vector3 eulerAngles
		{
			get
			{
				Vector3 e = localEulerValue;
				for (Transform t = parentInternal; t != null; t = t.parentInternal)
					e = new Vector3(e.x + t.localEulerValue.x, e.y + t.localEulerValue.y, e.z + t.localEulerValue.z);
				return new Vector3(Wrap(e.x), Wrap(e.y), Wrap(e.z));
			}
			set
			{
				Vector3 p = parentInternal == null ? new Vector3(0f, 0f, 0f) : parentInternal.eulerAngles;
				localEulerValue = new Vector3(Wrap(value.x - p.x), Wrap(value.y - p.y), Wrap(value.z - p.z));
			}
		}

		static float Wrap(float angle)
		{
			angle %= 360f;
			return angle < 0f ? angle + 360f : angle;
		}

		// World point into this transform's local space (position and scale only).
		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = position;
			Vector3 s = lossyScale;
			return new Vector3(Divide(point.x - p.x, s.x), Divide(point.y - p.y, s.y), Divide(point.z - p.z, s.z));
		}

		internal virtual void CopyLocal(Transform source)
		{
			localPositionValue = source.localPositionValue;
			localScaleValue = source.localScaleValue;
			localEulerValue = source.localEulerValue;
		}

		// Takes over the place of a plain Transform (AddComponent<RectTransform>).
		internal void ReplaceTransform(Transform old)
		{
			CopyLocal(old);
			parentInternal = old.parentInternal;
			if (parentInternal != null) parentInternal.children[Engine.IndexRef(parentInternal.children, old)] = this;
			children.AddRange(old.children);
			foreach (Transform child in children) child.parentInternal = this;
			old.children.Clear();
			old.parentInternal = null;
			old.destroyed = true;
		}
	}

	public sealed class RectTransform : Transform
	{
		Vector2 sizeDeltaValue = new Vector2(100f, 100f);

		public Vector2 sizeDelta
		{
			get { return sizeDeltaValue; }
			set { sizeDeltaValue = value; }
		}

		// Anchors apart stretch the rect over that share of the parent's rect; a rect that is not
		// inside another stretches over the screen, as under the root canvas.
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);

		// Centred on the pivot; its size is sizeDelta plus the anchors' stretch.
		public Rect rect
		{
			get
			{
				Vector2 outer = parent is RectTransform p ? new Vector2(p.rect.width, p.rect.height) : new Vector2(Screen.width, Screen.height);
				float width = sizeDeltaValue.x + outer.x * (anchorMax.x - anchorMin.x);
				float height = sizeDeltaValue.y + outer.y * (anchorMax.y - anchorMin.y);
				return new Rect(-width / 2f, -height / 2f, width, height);
			}
		}

		// Whether the world point lies in the rect as placed and scaled in the world.
		internal bool Contains(Vector2 point)
		{
			Rect r = rect;
			Vector3 centre = position;
			Vector3 scale = lossyScale;
			return Mathf.Abs(point.x - centre.x) <= Mathf.Abs(r.width * scale.x) / 2f && Mathf.Abs(point.y - centre.y) <= Mathf.Abs(r.height * scale.y) / 2f;
		}

		internal override void CopyLocal(Transform source)
		{
			base.CopyLocal(source);
			if (source is RectTransform rt)
			{
				sizeDeltaValue = rt.sizeDeltaValue;
				anchorMin = rt.anchorMin;
				anchorMax = rt.anchorMax;
			}
		}
	}
}
