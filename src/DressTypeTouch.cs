/*
 * Switches between the head and dress categories. A left click that lands on this object's
 * collider broadcasts "showHead" when type is 1 and "showDress" otherwise, with no sound, for
 * EventManager listeners to act on.
 */
using UnityEngine;

public class DressTypeTouch : MonoBehaviour
{
    public int type = 1;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector2 mousePosition2D = new Vector2(mousePosition.x, mousePosition.y);
            RaycastHit2D hitInformation = Physics2D.Raycast(mousePosition2D, Vector2.zero);

            // Only the collider hit by the ray counts, so the click is ignored when that collider
            // belongs to any other object, even a child.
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
        if (type == 1)
        {
            EventManager.TriggerEvent("showHead");
        }
        else
        {
            EventManager.TriggerEvent("showDress");
        }
    }
}
