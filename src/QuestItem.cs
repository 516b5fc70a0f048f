/*
 * Drives one quest box in the scene. The box hides itself once its id is in App's completed list,
 * shows an opened or closed sprite depending on whether the player holds enough food1, and opens
 * the shared quest popup when clicked. Confirmation comes back through the clickQuestOk event,
 * which every box hears. Only the box whose id matches App.now_quest_id spends the food, records
 * the quest and grants rewards, then raises save, refresh and hide events.
 */
using UnityEngine;

public class QuestItem : MonoBehaviour
{
    public int id;
    public int food1;
    public GameObject beforeObj;
    public GameObject resultObj;
    public GameObject cloudObj;
    public bool is_position;
    public float position_x;
    public float position_y;
    public int motion;
    public int type;// 0:cat   1:panda
    
    SpriteRenderer boxSprite;

    void Start()
    {
        // showCheck runs before boxSprite is fetched and may deactivate this object; checkBox must
        // come after the GetComponent call because it writes through boxSprite.
        showCheck();
        boxSprite = GetComponent<SpriteRenderer>();
        checkBox();

		EventManager.StartListening("clickQuestOk", clickQuestOk);
		EventManager.StartListening("refreshFood", refreshFood); 
    }

    private void refreshFood(){
        checkBox();
    }

    private void checkBox(){
        // obj_box2 marks a quest the player can already afford, for example 30 held against a cost
        // of 20; any lower amount shows obj_box1.
        if(App.getInstance.my_food1 >= food1){
            boxSprite.sprite = Resources.Load("obj_box2", typeof(Sprite)) as Sprite;
        }else{
            boxSprite.sprite = Resources.Load("obj_box1", typeof(Sprite)) as Sprite;
        }
    }

    private void showCheck(){
        bool is_exist = false;
        // A plain scan over the whole list, so a duplicated id still counts as completed.
        for(int i=0;i<App.getInstance.complete_quests.Count;i++){
            if(App.getInstance.complete_quests[i] == id){
                is_exist = true;
            }
        }

        if(is_exist){
            if(resultObj){
                resultObj.SetActive(true);
            }
            if(beforeObj){
                beforeObj.SetActive(false);
            }            
            gameObject.SetActive(false);
        }else{
            if(resultObj){
                resultObj.SetActive(false);
            }
            if(beforeObj){
                beforeObj.SetActive(true);
            }      
            gameObject.SetActive(true);
        }
    }

    void Update(){
        if (Input.GetMouseButtonDown(0)){
			Vector3 v3Pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			Vector2 pos = new Vector2(v3Pos.x, v3Pos.y); 
			
			// A ray with zero direction only tests colliders at the point itself, so this finds
			// whatever lies under the click.
			RaycastHit2D hitInfo = Physics2D.Raycast(pos, Vector2.zero);
			if (hitInfo.collider != null && hitInfo.collider.gameObject.GetInstanceID() == gameObject.GetInstanceID()){
                showPopup();
			}
        }
    }

    private void showPopup(){
        SoundController.instance.playTouchBox();
        // The id and cost are left in App for the popup to read; clickQuestOk later compares each
        // box against this id.
        App.getInstance.now_quest_id = id;
        App.getInstance.need_food1 = food1;
        EventManager.TriggerEvent("showQuestPopup");
    }

    private void clickQuestOk(){
        if(id == App.getInstance.now_quest_id){
            SoundController.instance.playOpenBox();

            App.getInstance.my_food1 -= food1;
            App.getInstance.complete_quests.Add(id);
            // Only types 0 and 1 add a position; any other type records nothing.
            if(is_position){
                if(type == 0){
                    App.getInstance.my_positions.Add(new Position(new Vector2(position_x, position_y), motion));
                }else if(type == 1){
                    App.getInstance.my_panda_positions.Add(new Position(new Vector2(position_x, position_y), motion));
                }                
            }
            GameObject item = Instantiate(cloudObj);
            item.transform.position = new Vector2(transform.position.x, transform.position.y);
            
            // Running showCheck again now finds the id just added, so the result object appears
            // and this box deactivates.
            showCheck();

            App.getInstance.addExp(200);
            EventManager.TriggerEvent("saveData");
            EventManager.TriggerEvent("refreshFood");
            EventManager.TriggerEvent("hideQuestPopup");
        }
    }
}
