// Stand-in of Unity's built-in components (Camera, Canvas, renderers, Animator, AudioSource, collider) and Input for running the game here.
using System;
using System.Collections.Generic;
using UnityEngine.Internal;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		private float m_OrthographicSize = 5;

		// The enabled camera on an active object tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (Object o in Engine.objects)
				{
					Camera c = o as Camera;
					if (c != null && !c.destroyed && c.isActiveAndEnabled && c.go.tag == "MainCamera")
						return c;
				}
				return null;
			}
		}

		public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }

		public int pixelWidth { get { return Screen.width; } }

		public int pixelHeight { get { return Screen.height; } }

		// Orthographic: the screen centre is the camera position, half the screen height is orthographicSize.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float unitsPerPixel = m_OrthographicSize / (pixelHeight / 2f);
			Vector3 cam = transform.position;
			// The z value comes back unchanged here, while Unity treats it as a distance in front
			// of the camera and adds it to the camera's own z.
			return new Vector3(cam.x + (position.x - pixelWidth / 2f) * unitsPerPixel, cam.y + (position.y - pixelHeight / 2f) * unitsPerPixel, position.z);
		}

		internal Vector3 WorldToScreenPoint(Vector3 position)
		{
			float pixelsPerUnit = (pixelHeight / 2f) / m_OrthographicSize;
			Vector3 cam = transform.position;
			return new Vector3((position.x - cam.x) * pixelsPerUnit + pixelWidth / 2f, (position.y - cam.y) * pixelsPerUnit + pixelHeight / 2f, position.z);
		}
	}

	public sealed class Canvas : Behaviour
	{
		private int m_SortingOrder;

		public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
	}

	public class Renderer : Component
	{
		private int m_SortingOrder;

		public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
	}

	public sealed class SpriteRenderer : Renderer
	{
		private Sprite m_Sprite;
		private Color m_Color = Color.white;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

		public Color color { get { return m_Color; } set { m_Color = value; } }
	}

	/// <summary>
	/// Empty here: no points and no collision, unlike Unity's polygon collider.
	/// </summary>
	public sealed class PolygonCollider2D : Behaviour
	{
	}

	// Holds its parameters and triggers; nothing is animated.
	public sealed class Animator : Behaviour
	{
		[NonSerialized] private Dictionary<string, int> integers = new Dictionary<string, int>();
		[NonSerialized] private HashSet<string> triggers = new HashSet<string>();
		[NonSerialized] internal bool playback;

		public void SetTrigger(string name)
		{
			triggers.Add(name);
		}

		public int GetInteger(string name)
		{
			int value;
			return integers.TryGetValue(name, out value) ? value : 0;
		}

		/// <summary>
		/// Any name is stored, declared or not, while Unity's Animator sets only parameters defined
		/// in its controller and logs a warning for others.
		/// </summary>
		public void SetInteger(string name, int value)
		{
			integers[name] = value;
		}

		public void StartPlayback()
		{
			playback = true;
		}
	}

	// Holds its settings; nothing is played.
	public sealed class AudioSource : Behaviour
	{
		private AudioClip m_Clip;
		private bool m_Mute;
		private float m_Volume = 1;
		[NonSerialized] internal bool playing;

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }

		public bool mute { get { return m_Mute; } set { m_Mute = value; } }

		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }

		public void Play()
		{
			playing = true;
		}
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	// No device here: the values are set through the engine hooks (Engine.SetTouches, Engine.SetMouse).
	public sealed class Input
	{
		internal static Touch[] touchList = new Touch[0];
		internal static Vector3 mouse;
		internal static bool heldNext;
		private static bool held;
		private static bool down;
		private static bool up;

		internal static void Clear()
		{
			touchList = new Touch[0];
			mouse = Vector3.zero;
			heldNext = held = down = up = false;
		}

		internal static void BeginFrame()
		{
			down = heldNext && !held;
			up = !heldNext && held;
			held = heldNext;
		}

		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }

		public static int touchCount { get { return touchList.Length; } }

		public static Touch GetTouch(int index)
		{
			return touchList[index];
		}

		public static Vector3 mousePosition { get { return mouse; } }

		/// <summary>
		/// Only button 0 is tracked here, so buttons 1 and 2 always read false, while Unity reports
		/// them.
		/// </summary>
		public static bool GetMouseButton(int button)
		{
			return button == 0 && held;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && down;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && up;
		}
	}

	public struct UIVertex
	{
		public Vector3 position;
		public Color32 color;
		public Vector2 uv0;
	}
}
