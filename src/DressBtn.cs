/*
 * Opens the dress scene when this object's own collider is clicked. A left press casts a
 * zero-length 2D ray at the cursor's world point, and a hit on this object plays the touch sound,
 * stores the parent Cat's id in App's dress_cat_id and raises goDressScene.
 */
using UnityEngine;

public class DressBtn : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown (0)) 
		{
			Vector3 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			Vector2 touchPos = new Vector2(position.x, position.y);
			RaycastHit2D hit = Physics2D.Raycast(touchPos, Vector2.zero);
			
			if(hit.collider != null && hit.collider.gameObject.GetInstanceID() == this.gameObject.GetInstanceID())
			{
				Debug.Log("hit:" + hit.collider.gameObject.name + " id:" + hit.collider.gameObject.GetInstanceID());

				showPopup();
			}
		}
	}

	void showPopup()
	{
		// 팝업 보여주기
		SoundController.instance.playTouch();
		Cat my_cat = this.transform.parent.gameObject.GetComponent<Cat>();

		App.getInstance.dress_cat_id = my_cat.id;

		Debug.Log("App.getInstance.dress_cat_id:" + App.getInstance.dress_cat_id);

		EventManager.TriggerEvent("goDressScene");
	}
}
