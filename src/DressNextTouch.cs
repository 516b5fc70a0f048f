/*
 * Works as a dress arrow button. A left click on this object's own collider plays the touch sound
 * and broadcasts "nextDress" when type is 1, or "prevDress" for any other value. Listeners on
 * EventManager do the actual outfit change.
 */
using UnityEngine;

public class DressNextTouch : MonoBehaviour
{
    public int type = 1;    

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector2 mousePosition2D = new Vector2(mousePosition.x, mousePosition.y);
            // A zero-length 2D raycast returns the collider under the clicked world point, if
            // there is one.
            RaycastHit2D hitInformation = Physics2D.Raycast(mousePosition2D, Vector2.zero);

            if (hitInformation.collider != null)
            {
                // It has hit the GameObject!
                if (hitInformation.collider.gameObject.GetInstanceID() == gameObject.GetInstanceID())
                {
                    Debug.Log("hit:" + hitInformation.collider.gameObject.name + " id:" + hitInformation.collider.gameObject.GetInstanceID());
                    touch();
                }
            }
        }
    }
    private void touch()
    {
        SoundController.instance.playTouch();
        // Any value other than 1, such as 0 or 2, counts as previous.
        if(type == 1)
        {
            EventManager.TriggerEvent("nextDress");
        }
        else
        {
            EventManager.TriggerEvent("prevDress");
        }
    }
}
