/*
 * Keeps the fish and food counters in step with the App singleton and shows a result popup with
 * the matching icon and amount when purchase events arrive. It also sells boxes for food, capped
 * at three held boxes, and toggles the buy and full buttons to match.
 */
using UnityEngine;

using UnityEngine.UI;

public class ShopController : MonoBehaviour
{
	public Text fishText;
	public Text food1Text;
	public Text buyCountText;
	public GameObject buyedFishPopup;
	public GameObject fishIco;
	public GameObject foodIco;
	public GameObject boxIco;
	public GameObject buyBoxBtn;
	public GameObject boxFullBtn;
	
	public int buy_box_food = 60;

    // Start is called before the first frame update
    void Start()
    {
		EventManager.StartListening("refreshFood", refreshFood);
		EventManager.StartListening("refreshFish", refreshFish); 
		EventManager.StartListening("showBuyedFish", showBuyedFish);
		EventManager.StartListening("showBuyedFood", showBuyedFood);
		EventManager.StartListening("closeShopBuyFishPopup", closeShopBuyFishPopup);
		EventManager.StartListening("buyShopBox", buyShopBox);  
		refreshFish(); 
		refreshFood();
		
		checkBox();
    }

    private void buyShopBox(){
		// A box needs fewer than three held and at least buy_box_food food, or the event does
		// nothing; with 60 food and the default price, it goes through and leaves 0.
		if(App.getInstance.my_boxs.Count < 3 && App.getInstance.my_food1 >= buy_box_food){
			App.getInstance.my_food1 -= buy_box_food;
			refreshFood();
			
			buyedFishPopup.SetActive(true);
			fishIco.SetActive(false);
			foodIco.SetActive(false);
			boxIco.SetActive(true);
			buyCountText.text = "x 1";

			// The running counter gives each new box a new id, and its end time is set two hours
			// after purchase.
			App.getInstance.now_box_count++;

			BoxTimer item = new BoxTimer();
			item.id = App.getInstance.now_box_count;
			item.end_date = System.DateTime.Now;
			item.end_date = item.end_date.AddHours(2);	
			App.getInstance.my_boxs.Add(item);

			// checkBox runs after the add, so a third box shows the full button at once.
			checkBox();

			EventManager.TriggerEvent("saveData");
		}
    }

	private void checkBox(){
		if(App.getInstance.my_boxs.Count < 3){
			boxFullBtn.SetActive(false);
			buyBoxBtn.SetActive(true);
		}else{
			boxFullBtn.SetActive(true);
			buyBoxBtn.SetActive(false);
		}
	}

	private void refreshFood(){
		food1Text.text = App.getInstance.my_food1 + string.Empty; 
	}
	private void refreshFish(){
		fishText.text = App.getInstance.fish + string.Empty; 
	}

	private void showBuyedFood(){
		buyedFishPopup.SetActive(true);
		fishIco.SetActive(false);
		foodIco.SetActive(true);
		boxIco.SetActive(false);
		buyCountText.text = "x " + App.getInstance.buy_food; 
	}

	private void showBuyedFish(){
		buyedFishPopup.SetActive(true);
		fishIco.SetActive(true);
		foodIco.SetActive(false);
		boxIco.SetActive(false);
		buyCountText.text = "x " + App.getInstance.buy_fish; 
	}

	private void closeShopBuyFishPopup(){
		buyedFishPopup.SetActive(false);
	}
}
