/*
 * Shows a tappable balloon that grants a reward and then stays hidden for two minutes. On Start it
 * looks up its record in App's my_balloon list by id and takes that record's end time, or adds
 * itself to the list if no record exists. checkTime shows the object only once the end time has
 * passed, and it runs again on every "refreshTime" event. A tap, detected by a 2D raycast, calls
 * showBoxPopup, which hides the balloon, moves the stored end time two minutes ahead, grants fish
 * or food and experience, spawns effects and requests a save.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class Balloon : MonoBehaviour
{

    public int id;
    public int type;

    public DateTime start_dt;
    public DateTime end_dt;

    public GameObject fishObj;
    public GameObject heartObj;

    public Balloon(int _id, int _type)
    {
        this.id = _id;
        this.type = _type;
    }


    void Start()
    {

        bool is_check = false;
        // If several records share the id, the last one's end_dt wins.
        for (int i = 0; i < App.getInstance.my_balloon.Count; i++)
        {
            if (App.getInstance.my_balloon[i].id == id)
            {
                is_check = true;
                end_dt = App.getInstance.my_balloon[i].end_dt;
            }
        }
        if (!is_check)
        {
            App.getInstance.my_balloon.Add(this);
            Debug.Log("new balloon");
            // A new balloon's end time is now, so it shows at once.
            end_dt = System.DateTime.Now;
        }

        start_dt = DateTime.Now;
        checkTime();

        EventManager.StartListening("refreshTime", refreshTime);

    }


    void refreshTime()
    {
        checkTime();
    }
    void checkTime()
    {
        start_dt = System.DateTime.Now;

        TimeSpan t = end_dt - start_dt;
        // The balloon is active only when less than one second remains, including negative spans.
        // For example, with 30 seconds left, Minutes is 0 but TotalSeconds is 30, so it stays
        // hidden.
        if (t.Minutes <= 0 && t.TotalSeconds < 1)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {

            var worldPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            var mouse2DPos = new Vector2(worldPoint.x, worldPoint.y);

            // A zero-direction raycast hits only colliders under the point. Every balloon runs
            // this check, so comparing instance ids makes only the touched one react.
            var hit = Physics2D.Raycast(mouse2DPos, Vector2.zero);

            if (hit.collider != null)
            {
                if (hit.collider.gameObject.GetInstanceID() == gameObject.GetInstanceID())
                {
                    showBoxPopup();
                }
            }
        }
    }

    void showBoxPopup()
    {
        SoundController.instance.playTouch();
        gameObject.SetActive(false);
        end_dt = System.DateTime.Now;
        end_dt = end_dt.AddMinutes(2);

        for (int i = 0; i < App.getInstance.my_balloon.Count; i++)
        {
            if (App.getInstance.my_balloon[i].id == id)
            {
                // The stored record carries the timer between scenes. For a balloon that added
                // itself in Start, that record is this same object.
                App.getInstance.my_balloon[i].end_dt = end_dt;
            }
        }
        if (type == 0)
        {

            App.getInstance.fish += 3;
            EventManager.TriggerEvent("refreshFish");

            // Type 0 spawns three fish effects 0.1 s apart and adds 3 fish. Type 1 spawns two
            // hearts and adds 2 food and 15 experience. Any other type still hides and resets the
            // timer.
            Invoke("makeFish", 0.1f);
            Invoke("makeFish", 0.2f);
            Invoke("makeFish", 0.3f);
        }
        else if (type == 1)
        {

            App.getInstance.my_food1 += 2;
            EventManager.TriggerEvent("refreshFood");

            Invoke("makeHeart", 0.1f);
            Invoke("makeHeart", 0.2f);
            App.getInstance.addExp(15);
        }
        checkTime();
        EventManager.TriggerEvent("saveData");
    }

    void makeHeart()
    {
        GameObject item = Instantiate(heartObj);
        item.transform.position = new Vector2(transform.position.x, transform.position.y);
    }
    void makeFish()
    {
        GameObject item = Instantiate(fishObj);
        item.transform.position = new Vector2(transform.position.x, transform.position.y);
    }
}
