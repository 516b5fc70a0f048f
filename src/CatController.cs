/*
 * Places the player's cats or pandas, chosen by type, on a scene and keeps their layout in the
 * shared App singleton. Start first rebuilds the full ID catalogues (cats 1 to 21, pandas 50 to
 * 80), then restores or builds the list of spots and the owned animals. With none owned, one
 * animal is created from the catalogue's first ID on a random spot. Otherwise the saved layout is
 * redrawn while its expiry time is still ahead, or a new random layout is drawn, timestamped three
 * minutes ahead and saved. Cat and panda paths run side by side through the same parent, Cat
 * component and "Mosition" animator parameter, and each path that changes App data ends with the
 * "saveData" event.
 */
using UnityEngine;
using System.Collections.Generic;

public class CatController : MonoBehaviour {

	public bool set_position;

	/// <summary>
	/// Prefab spawned for every cat; it must carry both a Cat and an Animator component, since each
	/// spawn reads them.
	/// </summary>
	public GameObject catPrefab;
	/// <summary>
	/// Parent for spawned cats and pandas alike; SetParent is called with worldPositionStays false,
	/// so the final placement is written to transform.position after parenting.
	/// </summary>
	public Transform catParent;

	/// <summary>
	/// Panda counterpart of catPrefab, with the same Cat and Animator requirement.
	/// </summary>
	public GameObject pandaPrefab;

	/// <summary>
	/// Selects the path in Start: 0 handles cats, 1 handles pandas, and any other value only
	/// refills the ID catalogues.
	/// </summary>
	public int type;

	/// <summary>
	/// Working copy of App's my_cats for this scene; initCatPosition counts and orders it.
	/// </summary>
	public List<Cat> cats = new List<Cat>();

	public List<Cat> pandas = new List<Cat>();

	/// <summary>
	/// Pool of cat spots. setCatPosition removes each spot it uses, so the pool shrinks as single
	/// cats are placed, while App's my_positions keeps its own list.
	/// </summary>
	public List<Position> positions = new List<Position>();
	/// <summary>
	/// Pool of panda spots, handled like positions.
	/// </summary>
	public List<Position> panda_positions = new List<Position>();

	/// <summary>
	/// Exclusive upper bound for the random motion given to spots marked 99; with 4 the motion is 0
	/// to 3.
	/// </summary>
	public int total_mositon = 4;


	// Use this for initialization
	void Start () {

		// The catalogues are rebuilt before either path because initCats and initPandas read their
		// first entries.
		allCats();
		allPandas();

		Debug.Log("- TYPE:" + type + " - MY CAT:" + App.getInstance.my_cats.Count + " MY PANDA:" + App.getInstance.my_pandas.Count);

		if(type == 0)
		{
		    Debug.Log("TYPE 0");
			
			// The list of spawned cat objects starts empty on each load, and every spawn path
			// below appends to it.
			App.getInstance.my_cats_obj = new List<GameObject>();

			// Spots come from the saved list when there is one; otherwise the fixed set of 20 is
			// built and saved.
			if(App.getInstance.my_positions.Count < 1)
			{
				initPositions();
			}else
			{
				// Clearing first makes the pool match the saved list exactly.
				positions.Clear();
				for(var i=0; i<App.getInstance.my_positions.Count; i++){
					positions.Add(App.getInstance.my_positions[i]);
				}
			}

			// A player with no cats gets a single starter cat; only existing owners reach the
			// layout timer below.
			if(App.getInstance.my_cats.Count < 1)
			{
				initCats();
			}else 
			{

				cats.Clear();
				for(var i=0; i<App.getInstance.my_cats.Count; i++){
					cats.Add(App.getInstance.my_cats[i]);
				}
			
				System.DateTime now_date = System.DateTime.Now;

				// The saved date is when the current layout expires. ts.Minutes <= 0 and
				// ts.TotalSeconds < 1 together hold exactly when less than a second is left or the
				// date has passed: 30 seconds left gives TotalSeconds 30 and the layout is loaded,
				// while 10 seconds past gives negative values and a new layout is drawn.
				System.TimeSpan ts = App.getInstance.cat_position_date - now_date; 
				if(ts.Minutes <= 0 && ts.TotalSeconds < 1)
				{
					initCatPosition();
				}else{
					loadCatPosition();
				}

			}


		}else if(type == 1)
		{
			Debug.Log("TYPE 1");
			
			// The panda path mirrors the cat path, using its own App lists and date.
			App.getInstance.my_pandas_obj = new List<GameObject>();
			
			if(App.getInstance.my_panda_positions.Count < 1)
			{
				initPandaPositions();
			}else
			{
				panda_positions.Clear();
				for(var i=0; i<App.getInstance.my_panda_positions.Count; i++){
					panda_positions.Add(App.getInstance.my_panda_positions[i]);
				}
			}
			
			if(App.getInstance.my_pandas.Count < 1)
			{
				initPandas();
			}else 
			{
				
				pandas.Clear();
				for(var i=0; i<App.getInstance.my_pandas.Count; i++){
					pandas.Add(App.getInstance.my_pandas[i]);
				}
				
				System.DateTime now_date = System.DateTime.Now;
				
				// Same expiry test as for cats, against panda_position_date.
				System.TimeSpan ts = App.getInstance.panda_position_date - now_date; 
				if(ts.Minutes <= 0 && ts.TotalSeconds < 1)
				{
					initPandaPosition();
				}else{
					loadPandaPosition();
				}
				
			}
		}
	}

