using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DragableHandler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {

	private Vector3 startPosition;
	private Transform startParent;

	public static GameObject itemsBeginDragged;

	float rotGestureWidth = 2.0f;
	float rotAngleMinimum = 1.0f;
	bool  rotating;
	Vector2 startVector;

	public void OnBeginDrag(PointerEventData eventData)
	{
		Debug.LogError ("Begin DRAG!");
		EventManager.OnCloseMenu();
		itemsBeginDragged = this.gameObject;
		this.startPosition = this.transform.position;
		this.startParent = this.transform.parent;
	}

	public void OnDrag(PointerEventData eventData)
	{
		transform.position = Input.mousePosition;
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		itemsBeginDragged = null;
		if(this.transform.parent == this.startParent) this.transform.position = this.startPosition;
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
		if( Input.touchCount == 2 )
		{
			if( !rotating )
			{
				// Store both touch origin position points (for rotation calculation).
				startVector = Input.GetTouch(1).position - Input.GetTouch(0).position;
				
				// Check if initial rotation distance is greated than rotation gesture width.
				rotating = startVector.sqrMagnitude > rotGestureWidth * rotGestureWidth;
			}
			// Second touch frame
			else 
			{
				// Store both touch position points (for rotation calculation).
				Vector2 currentVector = Input.GetTouch(1).position - Input.GetTouch(0).position;
				float angle = Vector2.Angle(startVector, currentVector);
				Vector3 cross = Vector3.Cross(startVector, currentVector);
				
				if(angle > rotAngleMinimum) {
					if (cross.z > 0)
					{
					} else if (cross.z < 0)
					{
					}
				}
			}
		}
		else rotating = false;

	}
}
