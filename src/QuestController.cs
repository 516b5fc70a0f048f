/*
 * Shows and hides a quest popup on named events, filling in food needed versus food held from the
 * App singleton and hiding the OK button when food is short. It also shows a one-time tutorial
 * overlay.
 */
using UnityEngine;

using UnityEngine.UI;

public class QuestController : MonoBehaviour
{
	public GameObject popupObj;
    public GameObject nonObj;
    public Text needFood1;
    public Text myFood1;
    public GameObject okBtn;
    public GameObject noBtn;
    public GameObject tu2Obj;

    // Start is called before the first frame update
    void Start()
    {
		EventManager.StartListening("showQuestPopup", showQuestPopup);
		EventManager.StartListening("hideQuestPopup", hideQuestPopup);
		EventManager.StartListening("tu2Ok", tu2Ok);    
    }

    private void tu2Ok(){
        tu2Obj.SetActive(false);
    }

    private void hideQuestPopup(){
        nonObj.SetActive(false);
        popupObj.SetActive(false);
    }

    private void showQuestPopup(){
        nonObj.SetActive(true);
        popupObj.SetActive(true);
        needFood1.text = "/" + App.getInstance.need_food1;
        myFood1.text = App.getInstance.my_food1 + " ";

        bool is_button_disabled = false;
        // Equal amounts count as enough: with 50 needed and 50 held, the button stays shown.
        if(App.getInstance.need_food1 > App.getInstance.my_food1){
            is_button_disabled = true;
        }

        if(is_button_disabled){
            okBtn.SetActive(false);
        }else{
            okBtn.SetActive(true);
        }

        // The flag is cleared before showing, so the overlay appears on the first popup only,
        // until tu2Ok hides it.
        if(App.getInstance.is_tutorial2){
            App.getInstance.is_tutorial2 = false;
            tu2Obj.SetActive(true);
        }
    }
}