	/// <summary>
	/// Creates the first cat with the catalogue's first ID (1), puts it on a random spot from the
	/// pool and records it in my_cats, cats and my_cats_obj. No CatPosition is stored here, so
	/// App's cat_positions is left as it was.
	/// </summary>
	void initCats()
	{
		Debug.Log("- INIT MY CATS - ");

		GameObject cat = Instantiate(catPrefab);
		cat.transform.position = new Vector2(0.0f,0.0f);

		cat.transform.SetParent(catParent, false);

		Cat this_cat = cat.GetComponent<Cat>();
		this_cat.setId(App.getInstance.all_cats[0].id);
		// The 0 is only logged.
		setCatPosition(cat,0);

		App.getInstance.my_cats.Add(this_cat);
		// Index 0 is the cat just added, since this runs only when my_cats was empty.
		cats.Add(App.getInstance.my_cats[0]);

		App.getInstance.my_cats_obj.Add(cat);

		// save data
		EventManager.TriggerEvent("saveData");

	}

	/// <summary>
	/// Same as initCats for pandas, using the panda catalogue's first ID (50) and the panda spot
	/// pool; pandas share catParent with cats.
	/// </summary>
	void initPandas()
	{
		Debug.Log("- INIT MY PANDAS - ");

		GameObject panda = Instantiate(pandaPrefab);
		panda.transform.position = new Vector2(0.0f,0.0f);

		panda.transform.SetParent(catParent, false);

		Cat this_panda = panda.GetComponent<Cat>();
		this_panda.setId(App.getInstance.all_pandas[0].id);
		setPandaPosition(panda,0);

		App.getInstance.my_pandas.Add(this_panda);
		pandas.Add(App.getInstance.my_pandas[0]);

		App.getInstance.my_pandas_obj.Add(panda);
		
		// save data
		EventManager.TriggerEvent("saveData");
	}

	/// <summary>
	/// Rebuilds the saved cat layout, one object per stored CatPosition, with its ID, world
	/// position and motion. It reads App's cat_positions rather than cats, so the animals shown are
	/// the ones saved at the last shuffle.
	/// </summary>
	void loadCatPosition()
	{
		for(int i=0; i<App.getInstance.cat_positions.Count; i++){

			GameObject cat = Instantiate(catPrefab);
			cat.transform.position = new Vector2(0.0f,0.0f);			
			cat.transform.SetParent(catParent, false);
			Cat this_cat = cat.GetComponent<Cat>();
			this_cat.setId(App.getInstance.cat_positions[i].cat_id);

			// Because SetParent did not keep the world position, the stored value becomes the
			// final world position.
			cat.transform.position = App.getInstance.cat_positions[i].position;

			App.getInstance.my_cats_obj.Add(cat);
			Animator anim = cat.GetComponent<Animator>();
			anim.SetInteger("Mosition", App.getInstance.cat_positions[i].motion);

		}
	}

	/// <summary>
	/// Panda version of loadCatPosition, reading App's panda_positions.
	/// </summary>
	void loadPandaPosition()
	{
		for(int i=0; i<App.getInstance.panda_positions.Count; i++){
			
			GameObject panda = Instantiate(pandaPrefab);
			panda.transform.position = new Vector2(0.0f,0.0f);			
			panda.transform.SetParent(catParent, false);
			Cat this_panda = panda.GetComponent<Cat>();
			this_panda.setId(App.getInstance.panda_positions[i].cat_id);
			
			panda.transform.position = App.getInstance.panda_positions[i].position;
			
			App.getInstance.my_pandas_obj.Add(panda);
			Animator anim = panda.GetComponent<Animator>();
			anim.SetInteger("Mosition", App.getInstance.panda_positions[i].motion);
			
		}
	}

