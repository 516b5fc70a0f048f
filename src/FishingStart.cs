/*
 * Starts and ends fishing with a random cat from App.getInstance.my_cats_obj. A click on the
 * visible spot hides it and saves the cat's position and Mosition. After 0.5 s the cat goes to
 * Mosition 0; after another 0.5 s it moves to the fishing spot, the stop button shows, Mosition
 * becomes 50 and "startFish" is raised. During fishing, each "touchFish" plays Mosition 51 for one
 * second. On "stopFish" the cat goes to Mosition 0, and one second later initCat restores its
 * place and pose and shows the spot again.
 */
using UnityEngine;

public class FishingStart : MonoBehaviour
{
    Animator ani = null;
    public SpriteRenderer startImg;
    public GameObject stopBtn;
    GameObject cat;
    Vector2 prevPosition;
    int catMotion;

    // Start is called before the first frame update
    void Start()
    {
        EventManager.StartListening("touchFish", touchFish);
        EventManager.StartListening("stopFish", stopFish);
    }

    // Update is called once per frame
    void Update()
    {
        // The spot is hidden while a cat fishes, until initCat puts it back.
        if (startImg.enabled && Input.GetMouseButtonDown(0))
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
        stopBtn.SetActive(false);
        
        ani.SetInteger("Mosition", 0);
        Invoke("initCat",1f);
    }

    private void initCat()
    {
        cat.transform.position = prevPosition;

        // Mosition 30 is the feeding pose that Eat sets, so a cat saved mid-meal comes back in
        // pose 2 instead.
        if(catMotion == 30)
        {
            ani.SetInteger("Mosition",2);
        } else
        {
            ani.SetInteger("Mosition", catMotion);
        }

        startImg.enabled = true;
    }

    private void touchFish()
    {
        ani.SetInteger("Mosition", 51);
        Invoke("restartFish", 1f);
    }

    private void restartFish()
    {
        ani.SetInteger("Mosition", 50);
    }

    private void touch()
    {
        SoundController.instance.playTouch();
        startImg.enabled = false;
        int value = Random.Range(0, App.getInstance.my_cats.Count);
        GameObject obj = App.getInstance.my_cats_obj[value];

        Debug.Log("CAT:" + obj);

        this.cat = obj;
        this.prevPosition = cat.transform.position;

        ani = obj.GetComponent<Animator>();

        // Saved so that initCat can put the cat back in the pose it had before fishing.
        this.catMotion = ani.GetInteger("Mosition");

        // 4 is the value left set when readyMotion runs half a second later.
        ani.SetInteger("Mosition", 2);
        ani.SetInteger("Mosition", 4);

        Invoke("readyMotion", 0.5f);
    }

    private void readyMotion()
    {
        ani.SetInteger("Mosition", 0);
        Invoke("fishMotion", 0.5f);
    }

    private void fishMotion()
    {
        stopBtn.SetActive(true);
        cat.transform.position = new Vector2(0.06f, 0.68f);
        ani.SetInteger("Mosition", 50);
        EventManager.TriggerEvent("startFish");
    }
}
