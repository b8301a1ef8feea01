// Stand-in for Unity's UI system (UnityEngine.UI, UnityEngine.Events, and Sprite and CanvasGroup of
// UnityEngine): graphics keep their colour, sprite and text; a button calls its onClick listeners when
// pressed while interactable and active. Button.Press() is the host's way to click it.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect };
		}
	}

	public class CanvasGroup : Behaviour
	{
		public bool blocksRaycasts { get; set; } = true;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	[Serializable]
	public class UnityEvent
	{
		[NonSerialized]
		List<UnityAction> _calls = new List<UnityAction>();

		[NonSerialized]
		internal List<UnityAction> Persistent = new List<UnityAction>();

		// Listeners added while a scene is built stand for the ones the editor saves; clones keep them.
		public void AddListener(UnityAction call)
		{
			_calls.Add(call);
			if (Engine.Building)
				Persistent.Add(call);
		}
		public void RemoveAllListeners() { _calls.Clear(); }
		public void Invoke()
		{
			foreach (var call in _calls.ToArray())
				call();
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color { get; set; } = Color.white;
		public bool raycastTarget { get; set; } = true;
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
	}

	public class Button : MonoBehaviour, IPointerClickHandler
	{
		public Events.UnityEvent onClick = new Events.UnityEvent();
		public bool interactable { get; set; } = true;

		public void Press()
		{
			if (interactable && isActiveAndEnabled)
				onClick.Invoke();
		}

		public void OnPointerClick(PointerEventData eventData) { Press(); }
	}

	public class Slider : MonoBehaviour
	{
		public float value { get; set; }
	}

	public class ScrollRect : MonoBehaviour
	{
		public RectTransform content { get; set; }
	}
}
