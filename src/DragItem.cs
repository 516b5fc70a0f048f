/*
 * Lets a sprite be dragged with the pointer and snaps it back to its start position when released
 * over itself.
 */
using UnityEngine;

public class DragItem : MonoBehaviour {

	private bool beingDragged;
	Vector3 initPosition;

	// init
	void Start () {
		initPosition = transform.position;
	}
	
	// update
	void Update () {

		Vector2 rayPos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		
		bool inBounds = (this.transform.GetComponent<SpriteRenderer>().bounds.Contains(rayPos));
		
		// Dragging ends once Fire1 is no longer held; a press inside the sprite bounds, or a
		// raycast hit on this collider, starts it again.
		beingDragged = beingDragged && Input.GetButton("Fire1");
		
		if(inBounds)
		{
			if(Input.GetButton("Fire1"))
			{
				beingDragged = true;
			}
			if(Input.GetButtonUp("Fire1"))
			{
				Debug.Log("ready");
				// On release over the sprite it returns to its start position, unless it sits
				// exactly at the world origin.
				if(transform.position.x != 0 || transform.position.y != 0)
				{
					transform.position = initPosition;
				}
			}
		}
		if (beingDragged) 
		{
			// Follows the pointer's world x and y, with z fixed at 0.
			transform.position = new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition).x,Camera.main.ScreenToWorldPoint(Input.mousePosition).y, 0);
		}
		

		
		if(Input.GetMouseButtonDown(0)) //마우스 버튼이 눌려 졌다면
		{
			Vector3 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			Vector2 touchPos = new Vector2(position.x, position.y);
			RaycastHit2D hit = Physics2D.Raycast(touchPos, Vector2.zero);
			
			//히트된 결과가 없을 경우는 그냥 지나간다.
			if(hit.collider != null && hit.collider.gameObject.GetInstanceID() == this.gameObject.GetInstanceID())
			{
				beingDragged = true;
			}
		}
		
	}
}
