/*
 * Covers the shop, store purchases, the HUD, scene loading, sound, ads and JSON layout. Most tests
 * open a scene, fire the EventManager events the buttons would send, and read app state and UI
 * text. Store and ad tests set static test switches on UnityPurchasing, Advertisement and
 * RewardBasedVideoAd before acting. Error output goes to a StringWriter so log lines can be
 * asserted. JsonTests needs no scene and calls JsonHelper directly.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using CompleteProject;
using LocalizationEditor;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;
using static MainScene;
using static UnityEngine.EngineHost;
using static UnityEngine.Object;

public class ShopTests : GameTest
{
    ShopController shop;

    void Shop()
    {
        SetScene("ShopScene");
        BuildCameraAndSound();
        shop = Wire(Make("ShopController", Vector2.zero).AddComponent<ShopController>());
        Frame();
    }

    [Fact]
    public void ABoxCosts60FoodAndOpensInTwoHoursUpToThreeBoxes()
    {
        Shop();
        // The shop starts from the default 300 fish and 300 food, with the buy button showing.
        Assert.Equal(("300", "300", true, false), (shop.fishText.text, shop.food1Text.text, shop.buyBoxBtn.activeSelf, shop.boxFullBtn.activeSelf));
        // A box costs 60 food (300 to 240) and opens the bought popup with the box icon and the
        // count x 1.
        EventManager.TriggerEvent("buyShopBox");
        Assert.Equal(("240", true, true, false, "x 1"), (shop.food1Text.text, shop.buyedFishPopup.activeSelf, shop.boxIco.activeSelf,
            shop.fishIco.activeSelf, shop.buyCountText.text));
        Assert.InRange(app.my_boxs.Single().end_date, DateTime.Now.AddHours(1.99), DateTime.Now.AddHours(2));
        EventManager.TriggerEvent("closeShopBuyFishPopup");
        Assert.False(shop.buyedFishPopup.activeSelf);
        // Four buys in all, but the fourth is refused without charge: three boxes with ids 1 to 3
        // and 300 - 3 × 60 = 120 food. The full button replaces the buy button.
        for (int i = 0; i < 3; i++) EventManager.TriggerEvent("buyShopBox");
        Assert.Equal((120, "1 2 3", false, true), (app.my_food1, string.Join(" ", app.my_boxs.Select(b => b.id)),
            shop.buyBoxBtn.activeSelf, shop.boxFullBtn.activeSelf));
    }

    [Fact]
    public void WithoutSixtyFoodNoBoxIsBought()
    {
        // 59 food is one short of the price, so nothing is charged, added or shown.
        app.my_food1 = 59;
        Shop();
        EventManager.TriggerEvent("buyShopBox");
        Assert.Equal((59, 0, false), (app.my_food1, app.my_boxs.Count, shop.buyedFishPopup.activeSelf));
    }

    /// <summary>The store set-up is kept in Purchaser's statics, so each test starts it anew.</summary>
    Purchaser Store(StringWriter log)
    {
        // Both static fields are set to null by reflection. Console.SetError sends Purchaser's
        // error lines into log.
        foreach (string field in new[] { "m_StoreController", "m_StoreExtensionProvider" })
            typeof(Purchaser).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Console.SetError(log);
        Shop();
        return Make("Purchaser", Vector2.zero).AddComponent<Purchaser>();
    }

    [Fact]
    public void TheStoreAnswersUnpaidSoABuyAddsNothing()
    {
        var log = new StringWriter();
        Purchaser store = Store(log);
        Frame();
        // Without SetPaidForTest the purchases fail, so both counts stay at 300 and the failure
        // line names the product food400.
        store.BuyFish100();
        store.BuyFood400();
        Assert.Equal((300, 300, false), (app.fish, app.my_food1, shop.buyedFishPopup.activeSelf));
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'food400'", log.ToString());
    }

    [Fact]
    public void APaidBuyAddsItsAmountAndShowsIt()
    {
        UnityPurchasing.SetPaidForTest(true);
        Purchaser store = Store(new StringWriter());
        Frame();
        // Each row holds a buy, the fish and food totals after it, and the count shown. Totals
        // carry over: fish 300 + 100 + 200 + 400 = 1000, then food the same.
        foreach ((Action buy, int fish, int food, string shown) in new (Action, int, int, string)[] {
            (store.BuyFish100, 400, 300, "x 100"), (store.BuyFish200, 600, 300, "x 200"), (store.BuyFish400, 1000, 300, "x 400"),
            (store.BuyFood100, 1000, 400, "x 100"), (store.BuyFood200, 1000, 600, "x 200"), (store.BuyFood400, 1000, 1000, "x 400") })
        {
            buy();
            Assert.Equal((fish, food, shown, fish + "", food + ""), (app.fish, app.my_food1, shop.buyCountText.text, shop.fishText.text, shop.food1Text.text));
            // The fish icon shows only for fish buys, the ones that leave food at 300.
            Assert.Equal(food == 300, shop.fishIco.activeSelf);
        }
    }

    [Fact]
    public void RestoringNeedsTheStoreAndAnApplePlatform()
    {
        var log = new StringWriter();
        Purchaser store = Store(log);
        // Before the first Frame the store is not set up. After it, restoring is refused on a
        // non-Apple platform.
        store.RestorePurchases();
        Assert.Contains("Not initialized", log.ToString());
        Frame();
        store.RestorePurchases();
        Assert.Contains("Not supported on this platform", log.ToString());
    }
}

public class HudTests : GameTest
{
    [Fact]
    public void TheHudShowsTheCountsAndItsSettingsNameAndPhotoModeWork()
    {
        // The HUD starts from 300 fish, 300 food, level 1, an empty exp bar and the camp name My
        // Camp.
        Build();
        Frame();
        Assert.Equal(("300", "300", "1", 0f, "My Camp"), (hud.fishText.text, hud.food1Text.text, hud.lvText.text, hud.expSlider.value, hud.campNameText.text));
        app.fish = 5;
        EventManager.TriggerEvent("refreshFish");
        Assert.Equal("5", hud.fishText.text);

        EventManager.TriggerEvent("openSetup");
        Assert.Equal((true, true, "My Camp"), (hud.nonClickBgObj.activeSelf, hud.setupPopupObj.activeSelf, hud.setupCampNameText.text));
        // Setup OK copies the two sliders to the effect and music volumes.
        hud.soundSlider.value = 0.25f;
        hud.musicSlider.value = 0.5f;
        EventManager.TriggerEvent("clickSetupOk");
        Assert.Equal((0.25f, 0.5f, false), (SoundController.instance.efxSource.volume, SoundController.instance.bgmSource.volume, hud.setupPopupObj.activeSelf));

        EventManager.TriggerEvent("clickChangeName");
        Assert.True(hud.changeNamePopupObj.activeSelf);
        hud.campNameField.text = "Cat Town";
        EventManager.TriggerEvent("changeName");
        Assert.Equal(("Cat Town", "Cat Town", false), (app.camp_name, hud.setupCampNameText.text, hud.changeNamePopupObj.activeSelf));
        // An empty name is accepted as is.
        hud.campNameField.text = "";
        EventManager.TriggerEvent("changeName");
        Assert.Equal("", app.camp_name);

        // Photo mode shows only the camp name and the shot button; completeShot restores the other
        // buttons.
        GameObject[] shownInPhotos = { hud.campNameObj, hud.shotBtnObj };
        GameObject[] hiddenInPhotos = { hud.goPandaBtn, hud.topFishObj, hud.setupBtnObj, hud.cameraBtnObj, hud.bigFoodBtn, hud.shopBtn, hud.gachaBtn, hud.topFoodObj };
        EventManager.TriggerEvent("clickCamera");
        Assert.All(shownInPhotos, o => Assert.True(o.activeSelf));
        Assert.All(hiddenInPhotos, o => Assert.False(o.activeSelf));
        EventManager.TriggerEvent("completeShot");
        Assert.All(shownInPhotos, o => Assert.False(o.activeSelf));
        Assert.All(hiddenInPhotos, o => Assert.True(o.activeSelf));
        // clickPandaCamera leaves goPandaBtn shown and goCatBtn hidden.
        EventManager.TriggerEvent("clickPandaCamera");
        Assert.Equal((false, true), (hud.goCatBtn.activeSelf, hud.goPandaBtn.activeSelf));
    }

    [Fact]
    public void TheBoxPopupShowsTheTimeLeftItsFishPriceAndTheRewardOffer()
    {
        Build();
        Frame();
        // Box 1 has 119.5 minutes left; box 2 has none.
        app.my_boxs.Add(new BoxTimer { id = 1, end_date = DateTime.Now.AddMinutes(119.5) });
        app.my_boxs.Add(new BoxTimer { id = 2, end_date = DateTime.Now });
        app.select_box_id = 1;
        EventManager.TriggerEvent("showBoxPopup");
        // 119.5 minutes reads as 01 : 59, hours and whole minutes, and costs 119 fish, one per
        // whole minute left. The use button shows and the reward offer does not.
        Assert.Equal(("01 : 59", "119", true, false), (hud.timeText.text, hud.needBoxFishText.text, hud.boxFishUseObj.activeSelf, hud.boxFishOpenObj.activeSelf));
        Assert.Equal((true, true, false), (hud.boxPopupObj.activeSelf, hud.tu3Obj.activeSelf, hud.rewardFishPopup.activeSelf));
        EventManager.TriggerEvent("nonBGClick");
        Assert.False(hud.boxPopupObj.activeSelf);
        app.select_box_id = 2;
        // At its end time a box shows 00 : 00, costs 0, shows the open button and offers the
        // reward video.
        EventManager.TriggerEvent("showBoxPopup");
        Assert.Equal(("00 : 00", "0", false, true, true), (hud.timeText.text, hud.needBoxFishText.text, hud.boxFishUseObj.activeSelf,
            hud.boxFishOpenObj.activeSelf, hud.rewardFishPopup.activeSelf));
        EventManager.TriggerEvent("nonBGClick");
        // While the last reward date lies ahead, the offer stays closed.
        app.unityad_reward_last_date = DateTime.Now.AddMinutes(5);
        EventManager.TriggerEvent("showBoxPopup");
        Assert.False(hud.rewardFishPopup.activeSelf);
    }
}

public class SceneTests : GameTest
{
    [Fact]
    public void EachSceneEventShowsTheLoadingScreenAndLoadsItsBuildIndex()
    {
        foreach ((string go, int index) in new[] { ("goMainScene", 1), ("goDressScene", 2), ("goGachaScene", 3), ("goShopScene", 4), ("goPandaScene", 5) })
        {
            SceneLoader loader = Wire(Make("SceneLoader", Vector2.zero).AddComponent<SceneLoader>());
            Frame();
            string before = SceneManager.GetActiveScene().name;
            // Two frames after the event, the loading screen shows at 0.5 and the old scene is
            // still active. By the third frame the new scene has loaded and the loader is gone.
            EventManager.TriggerEvent(go);
            Frame();
            Frame();
            Assert.Equal((true, 0.5f, before), (loader.loadingScreen.activeSelf, loader.loadSlider.value, SceneManager.GetActiveScene().name));
            Frame();
            Assert.Equal((index, false), (SceneManager.GetActiveScene().buildIndex, (bool)loader));
        }
    }

    [Fact]
    public void ThePandaButtonLoadsPandaSceneAndMovingLoadsTheBattleAfterThreeSeconds()
    {
        Build();
        GameObject button = Make("PandaBtn", new Vector2(8, 6));
        button.AddComponent<Collider2D>();
        button.AddComponent<PandaBtn>();
        Frame();
        // moveScene opens the move popup over the background that blocks clicks.
        EventManager.TriggerEvent("moveScene");
        Assert.Equal((true, true), (hud.movePopupObj.activeSelf, hud.nonClickBgObj.activeSelf));
        Run(2.9f);
        // Tapping the panda button before 3 s loads PandaScene instead of the battle.
        Tap(button.transform.position);
        Assert.Equal("PandaScene", SceneManager.GetActiveScene().name);
        Build();
        Frame();
        // Left alone, the move leads to BattleScene between 2.9 s and 3.1 s.
        EventManager.TriggerEvent("moveScene");
        Run(2.9f);
        Assert.Equal("PandaScene", SceneManager.GetActiveScene().name);
        Run(0.2f);
        Assert.Equal("BattleScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void OneSoundControllerPlaysEachClipAndOutlivesTheScene()
    {
        BuildCameraAndSound();
        SoundController sound = SoundController.instance;
        // A second set-up leaves only one SoundController, the first.
        BuildCameraAndSound();
        Frame();
        Assert.Same(sound, FindObjectsOfType<SoundController>().Single());
        foreach (string play in new[] { "Touch", "TouchBox", "OpenBox", "Eat", "Fish" })
        {
            // Each playX method plays the effect source named after it, e.g. playTouchBox plays
            // touchBoxSource.
            typeof(SoundController).GetMethod("play" + play).Invoke(sound, null);
            Assert.Equal(char.ToLower(play[0]) + play.Substring(1) + "Source", sound.efxSource.lastPlayed.name);
        }
        sound.play(sound.touchSource);
        Assert.Same(sound.touchSource, sound.efxSource.lastPlayed);
        // The controller survives a scene load.
        SceneManager.LoadScene("ShopScene");
        Frame();
        Assert.True(sound);
    }
}

public class AdTests : GameTest
{
    UnityAd Ads()
    {
        Build();
        UnityAd ads = Make("UnityAd", Vector2.zero).AddComponent<UnityAd>();
        Frame();
        return ads;
    }

    [Fact]
    public void RewardVideosPayFishOrABoxAndInterstitialsPlayWhenLoaded()
    {
        Ads();
        // A finished fish video pays 70 fish (300 to 370), closes the reward box popup and sends
        // ten icons. It also blocks the next reward for five minutes.
        hud.rewardBoxPopupObj.SetActive(true);
        EventManager.TriggerEvent("playRewardFishAd");
        Run(1.1f);
        Assert.Equal((370, "370", false, 10), (app.fish, hud.fishText.text, hud.rewardBoxPopupObj.activeSelf, FindObjectsOfType<BalloonMove>().Length));
        Assert.InRange(app.unityad_reward_last_date, DateTime.Now.AddMinutes(4.9), DateTime.Now.AddMinutes(5));

        Count box = Heard("addRewardBox");
        // A box video fires addRewardBox once, loads the next video and blocks box rewards for ten
        // minutes.
        EventManager.TriggerEvent("playRewardBoxAd");
        Assert.Equal((1, true), (box.n, GoogleMobileAds.Api.RewardBasedVideoAd.Instance.IsLoaded()));
        Assert.InRange(app.admob_reward_last_date, DateTime.Now.AddMinutes(9.9), DateTime.Now.AddMinutes(10));

        Count none = Heard("nonPlayAd");
        // readyPlayAd marks an interstitial ready, and showPlayAd plays it and clears the mark. A
        // second showPlayAd with none ready fires nonPlayAd.
        EventManager.TriggerEvent("readyPlayAd");
        Assert.True(app.is_ready_ad);
        EventManager.TriggerEvent("showPlayAd");
        Assert.Equal((0, false), (none.n, app.is_ready_ad));
        EventManager.TriggerEvent("showPlayAd");
        Assert.Equal(1, none.n);
    }

    [Fact]
    public void ASkippedOrFailedVideoPaysNothingAndABoxRewardOfAnotherAmountGivesNoBox()
    {
        GoogleMobileAds.Api.RewardBasedVideoAd.loadFailsForTest = true;
        Ads();
        // Skipped and failed fish videos pay nothing and leave the reward date unset.
        foreach (ShowResult result in new[] { ShowResult.Skipped, ShowResult.Failed })
        {
            Advertisement.resultForTest = result;
            EventManager.TriggerEvent("playRewardFishAd");
        }
        Assert.Equal((300, default(DateTime)), (app.fish, app.unityad_reward_last_date));
        // A box reward of amount 2 never fires addRewardBox. The first request after the failed
        // load sets no date; the second sets the ten-minute date.
        GoogleMobileAds.Api.RewardBasedVideoAd.rewardAmountForTest = 2;
        Count box = Heard("addRewardBox");
        GoogleMobileAds.Api.RewardBasedVideoAd.loadFailsForTest = false;
        EventManager.TriggerEvent("playRewardBoxAd");
        Assert.Equal(default(DateTime), app.admob_reward_last_date);
        EventManager.TriggerEvent("playRewardBoxAd");
        Assert.Equal(0, box.n);
        Assert.InRange(app.admob_reward_last_date, DateTime.Now.AddMinutes(9.9), DateTime.Now.AddMinutes(10));
    }
}

public class JsonTests
{
    /// <summary>
    /// Joins lines with Environment.NewLine, the line break the formatter must emit.
    /// </summary>
    static string Lines(params string[] lines) => string.Join(Environment.NewLine, lines);

    [Fact]
    public void CompactJsonIsLaidOutWithFourSpaceIndents()
    {
        // Each member and array element gets its own line, with one four-space level per open
        // bracket and a space after each colon.
        Assert.Equal(Lines("{", "    \"a\": 1,", "    \"b\": [", "        1,", "        2", "    ],", "    \"c\": {", "        \"d\": \"x\"", "    }", "}"),
            JsonHelper.FormatJson("{\"a\":1,\"b\":[1,2],\"c\":{\"d\":\"x\"}}"));
    }

    [Fact]
    public void StringsKeepTheirBracketsCommasColonsAndEscapedQuotes()
    {
        // Brackets, commas and colons inside strings are copied as they are. An escaped quote does
        // not end a string, and an escaped backslash right before the closing quote does not hide
        // that quote.
        Assert.Equal(Lines("{", "    \"s\": \"a,b:[c]{d}\\\"e\",", "    \"t\": \"x\\\\\"", "}"),
            JsonHelper.FormatJson("{\"s\":\"a,b:[c]{d}\\\"e\",\"t\":\"x\\\\\"}"));
    }
}
