/*
 * Drives the dress screen, battles, fishing and a few small effect components. Each class builds
 * only the objects its component reads, then runs frames or timed runs and checks app state,
 * sprite names and what is visible. Buttons, slots and tabs are placed at fixed points, so taps
 * and drags choose them by position. The durations given to Run mark the moments a component is
 * expected to change state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static MainScene;
using static UnityEngine.EngineHost;
using static UnityEngine.Object;

public class DressTests : GameTest
{
    DressController dress;
    /// <summary>
    /// Eight slots in a row, 1.5 apart from x -6 at y -5. The type tabs and page buttons lie on the
    /// row below.
    /// </summary>
    static readonly Vector2 headTab = new Vector2(-6, -7), dressTab = new Vector2(-4, -7), prev = new Vector2(4, -7), next = new Vector2(6, -7);
    static Vector2 Slot(int i) => new Vector2(-6 + i * 1.5f, -5);

    /// <summary>DressScene for the owned animal, with 8 slots, the type tabs and the page buttons.</summary>
    void Build(int animalId)
    {
        SetScene("DressScene");
        BuildCameraAndSound();
        // Ids from 50 on are pandas. A cat is added only when none is saved, so a test can add its
        // own dressed cat first.
        if (animalId >= 50) app.my_pandas.Add(new Cat(animalId));
        else if (app.my_cats.Count == 0) app.my_cats.Add(new Cat(animalId));
        app.dress_cat_id = animalId;
        dress = Make("DressController", Vector2.zero).AddComponent<DressController>();
        dress.catPrefab = CatPrefab("Cat", "Cat");
        dress.pandaPrefab = CatPrefab("Panda", "Cat");
        Wire(dress);
        // Each slot is tagged Dress with a small collider, and its renderer is listed in view_list
        // in slot order.
        for (int i = 0; i < 8; i++)
        {
            GameObject slot = Make("Slot" + i, Slot(i));
            slot.tag = "Dress";
            slot.AddComponent<Collider2D>().size = new Vector2(0.5f, 0.5f);
            dress.view_list.Add(slot.AddComponent<SpriteRenderer>());
            Wire(slot.AddComponent<DressItem>());
        }
        // The tabs pick the item type, 1 for head and 2 for dress; next carries type 1 and prev
        // type 2.
        foreach ((Vector2 spot, int type, bool tab) in new[] { (headTab, 1, true), (dressTab, 2, true), (next, 1, false), (prev, 2, false) })
        {
            GameObject button = Make("Button", spot);
            button.AddComponent<Collider2D>();
            if (tab) button.AddComponent<DressTypeTouch>().type = type;
            else button.AddComponent<DressNextTouch>().type = type;
        }
        Frame();
    }

    static Cat Animal() => FindObjectsOfType<Cat>().Single();
    /// <summary>
    /// Null when the slot shows no sprite.
    /// </summary>
    static string Thumb(int slot) => FindObjectsOfType<DressItem>()[slot].GetComponent<SpriteRenderer>().sprite?.name;
    static bool UsedMark(int slot) => FindObjectsOfType<DressItem>()[slot].isUsedObj.activeSelf;
    string Page => dress.pageText.text;

    /// <summary>
    /// An owned item whose thumbnail is named type + no + _thumb and whose sprite is type + no,
    /// e.g. head10_thumb and head10.
    /// </summary>
    static void Own(int id, int no, string type, bool used = false) =>
        app.my_dress.Add(new Dress(id, no, type, type + no + "_thumb", type + no, 1) { is_used = used });

    [Fact]
    public void TheDressScreenShowsTheAnimalAndPagesItsOwnedItemsEightAtATime()
    {
        Own(1, 1, "head");
        Own(2, 10, "head", true);
        Own(3, 2, "dress");
        // Heads fill six pages of eight, dresses two. A slot shows item (page - 1) × 8 + slot + 1
        // only if it is owned, so head10 sits in slot 1 of page 2 and unowned slots stay empty.
        Build(1);
        Assert.Equal(("Cat(Clone)", 1, "1/6"), (Animal().name, Animal().id, Page));
        Assert.Equal(("head1_thumb", null, false), (Thumb(0), Thumb(1), UsedMark(0)));
        Tap(next);
        Assert.Equal(("2/6", "head10_thumb", true), (Page, Thumb(1), UsedMark(1)));
        Tap(prev);
        Assert.Equal(("1/6", "head1_thumb"), (Page, Thumb(0)));
        Tap(dressTab);
        // Switching tabs starts the other type at page 1.
        Assert.Equal(("dress", "1/2", null, "dress2_thumb"), (dress.now_type, Page, Thumb(0), Thumb(1)));
        Tap(headTab);
        Assert.Equal(("head", "1/6"), (dress.now_type, Page));
    }

    [Fact]
    public void APandaGetsThePandaPrefabAndPagingStopsAtTheFirstAndLastPage()
    {
        Build(50);
        Assert.Equal(("Panda(Clone)", 50), (Animal().name, Animal().id));
        // prev on page 1 stays put. Six nexts stop at 6/6, where item_no is 41, the first item of
        // that page: (6 - 1) × 8 + 1.
        Tap(prev);
        Assert.Equal("1/6", Page);
        for (int i = 0; i < 6; i++) Tap(next);
        Assert.Equal(("6/6", 41), (Page, dress.item_no));
        Tap(dressTab);
        // Dresses stop at page 2.
        Tap(next);
        Tap(next);
        Assert.Equal("2/2", Page);
    }

    /// <summary>
    /// Presses, moves the mouse across several frames and releases, so the item is dragged rather
    /// than tapped.
    /// </summary>
    static void Drag(Vector2 from, Vector2 to)
    {
        Press(from);
        Frame();
        MoveMouse(to);
        Run(0.06f);
        Release();
        Frame();
    }

    [Fact]
    public void AnItemDroppedOnTheAnimalIsPutOnInPlaceOfTheOldOneAndATapTakesAllOff()
    {
        Own(1, 1, "head");
        Own(2, 2, "head");
        Own(3, 1, "dress");
        Build(1);
        // Dropping head 1 on the animal puts it on, stores dress id 1 in _head_id and marks the
        // item used. The slot item returns to its spot.
        Drag(Slot(0), Animal().transform.position);
        Assert.Equal(("head1", 1, true, true), (Animal().head.sprite.name, app.my_cats[0]._head_id, app.my_dress[0].is_used, UsedMark(0)));
        Assert.Equal(Slot(0), (Vector2)FindObjectsOfType<DressItem>()[0].transform.position);
        // A second head replaces the first: head 1 is no longer used and head 2 is.
        Drag(Slot(1), Animal().transform.position);
        Assert.Equal(("head2", 2, false, true), (Animal().head.sprite.name, app.my_cats[0]._head_id, app.my_dress[0].is_used, app.my_dress[1].is_used));
        Tap(dressTab);
        // A dress item sets _dress_id and the body sprite dress1_2.
        Drag(Slot(0), Animal().transform.position);
        Assert.Equal((3, "dress1_2"), (app.my_cats[0]._dress_id, Animal().body.sprite.name));
        // A tap on the animal takes everything off and clears every used mark.
        Tap(Animal().transform.position);
        Assert.Equal((0, 0, null, null), (app.my_cats[0]._head_id, app.my_cats[0]._dress_id, Animal().head.sprite, Animal().body.sprite));
        Assert.DoesNotContain(app.my_dress, d => d.is_used);
        // On dress page 2, slot 0 holds an unowned item, and it cannot be put on.
        Tap(next);
        Drag(Slot(0), Animal().transform.position);
        Assert.Equal(0, app.my_cats[0]._dress_id);
    }

    [Fact]
    public void ASavedHeadAndSuitAreShownAtStartAndAUsedItemDoesNotDrag()
    {
        Own(1, 1, "head", true);
        Own(3, 1, "dress", true);
        app.my_cats.Add(new Cat(1) { _head_id = 1, _dress_id = 3 });
        Build(1);
        Frame();
        Cat cat = Animal();
        // A saved dress covers arm1, body, arm2, leg1 and leg2 as dress1_1 to dress1_5; the saved
        // head shows as head1.
        Assert.Equal(new[] { "head1", "dress1_1", "dress1_2", "dress1_3", "dress1_4", "dress1_5" },
            new[] { cat.head, cat.arm1, cat.body, cat.arm2, cat.leg1, cat.leg2 }.Select(r => r.sprite.name));
        // A used item stays in its slot while the mouse moves.
        Press(Slot(0));
        Frame();
        MoveMouse(new Vector2(0, 0));
        Frame();
        Assert.Equal(Slot(0), (Vector2)FindObjectsOfType<DressItem>()[0].transform.position);
    }
}

public class BattleTests : GameTest
{
    EnemyController controller;
    Cat cat;
    Enemy enemy;

    /// <summary>
    /// A damage number prefab with the animator and text its FloatingText uses.
    /// </summary>
    static GameObject DamageText(string name)
    {
        GameObject prefab = Prefab(name);
        FloatingText text = prefab.AddComponent<FloatingText>();
        text.animator = prefab.AddComponent<Animator>();
        text.damageText = prefab.AddComponent<Text>();
        return prefab;
    }

    /// <summary>BattleScene: the owned cat 1 with that attack facing an enemy, their bars and damage numbers.</summary>
    void Build(int atk = 100)
    {
        SetScene("BattleScene");
        // With atk 100 the first test expects each hit to deal 100 to 109.
        app.my_cats.Add(new Cat(1) { min_atk = atk, max_atk = atk + 10 });
        Transform canvas = Make("Canvas", Vector2.zero).transform;
        controller = Wire(Make("EnemyController", Vector2.zero).AddComponent<EnemyController>());
        FloatingTextController numbers = Make("FloatingTextController", Vector2.zero).AddComponent<FloatingTextController>();
        numbers.popupText = DamageText("PlayerDamage");
        numbers.canvas = canvas.gameObject;

        // Cat at x -4 and enemy at x 4, each tagged and starting from its init_x.
        GameObject c = Make("Cat", new Vector2(-4, 0));
        c.tag = "Cat";
        c.AddComponent<Animator>();
        c.AddComponent<Collider2D>();
        cat = c.AddComponent<Cat>();
        cat.setId(1);
        cat.init_x = -4;
        cat.damagePopupText = DamageText("CatDamage");
        Wire(cat).canvas = canvas.gameObject;

        GameObject e = Make("Enemy", new Vector2(4, 0));
        e.tag = "Enemy";
        e.AddComponent<Animator>();
        e.AddComponent<Collider2D>();
        enemy = e.AddComponent<Enemy>();
        enemy.init_x = 4;
        enemy.damagePopupText = DamageText("EnemyDamage");
        enemy.canvas = canvas.gameObject;
    }

    static string Number(string name) => GameObject.Find(name + "(Clone)").GetComponent<FloatingText>().damageText.text;

    [Fact]
    public void CatAndEnemyChargeHitEachOtherShowTheDamageBackOffAndChargeAgain()
    {
        Build();
        // At 2.4 s the cat has not left its spot yet; by 3.5 s both sides have hit once.
        Run(2.4f);
        Assert.Equal(-4, cat.transform.position.x);
        Run(1.1f);
        Assert.InRange(app.damage, 100, 109);
        Assert.InRange(app.my_damage, 10, 19);
        // Each bar holds the damage taken so far, which after one exchange is that single hit.
        Assert.Equal((app.damage, app.my_damage), ((int)controller.hpSlider.value, (int)controller.myHpSlider.value));
        // PlayerDamage and CatDamage show app.damage; EnemyDamage shows my_damage.
        Assert.Equal((app.damage + "", app.damage + "", app.my_damage + ""), (Number("PlayerDamage"), Number("CatDamage"), Number("EnemyDamage")));
        Vector3 number = GameObject.Find("PlayerDamage(Clone)").transform.position;
        // The player number appears one unit left of and one unit above the enemy.
        Assert.Equal((enemy.transform.position.x - 1, enemy.transform.position.y + 1), (number.x, number.y));
        // Three seconds later both are back on their spots; two seconds on, a second hit raises
        // the bar.
        Run(3);
        Assert.Equal((-4, 4), (cat.transform.position.x, enemy.transform.position.x));
        float firstHit = controller.hpSlider.value;
        Run(2);
        Assert.True(controller.hpSlider.value > firstHit);
    }

    [Fact]
    public void EnemyHpGrowsWithTheLevel()
    {
        // Enemy hp is random, starting from 500 below level 10, 1000 at level 10 and 1500 at level
        // 20, up to 499 more. It also sets the bar's max.
        foreach ((int lv, int min) in new[] { (9, 500), (10, 1000), (20, 1500) })
        {
            app.now_lv = lv;
            EnemyController c = Wire(Make("EnemyController", Vector2.zero).AddComponent<EnemyController>());
            Frame();
            Assert.InRange(app.enemy_hp, min, min + 499);
            Assert.Equal(app.enemy_hp, c.hpSlider.maxValue);
        }
    }

    [Fact]
    public void AWinCountsOnceAndLeadsToTheNextBattle()
    {
        // Attack 1000 wins the first exchange by 3.5 s.
        Build(1000);
        Run(3.5f);
        Assert.Equal((1, false), (app.now_battle, enemy.gameObject.activeSelf));
        // A further atk event after the win does not count again.
        EventManager.TriggerEvent("atk");
        Assert.Equal(1, app.now_battle);
        // Four seconds on, the next ground shows. 4.1 s after that the scene has been loaded again
        // for the next battle, and this controller is destroyed.
        Run(4);
        Assert.True(controller.nextGroundObj.activeSelf);
        Run(4.1f);
        Assert.False(controller);
        Assert.Equal("BattleScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheLastWinGivesTheExitRewardAndResetsTheStreak()
    {
        // With two wins saved, the third is the last: the streak resets to 0 and the complete
        // popup shows.
        app.now_battle = 2;
        Build(1000);
        Run(7.6f);
        Assert.Equal((0, true), (app.now_battle, controller.completePopupObj.activeSelf));
        // The reward is either 5 to 19 fish or 50 to 99 exp, and the two reward panels never show
        // together.
        if (controller.getFishObj.activeSelf) Assert.InRange(app.fish, 305, 319);
        else Assert.InRange(app.now_exp, 50, 99);
        Assert.NotEqual(controller.getFishObj.activeSelf, controller.getExpObj.activeSelf);
        EventManager.TriggerEvent("clickBattleOk");
        Frame();
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ALossGoesBackToMainSceneFourSecondsLater()
    {
        // With 10 hp and no attack the cat loses. The streak is 0 at 7.2 s, and MainScene has
        // loaded by 7.7 s.
        app.my_hp = 10;
        Build(0);
        Run(7.2f);
        Assert.Equal((0, "BattleScene"), (app.now_battle, SceneManager.GetActiveScene().name));
        Run(0.5f);
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
    }
}

public class FishingTests : GameTest
{
    static readonly Vector2 startSpot = new Vector2(0, -9), stopSpot = new Vector2(3, -9);
    FishingStart start;
    FishManager manager;

    /// <summary>MainScene with the fishing spot, its stop button and FishManager.</summary>
    void Build()
    {
        MainScene.Build();
        // The start spot with its image, a hidden stop button, and a FishManager with a bite
        // prefab and food and fish icons.
        GameObject o = Make("FishingStart", startSpot);
        o.AddComponent<Collider2D>();
        start = o.AddComponent<FishingStart>();
        start.startImg = o.AddComponent<SpriteRenderer>();
        start.stopBtn = Make("FishStopBtn", stopSpot);
        start.stopBtn.AddComponent<Collider2D>();
        start.stopBtn.AddComponent<FishStopBtn>();
        start.stopBtn.SetActive(false);
        manager = Make("FishManager", Vector2.zero).AddComponent<FishManager>();
        manager.fishItemPrefab = Prefab("FishItem");
        manager.fishItemPrefab.AddComponent<FishItem>();
        manager.fishItemPrefab.AddComponent<Collider2D>();
        manager.foodObj = Icon("Food", 1);
        manager.fishObj = Icon("Fish", 0);
        Wire(manager);
        Run(0.1f);
    }

    /// <summary>Waits up to 15 s for a bite.</summary>
    static FishItem Bite()
    {
        // Stops at the first frame in which a bite exists; returns null when none came.
        for (int i = 0; i < 750 && FindObjectsOfType<FishItem>().Length == 0; i++) Frame();
        return FindObjectsOfType<FishItem>().SingleOrDefault();
    }

    [Fact]
    public void ACatFishesBitesComeAndGoATappedBitePaysAndStopPutsTheCatBack()
    {
        Build();
        GameObject cat = app.my_cats_obj[0];
        Vector2 home = cat.transform.position;
        // The cat starts in pose 30. After two taps on the start spot it stands at (0.06, 0.68) in
        // pose 50, and the stop button replaces the start image.
        cat.GetComponent<Animator>().SetInteger("Mosition", 30);
        Tap(startSpot);
        Run(1.1f);
        Tap(startSpot);
        Run(1.1f);
        Assert.Equal((new Vector2(0.06f, 0.68f), 50, true, false), ((Vector2)cat.transform.position,
            cat.GetComponent<Animator>().GetInteger("Mosition"), start.stopBtn.activeSelf, start.startImg.enabled));
        // A bite appears at (0.27, 0.59) and, if not tapped, is gone within 2.1 s.
        Assert.Equal(new Vector2(0.27f, 0.59f), (Vector2)Bite().transform.position);
        Run(2.1f);
        Assert.Empty(FindObjectsOfType<FishItem>());
        // A tapped bite adds 1 to 9 to the 600 fish and food held together, plus 5 exp.
        Tap(Bite().transform.position);
        Run(1.1f);
        Assert.InRange(app.fish + app.my_food1, 601, 609);
        Assert.Equal(5, app.now_exp);
        Tap(Bite().transform.position);
        Assert.Equal(3, Listeners("stopFish"));
        // Stop returns the cat home in pose 2, hides the stop button and shows the start image.
        // The bite tapped before it brings exp to 10, and no bites come afterwards.
        Tap(stopSpot);
        Run(1.1f);
        Assert.Equal((home, 2, false, true), ((Vector2)cat.transform.position, cat.GetComponent<Animator>().GetInteger("Mosition"),
            start.stopBtn.activeSelf, start.startImg.enabled));
        Assert.Equal(10, app.now_exp);
        Assert.Null(Bite());
    }

    [Fact]
    public void TheFishingPopupOkStartsTheBites()
    {
        Build();
        // OK on the fishing popup closes it and starts the bites.
        manager.fishPopup.SetActive(true);
        EventManager.TriggerEvent("fishingPopupOk");
        Assert.False(manager.fishPopup.activeSelf);
        Assert.NotNull(Bite());
    }
}

public class EffectTests : GameTest
{
    [Fact]
    public void PinchingZoomsTheCameraWithinItsBounds()
    {
        BuildCameraAndSound();
        Camera camera = Camera.main;
        camera.gameObject.AddComponent<PinchZoom>();
        void Pinch(float from, float to)
        {
            // The first touch stays at the origin while the second moves along x from from to to,
            // so the finger gap changes by to - from.
            SetTouches(new Touch(), new Touch { position = new Vector2(to, 0), deltaPosition = new Vector2(to - from, 0) });
            Frame();
        }
        // Spreading from 16 to 20 shrinks the size a little. A large pinch in clamps at 5.3 and a
        // large spread at 3.
        Pinch(16, 20);
        Assert.Equal(4.97f, camera.orthographicSize, 4);
        Pinch(1000, 20);
        Assert.Equal(5.3f, camera.orthographicSize);
        Pinch(20, 1000);
        Assert.Equal(3f, camera.orthographicSize);
        // A perspective camera changes field of view instead, clamped between 0.1 and 179.9.
        camera.orthographic = false;
        Pinch(16, 20);
        Assert.Equal(58.8f, camera.fieldOfView, 4);
        Pinch(1000, 20);
        Assert.Equal(179.9f, camera.fieldOfView);
        Pinch(20, 1000);
        Assert.Equal(0.1f, camera.fieldOfView);
    }

    [Fact]
    public void ADraggedItemFollowsTheMouseAndGoesBackWhenReleasedOverItselfUnlessAtTheOrigin()
    {
        BuildCameraAndSound();
        GameObject item = Make("Item", new Vector2(2, 2));
        item.AddComponent<Collider2D>();
        item.AddComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("item", typeof(Sprite));
        item.AddComponent<DragItem>();
        Frame();
        // Released at (4, 3) the item goes back to (2, 2), which is where the next press must find
        // it; released at the origin it stays there.
        foreach (Vector2 to in new[] { new Vector2(4, 3), Vector2.zero })
        {
            Press(new Vector2(2, 2));
            Frame();
            MoveMouse(to);
            Frame();
            Assert.Equal(to, (Vector2)item.transform.position);
            Release();
            Frame();
        }
        Assert.Equal(Vector2.zero, (Vector2)item.transform.position);
        // Dragged from the origin to (4, 3), it returns to (2, 2), the spot it started from.
        Press(Vector2.zero);
        Frame();
        MoveMouse(new Vector2(4, 3));
        Frame();
        Release();
        Frame();
        Assert.Equal(new Vector2(2, 2), (Vector2)item.transform.position);
    }

    [Fact]
    public void SpriteTextShowsItsParentsPositionOnItsSortingLayer()
    {
        GameObject sign = Make("Sign", new Vector2(1.5f, -2));
        SpriteRenderer back = sign.AddComponent<SpriteRenderer>();
        back.sortingLayerID = 3;
        back.sortingOrder = 7;
        // The label, a child of the sign, takes its parent's position as text and its parent's
        // sorting layer and order.
        GameObject label = Make("Label", new Vector2(1.5f, -2), sign.transform);
        Renderer renderer = label.AddComponent<Renderer>();
        TextMesh text = label.AddComponent<TextMesh>();
        label.AddComponent<SpriteText>();
        Frame();
        Assert.Equal(("1.5, -2", 3, 7), (text.text, renderer.sortingLayerID, renderer.sortingOrder));
    }

    [Fact]
    public void CloudsIconsAndDamageNumbersRemoveThemselves()
    {
        GameObject target = Make("Target", new Vector2(5, 0));
        // A cloud, an icon flying to target, and a damage number showing 42.
        Instantiate(Prefab("Cloud")).AddComponent<Cloud>();
        BalloonMove icon = Make("Icon", Vector2.zero).AddComponent<BalloonMove>();
        icon.type = 3;
        icon.toObj = target;
        FloatingText number = Make("Number", Vector2.zero).AddComponent<FloatingText>();
        number.animator = number.gameObject.AddComponent<Animator>();
        number.damageText = number.gameObject.AddComponent<Text>();
        number.SetText("42");
        Run(0.9f);
        Assert.Equal(("42", target), (number.damageText.text, icon.toObj));
        // By 1.1 s the number has removed itself and two components remain; a second later none
        // remain.
        Run(0.2f);
        Assert.False(number);
        Assert.Equal(2, FindObjectsOfType<MonoBehaviour>().Length);
        Run(1);
        Assert.Empty(FindObjectsOfType<MonoBehaviour>());
    }
}
