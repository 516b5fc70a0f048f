/*
 * Runs a daily login reward on a seven-day cycle stored in App.today_count. On start it opens the
 * reward popup once the stored next-reward time has arrived, unless is_tutorial7 is set. The
 * todayRewardOk event grants food1 or fish by day, spawns five icons, sets the next reward 21
 * hours ahead, advances the day and saves. A one-time tutorial object appears after the claim
 * while is_tutorial1 is set.
 */
using UnityEngine;

using UnityEngine.UI;

public class TodayReward : MonoBehaviour
{
	public GameObject todayRewardPopup;
	public GameObject foodObj;
	public GameObject fishObj;
	public GameObject tu1Obj;
	public Text dayName;

    // Start is called before the first frame update
    void Start()
    {
		if(!App.getInstance.is_tutorial7){
			checkTime();
		}
		EventManager.StartListening("todayRewardOk", todayRewardOk);
		EventManager.StartListening("tu1Ok", tu1Ok);
    }

	private void todayRewardOk(){
		bool is_food = false;
		// Counts of 1 or less take the day-1 reward; counts above 7 grant nothing but still play
		// the fish animation.
		if(App.getInstance.today_count <= 1){
			App.getInstance.my_food1 += 20;
			is_food = true;
		}else if(App.getInstance.today_count == 2){
			App.getInstance.fish += 20;
		}else if(App.getInstance.today_count == 3){
			App.getInstance.my_food1 += 40;
			is_food = true;
		}else if(App.getInstance.today_count == 4){
			App.getInstance.fish += 40;
		}else if(App.getInstance.today_count == 5){
			App.getInstance.my_food1 += 60;
			is_food = true;
		}else if(App.getInstance.today_count == 6){
			App.getInstance.fish += 60;
		}else if(App.getInstance.today_count == 7){
			App.getInstance.fish += 150;
		}

		if(is_food){
			float count = 0.1f;

			for(int i=0;i<5;i++){
				// Calls are queued at 0.1, 0.2, up to 0.5 seconds, so the five icons appear one
				// after another.
				Invoke("makeFood", count);
				count += 0.1f;
			}			
		}else{
			float count = 0.1f;

			for(int i=0;i<5;i++){
				Invoke("makeFish", count);
				count += 0.1f;
			}
		}


		App.getInstance.today_reward_date = System.DateTime.Now;
		// The next claim opens 21 hours after this one, not at a calendar day boundary.
		App.getInstance.today_reward_date = App.getInstance.today_reward_date.AddHours(21);

		App.getInstance.today_count++;

		// Day 7 advances to 8 and wraps to 1, which keeps the cycle within 1 to 7.
		if(App.getInstance.today_count >= 8){
			App.getInstance.today_count = 1;
		}

		todayRewardPopup.SetActive(false);

		EventManager.TriggerEvent("refreshFood");
		EventManager.TriggerEvent("refreshFish");
		EventManager.TriggerEvent("saveData");

		if(App.getInstance.is_tutorial1){
			App.getInstance.is_tutorial1 = false;
			tu1Obj.SetActive(true);
		}
	}
	
    private void tu1Ok(){
		tu1Obj.SetActive(false);
    }

	private void makeFood(){
		GameObject item = Instantiate(foodObj);
		item.transform.position = new Vector2(transform.position.x, transform.position.y);
	}

	private void makeFish(){
		GameObject item = Instantiate(fishObj);
		item.transform.position = new Vector2(transform.position.x, transform.position.y);
	}

	private void checkTime(){
		System.DateTime date = System.DateTime.Now;		
		System.TimeSpan datediff = App.getInstance.today_reward_date - date;  

		// Once the stored time has arrived, TotalSeconds is below 1 and the Minutes part cannot be
		// positive; a time 10 minutes ahead gives 600 seconds and no popup.
		if(datediff.Minutes <= 0 && datediff.TotalSeconds < 1){
			dayName.text = "Day " + App.getInstance.today_count;
			todayRewardPopup.SetActive(true);
		}
	}
}
