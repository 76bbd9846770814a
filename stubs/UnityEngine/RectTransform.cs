// Stand-in for UnityEngine.RectTransform (Unity engine, not available here): a Transform with a size and pivot; no anchor layout is computed.
using System;
using System.Reflection;

namespace UnityEngine
{
	// anchoredPosition is the local position's x and y: the anchors are taken at the parent's pivot (Unity's default centred anchors under a centred parent).
	// rect is computed from sizeDelta and pivot alone.
	public sealed class RectTransform : Transform
	{
		Vector2 sizeDeltaField = new Vector2(100f, 100f);
		Vector2 pivotField = new Vector2(0.5f, 0.5f);

		public Vector2 sizeDelta { get { return sizeDeltaField; } set { sizeDeltaField = value; hasChanged = true; } }
		public Vector2 pivot { get { return pivotField; } set { pivotField = value; hasChanged = true; } }
		public Vector2 anchoredPosition
		{
			get { Vector3 p = localPosition; return new Vector2(p.x, p.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
		// The lower left corner's offset from the anchors (at the parent's pivot, as above).
		public Vector2 offsetMin { get { return anchoredPosition - new Vector2(pivotField.x * sizeDeltaField.x, pivotField.y * sizeDeltaField.y); } }
		public Rect rect { get { return new Rect(0f - pivotField.x * sizeDeltaField.x, 0f - pivotField.y * sizeDeltaField.y, sizeDeltaField.x, sizeDeltaField.y); } }

		// Bottom left, top left, top right, bottom right, in world space.
		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			if (fourCornersArray == null || fourCornersArray.Length < 4) { Debug.LogError("Calling GetWorldCorners with an array that is null or has less than 4 elements."); return; }
			Rect r = rect;
			fourCornersArray[0] = TransformPoint(new Vector3(r.x, r.y, 0f));
			fourCornersArray[1] = TransformPoint(new Vector3(r.x, r.y + r.height, 0f));
			fourCornersArray[2] = TransformPoint(new Vector3(r.x + r.width, r.y + r.height, 0f));
			fourCornersArray[3] = TransformPoint(new Vector3(r.x + r.width, r.y, 0f));
		}

		internal override void CopyLocalFrom(Transform other)
		{
			base.CopyLocalFrom(other);
			if (other is RectTransform r) { sizeDeltaField = r.sizeDeltaField; pivotField = r.pivotField; }
		}

		// Types marked [RequireComponent(typeof(RectTransform))] (the UI components) give their object a RectTransform when added.
		internal static bool IsRequiredBy(Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes<RequireComponent>(true))
				if (rc.type == typeof(RectTransform)) return true;
			return false;
		}
	}

	public partial class Transform
	{
		// Unity replaces an object's Transform by a RectTransform when a UI component is added: same place among siblings, same children and local values.
		internal RectTransform ToRectTransform()
		{
			if (this is RectTransform self) return self;
			var r = new RectTransform { gameObject = gameObject };
			r.CopyLocalFrom(this);
			r.parentField = parentField;
			if (parentField != null) parentField.children[parentField.children.IndexOf(this)] = r;
			foreach (Transform child in children) child.parentField = r;
			r.children.AddRange(children);
			children.Clear();
			parentField = null;
			gameObject.components[gameObject.components.IndexOf(this)] = r;
			destroyed = true;
			return r;
		}
	}
}
