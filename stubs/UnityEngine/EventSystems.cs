// Stand-in for Unity's event system (UnityEngine.EventSystems): the pointer handler interfaces and the
// pointer event data. The static class Pointer is not Unity's: the host uses it to press and drag on an
// object, the events going, as in Unity, to the nearest object upwards from it that handles them.
using System;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public Vector2 position { get; set; }
	}

	public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
	public interface IDropHandler { void OnDrop(PointerEventData eventData); }

	public static class Pointer
	{
		// Whether the pointer can hit go: active, its graphic a raycast target, no canvas group above
		// it letting rays through.
		public static bool Hits(GameObject go)
		{
			if (go == null || !go.activeInHierarchy)
				return false;
			Graphic g = go.GetComponent<Graphic>();
			if (g != null && (!g.raycastTarget || !g.enabled))
				return false;
			for (Transform t = go.transform; t != null; t = t.parent)
				if (t.GetComponent<CanvasGroup>() is CanvasGroup c && c.enabled && !c.blocksRaycasts)
					return false;
			return true;
		}

		static void Send<T>(GameObject go, PointerEventData data, Action<T, PointerEventData> call)
		{
			for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
			{
				var handlers = t.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToList();
				foreach (var h in handlers)
					try
					{
						call(h, data);
					}
					catch (Exception e)
					{
						Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
					}
				if (handlers.Count > 0)
					return;
			}
		}

		static PointerEventData At(GameObject go)
		{
			return new PointerEventData { position = go.transform.position };
		}

		// A press and release on go: down, up, click; nothing when the pointer can't hit go.
		public static void Click(GameObject go)
		{
			if (!Hits(go))
				return;
			var data = At(go);
			Send<IPointerDownHandler>(go, data, (h, d) => h.OnPointerDown(d));
			Send<IPointerUpHandler>(go, data, (h, d) => h.OnPointerUp(d));
			Send<IPointerClickHandler>(go, data, (h, d) => h.OnPointerClick(d));
		}

		// The mouse pressed on go moves by delta in steps moves, one frame each, and lifts: enter, down,
		// begin drag, drag (steps times), up, end drag, exit. Input's mouse follows. Nothing when the
		// pointer can't hit go.
		public static void Drag(GameObject go, Vector2 delta, int steps)
		{
			if (!Hits(go))
				return;
			var data = At(go);
			Vector2 start = data.position;
			Send<IPointerEnterHandler>(go, data, (h, d) => h.OnPointerEnter(d));
			Input.SetMouse(true, data.position);
			Send<IPointerDownHandler>(go, data, (h, d) => h.OnPointerDown(d));
			for (int i = 1; i <= steps; i++)
			{
				data.position = start + delta * ((float)i / steps);
				Input.SetMouse(true, data.position);
				if (i == 1)
					Send<IBeginDragHandler>(go, data, (h, d) => h.OnBeginDrag(d));
				Send<IDragHandler>(go, data, (h, d) => h.OnDrag(d));
				Engine.Frame();
			}
			Input.SetMouse(false, data.position);
			Send<IPointerUpHandler>(go, data, (h, d) => h.OnPointerUp(d));
			Send<IEndDragHandler>(go, data, (h, d) => h.OnEndDrag(d));
			Send<IPointerExitHandler>(go, data, (h, d) => h.OnPointerExit(d));
		}
	}
}
