/*
 * Gives out food when the player taps this large food object, up to a cap, and destroys the object
 * when "completeBigFood" is raised. Each accepted tap raises "touchBigFood", counts 2 toward
 * max_food and schedules two makeHeart calls. Each makeHeart call spawns a foodObj effect and adds
 * 1 to App's my_food1.
 */
using UnityEngine;
using UnityEngine.UI;

public class BigFood : MonoBehaviour
{
    public GameObject foodObj;
    int now_food;
    int max_food = 100;

    void Start()
    {

        EventManager.StartListening("completeBigFood", completeBigFood);
    }

    void completeBigFood()
    {
        Destroy(gameObject);
    }


    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {

            var worldPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            var mouse2DPos = new Vector2(worldPoint.x, worldPoint.y);

            var hit = Physics2D.Raycast(mouse2DPos, Vector2.zero);

            if (hit.collider != null)
            {
                // Every BigFood runs this check, so the instance id comparison limits the tap to
                // the object that was hit.
                if (hit.collider.gameObject.GetInstanceID() == gameObject.GetInstanceID())
                {
                    touch();
                }
            }
        }
    }

    void touch()
    {

        // Each tap counts 2 against a cap of 100, so at most 50 taps are accepted, for 100 food in
        // total. Later taps are ignored without any feedback.
        if (now_food < max_food)
        {
            SoundController.instance.playTouch();
            EventManager.TriggerEvent("touchBigFood");
            Invoke("makeHeart", 0.1f);
            Invoke("makeHeart", 0.1f);

            now_food += 2;
        }
    }
    void makeHeart()
    {
        GameObject item = Instantiate(foodObj);
        item.transform.position = new Vector2(transform.position.x, transform.position.y);

        // Food is added when the delayed call runs, 0.1 s after the tap, not at the tap itself.
        App.getInstance.my_food1 += 1;
        EventManager.TriggerEvent("refreshFood");
    }
}
