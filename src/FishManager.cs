/*
 * Schedules fish bites and pays out catches. startFish waits a random 3 to 14 seconds and then, if
 * is_fishing is still set, spawns a bite marker and clears the flag. "touchFish" sets the flag
 * again and rolls the catch a second later. resultFish adds rewards and 5 exp, saves, and starts
 * the next wait while the flag holds. "stopFish" clears the flag, which cancels a pending spawn.
 */
using UnityEngine;
using UnityEngine.UI;

public class FishManager : MonoBehaviour
{
    public GameObject fishItemPrefab;
    public GameObject fishPopup;
    public GameObject foodObj;
    public GameObject fishObj;
    bool is_fishing = false;
    int delay = 3;
    public Text fishText;

    // Start is called before the first frame update
    void Start()
    {
        EventManager.StartListening("startFish", startFish);
        EventManager.StartListening("stopFish", stopFish);
        EventManager.StartListening("fishingPopupOk", fishingPopupOk);
        EventManager.StartListening("touchFish", touchFish);
    }

    private void touchFish()
    {
        // Still fishing while the catch comes in, unless stopFish clears it.
        is_fishing = true;
        Invoke("resultFish", 1f);
    }

    private void stopFish()
    {
        is_fishing = false;
    }

    private void resultFish()
    {
        int result = Random.Range(0, 10);
        Debug.Log("fish result:" + result);
        
        // One chance in ten: result 0 adds 1 to 9 food1, and any other result adds 1 to 9 fish.
        if (result == 0)
        {
            int food = Random.Range(1, 10);
            App.getInstance.my_food1 = App.getInstance.my_food1 + food;

            // The three spawned objects are only visual; the amount added does not depend on them.
            Invoke("makeFood", 0.1f);
            Invoke("makeFood", 0.2f);
            Invoke("makeFood", 0.3f);
        } else
        {
            int fish = Random.Range(1, 10);
            
            Invoke("makeFish", 0.1f);
            Invoke("makeFish", 0.2f);
            Invoke("makeFish", 0.3f);
            App.getInstance.fish = App.getInstance.fish + fish;
        }

        App.getInstance.addExp(5);
        
        EventManager.TriggerEvent("refreshFish");
        EventManager.TriggerEvent("saveData");
        
        // Each catch schedules the next bite, unless fishing was stopped meanwhile.
        if (is_fishing)
        {
            startFish();
        }
    }

    void makeFood()
    {
        GameObject item = Instantiate(foodObj);
        item.transform.position = new Vector2(transform.position.x, transform.position.y);
    }

    void makeFish()
    {
        GameObject item = Instantiate(fishObj);
        item.transform.position = new Vector2(transform.position.x, transform.position.y);
    }

    private void fishingPopupOk()
    {
        fishPopup.SetActive(false);
        startFish();
    }

    private void startFish()
    {
        is_fishing = true;
        // The integer Range excludes 15, so the wait is 3 to 14 whole seconds.
        delay = UnityEngine.Random.Range(3, 15);
        Debug.Log("delay:" + delay);
        Invoke("fishing", delay);
    }

    private void fishing()
    {
        if (is_fishing)
        {
            // The flag is cleared so the marker spawns once; touchFish sets it again.
            is_fishing = false;            
            GameObject fishItem = Instantiate(fishItemPrefab) ;
            fishItem.transform.position = new Vector2(0.27f,0.59f);
        }
    }
}
