// The host's part, which Unity plays in the game: it builds MainScene from the game's real
// components, as the scene would hold them, runs it on the engine stand-in in stubs/ and taps what
// a player would tap. Scenes and art are not part of these scripts, so the objects are plain.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class MainScene
{
    /// <summary>The scenes of the build, by the build indexes the scripts load.</summary>
    public static readonly string[] buildScenes = { "StartScene", "MainScene", "DressScene", "GachaScene", "ShopScene", "PandaScene", "BattleScene" };

    public static readonly Vector2 fishBalloonSpot = new Vector2(-3, 6), foodBalloonSpot = new Vector2(3, 6);

    public static UIController hud;

    public static GameObject Make(string name, Vector2 position, Transform parent = null)
    {
        var o = new GameObject(name);
        o.transform.SetParent(parent, false);
        o.transform.position = position;
        return o;
    }

    /// <summary>
    /// Gives each field the scene would fill (objects, texts, sliders, images, input fields, sprite
    /// renderers) that is still empty an object of its own under the component, named after the
    /// field. Objects start hidden, as the scene's popups and panels do.
    /// </summary>
    public static T Wire<T>(T script) where T : Component
    {
        foreach (FieldInfo f in typeof(T).GetFields())
        {
            if (f.GetValue(script) != null) continue;
            if (f.FieldType == typeof(GameObject))
            {
                GameObject o = Make(f.Name, script.transform.position, script.transform);
                o.SetActive(false);
                f.SetValue(script, o);
            }
            else if (typeof(Component).IsAssignableFrom(f.FieldType) && !typeof(MonoBehaviour).IsAssignableFrom(f.FieldType) && f.FieldType != typeof(Transform))
            {
                GameObject o = Make(f.Name, script.transform.position, script.transform);
                f.SetValue(script, typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(f.FieldType).Invoke(o, null));
            }
        }
        return script;
    }

    /// <summary>A reward icon that flies to the counter of its type (0 fish, 1 food, 2 heart).</summary>
    public static GameObject Icon(string name, int type)
    {
        GameObject prefab = EngineHost.Prefab(name);
        prefab.AddComponent<BalloonMove>().type = type;
        return prefab;
    }

    public static GameObject CatPrefab(string name, string tag)
    {
        GameObject prefab = EngineHost.Prefab(name);
        prefab.tag = tag;
        prefab.AddComponent<Animator>();
        prefab.AddComponent<Collider2D>();
        Cat cat = prefab.AddComponent<Cat>();
        GameObject button = Make("DressBtn", new Vector2(0, 1.2f), prefab.transform);
        button.AddComponent<DressBtn>();
        button.AddComponent<Collider2D>();
        button.SetActive(false);
        cat.dressBtn = button;
        GameObject bowl = Make("Eat", new Vector2(1.2f, 0), prefab.transform);
        bowl.AddComponent<Collider2D>();
        Eat eat = bowl.AddComponent<Eat>();
        eat.expObj = Icon("Heart", 2);
        Wire(eat);
        Wire(cat);
        return prefab;
    }

    /// <summary>What every scene holds: the main camera and the SoundController.</summary>
    public static void BuildCameraAndSound()
    {
        GameObject camera = Make("Main Camera", Vector2.zero);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>().orthographic = true;

        GameObject sound = Make("SoundController", Vector2.zero);
        SoundController soundController = sound.AddComponent<SoundController>();
        soundController.efxSource = sound.AddComponent<AudioSource>();
        soundController.bgmSource = sound.AddComponent<AudioSource>();
        foreach (string clip in new[] { "touchSource", "touchBoxSource", "openBoxSource", "eatSource", "fishSource" })
            typeof(SoundController).GetField(clip).SetValue(soundController, Resources.Load(clip, typeof(AudioClip)));
    }

    public static void Build()
    {
        BuildCameraAndSound();

        Wire(Make("SceneLoader", Vector2.zero).AddComponent<SceneLoader>());
        hud = Make("UI", new Vector2(0, -6)).AddComponent<UIController>();
        hud.fishObj = Icon("Fish", 0);
        Wire(hud).expSlider.maxValue = 500;
        hud.shotBtnObj.AddComponent<Image>();

        Make("RootFish", new Vector2(-8, 5));
        Make("RootFood1", new Vector2(-6, 5));
        Make("RootHeart", new Vector2(-4, 5));
        for (int type = 0; type < 2; type++)
        {
            GameObject o = Make("Balloon" + type, type == 0 ? fishBalloonSpot : foodBalloonSpot);
            o.AddComponent<Collider2D>();
            Balloon balloon = o.AddComponent<Balloon>();
            balloon.id = type + 1;
            balloon.type = type;
            balloon.fishObj = Icon("Fish", 0);
            balloon.heartObj = Icon("Heart", 2);
        }

        CatController cats = Make("CatController", Vector2.zero).AddComponent<CatController>();
        cats.catParent = Make("Cats", Vector2.zero).transform;
        cats.catPrefab = CatPrefab("Cat", "Cat");

        TodayReward reward = Make("TodayReward", new Vector2(0, -3)).AddComponent<TodayReward>();
        reward.foodObj = Icon("Food", 1);
        reward.fishObj = Icon("Fish", 0);
        Wire(reward);
    }

    public static string Hud() =>
        $"fish {hud.fishText.text}  food {hud.food1Text.text}  level {hud.lvText.text}  exp {hud.expSlider.value}/{hud.expSlider.maxValue}";
}

class Program
{
    static void Main()
    {
        EngineHost.buildScenes = MainScene.buildScenes;
        EngineHost.SetScene("MainScene");
        MainScene.Build();
        EngineHost.Run(1);
        Console.WriteLine("Scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Console.WriteLine("HUD: " + MainScene.Hud());

        GameObject cat = App.getInstance.my_cats_obj[0];
        Console.WriteLine($"Starter cat {cat.GetComponent<Cat>().id} stands at {cat.transform.position}, motion {cat.GetComponent<Animator>().GetInteger("Mosition")}");
        EngineHost.Tap(cat.transform.position);
        Console.WriteLine("Tapped the cat: its dress button is " + (cat.GetComponent<Cat>().dressBtn.activeSelf ? "shown" : "hidden"));

        EngineHost.Tap(MainScene.fishBalloonSpot);
        Console.WriteLine("Tapped the fish balloon: " + MainScene.Hud());
        EngineHost.Tap(MainScene.foodBalloonSpot);
        Console.WriteLine("Tapped the food balloon: " + MainScene.Hud());
        EngineHost.Run(2.5f);
        Console.WriteLine("Balloons shown: " + (GameObject.Find("Balloon0") != null) + ", " + (GameObject.Find("Balloon1") != null));
        Console.WriteLine("Scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
}
