/*
 * Lets a sprite be dragged with the mouse while it is unused and has a positive id, and returns it
 * to its starting position on release or when an "initDressItem" event fires. Start records that
 * position, applies the reset and subscribes to the event. Update runs the drag logic each frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DressItem : MonoBehaviour
{
    public int id;
    public bool is_used;
    public GameObject isUsedObj;

    private bool beingDragged = false;
    private Vector3 initPosition;
    // Start is called before the first frame update
    void Start()
    {
        // Captured before the first reset, so every later reset returns the item here.
        initPosition = this.transform.position;
        initDressItem();

        EventManager.StartListening("initDressItem", initDressItem);
    }

    void initDressItem() {
        beingDragged = false;
        this.transform.position = initPosition;
        if (is_used) {
            isUsedObj.SetActive(true);
        } else {
            isUsedObj.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Items marked used, or with an id of zero or less, never respond to the mouse.
        if (!is_used && id > 0) {
            Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            bool boundMousePos = GetComponent<SpriteRenderer>().bounds.Contains(pos);

            // Dragging stops as soon as Fire1 is released, even if the pointer has left the
            // sprite.
            beingDragged &= Input.GetButton("Fire1");

            if (boundMousePos)
            {
                if (Input.GetButton("Fire1"))
                {
                    beingDragged = true;
                }

                if (Input.GetButtonUp("Fire1"))
                {
                    Debug.Log("ready");
                    // A release over the sprite sends it back unless it sits exactly at world x 0,
                    // y 0.
                    if (this.transform.position.x != 0 || this.transform.position.y != 0) {
                        this.transform.position = initPosition;
                    }
                }
            }

            if (beingDragged)
            {
                this.transform.position = new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y, 0);
            }

            if (Input.GetMouseButtonDown(0))
            {
                Vector3 MousePlane = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Vector2 MousePos2D = new Vector2(MousePlane.x, MousePlane.y);

                RaycastHit2D hit = Physics2D.Raycast(MousePos2D, Vector2.zero);

                // A zero-direction raycast picks the collider under the pointer, so only a click
                // on this object's own collider starts a drag.
                if ((hit.collider != null) && (hit.collider.gameObject.GetInstanceID() == this.gameObject.GetInstanceID()))
                {
                    // called when clicking on gameobject
                    beingDragged = true;
                }
            }
        }
    }
}
