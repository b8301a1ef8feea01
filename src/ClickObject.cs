/*
 * Spawns a character when this object is clicked. On each pointer click it copies the pCharacter
 * prefab at the world origin, puts the copy under the "Container" object found in Start, and sets
 * the copy's SpriteRenderer to this component's sprite.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ClickObject : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler {

	GameObject parent;
	public GameObject pCharacter;
	public Sprite sprite;

	// Use this for initialization
	void Start () {
		parent = GameObject.Find ("Container");
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void OnPointerDown(PointerEventData eventData)
	{
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		CreateBaseCharacter ();
	}

	void CreateBaseCharacter(){
		// The copy takes this object's rotation but not its position.
		GameObject itemClone = (GameObject)Instantiate(pCharacter, new Vector3(0f,0f,0f), this.transform.rotation);
		itemClone.transform.parent = parent.transform;
		SpriteRenderer render = itemClone.GetComponent<SpriteRenderer>();
		render.sprite = sprite;
	}
}