	/// <summary>
	/// Draws a new layout by matching a random order of owned cats to a random order of distinct
	/// spots, so each cat gets its own spot. Example with 3 cats and 20 spots: maskArr might be
	/// [2,0,1] and randomArr a shuffle of 0 to 19, and the first three steps put my_cats[2],
	/// my_cats[0] and my_cats[1] on spots randomArr[0], [1] and [2]. With more cats than spots,
	/// only as many cats as spots are placed. Nothing happens when either list is empty.
	/// </summary>
	void initCatPosition()
	{

		if(positions.Count > 0 && cats.Count > 0)
		{
			// Old records are dropped because each cat placed below is recorded again.
			App.getInstance.cat_positions.Clear();



			// Both arrays are full permutations, which getRandom allows because the length equals
			// max - min.
			int[] maskArr = getRandom(cats.Count,0,cats.Count);
			int[] randomArr = getRandom(positions.Count,0,positions.Count);

			int stop_cnt = cats.Count; //배치 한계
			int my_cnt = 0;

			for(int i=0; i<randomArr.Length; i++)
			{

				// my_cnt equals i while cats are being placed, so maskArr[i] stays in range; the
				// remaining spots are skipped.
				if(my_cnt < stop_cnt) //한계 보다 작을때
				{
					my_cnt++;
					GameObject cat = Instantiate(catPrefab);
					cat.transform.position = new Vector2(0.0f,0.0f);			
					cat.transform.SetParent(catParent, false);
					Cat this_cat = cat.GetComponent<Cat>();
					this_cat.setId(App.getInstance.my_cats[maskArr[i]].id);
					cat.transform.position = positions[randomArr[i]].position;
					
					App.getInstance.my_cats_obj.Add(cat);
					Animator anim = cat.GetComponent<Animator>();
					
					// Motion 99 marks a spot that takes a random motion from 0 to total_mositon -
					// 1.
					if(positions[randomArr[i]].motion == 99)
					{
						anim.SetInteger("Mosition", Random.Range(0, total_mositon));
					}else
					{
						anim.SetInteger("Mosition", positions[randomArr[i]].motion);
					}
					
					
					// The motion is read back from the animator, so a random pick is stored as the
					// value actually used.
					App.getInstance.cat_positions.Add(new CatPosition(App.getInstance.my_cats[maskArr[i]].id , new Vector2(cat.transform.position.x, cat.transform.position.y), anim.GetInteger("Mosition")));
				}
			}

			// The layout is kept for three minutes; until then Start reloads it instead of
			// reshuffling.
			App.getInstance.cat_position_date = System.DateTime.Now;
			App.getInstance.cat_position_date = App.getInstance.cat_position_date.AddMinutes(3.0);

			// save data
			EventManager.TriggerEvent("saveData");
		}
	}


	/// <summary>
	/// Panda version of initCatPosition, with the same pairing, skipping and three-minute rules
	/// applied to the panda lists.
	/// </summary>
	void initPandaPosition()
	{
		
		if(panda_positions.Count > 0 && pandas.Count > 0)
		{
			App.getInstance.panda_positions.Clear();
			
			
			
			int[] maskArr = getRandom(pandas.Count,0,pandas.Count);
			int[] randomArr = getRandom(panda_positions.Count,0,panda_positions.Count);
			
			int stop_cnt = pandas.Count; //배치 한계
			int my_cnt = 0;
			
			for(int i=0; i<randomArr.Length; i++)
			{
				
				if(my_cnt < stop_cnt) //한계 보다 작을때
				{
					my_cnt++;
					GameObject panda = Instantiate(pandaPrefab);
					panda.transform.position = new Vector2(0.0f,0.0f);			
					panda.transform.SetParent(catParent, false);
					Cat this_panda = panda.GetComponent<Cat>();
					this_panda.setId(App.getInstance.my_pandas[maskArr[i]].id);
					panda.transform.position = panda_positions[randomArr[i]].position;
					
					App.getInstance.my_pandas_obj.Add(panda);
					Animator anim = panda.GetComponent<Animator>();
					
					if(panda_positions[randomArr[i]].motion == 99)
					{
						anim.SetInteger("Mosition", Random.Range(0, total_mositon));
					}else
					{
						anim.SetInteger("Mosition", panda_positions[randomArr[i]].motion);
					}
					
					
					App.getInstance.panda_positions.Add(new CatPosition(App.getInstance.my_pandas[maskArr[i]].id , new Vector2(panda.transform.position.x, panda.transform.position.y), anim.GetInteger("Mosition")));
				}
			}
			
			App.getInstance.panda_position_date = System.DateTime.Now;
			App.getInstance.panda_position_date = App.getInstance.panda_position_date.AddMinutes(3.0);
			
			// save data
			EventManager.TriggerEvent("saveData");
		}
	}
	
