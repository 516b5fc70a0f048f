/*
 * Plays the level, camp, balloon, feeding, quest, daily reward and tutorial rules through scene
 * objects built on the spot. Each test sets up only the components it needs, using helpers from
 * GameTest and MainScene. It then drives them with frames, taps, timed runs and EventManager
 * events, and checks both the shared app state and what is visible. Saved progress lives on app,
 * so Reload, which restarts the active scene, is how a test checks what survives a restart. Camp
 * and Quest set every field before the Frame that starts the component.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static MainScene;
using static UnityEngine.EngineHost;
using static UnityEngine.Object;

public class LevelTests : GameTest
{
    [Fact]
    public void ExpAddsUpToOneLevelPerCallKeepingTheSurplus()
    {
        // Counts showLvUp events, so each step can check how many level-ups fired so far.
        Count lvUp = Heard("showLvUp");
        app.addExp(499);
        Assert.Equal((1, 499, 0), (app.now_lv, app.now_exp, lvUp.n));
        // 499 + 701 = 1200 exp. One level takes 500, so this call ends at level 2 with 700 left
        // instead of jumping two levels at once.
        app.addExp(701);
        Assert.Equal((2, 700, 1), (app.now_lv, app.now_exp, lvUp.n));
        // A zero gain still settles the surplus: 700 - 500 leaves 200 at level 3, with a second
        // showLvUp.
        app.addExp(0);
        Assert.Equal((3, 200, 2), (app.now_lv, app.now_exp, lvUp.n));
    }

    [Fact]
    public void TheLevelUpPopupShowsTheNewLevelAndOkHidesIt()
    {
        Build();
        Frame();
        // 600 exp reaches level 2 with 100 left over. The popup text, the level text and the exp
        // slider must all show it.
        app.addExp(600);
        Assert.Equal((true, "2", "2", 100f), (hud.lvUpPopupObj.activeSelf, hud.lvUpText.text, hud.lvText.text, hud.expSlider.value));
        // Outside PandaScene a level-up leaves add_lv_box unset; the PandaScene half below checks
        // the opposite.
        Assert.False(app.add_lv_box);
        EventManager.TriggerEvent("clickLvUpPopupOk");
        Assert.False(hud.lvUpPopupObj.activeSelf);
        // The same level-up path, now in PandaScene: 100 + 500 reaches level 3 and must set
        // add_lv_box.
        SetScene("PandaScene");
        app.addExp(500);
        Assert.True(app.add_lv_box);
    }
}

public class CampTests : GameTest
{
    /// <summary>
    /// Builds a CatController of the given type (0 for the cat camp, 1 for the panda camp below)
    /// with its parent and both prefabs, then runs one frame so it lays out the camp.
    /// </summary>
    CatController Camp(int type)
    {
        CatController camp = Make("CatController", Vector2.zero).AddComponent<CatController>();
        camp.type = type;
        camp.catParent = Make("Cats", Vector2.zero).transform;
        camp.catPrefab = CatPrefab("Cat", "Cat");
        camp.pandaPrefab = CatPrefab("Panda", "Cat");
        Frame();
        return camp;
    }

    /// <summary>
    /// Reloads the active scene and lets it start. The saved lists on app stay, so what a later
    /// Camp builds shows what a restart keeps.
    /// </summary>
    static void Reload()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        Frame();
    }

    /// <summary>
    /// Reads the animator integer named Mosition, which these tests treat as the pose an animal
    /// holds on its spot.
    /// </summary>
    static int Motion(GameObject o) => o.GetComponent<Animator>().GetInteger("Mosition");

    /// <summary>
    /// A null spot means the animal stands where no saved spot lies. A spot motion of 99 allows any
    /// pose from 0 to 3; any other value must match exactly.
    /// </summary>
    static void AssertOnSpot(Position spot, int motion)
    {
        Assert.NotNull(spot);
        if (spot.motion == 99) Assert.InRange(motion, 0, 3);
        else Assert.Equal(spot.motion, motion);
    }

    [Fact]
    public void TheFirstRunSavesTheSpotsAndSpawnsTheStarterCat()
    {
        // With nothing saved, the first start stores all 20 cat spots and spawns only cat 1.
        Camp(0);
        GameObject cat = Assert.Single(app.my_cats_obj);
        Assert.Equal((20, 1, 1), (app.my_positions.Count, app.my_cats.Single().id, cat.GetComponent<Cat>().id));
        // The starter cat must stand on one of the stored spots, in that spot's pose.
        AssertOnSpot(app.my_positions.Find(p => p.position.Equals((Vector2)cat.transform.position)), Motion(cat));
    }

    [Fact]
    public void ThePandaCampStartsWith31SpotsAndPanda50WhoEatsPandaFood()
    {
        // The panda camp needs the camera and sound objects before it starts.
        SetScene("PandaScene");
        BuildCameraAndSound();
        Camp(1);
        GameObject panda = Assert.Single(app.my_pandas_obj);
        Assert.Equal((31, 50), (app.my_panda_positions.Count, panda.GetComponent<Cat>().id));
        AssertOnSpot(app.my_panda_positions.Find(p => p.position.Equals((Vector2)panda.transform.position)), Motion(panda));
        // Pose 4 followed by refreshTime brings the bowl out, as in the feeding tests. For a panda
        // the bowl then serves panda_food.
        panda.GetComponent<Animator>().SetInteger("Mosition", 4);
        EventManager.TriggerEvent("refreshTime");
        Eat bowl = FindObjectsOfType<Eat>().Single();
        Tap(bowl.transform.position);
        Assert.Equal("panda_food", bowl.food.sprite.name);
    }

    [Fact]
    public void LaterRunsGiveEveryCatItsOwnSpotAndRebuildTheSameCampUntilExpiry()
    {
        Camp(0);
        // Adds cats 2 to 20, so the next start must place twenty cats on twenty spots.
        for (int id = 2; id <= 20; id++) app.my_cats.Add(new Cat(id));
        Reload();
        Camp(0);
        // The placement is kept for three minutes from this start; the range allows for the time
        // the test itself takes.
        Assert.InRange(app.cat_position_date, DateTime.Now.AddMinutes(2.9), DateTime.Now.AddMinutes(3));
        Assert.Equal(Enumerable.Range(1, 20), app.cat_positions.Select(p => p.cat_id).OrderBy(id => id));
        // Distinct positions: no two cats share a spot.
        Assert.Equal(20, app.cat_positions.Select(p => p.position).Distinct().Count());
        Assert.DoesNotContain(app.cat_positions, p => p == null);
        foreach (CatPosition placed in app.cat_positions)
            AssertOnSpot(app.my_positions.Find(p => p.position.Equals(placed.position)), placed.motion);
        // Records id, position and pose so the next start can be compared with this one.
        var saved = app.cat_positions.Select(p => (p.cat_id, p.position, p.motion)).ToList();

        Reload();
        Camp(0);
        // Within those three minutes a restart rebuilds the same cats in the same order, on the
        // same spots and poses, instead of placing them anew.
        Assert.Equal(saved, app.my_cats_obj.Select(o => (o.GetComponent<Cat>().id, (Vector2)o.transform.position, Motion(o))));
    }

    [Fact]
    public void ABalloonPaysHidesForTwoMinutesAndSendsItsIconsToTheCounter()
    {
        Build();
        Frame();
        // The food balloon pays 2 food (300 to 302) and 15 exp. Afterwards GameObject.Find no
        // longer returns Balloon1.
        Tap(foodBalloonSpot);
        Assert.Equal((302, 15, false), (app.my_food1, app.now_exp, GameObject.Find("Balloon1") != null));
        // Balloon id 2 gets an end time two minutes ahead.
        Assert.InRange(app.my_balloon.Single(b => b.id == 2).end_dt, DateTime.Now.AddMinutes(1.9), DateTime.Now.AddMinutes(2));
        // A quarter second later two heart icons are flying. 0.1 s after that, the first must have
        // moved left toward RootHeart.
        Run(0.25f);
        BalloonMove[] hearts = FindObjectsOfType<BalloonMove>();
        Assert.Equal(2, hearts.Length);
        float before = hearts[0].transform.position.x;
        Run(0.1f);
        Assert.Equal("RootHeart", hearts[0].toObj.name);
        Assert.True(hearts[0].transform.position.x < before);
        // Within two more seconds every icon has arrived and removed itself.
        Run(2);
        Assert.Empty(FindObjectsOfType<BalloonMove>());
        // The fish balloon pays 3 fish (300 to 303) and leaves food at 302.
        Tap(fishBalloonSpot);
        Assert.Equal((303, 302), (app.fish, app.my_food1));
    }

    [Fact]
    public void ABalloonStaysHiddenWhileItsTimeIsAheadAndShowsOnceItIsOver()
    {
        // Builds a type 1 balloon on the food balloon spot with a heart icon, and starts it.
        Balloon PlaceBalloon()
        {
            BuildCameraAndSound();
            GameObject o = Make("Balloon", foodBalloonSpot);
            o.AddComponent<Collider2D>();
            Balloon b = o.AddComponent<Balloon>();
            b.type = 1;
            b.heartObj = Icon("Heart", 2);
            Frame();
            return b;
        }
        // The first tap saves this balloon's end time; the balloon built after the reload must
        // read it back.
        PlaceBalloon();
        Tap(foodBalloonSpot);
        Reload();
        Balloon balloon = PlaceBalloon();
        EventManager.TriggerEvent("refreshTime");
        Assert.False(balloon.gameObject.activeSelf);
        // Moving its own end time to now lets the next refreshTime show it again.
        balloon.end_dt = DateTime.Now;
        EventManager.TriggerEvent("refreshTime");
        Assert.True(balloon.gameObject.activeSelf);
        // Expiring the saved entry before a reload makes the balloon start shown.
        app.my_balloon[0].end_dt = DateTime.Now;
        Reload();
        Assert.True(PlaceBalloon().gameObject.activeSelf);
    }

    [Fact]
    public void BigFoodPaysTwoFoodATapForFiftyTapsUntilCompleted()
    {
        Build();
        GameObject o = Make("BigFood", new Vector2(0, -8));
        o.AddComponent<Collider2D>();
        o.AddComponent<BigFood>().foodObj = Icon("Food", 1);
        Frame();
        // One tap pays 2 food; after 0.15 s both of its type 1 icons are in the air.
        Tap(o.transform.position);
        Run(0.15f);
        Assert.Equal((302, 2), (app.my_food1, FindObjectsOfType<BalloonMove>().Count(b => b.type == 1)));
        // Fifty more taps make 51 in all, but only 50 pay: 300 + 50 × 2 = 400.
        for (int i = 0; i < 50; i++) Tap(o.transform.position);
        Run(0.2f);
        Assert.Equal(400, app.my_food1);
        // completeBigFood destroys the object by the next frame. Assert.False passes because a
        // destroyed Unity object converts to false.
        EventManager.TriggerEvent("completeBigFood");
        Frame();
        Assert.False(o);
    }

    [Fact]
    public void FeedingTakesAFoodGivesExpAndHeartsAndHidesTheBowlForTwoMinutes()
    {
        Build();
        Frame();
        GameObject cat = app.my_cats_obj[0];
        cat.GetComponent<Animator>().SetInteger("Mosition", 4);
        EventManager.TriggerEvent("refreshTime");
        Eat bowl = FindObjectsOfType<Eat>().Single();
        Tap(bowl.transform.position);
        // Feeding costs one food (300 to 299) and gives 20 exp and five icons. It switches the cat
        // to pose 30 and hides the bowl.
        Run(0.6f);
        Assert.Equal((299, 20, 5, 30, "food1", false), (app.my_food1, app.now_exp, FindObjectsOfType<BalloonMove>().Length,
            Motion(cat), bowl.food.sprite.name, bowl.gameObject.activeSelf));
        // The hidden bowl's end time, saved in my_eats, lies two minutes ahead.
        Assert.InRange(app.my_eats.Single().end_dt, DateTime.Now.AddMinutes(1.9), DateTime.Now.AddMinutes(2));
    }

    [Fact]
    public void TheBowlShowsOnceItsTimeIsOverWhileTheCatSitsOrLiesAndFeedsWithNoFoodLeft()
    {
        Build();
        Run(0.1f);
        Animator cat = app.my_cats_obj[0].GetComponent<Animator>();
        // Pose 2 brings the bowl out, and only then can FindObjectsOfType, which skips inactive
        // objects, find it.
        cat.SetInteger("Mosition", 2);
        EventManager.TriggerEvent("refreshTime");
        Eat bowl = FindObjectsOfType<Eat>().Single();
        // Pose 0 hides the bowl again, even though no end time holds it back.
        cat.SetInteger("Mosition", 0);
        EventManager.TriggerEvent("refreshTime");
        Assert.False(bowl.gameObject.activeSelf);
        cat.SetInteger("Mosition", 4);
        EventManager.TriggerEvent("refreshTime");
        // With no food left the tap still feeds: food stays at 0 and exp still rises to 20.
        app.my_food1 = 0;
        Tap(bowl.transform.position);
        Assert.Equal((0, 20), (app.my_food1, app.now_exp));
        // After feeding, pose 2 no longer shows the bowl until its end time passes.
        cat.SetInteger("Mosition", 2);
        EventManager.TriggerEvent("refreshTime");
        Assert.False(bowl.gameObject.activeSelf);
        bowl.end_dt = DateTime.Now;
        EventManager.TriggerEvent("refreshTime");
        Assert.True(bowl.gameObject.activeSelf);
    }

    [Fact]
    public void TappingACatTogglesItsDressButtonWhichOpensTheDressScene()
    {
        Build();
        Frame();
        Cat cat = app.my_cats_obj[0].GetComponent<Cat>();
        // Each tap on the cat toggles its dress button; the third tap shows it again for the next
        // step.
        Tap(cat.transform.position);
        Assert.True(cat.dressBtn.activeSelf);
        Tap(cat.transform.position);
        Assert.False(cat.dressBtn.activeSelf);
        Tap(cat.transform.position);
        Count dressScene = Heard("goDressScene");
        // The button stores the cat's id, fires goDressScene once and leads to DressScene within
        // 0.1 s.
        Tap(cat.dressBtn.transform.position);
        Run(0.1f);
        Assert.Equal((1, 1, "DressScene"), (app.dress_cat_id, dressScene.n, SceneManager.GetActiveScene().name));
    }

    /// <summary>
    /// Starts a QuestController, wired to its scene objects, together with the camera and sound it
    /// needs.
    /// </summary>
    static QuestController Quests()
    {
        BuildCameraAndSound();
        return Wire(Make("QuestController", Vector2.zero).AddComponent<QuestController>());
    }

    /// <summary>
    /// Builds quest id at spot with its food cost, a sprite, a collider, a Cloud prefab and a
    /// result object on the same spot.
    /// </summary>
    static QuestItem Quest(int id, int cost, Vector2 spot)
    {
        GameObject o = Make("Quest" + id, spot);
        o.AddComponent<SpriteRenderer>();
        o.AddComponent<Collider2D>();
        QuestItem quest = o.AddComponent<QuestItem>();
        quest.id = id;
        quest.food1 = cost;
        quest.cloudObj = Prefab("Cloud");
        quest.cloudObj.AddComponent<Cloud>();
        quest.resultObj = Make("Result" + id, spot);
        return quest;
    }

    [Fact]
    public void AnAffordableQuestSpendsItsFoodOpensItsSpotAndGivesExp()
    {
        QuestController popup = Quests();
        QuestItem quest = Quest(1, 100, new Vector2(0, 4));
        // is_position makes the quest open a camp spot; position_x becomes that spot's x, with y
        // at 0.
        quest.is_position = true;
        quest.position_x = 7;
        Frame();
        // An affordable quest (100 of the 300 food held) shows obj_box2; the one that costs too
        // much in the next test shows obj_box1.
        Assert.Equal("obj_box2", quest.GetComponent<SpriteRenderer>().sprite.name);
        Tap(quest.transform.position);
        // The popup shows the cost, the food held, the OK button and the tu2 tutorial panel.
        Assert.Equal((true, "/100", "300 ", true, true), (popup.popupObj.activeSelf, popup.needFood1.text, popup.myFood1.text,
            popup.okBtn.activeSelf, popup.tu2Obj.activeSelf));
        EventManager.TriggerEvent("clickQuestOk");
        // OK spends 100 food, gives 200 exp, hides the quest, shows its result and closes the
        // popup.
        Assert.Equal((200, 200, false, true, false), (app.my_food1, app.now_exp, quest.gameObject.activeSelf,
            quest.resultObj.activeSelf, popup.popupObj.activeSelf));
        Assert.Equal(new Vector2(7, 0), app.my_positions.Single().position);
        Assert.DoesNotContain(app.my_positions, p => p == null);
        // One cloud plays and is gone after 2.1 s.
        Assert.Single(FindObjectsOfType<Cloud>());
        Run(2.1f);
        Assert.Empty(FindObjectsOfType<Cloud>());
    }

    [Fact]
    public void OnlyTheChosenQuestCompletesAndStaysDoneAndAPandaQuestOpensAPandaSpot()
    {
        QuestController popup = Quests();
        // Quest 1 costs 1000, more than the 300 food held, so its popup shows no OK button.
        QuestItem dear = Quest(1, 1000, new Vector2(0, 4));
        QuestItem panda = Quest(2, 100, new Vector2(3, 4));
        panda.is_position = true;
        panda.type = 1;
        Frame();
        Assert.Equal("obj_box1", dear.GetComponent<SpriteRenderer>().sprite.name);
        Tap(dear.transform.position);
        Assert.False(popup.okBtn.activeSelf);
        // tu2Ok closes the tutorial panel, and it stays closed for the panda quest's popup.
        EventManager.TriggerEvent("tu2Ok");
        Tap(panda.transform.position);
        Assert.Equal((true, false), (popup.okBtn.activeSelf, popup.tu2Obj.activeSelf));
        // OK completes only the quest whose popup is open. Quest 2 goes into complete_quests while
        // quest 1 stays.
        EventManager.TriggerEvent("clickQuestOk");
        Assert.Equal((200, 2, true), (app.my_food1, app.complete_quests.Single(), dear.gameObject.activeSelf));
        // A type 1 quest adds its spot to the panda spots, not the cat spots.
        Assert.Equal((1, 0), (app.my_panda_positions.Count, app.my_positions.Count));
        // After a restart a completed quest starts hidden, with its result shown.
        Reload();
        Quests();
        panda = Quest(2, 100, new Vector2(3, 4));
        Frame();
        Assert.Equal((false, true), (panda.gameObject.activeSelf, panda.resultObj.activeSelf));
    }

    [Fact]
    public void TheDailyRewardPaysTheDayAndComesBackIn21Hours()
    {
        // With tutorial 7 done and no reward date set, the popup shows Day 1 at start.
        app.is_tutorial7 = false;
        Build();
        Frame();
        TodayReward reward = FindObjectsOfType<TodayReward>().Single();
        Assert.Equal((true, "Day 1"), (reward.todayRewardPopup.activeSelf, reward.dayName.text));
        // OK pays day 1's 20 food (300 to 320), advances today_count to 2, sends five food icons
        // and opens the tu1 panel.
        EventManager.TriggerEvent("todayRewardOk");
        Run(0.6f);
        Assert.Equal((320, "320", 2, false, true), (app.my_food1, hud.food1Text.text, app.today_count,
            reward.todayRewardPopup.activeSelf, reward.tu1Obj.activeSelf));
        Assert.Equal(5, FindObjectsOfType<BalloonMove>().Count(b => b.type == 1));
        Assert.InRange(app.today_reward_date, DateTime.Now.AddHours(20.9), DateTime.Now.AddHours(21));
    }

    [Fact]
    public void NoDailyRewardBeforeTheWaitAndDaySevenPays150FishThenDayOne()
    {
        app.is_tutorial7 = false;
        // A reward date an hour ahead keeps the popup closed at start.
        app.today_reward_date = DateTime.Now.AddHours(1);
        Build();
        Frame();
        TodayReward reward = FindObjectsOfType<TodayReward>().Single();
        Assert.False(reward.todayRewardPopup.activeSelf);
        // Day 7 pays 150 fish (300 to 450) and wraps today_count back to 1. With tutorial 1 done,
        // tu1 stays closed.
        app.today_count = 7;
        app.is_tutorial1 = false;
        EventManager.TriggerEvent("todayRewardOk");
        Assert.Equal((450, 1, false), (app.fish, app.today_count, reward.tu1Obj.activeSelf));
    }

    /// <summary>
    /// At each step the given panel must be the only one of the set showing, and its tu event then
    /// moves on to the next. After the last step none may show.
    /// </summary>
    static void StepThrough(int first, params GameObject[] panels)
    {
        for (int i = 0; i < panels.Length; i++)
        {
            Assert.Same(panels[i], Assert.Single(panels, p => p.activeSelf));
            EventManager.TriggerEvent("tu" + (first + i) + "Ok");
        }
        Assert.DoesNotContain(panels, p => p.activeSelf);
    }

    [Fact]
    public void TheTutorialPanelsAdvanceInOrderAndTheLastLoadsMainSceneWithTheDailyReward()
    {
        // The first start runs tutorial panels 4 to 7 in StartScene.
        SetScene("StartScene");
        Build();
        Frame();
        StepThrough(4, hud.tu4Obj, hud.tu5Obj, hud.tu6Obj, hud.tu7Obj);
        // The last panel loads build index 1, where the daily reward popup is waiting.
        Run(0.1f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Build();
        Frame();
        Assert.True(FindObjectsOfType<TodayReward>().Single().todayRewardPopup.activeSelf);
    }

    [Fact]
    public void ThePandaTutorialRunsOnceThroughItsThreePanels()
    {
        SetScene("PandaScene");
        // The panda tutorial uses panels 8 to 10 and clears is_tutorial_panda when done, so after
        // a restart tu8 no longer shows.
        TutorialManager tutorial = Wire(Make("TutorialManager", Vector2.zero).AddComponent<TutorialManager>());
        Frame();
        StepThrough(8, tutorial.tu8Obj, tutorial.tu9Obj, tutorial.tu10Obj);
        Assert.False(app.is_tutorial_panda);
        Reload();
        tutorial = Wire(Make("TutorialManager", Vector2.zero).AddComponent<TutorialManager>());
        Frame();
        Assert.False(tutorial.tu8Obj.activeSelf);
    }
}
