/*
 * Drives one character across several scenes. It builds base sprite names from its id, loads the
 * base and clothing sprites at start, and then behaves according to the active scene. In battle,
 * chained coroutines set the is_move, move_back and is_fight flags, which Update turns into
 * walking, and touching an enemy reports damage through App and the "atk" event. In the dress
 * scene, clicking the character strips its clothes and dropping a dress item on it equips that
 * item. Both actions write dress ids back into App's my_cats or my_pandas entries and raise
 * "saveData". In camp scenes, a click toggles a dress button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Cat : MonoBehaviour
{

    /// <summary>
    /// Key used to find this character's entries in App.getInstance.my_cats and my_pandas, and
    /// passed to getAtk and getMyCat.
    /// </summary>
    public int id;
    /// <summary>
    /// Zero or less means nothing is worn in this slot; a positive value is a dress id looked up
    /// with getMyDress.
    /// </summary>
    public int _head_id;
    public int _dress_id;
    public int min_atk;
    public int max_atk;

    /// <summary>
    /// Resource names that setBase loads. They are filled by the constructor or setId, so one of
    /// those must run before Start.
    /// </summary>
    public string bhead;
    public string barm1;
    public string barm2;
    public string bbody;
    public string bleg1;
    public string bleg2;
    public string btail;

    /// <summary>
    /// Seconds fightMove waits in battle before the first advance.
    /// </summary>
    public float ready_time = 2.5f;

    /// <summary>
    /// The base_ renderers show the bare body; head through leg2 are clothing overlays drawn by
    /// onDress. There is no tail overlay, so a suit never covers the tail.
    /// </summary>
    public SpriteRenderer base_head;
    public SpriteRenderer base_arm1;
    public SpriteRenderer base_arm2;
    public SpriteRenderer base_body;
    public SpriteRenderer base_leg1;
    public SpriteRenderer base_leg2;
    public SpriteRenderer base_tail;
    public SpriteRenderer head;
    public SpriteRenderer arm1;
    public SpriteRenderer arm2;
    public SpriteRenderer body;
    public SpriteRenderer leg1;
    public SpriteRenderer leg2;

    public GameObject damagePopupText;
    public GameObject canvas;

    public bool is_battle_mode = false;
    /// <summary>
    /// While true, Update walks the character right toward x = 4.5; move_back walks it back to
    /// init_x. is_move is checked first, so it wins if both are set.
    /// </summary>
    public bool is_move = false;
    public bool move_back = false;
    /// <summary>
    /// While true, OnTriggerEnter2D ignores enemy contacts, so one hit cycle cannot restart itself.
    /// </summary>
    public bool is_fight = false;
    /// <summary>
    /// init_x and init_y place the character at battle start; next_x is the x used by moveScene and
    /// nextReady, always with y = 0.
    /// </summary>
    public float init_x;
    public float init_y;
    public float next_x;



    private Animator ani;

    public bool is_dress_mode = false;
    public GameObject dressBtn;
    public bool is_show_dress_btn = false;

    public bool is_camp_mode = false;

    /// <summary>
    /// Read only once in Start, so it must be set before the first frame to pick animator state 20.
    /// </summary>
    public bool is_dance = false;
    public CatPosition position;

    /// <summary>
    /// Picks sprite names from the id: any id of 50 or more shares the "panda1" set. For example,
    /// id 3 gives "cat3_1" for the head through "cat3_7" for the tail.
    /// </summary>
    public Cat(int _id)
    {

        id = _id;
        if(id >= 50)
        {
            bhead = "panda1_1";
            barm1 = "panda1_2";
            bbody = "panda1_3";
            barm2 = "panda1_4";
            bleg1 = "panda1_5";
            bleg2 = "panda1_6";
            btail = "panda1_7";

        }
        else
        {

            bhead = "cat" + id + "_1";
            barm1 = "cat" + id + "_2";
            bbody = "cat" + id + "_3";
            barm2 = "cat" + id + "_4";
            bleg1 = "cat" + id + "_5";
            bleg2 = "cat" + id + "_6";
            btail = "cat" + id + "_7";
        }
    }

    /// <summary>
    /// Same naming rule as the constructor. The sprites are only loaded in Start, so a later call
    /// does not change what is shown.
    /// </summary>
    public void setId(int _id)
    {
        id = _id;
        if(id >= 50)
        {
            bhead = "panda1_1";
            barm1 = "panda1_2";
            bbody = "panda1_3";
            barm2 = "panda1_4";
            bleg1 = "panda1_5";
            bleg2 = "panda1_6";
            btail = "panda1_7";
        }
        else
        {
            bhead = "cat" + id + "_1";
            barm1 = "cat" + id + "_2";
            bbody = "cat" + id + "_3";
            barm2 = "cat" + id + "_4";
            bleg1 = "cat" + id + "_5";
            bleg2 = "cat" + id + "_6";
            btail = "cat" + id + "_7";
        }
    }

    void Start()
    {
        // ani must be assigned before the scene checks below, because both the battle and dance
        // branches use it.
        ani = GetComponent<Animator>();

        string scene = SceneManager.GetActiveScene().name;
        if (scene.Equals("BattleScene"))
            is_battle_mode = true;
        else
            is_battle_mode = false;

        if (scene.Equals("DressScene"))
            is_dress_mode = true;
        else
            is_dress_mode = false;

        if(is_battle_mode)
        {
            ani.SetInteger("Mosition", 11);
            // The coroutine waits ready_time before moving, so the placement on the next line
            // takes effect first.
            StartCoroutine(fightMove());
            transform.position = new Vector2(init_x, init_y);
        }


        if (scene.Equals("MainScene") || scene.Equals("PandaScene"))
            is_camp_mode = true;
        else
            is_camp_mode = false;

        if (is_dance)
        {
            ani.SetInteger("Mosition", 20);
        }

        // Registered before setDress, so these listeners are already in place when onDress raises
        // "saveData".
        EventManager.StartListening("completeBattle", completeBattle);
        EventManager.StartListening("moveScene", moveScene);

        setBase();
        setDress();
    }

    void setBase()
    {

        // If no sprite resource has that name, the cast yields null and that base part is drawn
        // empty.
        base_head.sprite = Resources.Load(bhead, typeof(Sprite)) as Sprite;
        base_arm1.sprite = Resources.Load(barm1, typeof(Sprite)) as Sprite;
        base_body.sprite = Resources.Load(bbody, typeof(Sprite)) as Sprite;
        base_arm2.sprite = Resources.Load(barm2, typeof(Sprite)) as Sprite;
        base_leg1.sprite = Resources.Load(bleg1, typeof(Sprite)) as Sprite;
        base_leg2.sprite = Resources.Load(bleg2, typeof(Sprite)) as Sprite;
        base_tail.sprite = Resources.Load(btail, typeof(Sprite)) as Sprite;
    }

    /// <summary>
    /// Searches both lists, because the id may belong to a cat or a panda. Each worn item is
    /// re-applied through onDress, which also re-saves it and raises "saveData", so Start can
    /// trigger up to four saves.
    /// </summary>
    void setDress()
    {

        for(int i =0; i<App.getInstance.my_cats.Count; i++)
        {
            if(id == App.getInstance.my_cats[i].id)
            {
                //head
                if(App.getInstance.my_cats[i]._head_id > 0)
                {
                    onDress(App.getInstance.getMyDress(App.getInstance.my_cats[i]._head_id));
                }

                //suit
                if(App.getInstance.my_cats[i]._dress_id > 0)
                {
                    onDress(App.getInstance.getMyDress(App.getInstance.my_cats[i]._dress_id));
                }
            }
        }

        for (int i = 0; i < App.getInstance.my_pandas.Count; i++)
        {
            if (id == App.getInstance.my_pandas[i].id)
            {
                //head
                if (App.getInstance.my_pandas[i]._head_id > 0)
                {
                    onDress(App.getInstance.getMyDress(App.getInstance.my_pandas[i]._head_id));
                }

                //suit
                if (App.getInstance.my_pandas[i]._dress_id > 0)
                {
                    onDress(App.getInstance.getMyDress(App.getInstance.my_pandas[i]._dress_id));
                }
            }
        }

    }

    /// <summary>
    /// A "head" item replaces one sprite; any other type is treated as a suit made of five images.
    /// For img "x", "x_1" goes on arm1, "x_2" on body, "x_3" on arm2, "x_4" on leg1 and "x_5" on
    /// leg2. These suffixes differ from the base numbering, where _2 is an arm and _3 the body.
    /// </summary>
    void onDress(Dress d)
    {
        if (d.type.Equals("head"))
        {
            head.sprite = Resources.Load(d.img, typeof(Sprite)) as Sprite;
        }
        else
        {
            arm1.sprite = Resources.Load(d.img + "_1", typeof(Sprite)) as Sprite;
            body.sprite = Resources.Load(d.img + "_2", typeof(Sprite)) as Sprite;
            arm2.sprite = Resources.Load(d.img + "_3", typeof(Sprite)) as Sprite;
            leg1.sprite = Resources.Load(d.img + "_4", typeof(Sprite)) as Sprite;
            leg2.sprite = Resources.Load(d.img + "_5", typeof(Sprite)) as Sprite;
        }


        saveOnDress(d.type, d.id);

        EventManager.TriggerEvent("saveData");
    }

    /// <summary>
    /// Writes the id to every matching entry in both lists, not just the first match.
    /// </summary>
    void saveOnDress(string type, int dress_id)
    {
        for(int i =0; i<App.getInstance.my_cats.Count; i++)
        {
            if(App.getInstance.my_cats[i].id == id)
            {
                if (type.Equals("head"))
                    App.getInstance.my_cats[i]._head_id = dress_id;
                else
                    App.getInstance.my_cats[i]._dress_id = dress_id;
            }
        }

        for (int i = 0; i < App.getInstance.my_pandas.Count; i++)
        {
            if (App.getInstance.my_pandas[i].id == id)
            {
                if (type.Equals("head"))
                    App.getInstance.my_pandas[i]._head_id = dress_id;
                else
                    App.getInstance.my_pandas[i]._dress_id = dress_id;
            }
        }
    }

    /// <summary>
    /// Resets the animator to state 0 at (next_x, 0); moveSceneMotion switches it to state 12 one
    /// second later.
    /// </summary>
    void moveScene()
    {
        ani.SetInteger("Mosition", 0);
        transform.position = (new Vector2(next_x, 0));
        StartCoroutine(moveSceneMotion());
    }

    IEnumerator moveSceneMotion()
    {
        StopCoroutine(moveSceneMotion());
        yield return new WaitForSeconds(1f);
        ani.SetInteger("Mosition", 12);
    }

    /// <summary>
    /// Clearing is_battle_mode makes any pending fightMotions or fightReady skip their changes.
    /// Clearing both move flags stops Update from moving the character.
    /// </summary>
    void completeBattle()
    {
        Debug.Log("completeBattle");
        is_battle_mode = false;
        move_back = false;
        is_move = false;
        ani.SetInteger("Mosition", 11);
        StartCoroutine(nextReady());


    }

    /// <summary>
    /// Four seconds after a battle ends, the character either raises "exitBattle" once now_battle
    /// reaches max_battle, or prepares the next fight at (next_x, 0).
    /// </summary>
    IEnumerator nextReady()
    {
        StopCoroutine(nextReady());
        yield return new WaitForSeconds(4f);

        if (App.getInstance.now_battle >= App.getInstance.max_battle)
        {
            EventManager.TriggerEvent("exitBattle");
        }
        else
        {
            ani.SetInteger("Mosition", 12);
            EventManager.TriggerEvent("nextBattleReady");
            transform.position = new Vector2(next_x, 0);
        }
    }

    /// <summary>
    /// MoveTowards caps each step at speed times frame time. For example, at 60 fps the forward
    /// step is 4.5 / 60 = 0.075 units and the return step is about 0.133, and y is kept unchanged.
    /// </summary>
    void Update()
    {
        if (is_move)
            transform.position = Vector2.MoveTowards(transform.position, new Vector2(4.5f, transform.position.y), 4.5f * Time.deltaTime);
        else if (move_back)
            transform.position = Vector2.MoveTowards(transform.position, new Vector2(init_x, transform.position.y), 8f * Time.deltaTime);

        if (is_dress_mode && Input.GetMouseButtonDown(0))
        {
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector2 pos = new Vector2(mousePos.x, mousePos.y);
            // A ray with a zero direction reports the collider under the click point.
            RaycastHit2D hitInfo = Physics2D.Raycast(pos, Vector2.zero);

            if (hitInfo.collider != null)
            {
                // Every Cat runs this check on each click, so comparing instance ids makes only
                // the clicked character react.
                if (hitInfo.collider.gameObject.GetInstanceID() == this.gameObject.GetInstanceID())
                {
                    Debug.Log("hit:" + hitInfo.collider.gameObject.name + " id:" + hitInfo.collider.gameObject.GetInstanceID());
                    noneDress();
                }
            }
        }

        if(is_camp_mode && Input.GetMouseButtonDown(0))
        {
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector2 pos = new Vector2(mousePos.x, mousePos.y);
            RaycastHit2D hitInfo = Physics2D.Raycast(pos, Vector2.zero);

            if (hitInfo.collider != null)
            {
                if (hitInfo.collider.gameObject.GetInstanceID() == this.gameObject.GetInstanceID())
                {
                    Debug.Log("hit:" + hitInfo.collider.gameObject.name + " id:" + hitInfo.collider.gameObject.GetInstanceID());

                    showPopup();
                }
            }
        }
    }

    /// <summary>
    /// Flips dressBtn's visibility, with is_show_dress_btn tracking the current state.
    /// </summary>
    void showPopup()
    {
        SoundController.instance.playTouch();
        if(is_show_dress_btn)
        {
            dressBtn.SetActive(false);
        }
        else
        {
            dressBtn.SetActive(true);
        }

        is_show_dress_btn = !is_show_dress_btn;
    }





    /// <summary>
    /// Starts the first advance after ready_time.
    /// </summary>
    IEnumerator fightMove()
    {
        StopCoroutine(fightMove());
        yield return new WaitForSeconds(ready_time);
        is_move = true;
        move_back = false;
        is_fight = false;
        ani.SetInteger("Mosition", 12);
    }

    /// <summary>
    /// Marks the worn items unused, clears the overlay sprites and resets the ids to 0. It then
    /// raises "refreshDressList" and "saveData" so the list and stored data match.
    /// </summary>
    void noneDress()
    {
        for (int i = 0; i < App.getInstance.my_cats.Count; i++)
        {
            if (id == App.getInstance.my_cats[i].id)
            {
                if (App.getInstance.my_cats[i]._head_id > 0)
                {
                    App.getInstance.getMyDress(App.getInstance.my_cats[i]._head_id).is_used = false;
                    head.sprite = null;
                    App.getInstance.my_cats[i]._head_id = 0;
                }

                if (App.getInstance.my_cats[i]._dress_id > 0)
                {
                    
                    App.getInstance.getMyDress(App.getInstance.my_cats[i]._dress_id).is_used = false;
                    App.getInstance.my_cats[i]._dress_id = 0;
                    arm1.sprite = null;
                    body.sprite = null;
                    arm2.sprite = null;
                    leg1.sprite = null;
                    leg2.sprite = null;
                }
            }
        }
        for (int i = 0; i < App.getInstance.my_pandas.Count; i++)
        {
            if (id == App.getInstance.my_pandas[i].id)
            {
                if (App.getInstance.my_pandas[i]._head_id > 0)
                {
                    App.getInstance.getMyDress(App.getInstance.my_pandas[i]._head_id).is_used = false;
                    head.sprite = null;
                    App.getInstance.my_pandas[i]._head_id = 0;
                }

                if (App.getInstance.my_pandas[i]._dress_id > 0)
                {
                    App.getInstance.getMyDress(App.getInstance.my_pandas[i]._dress_id).is_used = false;
                    App.getInstance.my_pandas[i]._dress_id = 0;
                    arm1.sprite = null;
                    body.sprite = null;
                    arm2.sprite = null;
                    leg1.sprite = null;
                    leg2.sprite = null;
                }
            }
        }

        EventManager.TriggerEvent("refreshDressList");
        EventManager.TriggerEvent("saveData");
        
    }

    /// <summary>
    /// Yields at least one frame, because the loop is a do-while, and keeps yielding while layer
    /// 0's current state is named "Battle1".
    /// </summary>
    IEnumerator WaitForAnimation(Animator ani)
    {
        do
        {
            yield return null;

        } while (ani.GetCurrentAnimatorStateInfo(0).IsName("Battle1"));

    }
    /// <summary>
    /// One second after an enemy contact, it sets is_fight so further contacts are ignored and
    /// walks back to init_x. fightReady then advances again three seconds later, making each hit
    /// cycle about four seconds.
    /// </summary>
    IEnumerator fightMotions()
    {
        StopCoroutine(fightMotions());
        yield return new WaitForSeconds(1f);
        if (is_battle_mode)
        {
            is_move = false;
            move_back = true;
            is_fight = true;
            ani.SetInteger("Mosition", 11);
            StartCoroutine(fightReady());
        }
    }

    IEnumerator fightReady()
    {
        StopCoroutine(fightReady());
        yield return new WaitForSeconds(3f);
        if (is_battle_mode)
        {
            is_move = true;
            move_back = false;
            is_fight = false;
            ani.SetInteger("Mosition", 12);
        }

    }

    void OnTriggerEnter2D(Collider2D other)
    {

        if (other.gameObject.tag.Equals("Enemy") && !is_fight)
        {

            is_move = false;
            Debug.Log("적 충돌! is_move:" + is_move);
            
            ani.SetInteger("Mosition", 13);
            StartCoroutine(fightMotions());
            
            // Damage comes from App.getAtk for this id; a value of zero or less shows no popup and
            // sends no "atk".
            int damage = App.getInstance.getAtk(id);
            
            if (damage > 0)
            {
                GameObject damagePopup = Instantiate(damagePopupText);
                // Places the popup one unit left of and one unit above the enemy.
                Vector2 v = new Vector2(other.transform.position.x - 1, other.transform.position.y + 1);
                // The false argument keeps the popup's own local values under the canvas; its
                // world position is then set on the next line.
                damagePopup.transform.SetParent(canvas.transform, false);
                damagePopup.transform.position = v;

                FloatingText popupText = damagePopup.GetComponent<FloatingText>();

                popupText.SetText(damage + string.Empty);
                // App.damage is set before "atk" is raised so that listeners read the new value.
                App.getInstance.damage = damage;
                EventManager.TriggerEvent("atk");


            }
        }

        if (other.gameObject.tag.Equals("Dress"))
        {
            DressItem d = other.GetComponent<DressItem>();
            Debug.Log("dress id:" + d.id);
            if (d != null)
            {
                Dress dress = App.getInstance.getMyDress(d.id);
                Debug.Log("dress type:" + dress.type);
                Cat c = App.getInstance.getMyCat(id);
                if (dress.type.Equals("head"))
                {
                    // Only the item in the same slot as the new dress is freed; the other slot
                    // keeps its item.
                    if(c._head_id > 0)
                        App.getInstance.getMyDress(c._head_id).is_used = false;
                }
                else
                {
                    if(c._dress_id > 0)
                        App.getInstance.getMyDress(c._dress_id).is_used = false;
                }

                d.is_used = true;
                dress.is_used = true;
                EventManager.TriggerEvent("refreshDressList");
                EventManager.TriggerEvent("initDressItem");
               
                // onDress stores the new id in the character's entry and raises "saveData", so it
                // runs after the is_used changes above.
                onDress(dress);

            }
        }
    }


}
