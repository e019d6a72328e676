// Stand-in for Unity's UI, events and event system: components that keep their values, button and slider
// events, and a pointer raycast over the active UI rects. No layout or drawing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>A marker: UI objects carry one.</summary>
	public class CanvasRenderer : Component { }

	public class Canvas : Behaviour
	{
		/// <summary>Nothing to lay out here.</summary>
		public static void ForceUpdateCanvases() { }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T>(T arg);

	public abstract class UnityEventBase { }

	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction a) => calls.Add(a);
		public void Invoke()
		{
			foreach (UnityAction a in calls.ToList()) a();
		}
	}

	public class UnityEvent<T> : UnityEventBase
	{
		readonly List<UnityAction<T>> calls = new List<UnityAction<T>>();
		public void AddListener(UnityAction<T> a) => calls.Add(a);
		public void Invoke(T arg)
		{
			foreach (UnityAction<T> a in calls.ToList()) a(arg);
		}
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Image : Behaviour
	{
		public Color color = Color.white;
		public Sprite sprite;
	}

	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Button : Behaviour
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Slider : Behaviour
	{
		public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		float current;
		/// <summary>Setting a new value calls onValueChanged, as dragging does.</summary>
		public float value
		{
			get => current;
			set
			{
				if (current == value) return;
				current = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class ScrollRect : Behaviour
	{
		public RectTransform content;
	}

	public class GridLayoutGroup : Behaviour
	{
		public int constraintCount;
	}

	public class HorizontalLayoutGroup : Behaviour { }
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current;
		public EventSystem() { current = this; }

		/// <summary>The active UI objects whose rect, around their world position, holds the pointer, topmost first.</summary>
		public void RaycastAll(PointerEventData data, List<RaycastResult> results)
		{
			foreach (GameObject g in World.Live().Reverse())
			{
				if (!g.activeInHierarchy || !(g.transform is RectTransform rt) || g.GetComponent<CanvasRenderer>() == null) continue;
				Vector3 p = rt.position, s = rt.lossyScale;
				Vector2 half = new Vector2(Math.Abs(rt.sizeDelta.x * s.x) / 2, Math.Abs(rt.sizeDelta.y * s.y) / 2);
				if (new Rect(p.x - half.x, p.y - half.y, half.x * 2, half.y * 2).Contains(data.position))
					results.Add(new RaycastResult { gameObject = g });
			}
		}
	}

	public class PointerEventData
	{
		public Vector2 position;
		public PointerEventData(EventSystem eventSystem) { }
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
	}
}
