/*
 * Drives a battle opponent that charges the cat, hits on contact and retreats in a loop. Start
 * places it at init_x/init_y and copies the attack range from a random template in
 * App.getInstance.enemys. It then starts fightMove, which after ready_time sets is_move so Update
 * slides it left toward x -4.5. Touching a "Cat"-tagged collider stops it, shows a damage popup
 * and reports the hit through App.getInstance.my_damage and the "damage" event. One second later
 * fightMotions sends it back toward init_x, and three seconds after that fightReady resumes the
 * charge. A "completeBattle" event hides it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public int hp = 0;
    public int min_atk = 10;
    public int max_atk = 20;
    public string img;
    public float init_x;
    public float init_y;
    public float next_x;
    public float ready_time = 2.5f;
    public GameObject damagePopupText;
    public GameObject canvas;

    public bool is_battle_mode;
    public bool is_move;
    public bool move_back = false;
    public bool is_fight;

    Animator ani = null;

    /// <summary>
    /// Only stores the stats; EnemyController uses it to fill the template list that Start draws
    /// from.
    /// </summary>
    public Enemy(int _hp, string _img, int _min_atk, int _max_atk)
    {
        this.hp = _hp;
        this.img = _img;
        this.min_atk = _min_atk;
        this.max_atk = _max_atk;
    }

    public void Start()
    {
        ani = GetComponent<Animator>();

        transform.position = new Vector2(init_x, init_y);
        // FloatingTextController places the player's damage numbers over this enemy.
        App.getInstance.enemy_transform = transform;

        // The integer Random.Range excludes its upper bound, so any index from 0 to Count-1 can be
        // drawn.
        Enemy e = App.getInstance.enemys[Random.Range(0, App.getInstance.enemys.Count)];

        this.min_atk = e.min_atk;
        this.max_atk = e.max_atk;

        ani.SetInteger("Mosition", 11);
        StartCoroutine(fightMove());

        EventManager.StartListening("completeBattle", completeBattle);
    }

    private void completeBattle()
    {
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (is_move)
        {
            // The enemy charges at 4.5 world units per second and returns at 8, so the retreat is
            // faster than the approach.
            transform.position = Vector2.MoveTowards(transform.position, new Vector2(-4.5f, transform.position.y), 4.5f * Time.deltaTime);
        }
        else if(move_back)
        {
            transform.position = Vector2.MoveTowards(transform.position, new Vector2(init_x, transform.position.y), 8f  * Time.deltaTime);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // is_fight is true while retreating, so contact during the retreat deals no damage.
        if (other.gameObject.tag.Equals("Cat") && !is_fight)
        {
            is_move = false;
            ani.SetInteger("Mosition", 13);
            StartCoroutine(fightMotions());

            // The integer Random.Range excludes max_atk, so with 10 and 20 the hit is 10 to 19.
            int dmg = Random.Range(min_atk, max_atk);

            if (dmg > 0)
            {
                GameObject damagePopup = Instantiate(damagePopupText);

                Vector2 addPosition;
                Cat cat = other.GetComponent<Cat>();
                // For cat id 1 the popup goes up and to the left; for any other cat, up and to the
                // right.
                if (cat.id == 1)
                {
                    
                    addPosition = new Vector2(other.transform.position.x - 1, other.transform.position.y + 1);
                }
                else
                {
                    addPosition = new Vector2(other.transform.position.x +1 , other.transform.position.y + 1);
                }
                
                // Passing false keeps the local values, and the next line then sets the world
                // position directly.
                damagePopup.transform.SetParent(canvas.transform, false);
                damagePopup.transform.position = addPosition;

                Debug.Log("positon x:" + damagePopup.transform.position.x);

                FloatingText _text = damagePopup.GetComponent<FloatingText>();
                _text.SetText(dmg.ToString());

                // EnemyController reads my_damage in its "damage" handler to fill the player's HP
                // bar.
                App.getInstance.my_damage = dmg;
                EventManager.TriggerEvent("damage");
            }
        }
    }

    IEnumerator fightMotions()
    {
        StopCoroutine(fightMotions());
        yield return new WaitForSeconds(1f);
        is_move = false;
        move_back = true;
        is_fight = true;

        Debug.Log("- fightMotions");
        ani.SetInteger("Mosition", 11);
        StartCoroutine(fightReady());
    }

    IEnumerator fightReady()
    {
        StopCoroutine(fightReady());
        yield return new WaitForSeconds(3f);
        Debug.Log("- fightReady");
        is_move = true;
        move_back = false;
        is_fight = false;
        ani.SetInteger("Mosition", 12);
    }

    IEnumerator fightMove()
    {
        StopCoroutine(fightMove());
        yield return new WaitForSeconds(ready_time);
        Debug.Log("- fightMove");

        is_move = true;
        move_back = false;
        is_fight = false;

        ani.SetInteger("Mosition", 12);
    }
}
