using UnityEngine;

/// <summary>
/// Stop button; "stopFish" is heard by FishingStart, FishItem and FishManager.
/// </summary>
public class FishStopBtn : MonoBehaviour
{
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
            RaycastHit2D hitInformation = Physics2D.Raycast(mousePosition2D, Vector2.zero);

            if (hitInformation.collider != null)
            {
                // It has hit the GameObject!
                if (hitInformation.collider.gameObject.GetInstanceID() == gameObject.GetInstanceID())
                {
                    touch();
                }
            }
        }
    }

    private void touch()
    {
        SoundController.instance.playTouch();
        EventManager.TriggerEvent("stopFish");
    }
}