	/// <summary>
	/// Returns length distinct ints from [min, max), kept in the order drawn, by rejection: a value
	/// equal to an earlier slot is redrawn by stepping i back. length must not exceed max - min, or
	/// no unused value remains and the loop never ends; length 0 gives an empty array. Example with
	/// length 3 and range [0,3): draws 1, then 1 again (redrawn as 0), then 2, giving [1,0,2].
	/// </summary>
	int[] getRandom(int length, int min, int max)
	{
		int[] arr = new int[length];

		for(int i =0; i< length;i++ ){
			arr[i] = Random.Range(min, max);
			bool is_mask = false;
			for(int j=0; j<i;j++){
				if(arr[j] == arr[i])
				{
					is_mask = true;
					break;
				}
			}
			
			if(is_mask)
			{
				i--;
			}
		}

		return arr;
	}

	/// <summary>
	/// Rebuilds the cat catalogue with IDs 1 to 21; clearing first keeps a repeated call from
	/// adding duplicates.
	/// </summary>
	void allCats()
	{
		App.getInstance.all_cats.Clear();

		App.getInstance.all_cats.Add(new Cat(1));
		App.getInstance.all_cats.Add(new Cat(2));
		App.getInstance.all_cats.Add(new Cat(3));
		App.getInstance.all_cats.Add(new Cat(4));
		App.getInstance.all_cats.Add(new Cat(5));
		App.getInstance.all_cats.Add(new Cat(6));
		App.getInstance.all_cats.Add(new Cat(7));
		App.getInstance.all_cats.Add(new Cat(8));
		App.getInstance.all_cats.Add(new Cat(9));
		App.getInstance.all_cats.Add(new Cat(10));
		App.getInstance.all_cats.Add(new Cat(11));
		App.getInstance.all_cats.Add(new Cat(12));
		App.getInstance.all_cats.Add(new Cat(13));
		App.getInstance.all_cats.Add(new Cat(14));
		App.getInstance.all_cats.Add(new Cat(15));
		App.getInstance.all_cats.Add(new Cat(16));
		App.getInstance.all_cats.Add(new Cat(17));
		App.getInstance.all_cats.Add(new Cat(18));
		App.getInstance.all_cats.Add(new Cat(19));
		App.getInstance.all_cats.Add(new Cat(20));
		App.getInstance.all_cats.Add(new Cat(21));
	}

	/// <summary>
	/// Panda catalogue with IDs 50 to 80. These stay at 50 or above, the split DressController uses
	/// to tell pandas from cats.
	/// </summary>
	void allPandas()
	{
		App.getInstance.all_pandas.Clear();
		
		App.getInstance.all_pandas.Add(new Cat(50));
		App.getInstance.all_pandas.Add(new Cat(51));
		App.getInstance.all_pandas.Add(new Cat(52));
		App.getInstance.all_pandas.Add(new Cat(53));
		App.getInstance.all_pandas.Add(new Cat(54));
		App.getInstance.all_pandas.Add(new Cat(55));
		App.getInstance.all_pandas.Add(new Cat(56));
		App.getInstance.all_pandas.Add(new Cat(57));
		App.getInstance.all_pandas.Add(new Cat(58));
		App.getInstance.all_pandas.Add(new Cat(59));
		App.getInstance.all_pandas.Add(new Cat(60));
		App.getInstance.all_pandas.Add(new Cat(61));
		App.getInstance.all_pandas.Add(new Cat(62));
		App.getInstance.all_pandas.Add(new Cat(63));
		App.getInstance.all_pandas.Add(new Cat(64));
		App.getInstance.all_pandas.Add(new Cat(65));
		App.getInstance.all_pandas.Add(new Cat(66));
		App.getInstance.all_pandas.Add(new Cat(67));
		App.getInstance.all_pandas.Add(new Cat(68));
		App.getInstance.all_pandas.Add(new Cat(69));
		App.getInstance.all_pandas.Add(new Cat(70));
		App.getInstance.all_pandas.Add(new Cat(71));
		App.getInstance.all_pandas.Add(new Cat(72));
		App.getInstance.all_pandas.Add(new Cat(73));
		App.getInstance.all_pandas.Add(new Cat(74));
		App.getInstance.all_pandas.Add(new Cat(75));
		App.getInstance.all_pandas.Add(new Cat(76));
		App.getInstance.all_pandas.Add(new Cat(77));
		App.getInstance.all_pandas.Add(new Cat(78));
		App.getInstance.all_pandas.Add(new Cat(79));
		App.getInstance.all_pandas.Add(new Cat(80));
	}

