/*
 * Shows a food bowl on a cat and lets the player feed it, with a two-minute cooldown shared
 * through App.getInstance.my_eats. Start takes the Animator and id from the parent Cat and reuses
 * the end time of a listed Eat with that id, or registers itself if none is listed. checkTime
 * shows the bowl only once the cooldown is over and the cat's Mosition is 2 or 4. It runs again on
 * each "refreshTime" event. A click feeds the cat, restarts the cooldown, gives exp, raises
 * refresh and save events and hides the bowl.
 */
using UnityEngine;

public class Eat : MonoBehaviour
{
    public int id;
    public int type;
    public System.DateTime start_dt;
    public System.DateTime end_dt;
    public GameObject expObj;
    public SpriteRenderer food;

    private bool is_run = false;
    Animator ani = null;

    // Start is called before the first frame update
    void Start()
    {
        ani = transform.parent.gameObject.GetComponent<Animator>();
        Cat cat = transform.parent.gameObject.GetComponent<Cat>();

        id = cat.id;
        bool is_exist = false;

        // There is no break, so if several entries share the id, the last one's end_dt wins.
        for (int i = 0; i < App.getInstance.my_eats.Count; i++)
        {
            if(App.getInstance.my_eats[i].id == id)
            {
                is_exist = true;
                end_dt = App.getInstance.my_eats[i].end_dt;
            }
        }

        if(!is_exist)
        {
            App.getInstance.my_eats.Add(this);
            // A new entry's end_dt is now, so the bowl is ready at once.
            end_dt = System.DateTime.Now;
        }

        start_dt = System.DateTime.Now;
        checkTime();

        EventManager.StartListening("refreshTime", refreshTime);
    }

    void refreshTime()
    {
        checkTime();
    }

    private void checkTime()
    {
        start_dt = System.DateTime.Now;
        var diff = end_dt - start_dt;

        // The bowl shows only when under one second of cooldown remains. For example, if the cat
        // is fed at t, end_dt is t+120 s. At t+90 s diff is 30 s and the bowl stays hidden; at
        // t+120 s diff is 0 and it shows if the pose allows.
        if (diff.Minutes <= 0 && diff.TotalSeconds < 1)
        {
            int position = ani.GetInteger("Mosition");
            if (position == 2 || position == 4)
            {
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        } else
        {
            gameObject.SetActive(false);
        }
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
        if (!is_run)
        {
            SoundController.instance.playEat();
            is_run = true;
            end_dt = System.DateTime.Now;
            end_dt = end_dt.AddMinutes(2);
            // Mosition 30 is the value FishingStart turns back into 2 when it returns a cat after
            // fishing.
            ani.SetInteger("Mosition", 30);
            
            if(this.id >= 50)
            {
                food.sprite = Resources.Load("panda_food", typeof(Sprite)) as Sprite;
            } else
            {
                food.sprite = Resources.Load("food1", typeof(Sprite)) as Sprite;
            }

            for (int i = 0; i < App.getInstance.my_eats.Count; i++)
            {
                if (App.getInstance.my_eats[i].id == id)
                {
                    // Writing back to the shared entry lets later Eat instances for this cat pick
                    // up the new end time in Start.
                    App.getInstance.my_eats[i].end_dt = end_dt;
                }
            }

            float delay = 0.1f;
            // Five hearts spawn 0.1 s apart, at 0.1, 0.2, 0.3, 0.4 and 0.5 s.
            for(int i = 0; i < 5; i++)
            {
                Invoke("makeHeart",delay);
                delay += 0.1f;
            }
            
            App.getInstance.addExp(20);

            // Feeding still works with no food left; the count just does not go below zero.
            if (App.getInstance.my_food1 > 0)
            {
                App.getInstance.my_food1--;
            }

            checkTime();
            EventManager.TriggerEvent("refreshFood");
            EventManager.TriggerEvent("refreshExp");
            EventManager.TriggerEvent("saveData");
            
            is_run = false;
            gameObject.SetActive(false);
        }        
    }

    void makeHeart()
    {
        GameObject item = Instantiate(expObj);
        item.transform.position = new Vector2(transform.position.x, transform.position.y);
    }
}
