/*
 * Shows the animal chosen for dressing and pages through owned dress items eight at a time. init
 * spawns a non-dancing copy of the animal named by dress_cat_id, and showHead opens the head list.
 * Events switch the list type, page forward or back, redraw the list, or show the shot button.
 * render fills eight sprite slots with the current type's items and then raises initDressItem.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DressController : MonoBehaviour {

	public GameObject shotBtn;
	public GameObject catPrefab;
	public GameObject pandaPrefab;
	public Transform catParent;

	public Text pageText;

	/// <summary>
	/// Only shown in pageText; nextDress checks the totals, not this.
	/// </summary>
	public int max_page;

	/// <summary>
	/// render reads eight slots, and each one needs a DressItem component.
	/// </summary>
	public List<SpriteRenderer> view_list = new List<SpriteRenderer>();

	public string now_type = "head";

	/// <summary>
	/// Item number in the first slot; it moves in steps of 8, so it is 1, 9, 17 and so on.
	/// </summary>
	public int item_no = 1;
	public int now_page = 1;

	void Start () {

		Debug.Log("total head:" + App.getInstance.total_head);

		init();
		showHead();

		EventManager.StartListening("nextDress", nextDress);
		EventManager.StartListening("prevDress", prevDress);
		EventManager.StartListening("showHead", showHead);
		EventManager.StartListening("showDress", showDress);
		EventManager.StartListening("refreshDressList", refreshDressList);

		EventManager.StartListening("completeShot", completeShot);

		Debug.Log("myDressCount:" + App.getInstance.my_dress.Count);
	}

	void init()
	{
		Cat my_cat = null;
		
		bool is_cat = false;
		
		// 고양이
		if(App.getInstance.dress_cat_id < 50)
		{
			// IDs below 50 are cats (1 to 21 in CatController). The last match wins, and with no
			// match nothing is spawned.
			for(int i=0; i<App.getInstance.my_cats.Count; i++)
			{
				
				if(App.getInstance.my_cats[i].id == App.getInstance.dress_cat_id)
				{
					my_cat = App.getInstance.my_cats[i];
					is_cat = true;
				}
				
			}
			
			if(is_cat)
			{
				GameObject cat = Instantiate(catPrefab);
				cat.transform.position = new Vector2(1.34f,-2.87f);
				
				if(catParent)
				{
					cat.transform.SetParent(catParent, false);
				}
				
				Cat this_cat = cat.GetComponent<Cat>();
				this_cat.setId(my_cat.id);
				this_cat.is_dance = false;
				
				Debug.Log("cat_id:" + this_cat.id);
			}

		}else
		{
			// Pandas use IDs 50 to 80.
			for(int i=0; i<App.getInstance.my_pandas.Count; i++)
			{
				
				if(App.getInstance.my_pandas[i].id == App.getInstance.dress_cat_id)
				{
					my_cat = App.getInstance.my_pandas[i];
					is_cat = true;
				}
				
			}
			
			if(is_cat)
			{
				GameObject panda = Instantiate(pandaPrefab);
				panda.transform.position = new Vector2(1.34f,-2.87f);
				
				if(catParent)
				{
					panda.transform.SetParent(catParent, false);
				}
				
				Cat this_panda = panda.GetComponent<Cat>();
				this_panda.setId(my_cat.id);
				this_panda.is_dance = false;
				
				Debug.Log("panda_id:" + this_panda.id);
			}

		}

	}

	/// <summary>
	/// Shows the shot button's image when completeShot fires.
	/// </summary>
	void completeShot()
	{
		// 완성될음 활성화 
		Image img = shotBtn.GetComponent<Image>();
		img.enabled = true;
	}

	void refreshDressList()
	{
		render();
	}

	void setInitMyDress()
	{
        Debug.Log("- SET INIT MY DRESS - ");
	}


	void render()
	{
		Debug.Log("render()");

		Dress my_dress = new Dress(0,0,string.Empty,string.Empty,string.Empty,0);
	    int start_no = item_no;
		// Slot i shows item number item_no + i: on page 2, item_no is 9 and the slots hold 9 to
		// 16.
		for(int i=0; i<8; i++)
		{
			bool is_mine = false;
			for(int j=0; j<App.getInstance.my_dress.Count; j++)
			{
                // An owned item matches by number and current type; with several matches the last
                // one is shown.
                if (App.getInstance.my_dress[j].no == start_no && App.getInstance.my_dress[j].type == now_type)
				{
					is_mine = true;
					my_dress = App.getInstance.my_dress[j];
				}
			}

			if(is_mine)
			{
				view_list[i].sprite = Resources.Load(my_dress.thumb, typeof(Sprite)) as Sprite;
				DressItem dress_obj = view_list[i].GetComponent<DressItem>();
				dress_obj.id = my_dress.id;
				dress_obj.is_used = my_dress.is_used;
			}else
			{
				// A number the player doesn't own leaves a blank slot with id 0.
				view_list[i].sprite = null;
				DressItem dress_obj = view_list[i].GetComponent<DressItem>();
				dress_obj.id = 0;
				dress_obj.is_used = false;
			}
			start_no++;
		}


		// Raised after all eight slots are set, so listeners see the new ids.
		EventManager.TriggerEvent("initDressItem");
	}

	void showHead()
	{
		Debug.Log("showHead");

		now_type = "head";
		item_no = 1;
		now_page = 1;
		// The head page count comes from App rather than from total_head.
		max_page = App.getInstance.max_page;
		setPage();

		render();
	}

	void showDress()
	{
		Debug.Log("showDress");

		now_type = "dress";
		item_no = 1;
		now_page = 1;
		// Eight items per page, rounded up: 20 dresses give 3 pages.
		max_page = Mathf.CeilToInt(App.getInstance.total_dress / 8f);
		setPage();

		render();
	}

	void setPage()
	{
		pageText.text = now_page + "/" + max_page;
	}

	void nextDress()
	{
		Debug.Log("next dress " + item_no);

		// 마지막 일때는 클릭 무시
        if (now_type == "head")
        {
            // Moves only if an item exists past this page: with a total of 20, item_no 9 moves to
            // 17, but 17 stops because 25 > 20.
            if ((item_no + 8) > App.getInstance.total_head)
            {
                return;
            }
        } else if (now_type == "dress")
        {
            if ((item_no + 8) > App.getInstance.total_dress)
            {
                return;
            }
        }

		now_page++;
		setPage();

		item_no += 8;
		render();
	}

	void prevDress()
	{
		Debug.Log("prev dress " + item_no);
		
		if(now_type == "head")
		{
			// Stops on the first page, where item_no is 1.
			if((item_no - 8) < 1) 
			{
				return;
			}
		}else if(now_type == "dress")
		{
			if((item_no - 8) < 1) 
			{
				return;
			}
		}

		now_page--;
		setPage();
		
		item_no -= 8;
		render();
	}
}
