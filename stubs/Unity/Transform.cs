// Stand-in of Unity's Transform, RectTransform and RectTransformUtility (plain arithmetic, no rotation) for running the game here.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Internal;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentT;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		private Vector3 m_LocalPosition;
		private Vector3 m_LocalScale = Vector3.one;

		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		public Vector3 position
		{
			// The world position here is the plain sum of the local positions up the chain, while
			// Unity also applies each parent's rotation and scale.
			get { return parentT != null ? parentT.position + m_LocalPosition : m_LocalPosition; }
			set { m_LocalPosition = parentT != null ? value - parentT.position : value; }
		}

		public Transform parent
		{
			get { return parentT; }
			set { SetParent(value); }
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Engine.Reparent(this, parent, worldPositionStays);
		}

		// A direct child by name, or a path of names "a/b/c"; inactive children are found too.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in t.children)
				{
					if (child.gameObject.name == part)
					{
						next = child;
						break;
					}
				}
				if (next == null)
					return null;
				t = next;
			}
			return t;
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}
	}

	public sealed class RectTransform : Transform
	{
		private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
		private Vector2 m_SizeDelta = new Vector2(100, 100);
		private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

		public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }
		public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }
		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
		public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }

		// Kept as the x and y of localPosition.
		public Vector2 anchoredPosition
		{
			// Anchored and local position are the same values here, while in Unity they differ by
			// where the anchors sit in the parent's rect unless the anchors are centred.
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Vector2 offsetMin
		{
			get { return anchoredPosition - Scale(m_SizeDelta, m_Pivot); }
			set
			{
				Vector2 change = value - offsetMin;
				m_SizeDelta -= change;
				anchoredPosition += Scale(change, Vector2.one - m_Pivot);
			}
		}

		public Vector2 offsetMax
		{
			get { return anchoredPosition + Scale(m_SizeDelta, Vector2.one - m_Pivot); }
			set
			{
				Vector2 change = value - offsetMax;
				m_SizeDelta += change;
				anchoredPosition += Scale(change, m_Pivot);
			}
		}

		// The size is sizeDelta plus the part of the parent's size spanned by the anchors.
		public Rect rect
		{
			get
			{
				Vector2 size = m_SizeDelta;
				RectTransform parentRect = parentT as RectTransform;
				if (parentRect != null)
				{
					Rect p = parentRect.rect;
					size += Scale(m_AnchorMax - m_AnchorMin, new Vector2(p.width, p.height));
				}
				return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
			}
		}

		// Bottom-left, top-left, top-right, bottom-right.
		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			Rect r = rect;
			Vector3 p = position;
			fourCornersArray[0] = p + new Vector3(r.xMin, r.yMin);
			fourCornersArray[1] = p + new Vector3(r.xMin, r.yMax);
			fourCornersArray[2] = p + new Vector3(r.xMax, r.yMax);
			fourCornersArray[3] = p + new Vector3(r.xMax, r.yMin);
		}

		private static Vector2 Scale(Vector2 a, Vector2 b)
		{
			return new Vector2(a.x * b.x, a.y * b.y);
		}
	}

	public sealed class RectTransformUtility
	{
		// Without a camera (an overlay canvas) world and screen points are the same.
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
		{
			return cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
		}
	}
}
