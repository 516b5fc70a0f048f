/*
 * A bite marker that lives for two seconds. A click on it plays the fish sound, raises "touchFish"
 * and destroys it. If left alone, it raises "startFish" so FishManager schedules another bite,
 * then destroys itself. "stopFish" removes it at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FishItem : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(destroyItem());
        EventManager.StartListening("stopFish", stopFish);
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

    private void stopFish()
    {
        Destroy(gameObject);
    }

    private void touch()
    {
        SoundController.instance.playFish();
        EventManager.TriggerEvent("touchFish");
        Destroy(gameObject);
    }

    IEnumerator destroyItem()
    {
        // Destroying the object on a click or on stopFish ends this coroutine, so startFish is
        // raised only when the bite was missed.
        StopCoroutine(destroyItem());
        yield return new WaitForSeconds(2f);
        EventManager.TriggerEvent("startFish");
        Destroy(gameObject);
    }
}
