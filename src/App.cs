/*
 * Holds the game's shared state in one lazily created instance: currencies, level and experience,
 * quest progress, owned cats, pandas and dresses, box timers, battle values, ad timestamps,
 * tutorial flags and audio levels. Other scripts reach the instance through getInstance and read
 * or change its public fields directly, as Balloon and BigFood do with fish, food and my_balloon.
 * Experience flows through addExp, which raises a refresh event and then calls lvCheck, which may
 * raise the level and ask listeners to save.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class App
{
    private static App instance;
    public bool is_ad = true;
    public bool is_ready_ad;
    public bool ad_test;
    public string device_id = "YOUR_TEST_DEVICE_ID";
    public string camp_name = "My Camp";
    public int now_lv = 1;
    public int my_food1 = 300;
    public int fish = 300;
    public DateTime admob_reward_last_date;
    public DateTime admob_default_last_date;
    public DateTime unityad_reward_last_date;
    public bool is_first_big_food = true;
    public DateTime bonus_box_date;
    public DateTime add_reward_box_time;
    public bool add_lv_box;
    public int now_exp = 0;
    public DateTime big_food_end_date;
    public int now_quest_id = 0;
    public List<int> complete_quests = new List<int>();
    public int total_head = 45;
    public int total_dress = 16;
    public List<Dress> all_dress = new List<Dress>();
    public List<Dress> my_dress = new List<Dress>();
    public int max_page = 6;
    public List<Cat> all_cats = new List<Cat> ();
    public List<Cat> my_cats = new List<Cat>();
    public List<Position> my_positions = new List<Position>();
    public List<GameObject> my_cats_obj = new List<GameObject>();
    public List<CatPosition> cat_positions = new List<CatPosition>();
    public List<Cat> all_pandas = new List<Cat>();
    public List<GameObject> my_pandas_obj = new List<GameObject>();
    public List<Position> my_panda_positions = new List<Position>();
    public List<CatPosition> panda_positions = new List<CatPosition>();
    public int need_food1 = 0;
    public int dress_cat_id;
    public List<Cat> my_pandas = new List<Cat>();
    public DateTime cat_position_date;
    public DateTime panda_position_date;
    public int enemy_hp = 0;
    public List<Enemy> enemys = new List<Enemy>();
    public int damage = 0;
    public int my_damage = 0;
    public int my_hp = 700;
    public int now_battle = 0;
    public int max_battle = 3;
    public Transform enemy_transform;
    public int now_box_count;
    public DateTime today_reward_date;
    public List<BoxTimer> my_boxs = new List<BoxTimer> ();
    public int select_box_id;
    public List<GameObject> my_box_objs = new List<GameObject>();
    public int set_box_fish;
    public Dress get_dress_item;
    public int get_dress_id;
    public bool is_first_time = true;
    public bool is_run_first;
    public List<Balloon> my_balloon = new List<Balloon>();
    public List<Eat> my_eats = new List<Eat>();
    public int buy_fish;
    public int buy_food;
    public int today_count = 1;


    //tuto
    public bool is_tutorial1 = true;
    public bool is_tutorial2 = true;
    public bool is_tutorial3 = true;
    public bool is_tutorial4 = true;
    public bool is_tutorial5 = true;
    public bool is_tutorial6 = true;
    public bool is_tutorial7 = true;


    public bool is_tutorial_panda = true;

    /// <summary>
    /// The constructor is private, so the only way to get an App is through getInstance.
    /// </summary>
    private App() { }
    public static App getInstance {
        // Creates the instance on the first read and returns that same object on every later read,
        // so all callers share one set of fields.
        get { if (instance == null) instance = new App(); return instance; }
    }

    public float music_value = 1;
    public float sound_value = 1;

    /// <summary>
    /// Searches my_dress linearly by id and returns the first match, or null when the player owns
    /// no dress with that id.
    /// </summary>
    public Dress getMyDress(int id){
        for(int i = 0; i < my_dress.Count; i++){
            if (my_dress[i].id == id) {
                return my_dress[i];
            }
        }
        return null;
    }

    public Cat getMyCat(int id){
        // Ids below 50 are looked up in my_cats and ids of 50 or more in my_pandas. For example,
        // 12 searches the cats and 51 searches the pandas. Returns null when the id is not found
        // in the chosen list.
        if (id < 50) {
            for (int i = 0; i < my_cats.Count; i++) {
                if (id == my_cats[i].id) {
                    return my_cats[i];
                }
            }
        } else {
            for (int i = 0; i < my_pandas.Count; i++) {
                if (id == my_pandas[i].id) {
                    return my_pandas[i];
                }
            }

        }
        return null;
    }

    public int getAtk(int cat_id){
        // cat_id is used as a one-based position in my_cats, not matched against the id field, so
        // cat_id 1 reads my_cats[0]. The integer overload of Random.Range excludes the upper
        // bound, so the result runs from min_atk up to max_atk - 1.
        return UnityEngine.Random.Range(my_cats[cat_id - 1].min_atk,my_cats[cat_id - 1].max_atk);
    }

    public void addExp(int exp){
        // Listeners redraw the experience display before lvCheck runs, so they see the total
        // before any level-up subtraction.
        now_exp += exp;
        EventManager.TriggerEvent("refreshExp");
        lvCheck();
    }

    public void lvCheck(){

        // Raises at most one level per call. With now_exp at 1200, it becomes level + 1 with 700
        // left over, and the remainder stays above 500 until the next lvCheck. showLvUp fires
        // before saveData.
        if (now_exp >= 500) {
            now_lv += 1;
            now_exp = now_exp - 500;
            EventManager.TriggerEvent("showLvUp");
            EventManager.TriggerEvent("saveData");
        }

    }

}