	/// <summary>
	/// Builds the 20 fixed cat spots, most with motion 99 and a few with set motions, and saves
	/// them to App's my_positions.
	/// </summary>
	void initPositions()
	{

		positions.Add(new Position(new Vector2(-5.85f,-1.39f), 99)); // full

		positions.Add(new Position(new Vector2(0.12f,-3.41f), 0)); // full

		positions.Add(new Position(new Vector2(5.29f,0.86f), 99)); // full
		positions.Add(new Position(new Vector2(3.65f,2.62f), 99)); // full
		positions.Add(new Position(new Vector2(3.4f,-2.74f), 99)); // full
		positions.Add(new Position(new Vector2(-1.12f,-1.03f), 99)); // full
		positions.Add(new Position(new Vector2(-0.5f,2.09f), 99)); // full
		positions.Add(new Position(new Vector2(-7.72f,-2.43f), 99)); // full
		positions.Add(new Position(new Vector2(-8.31f,-7.06f), 99)); // full
		positions.Add(new Position(new Vector2(0.94f,-6.33f), 99)); // full
		positions.Add(new Position(new Vector2(2.22f,-7.74f), 99)); // full
		positions.Add(new Position(new Vector2(10.27f,-4.08f), 99)); // full
		positions.Add(new Position(new Vector2(9.07f,-1.68f), 99)); // full
		positions.Add(new Position(new Vector2(6.48f,0.88f), 99)); // full
		positions.Add(new Position(new Vector2(-1.73f,-1.89f), 99)); // full

		positions.Add(new Position(new Vector2(10.31f,2.18f), 2)); // full right
		positions.Add(new Position(new Vector2(-7.01f,-5.12f), 3)); // full
		positions.Add(new Position(new Vector2(-4.52f,-4.75f), 3)); // full
		positions.Add(new Position(new Vector2(2.09f,-5.27f), 4)); // full
		positions.Add(new Position(new Vector2(-0.86f,-5.77f), 2)); // full left

		// The bound 20 must match the number of spots added above.
		for(int i=0; i<20; i++){
			App.getInstance.my_positions.Add(positions[i]);
		}
	}

