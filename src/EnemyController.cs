/*
 * Runs one battle round: it fills the enemy template list, rolls enemy HP by player level and
 * counts hits on two sliders that fill toward their maximum. Each "atk" adds
 * App.getInstance.damage to hpSlider, and each "damage" adds my_damage to myHpSlider. The first
 * bar to reach its limit sets is_finish and raises "completeBattle". A win also counts up
 * now_battle; a loss returns to MainScene after four seconds. "exitBattle" pays a random reward
 * and resets the streak, while "nextBattleReady" reloads BattleScene after four seconds; is_run
 * lets only one of the two run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EnemyController : MonoBehaviour
{
    public GameObject enemyObj;
    public GameObject battlePopupObj;
    public GameObject nextGroundObj;
    public GameObject completePopupObj;
    public GameObject getFishObj;
    public GameObject getExpObj;
    public SpriteRenderer enemyImg;
    public Slider hpSlider;
    public Slider totalSlider;
    public Slider myHpSlider;
    public Text fishText;
    public Text expText;

    public bool is_run = false;
    public bool is_finish = false;

    private void Awake()
    {
        // The list is filled in Awake, ahead of Start calls in the scene, so Enemy.Start has
        // templates to draw from.
        App.getInstance.enemys.Clear();
        App.getInstance.enemys.Add(new Enemy(500, "enemy1", 10, 20));
        App.getInstance.enemys.Add(new Enemy(500, "enemy2", 10, 20));
    }

    // Start is called before the first frame update
    void Start()
    {
        initEnemy();
        loadEnemy();
        totalSlider.maxValue = App.getInstance.max_battle;
        totalSlider.value = App.getInstance.now_battle;
        EventManager.StartListening("atk", atk);
        EventManager.StartListening("damage", damage);
        EventManager.StartListening("clickBattleOk", clickBattleOk);
        EventManager.StartListening("nextBattleReady", nextBattleReady);
        EventManager.StartListening("exitBattle", exitBattle);
    }

    private void initEnemy()
    {
    }

    private void loadEnemy()
    {
        int hp = 0;
        
        // Level bands, with exclusive upper bounds: below 10 gives 500 to 999, 10 to 19 gives 1000
        // to 1499, and 20 and above gives 1500 to 1999.
        if (App.getInstance.now_lv < 10)
        {
            hp = Random.Range(500, 1000);
        } else if(App.getInstance.now_lv < 20)
        {
            hp = Random.Range(1000, 1500);
        } else
        {
            hp = Random.Range(1500, 2000);
        }
        
        App.getInstance.enemy_hp = hp;

        hpSlider.maxValue = hp;
        // myHpSlider counts damage taken, up to the player's full HP.
        myHpSlider.maxValue = App.getInstance.my_hp;
    }

    private void clickBattleOk()
    {
        SceneManager.LoadScene("MainScene");
    }

    private void exitBattle()
    {
        Debug.Log("is_run1:" + is_run);
        if (!is_run)
        {
            is_run = true;
            // Even odds: 0 gives 5 to 19 fish and 1 gives 50 to 99 exp.
            int value = Random.Range(0, 2);
            if (value == 0)
            {
                int giveValue = Random.Range(5, 20);
                fishText.text = "x " + giveValue;
                App.getInstance.fish = App.getInstance.fish + giveValue;
                getFishObj.SetActive(true);
            }
            else
            {
                int giveValue = Random.Range(50, 100);
                expText.text = giveValue + "";
                App.getInstance.now_exp = App.getInstance.now_exp + giveValue;
                getExpObj.SetActive(true);
            }

            // Leaving resets the battle streak that totalSlider shows.
            App.getInstance.now_battle = 0;
            EventManager.TriggerEvent("saveData");
            completePopupObj.SetActive(true);
        }
    }

    private void nextBattleReady()
    {
        Debug.Log("is_run2:" + is_run);
        if (!is_run)
        {
            is_run = true;
            nextGroundObj.SetActive(true);
            StartCoroutine(nextBattle());
        }
    }

    IEnumerator nextBattle()
    {
        StopCoroutine(nextBattle());
        yield return new WaitForSeconds(4f);
        SceneManager.LoadScene("BattleScene");
    }

    private void atk()
    {
        // The bar counts damage dealt, and Slider clamps its value to maxValue. For example, with
        // enemy_hp 700 and hits of 300, 300 and 150, the total is clamped to 700 and the third hit
        // ends the battle.
        hpSlider.value = hpSlider.value + App.getInstance.damage;
        Debug.Log(hpSlider.value + " " + App.getInstance.enemy_hp);
        if (hpSlider.value >= App.getInstance.enemy_hp && !is_finish)
        {
            is_finish = true;
            App.getInstance.now_battle = App.getInstance.now_battle + 1;
            EventManager.TriggerEvent("completeBattle");
        }
    }

    private void damage()
    {
        myHpSlider.value = myHpSlider.value + App.getInstance.my_damage;
        Debug.Log(myHpSlider.value + " " + App.getInstance.my_hp);
        // is_finish lets only the first side to fill its bar end the battle.
        if (myHpSlider.value >= App.getInstance.my_hp && !is_finish)
        {
            is_finish = true;
            StartCoroutine(loseBattle());
            EventManager.TriggerEvent("completeBattle");            
        }
    }

    IEnumerator loseBattle()
    {
        StopCoroutine(loseBattle());
        yield return new WaitForSeconds(4f);
        SceneManager.LoadScene("MainScene");
    }
}
