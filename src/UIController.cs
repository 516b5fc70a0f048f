/*
 * Drives the camp screen's HUD and popups from named EventManager events, reading and writing the
 * shared App.getInstance state. Start registers every handler, fills the fish, experience, food
 * and camp-name displays, hides the box popups and may open the tutorial. The box popup shows a
 * countdown to a box's end_date and the fish cost of opening it early. A reward-fish popup comes
 * back once the ad cooldown stored in App has passed. Camera mode hides the HUD for a screenshot
 * and completeShot restores it, while moveScene loads the battle scene after a delay. Tutorial
 * panels tu4 to tu7 advance in a chain, clearing App flags.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using System;
using System.Collections;

public class UIController : MonoBehaviour
{    
    public GameObject nonBg;
    public Text fishText;
    public Text timeText;    
    public GameObject boxPopupObj;
    public GameObject boxFishUseObj;    
    public GameObject boxFishOpenObj;    
    public Text campNameText;    
    public Text setupCampNameText;    
    public Text lvUpText;    
    public Text lvText;    
    public Text food1Text;    
    public Text needBoxFishText;    
    public Image openBoxPopupImg;    
    
    public GameObject openBoxPopupObj;
    public GameObject lvUpPopupObj;
    public GameObject MyFoodBar;    
    public GameObject topFishObj;
    public GameObject setupBtnObj;
    public GameObject cameraBtnObj;    
    public GameObject shotBtnObj;    
    public GameObject campNameObj;
    public InputField campNameField;
    public GameObject movePopupObj;    
    public GameObject nonClickBgObj;    
    public GameObject nonBgChangeNameObj;    
    public GameObject changeNamePopupObj;
    public GameObject setupPopupObj;
    public Slider soundSlider;
    public Slider musicSlider;
    
    public GameObject goPandaBtn;
    public GameObject bigFoodBtn;
    public GameObject shopBtn;
    public GameObject gachaBtn;
    public GameObject topFoodObj;
    public GameObject goCatBtn;

    public GameObject rewardBoxPopupObj;
    public GameObject efPopupObj;
    public GameObject rewardFishPopup;
    public GameObject fishObj;
    public Slider expSlider;
    public GameObject tu3Obj;
    public GameObject tu4Obj;
    public GameObject tu5Obj;
    public GameObject tu6Obj;
    public GameObject tu7Obj;



    // Start is called before the first frame update
    void Start()
    {
        EventManager.StartListening("nonBGClick", nonBGClick);       
        EventManager.StartListening("showBoxPopup", showBoxPopup);
        EventManager.StartListening("refreshTimeUI",refreshTimeUI);
        EventManager.StartListening("usedBoxFish",usedBoxFish);   
        EventManager.StartListening("completeTimeBox",completeTimeBox);
        EventManager.StartListening("readyTimeBox",readyTimeBox);
        EventManager.StartListening("clickOpenBoxPopupOk",clickOpenBoxPopupOk);
        EventManager.StartListening("clickCamera",clickCamera);
        EventManager.StartListening("clickPandaCamera",clickPandaCamera);
        EventManager.StartListening("completeShot",completeShot);
        EventManager.StartListening("moveScene",moveScene);   
        EventManager.StartListening("changeName",changeName);        
        EventManager.StartListening("clickChangeName",clickChangeName);        
        EventManager.StartListening("clickSetupOk",clickSetupOk);  
        EventManager.StartListening("openSetup",openSetup);       
        EventManager.StartListening("showLvUp",showLvUp);
        EventManager.StartListening("clickLvUpPopupOk",clickLvUpPopupOk);   
        EventManager.StartListening("refreshFish",refreshFish);           
        EventManager.StartListening("refreshExp",refreshExp);           
        EventManager.StartListening("refreshFood",refreshFood);           
        EventManager.StartListening("clickOpenBox",clickOpenBox);           
        EventManager.StartListening("showRewardBoxPopup", showRewardBoxPopup);
        EventManager.StartListening("hideRewardBoxPopup", hideRewardBoxPopup);
        EventManager.StartListening("touchEFPopup", touchEFPopup);
        EventManager.StartListening("showEFPopup", showEFPopup);
        EventManager.StartListening("hideRewardFishPopup", hideRewardFishPopup);
        EventManager.StartListening("makeRewardFish", makeRewardFish);
        EventManager.StartListening("tu3Ok", tu3Ok);
        EventManager.StartListening("tu4Ok", tu4Ok);
        EventManager.StartListening("tu5Ok", tu5Ok);
        EventManager.StartListening("tu6Ok", tu6Ok);
        EventManager.StartListening("tu7Ok", tu7Ok);
        
        // The camp name label is filled only when this field is assigned.
        if (campNameText) {
            campNameText.text = App.getInstance.camp_name;
        }
       
        // Pulls the current values from App into the HUD, then nonBGClick hides the box and reward
        // popups so the screen opens with none of them showing.
        refreshFish();
        refreshExp();
        refreshFood();
        nonBGClick();
        checkTutorial();
    }

    /// <summary>
    /// Opens the tu4 to tu7 chain when is_tutorial7 is still set; in this class each later panel is
    /// reached only through the previous step's Ok event.
    /// </summary>
    void checkTutorial() {
         if (App.getInstance.is_tutorial7) {
            tu4Obj.SetActive(true);
        }
    }

    void tu3Ok() {
        tu3Obj.SetActive(false);
    }

    /// <summary>
    /// Each step from tu4Ok to tu6Ok hides its own panel, shows the next one and clears its own App
    /// flag.
    /// </summary>
    void tu4Ok() {
        tu4Obj.SetActive(false);
        tu5Obj.SetActive(true);
        App.getInstance.is_tutorial4 = false;
    }

    void tu5Ok() {
        tu5Obj.SetActive(false);
        tu6Obj.SetActive(true);
        App.getInstance.is_tutorial5 = false;
    }

    void tu6Ok() {
        tu6Obj.SetActive(false);
        tu7Obj.SetActive(true);
        App.getInstance.is_tutorial6 = false;
    }

    /// <summary>
    /// Ending the chain clears is_tutorial7, which checkTutorial reads, so a later Start does not
    /// reopen the tutorial.
    /// </summary>
    void tu7Ok() {
        tu7Obj.SetActive(false);
        App.getInstance.is_tutorial7 = false;
        EventManager.TriggerEvent("saveData");
        EventManager.TriggerEvent("completeTutorial");        
    }


    /// <summary>
    /// Schedules ten makeFish calls spaced 0.1 seconds apart, at 0.1, 0.2 and so on up to about 1.0
    /// seconds, so the fish appear one after another rather than all at once.
    /// </summary>
    void makeRewardFish() {
        float delay = 0.1f;
        for (int i = 0; i < 10; i++) {
            Invoke("makeFish", delay);
            delay +=0.1f;            
        }
    }


    /// <summary>
    /// Each copy of fishObj starts at this controller's position, keeping only x and y.
    /// </summary>
    void makeFish() {
            GameObject item =  Instantiate(fishObj);
            item.transform.position = new Vector2(transform.position.x, transform.position.y);
    }

    void hideRewardFishPopup() {
        rewardFishPopup.SetActive(false);
    }

    void showEFPopup() {      
        efPopupObj.SetActive(true);
    }

    void touchEFPopup() {
        efPopupObj.SetActive(false);
    }

    void hideRewardBoxPopup() {
        rewardBoxPopupObj.SetActive(false);
    }

    void showRewardBoxPopup() {
        rewardBoxPopupObj.SetActive(true);
    }

    void refreshFood() {
        // Concatenating with an empty string turns the number into the label text.
        food1Text.text = App.getInstance.my_food1 +  "";             
    }
    


    void clickOpenBox() {
        nonBGClick();
    }

    void clickLvUpPopupOk() {
        lvUpPopupObj.SetActive(false);     
        EventManager.TriggerEvent("showLvUpOk");   
    }

    /// <summary>
    /// Shows the new now_lv and redraws the experience bar through refreshExp. add_lv_box is set to
    /// true only when the active scene is not MainScene.
    /// </summary>
    void showLvUp() {
        lvUpPopupObj.SetActive(true);
        lvUpText.text = App.getInstance.now_lv +  "";             
        string sceneName =  SceneManager.GetActiveScene().name;        
        if (sceneName != "MainScene") {
            App.getInstance.add_lv_box = true;
        }
        EventManager.TriggerEvent("refreshExp"); 
    }

    void openSetup() {
        nonClickBgObj.SetActive(true);
        setupPopupObj.SetActive(true);     
        setupCampNameText.text = App.getInstance.camp_name;   
    }

    /// <summary>
    /// Slider values are copied into App only when the setup popup is confirmed; changeSetup then
    /// lets listeners apply them.
    /// </summary>
    void clickSetupOk() {
        App.getInstance.music_value = musicSlider.value;
        App.getInstance.sound_value = soundSlider.value;
        nonClickBgObj.SetActive(false);        
        setupPopupObj.SetActive(false);
        EventManager.TriggerEvent("changeSetup");         
    }

    void clickChangeName() {
        nonBgChangeNameObj.SetActive(true);
        changeNamePopupObj.SetActive(true);
    }

    /// <summary>
    /// The typed name goes straight into camp_name and the setup popup's label; this handler fires
    /// no saveData.
    /// </summary>
    void changeName() {
        App.getInstance.camp_name = campNameField.text;
        setupCampNameText.text = App.getInstance.camp_name;
        nonBgChangeNameObj.SetActive(false);
        changeNamePopupObj.SetActive(false);       
    }



    /// <summary>
    /// The move popup and the click-blocking background stay up during the three-second wait before
    /// BattleScene loads.
    /// </summary>
    void moveScene() {        
        movePopupObj.SetActive(true);
        nonClickBgObj.SetActive(true);
        StartCoroutine(goBattle());           
    }

    IEnumerator goBattle() {
        StopCoroutine(goBattle());
        yield return new WaitForSeconds(3.0f);
        SceneManager.LoadScene("BattleScene");                
    }

    /// <summary>
    /// Undoes clickCamera or clickPandaCamera. Each object is null-checked so the method works
    /// whichever of these fields are assigned. shotBtnObj's Image is re-enabled while the button
    /// itself is hidden.
    /// </summary>
    void completeShot() {
        if (topFishObj) {
            topFishObj.SetActive(true);
        }
        
        if (setupBtnObj) {
            setupBtnObj.SetActive(true);
        }    

        if (cameraBtnObj) {
            cameraBtnObj.SetActive(true);
        }
        
        if (campNameObj) {
            campNameObj.SetActive(false);
        }

        if (shotBtnObj) {
            shotBtnObj.SetActive(false);
            Image shotImg =  shotBtnObj.GetComponent<Image>();
            shotImg.enabled = true;
        }   

        if (goPandaBtn) {
            goPandaBtn.SetActive(true);
        }

        if (bigFoodBtn) {
            bigFoodBtn.SetActive(true);
        }

        if (shopBtn) {
            shopBtn.SetActive(true);
        }

        if (gachaBtn) {
            gachaBtn.SetActive(true);
        }

        if (topFoodObj) {
            topFoodObj.SetActive(true);
        }

        if (goCatBtn) {
            goCatBtn.SetActive(true);            
        }
    }

    /// <summary>
    /// Hides the HUD and shows the camp name and shot button. Unlike clickPandaCamera, it also
    /// hides the panda, big food, shop and gacha buttons and leaves goCatBtn alone.
    /// </summary>
    void clickCamera() {
        campNameText.text = App.getInstance.camp_name;
        goPandaBtn.SetActive(false);
        topFishObj.SetActive(false);
        setupBtnObj.SetActive(false);
        cameraBtnObj.SetActive(false);
        bigFoodBtn.SetActive(false);
        shopBtn.SetActive(false);
        gachaBtn.SetActive(false);        
        topFoodObj.SetActive(false);
        campNameObj.SetActive(true);
        shotBtnObj.SetActive(true);
    }

    /// <summary>
    /// Hides goCatBtn instead of the panda, big food, shop and gacha buttons that clickCamera
    /// hides.
    /// </summary>
    void clickPandaCamera() {
        campNameText.text = App.getInstance.camp_name;        
        topFishObj.SetActive(false);
        setupBtnObj.SetActive(false);
        cameraBtnObj.SetActive(false);
        goCatBtn.SetActive(false);        
        topFoodObj.SetActive(false);
        campNameObj.SetActive(true);
        shotBtnObj.SetActive(true);
    }


    /// <summary>
    /// Confirming the opened box closes the popups and then calls lvCheck on App, through
    /// readyTimeBox.
    /// </summary>
    void clickOpenBoxPopupOk() {
        readyTimeBox();
    }

    /// <summary>
    /// Switches the box popup from the pay-with-fish button to the open button, as refreshTimeUI
    /// does when no time remains.
    /// </summary>
    void completeTimeBox() {
        boxFishOpenObj.SetActive(true);
        boxFishUseObj.SetActive(false);
    }

    void readyTimeBox() {
        nonBGClick();
        App.getInstance.lvCheck();
    }

    void usedBoxFish() {
        refreshFish();
    }

    void refreshFish() {        
        Debug.Log("refreshFish:" + App.getInstance.fish);                
        fishText.text = App.getInstance.fish + "";            
    }

    void refreshExp() {
        expSlider.value = App.getInstance.now_exp;
        lvText.text = App.getInstance.now_lv + "";
    }
    
    /// <summary>
    /// Needs a box in my_boxs whose id equals select_box_id; otherwise box stays null and the next
    /// line throws.
    /// </summary>
    void refreshTimeUI() {        
        // Takes the first box in my_boxs whose id matches select_box_id.
        BoxTimer box = null;
        for (int i = 0; i < App.getInstance.my_boxs.Count; i++) {
            if (App.getInstance.my_boxs[i].id == App.getInstance.select_box_id) {
                box = App.getInstance.my_boxs[i];
                break;
            }
        }        
        // span.Hours and span.Minutes are components, not totals. A box ending in 1 hour 5 minutes
        // gives 1 and 5, and whole days are not counted in the hours.
        TimeSpan span = box.end_date - DateTime.Now;                
        Debug.Log("id:" + box.id + " end_time" +  box.end_date.ToString("yyyy/MM/dd HH:mm:ss"));
        box.cal_hours = span.Hours + "";
        box.cal_min = span.Minutes + "";



        // Once the end time is less than a minute away or already past, both parts show 0. A box 3
        // minutes overdue has Hours 0 and Minutes -3, so it reads 00 : 00.
        if ( span.Hours <= 0 && span.Minutes < 1) {            
            box.cal_hours = 0 + "";
            box.cal_min = 0 + "";
        }


        // Pads single digits, so 1 and 5 become 01 and 05.
        if (box.cal_hours.Length == 1) {
            box.cal_hours = "0" + box.cal_hours;
        }

        if (box.cal_min.Length == 1) {
            box.cal_min = "0" + box.cal_min;
        }

        // The fish cost is one per remaining minute, taken from span rather than from the padded
        // strings. For example, 1 hour 5 minutes costs 65, while an overdue box gives zero or less
        // and shows the open button.
        App.getInstance.set_box_fish = (span.Hours * 60) + span.Minutes;  
        needBoxFishText.text = App.getInstance.set_box_fish + "";

        if (App.getInstance.set_box_fish > 0) {
            boxFishOpenObj.SetActive(false);
            boxFishUseObj.SetActive(true);
        } else {
            boxFishOpenObj.SetActive(true);
            boxFishUseObj.SetActive(false);
        }
        Debug.Log("id:" + box.id + " TimeText:" + box.cal_hours + ":" + box.cal_min);
        timeText.text = box.cal_hours + " : " + box.cal_min;        
    }

    /// <summary>
    /// Closes the box and reward-fish popups with their background; Start, clickOpenBox and
    /// readyTimeBox also use it to reset the screen.
    /// </summary>
    void nonBGClick() {
        nonBg.SetActive(false);
        boxPopupObj.SetActive(false); 
        rewardFishPopup.SetActive(false);

    }

    
    void showBoxPopup() {
        // refreshTimeUI runs first so the popup opens with the current countdown and cost; a
        // pending tu3 tutorial then takes the place of the reward check.
        refreshTimeUI();
        nonBg.SetActive(true);
        boxPopupObj.SetActive(true);    
        if (App.getInstance.is_tutorial3) {    
            App.getInstance.is_tutorial3 = false;
            tu3Obj.SetActive(true);
        } else {       
            DateTime nowTime = DateTime.Now;        
            // unityad_reward_last_date holds the end of the cooldown, which the fish ad reward
            // sets to five minutes after it was granted, so span is the time still left.
            TimeSpan span =   App.getInstance.unityad_reward_last_date - nowTime;

            // The reward-fish offer appears only once the cooldown has run out. Three minutes
            // after a reward, span is two minutes and nothing shows; six minutes after it, span is
            // minus one minute and the popup opens.
            if (span.Minutes <= 0 && span.TotalSeconds < 1) {                
                rewardFishPopup.SetActive(true);
            } 
            
            if (App.getInstance.is_tutorial3) {    
                    App.getInstance.is_tutorial3 = false;
                    tu3Obj.SetActive(true);
            }
        }

    }


   
}