	/// <summary>
	/// Builds the 31 fixed panda spots, each with a set motion, and saves them to App's
	/// my_panda_positions.
	/// </summary>
	void initPandaPositions()
	{

		panda_positions.Add(new Position(new Vector2(0.23f,1.18f), 5)); // 1번 뒤
		
		panda_positions.Add(new Position(new Vector2(-0.672f,-0.506f), 2)); // 교통섬 왼쪽
		
		panda_positions.Add(new Position(new Vector2(4.67f,2.19f), 4)); // 3번 정자 중앙
		
		panda_positions.Add(new Position(new Vector2(6.64f,0.27f), 5)); // 4번
		
		panda_positions.Add(new Position(new Vector2(9.86f,-1.03f), 7)); // 5번 (정자근처)
		
		panda_positions.Add(new Position(new Vector2(8.41f,-1.8f), 2)); // 6번 2번 근처 바닥
		
		panda_positions.Add(new Position(new Vector2(8.35f,-3.17f), 5)); // 7번 5번옆
		
		panda_positions.Add(new Position(new Vector2(10.9f,-2.64f), 7)); // 8번 9번옆

		panda_positions.Add(new Position(new Vector2(12.14f,-3.74f), 2)); // 9번 근처
		
		panda_positions.Add(new Position(new Vector2(15.45f,-1.19f), 5)); // 10 오른쪽 나무 근처
		
		panda_positions.Add(new Position(new Vector2(7.8f,1.36f), 2)); // 11 2번 근처
		
		panda_positions.Add(new Position(new Vector2(0.21f,-5.45f), 5)); // 12 15번 옆
		
		panda_positions.Add(new Position(new Vector2(-0.47f,-6.32f), 6)); // 13 14번 근처 바닥
		
		panda_positions.Add(new Position(new Vector2(-6.57f,-3.34f), 2)); // 14 3번 근처
		
		panda_positions.Add(new Position(new Vector2(-11.91f,-1.71f), 4)); // 15 정자 옆쪽
		
		panda_positions.Add(new Position(new Vector2(-10.62f,-0.42f), 5)); // 16 정자 옆쪽 풍차
		
		panda_positions.Add(new Position(new Vector2(-10.63f,4.41f), 0)); // 17 3번에서 위쪽
		
		panda_positions.Add(new Position(new Vector2(-9.24f,4.97f), 0)); // 18 3번에서 위쪽
		
		panda_positions.Add(new Position(new Vector2(-7.31f,4.38f), 2)); // 19 3번에서 위쪽
		
		panda_positions.Add(new Position(new Vector2(-2.87f,-0.97f), 5)); // 20 왼쪽 5번 옆
		
		panda_positions.Add(new Position(new Vector2(0.05f,4.94f), 6)); // 21 10 옆 바닥
		
		panda_positions.Add(new Position(new Vector2(6.68f,6.79f), 5)); // 22 2번 위쪽
		
		panda_positions.Add(new Position(new Vector2(8.61f,8.15f), 6)); // 23 2번 위, 오른쪽
		
		panda_positions.Add(new Position(new Vector2(10.05f,5.91f), 4)); // 24  위쪽, 2번뒤그네
		
		panda_positions.Add(new Position(new Vector2(12.63f,6.59f), 0)); // 25 위쪽 그네 앞
		
		panda_positions.Add(new Position(new Vector2(-0.91f,7.77f), 6)); // 26 위쪽, 10 뒤
		
		panda_positions.Add(new Position(new Vector2(-2.54f,7.66f), 7)); // 27 위쪽, 10 뒤, 26 옆
		
		panda_positions.Add(new Position(new Vector2(-13.64f,2.92f), 7)); // 28 위쪽, 정자, 풍차 옆
		
		panda_positions.Add(new Position(new Vector2(-11.63f,2.84f), 6)); // 29 위쪽, 정자근처 - 28옆
		
		panda_positions.Add(new Position(new Vector2(-10.95f,-3.53f), 7)); // 30 왼쪽 숲속
		
		panda_positions.Add(new Position(new Vector2(-6.97f,-5.69f), 7)); // 31 왼쪽 3번근처 - 15 위쪽,  원숭이들좌표
		
		// The bound 31 must match the number of spots added above.
		for(int i=0; i<31; i++){
			App.getInstance.my_panda_positions.Add(panda_positions[i]);
		}
	}

	/// <summary>
	/// Puts one object on a random spot from the pool, sets its motion, then removes the spot so
	/// later calls cannot reuse it. The pool must hold at least one spot.
	/// </summary>
	void setCatPosition (GameObject cat, int index)
	{			
		int random_pos = Random.Range(0,positions.Count);
		cat.transform.position = positions[random_pos].position;
		Debug.Log("position:"+ index);

		Animator anim = cat.GetComponent<Animator>();
		if(positions[random_pos].motion == 99)
		{
			anim.SetInteger("Mosition", Random.Range(0, total_mositon));
		}else
		{
			anim.SetInteger("Mosition", positions[random_pos].motion);
		}

		// Only the local pool shrinks; App's my_positions still lists the spot.
		positions.RemoveAt(random_pos);
	}

	/// <summary>
	/// Panda version of setCatPosition, drawing from and shrinking panda_positions.
	/// </summary>
	void setPandaPosition (GameObject panda, int index)
	{			
		int random_pos = Random.Range(0,panda_positions.Count);
		panda.transform.position = panda_positions[random_pos].position;
		Debug.Log("position:"+ index);
		
		Animator anim = panda.GetComponent<Animator>();
		if(panda_positions[random_pos].motion == 99)
		{
			anim.SetInteger("Mosition", Random.Range(0, total_mositon));
		}else
		{
			anim.SetInteger("Mosition", panda_positions[random_pos].motion);
		}
		
		panda_positions.RemoveAt(random_pos);
	}

}
