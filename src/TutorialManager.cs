/*
 * Runs a three-step tutorial by switching panels. At start, tu8Obj is shown when App's
 * is_tutorial_panda flag is set. Each tu8Ok, tu9Ok and tu10Ok event hides the current panel and
 * shows the next. The last step clears the flag and fires saveData.
 */
using UnityEngine;
using UnityEngine.Events;

public class TutorialManager : MonoBehaviour {
    public GameObject tu8Obj;
    public GameObject tu9Obj;
    public GameObject tu10Obj;
   
    // Start is called before the first frame update
    void Start() {
        EventManager.StartListening("tu8Ok", tu8Ok);
        EventManager.StartListening("tu9Ok", tu9Ok);
        EventManager.StartListening("tu10Ok", tu10Ok);
        if (App.getInstance.is_tutorial_panda) {
            showPandaTutorial();
        }
        
    }

    void showPandaTutorial() {
        tu8Obj.SetActive(true);
    }
    
    void tu8Ok() {
        tu8Obj.SetActive(false);
        tu9Obj.SetActive(true);
    }

    void tu9Ok() {
        tu9Obj.SetActive(false);
        tu10Obj.SetActive(true);
    }

    void tu10Ok() {
        tu10Obj.SetActive(false);
        App.getInstance.is_tutorial_panda = false;
        EventManager.TriggerEvent("saveData");

    }
}
