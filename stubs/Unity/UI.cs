// Stand-in of Unity's UI (UnityEngine.UI: Graphic, Image, Text, Button, Slider, Scrollbar, ScrollRect, Shadow, Outline, CanvasScaler) for running the game here.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	// Nothing is drawn: a graphic holds its values.
	public class Graphic : UIBehaviour
	{
		private Color m_Color = Color.white;

		public virtual Color color { get { return m_Color; } set { m_Color = value; } }

		public RectTransform rectTransform { get { return transform as RectTransform; } }

		// No mesh is built here, so there is nothing to rebuild.
		public virtual void SetVerticesDirty()
		{
		}
	}

	public class Image : Graphic
	{
		private Sprite m_Sprite;
		private float m_FillAmount = 1;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

		public void SetNativeSize()
		{
			if (m_Sprite != null && rectTransform != null)
				rectTransform.sizeDelta = m_Sprite.rect.size;
		}
	}

	public class Text : Graphic
	{
		private string m_Text = "";
		private int m_FontSize = 14;
		private Font m_Font;

		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }

		public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }

		public Font font { get { return m_Font; } set { m_Font = value; } }

		// An estimate: lines of about fontSize/2 wide characters wrapped to the rect's width, 1.15 * fontSize high each.
		public float preferredHeight
		{
			get
			{
				float width = rectTransform != null ? rectTransform.rect.width : 0;
				int perLine = width > 0 ? Math.Max(1, (int)(width / (m_FontSize * 0.5f))) : int.MaxValue;
				int lines = 0;
				foreach (string line in m_Text.Split('\n'))
					lines += Math.Max(1, (line.Length + perLine - 1) / perLine);
				return lines * m_FontSize * 1.15f;
			}
		}
	}

	[Serializable]
	public struct SpriteState
	{
		private Sprite m_HighlightedSprite;
		private Sprite m_PressedSprite;
		private Sprite m_DisabledSprite;

		public Sprite highlightedSprite { get { return m_HighlightedSprite; } set { m_HighlightedSprite = value; } }
		public Sprite pressedSprite { get { return m_PressedSprite; } set { m_PressedSprite = value; } }
		public Sprite disabledSprite { get { return m_DisabledSprite; } set { m_DisabledSprite = value; } }
	}

	public class Selectable : UIBehaviour
	{
		private bool m_Interactable = true;
		private Graphic m_TargetGraphic;
		private SpriteState m_SpriteState;

		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

		// The target graphic; unset, the Image on the same object (as the editor assigns it).
		public Image image
		{
			get { return (m_TargetGraphic as Image) ?? (go != null ? GetComponent<Image>() : null); }
			set { m_TargetGraphic = value; }
		}

		public SpriteState spriteState { get { return m_SpriteState; } set { m_SpriteState = value; } }
	}

	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
	}

	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float>
		{
		}

		private float m_MinValue;
		private float m_MaxValue = 1;
		private float m_Value;

		// Called whenever the value changes (wired in the inspector).
		public SliderEvent onValueChanged = new SliderEvent();

		public float minValue { get { return m_MinValue; } set { m_MinValue = value; this.value = m_Value; } }

		public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; this.value = m_Value; } }

		public float value
		{
			get { return m_Value; }
			set
			{
				float clamped = Mathf.Clamp(value, m_MinValue, m_MaxValue);
				if (clamped == m_Value)
					return;
				m_Value = clamped;
				onValueChanged.Invoke(m_Value);
			}
		}
	}

	public class Scrollbar : Selectable
	{
		private float m_Value;
		private float m_Size = 0.2f;

		/// <summary>
		/// Setting the value here only clamps and stores it, while Unity's Scrollbar also raises
		/// its onValueChanged event when the value changes.
		/// </summary>
		public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }

		public float size { get { return m_Size; } set { m_Size = Mathf.Clamp01(value); } }
	}

	public class ScrollRect : UIBehaviour
	{
		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2>
		{
		}

		private RectTransform m_Content;
		private RectTransform m_Viewport;
		private Vector2 m_NormalizedPosition;
		private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
		[NonSerialized] private Vector2 velocity;

		public RectTransform content { get { return m_Content; } set { m_Content = value; } }

		public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }

		public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

		public float horizontalNormalizedPosition
		{
			get { return m_NormalizedPosition.x; }
			set { SetNormalizedPosition(new Vector2(value, m_NormalizedPosition.y)); }
		}

		public float verticalNormalizedPosition
		{
			get { return m_NormalizedPosition.y; }
			set { SetNormalizedPosition(new Vector2(m_NormalizedPosition.x, value)); }
		}

		private void SetNormalizedPosition(Vector2 position)
		{
			// Only the stored pair and the event change here, while Unity's ScrollRect moves the
			// content rect and computes the normalized position from the content's bounds.
			if (position == m_NormalizedPosition)
				return;
			m_NormalizedPosition = position;
			m_OnValueChanged.Invoke(position);
		}

		public void StopMovement()
		{
			velocity = Vector2.zero;
		}
	}

	public class CanvasScaler : UIBehaviour
	{
		private float m_MatchWidthOrHeight;

		/// <summary>
		/// The value is only stored here, while Unity's CanvasScaler uses it to scale the canvas.
		/// </summary>
		public float matchWidthOrHeight { get { return m_MatchWidthOrHeight; } set { m_MatchWidthOrHeight = value; } }
	}

	// Holds a triangle-list vertex stream.
	public class VertexHelper
	{
		private readonly List<UIVertex> stream = new List<UIVertex>();

		public void Clear()
		{
			stream.Clear();
		}

		public void GetUIVertexStream(List<UIVertex> stream)
		{
			stream.Clear();
			stream.AddRange(this.stream);
		}

		public void AddUIVertexTriangleStream(List<UIVertex> verts)
		{
			stream.AddRange(verts);
		}
	}

	public abstract class BaseMeshEffect : UIBehaviour
	{
		public Graphic graphic { get { return GetComponent<Graphic>(); } }

		public abstract void ModifyMesh(VertexHelper vh);
	}

	public class Shadow : BaseMeshEffect
	{
		private Color m_EffectColor = new Color(0, 0, 0, 0.5f);
		private Vector2 m_EffectDistance = new Vector2(1, -1);

		public Color effectColor { get { return m_EffectColor; } set { m_EffectColor = value; } }

		public Vector2 effectDistance { get { return m_EffectDistance; } set { m_EffectDistance = value; } }

		// Appends a copy of the vertices [start, end) and turns the originals into the shadow: moved by
		// (x, y) and given the colour (its alpha scaled by the vertex's own).
		protected void ApplyShadow(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
		{
			for (int i = start; i < end; i++)
			{
				UIVertex v = verts[i];
				verts.Add(v);
				v.position = v.position + new Vector3(x, y, 0);
				Color32 c = color;
				c.a = (byte)(c.a * v.color.a / 255);
				v.color = c;
				verts[i] = v;
			}
		}

		public override void ModifyMesh(VertexHelper vh)
		{
			if (!IsActive())
				return;
			List<UIVertex> verts = new List<UIVertex>();
			vh.GetUIVertexStream(verts);
			ApplyShadow(verts, effectColor, 0, verts.Count, effectDistance.x, effectDistance.y);
			vh.Clear();
			vh.AddUIVertexTriangleStream(verts);
		}
	}

	/// <summary>
	/// Outline adds nothing to Shadow here, so it gives one offset copy, while Unity's Outline
	/// draws four copies offset toward the four diagonal corners.
	/// </summary>
	public class Outline : Shadow
	{
	}
}
