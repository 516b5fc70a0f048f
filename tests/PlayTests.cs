using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static MainScene;

public class DressTests : GameTest
{
    DressController dress;
    static readonly Vector2 headTab = new Vector2(-6, -7), dressTab = new Vector2(-4, -7), prev = new Vector2(4, -7), next = new Vector2(6, -7);
    static Vector2 Slot(int i) => new Vector2(-6 + i * 1.5f, -5);

    /// <summary>DressScene for the owned animal, with 8 slots, the type tabs and the page buttons.</summary>
    void Build(int animalId)
    {
        EngineHost.SetScene("DressScene");
        BuildCameraAndSound();
        if (animalId < 50) app.my_cats.Add(new Cat(animalId));
        else app.my_pandas.Add(new Cat(animalId));
        app.dress_cat_id = animalId;
        dress = Make("DressController", Vector2.zero).AddComponent<DressController>();
        dress.catPrefab = CatPrefab("Cat", "Cat");
        dress.pandaPrefab = CatPrefab("Panda", "Cat");
        Wire(dress);
        for (int i = 0; i < 8; i++)
        {
            GameObject slot = Make("Slot" + i, Slot(i));
            slot.tag = "Dress";
            slot.AddComponent<Collider2D>().size = new Vector2(0.5f, 0.5f);
            dress.view_list.Add(slot.AddComponent<SpriteRenderer>());
            Wire(slot.AddComponent<DressItem>());
        }
        foreach ((Vector2 spot, int type, bool tab) in new[] { (headTab, 1, true), (dressTab, 2, true), (next, 1, false), (prev, 2, false) })
        {
            GameObject button = Make("Button", spot);
            button.AddComponent<Collider2D>();
            if (tab) button.AddComponent<DressTypeTouch>().type = type;
            else button.AddComponent<DressNextTouch>().type = type;
        }
        EngineHost.Frame();
    }

    [Fact]
    public void TheDressTabShowsTheDressesPage()
    {
        Build(1);
        EngineHost.Tap(dressTab);
        Assert.Equal(("dress", "1/2"), (dress.now_type, dress.pageText.text));
    }
}

public class BattleTests : GameTest
{
    EnemyController controller;
    Cat cat;
    Enemy enemy;

    static GameObject DamageText(string name)
    {
        GameObject prefab = EngineHost.Prefab(name);
        FloatingText text = prefab.AddComponent<FloatingText>();
        text.animator = prefab.AddComponent<Animator>();
        text.damageText = prefab.AddComponent<Text>();
        return prefab;
    }

    /// <summary>BattleScene: the owned cat 1 (attack 100–109) facing an enemy, their bars and damage numbers.</summary>
    void Build()
    {
        EngineHost.SetScene("BattleScene");
        app.my_cats.Add(new Cat(1) { min_atk = 100, max_atk = 110 });
        Transform canvas = Make("Canvas", Vector2.zero).transform;
        controller = Wire(Make("EnemyController", Vector2.zero).AddComponent<EnemyController>());
        FloatingTextController numbers = Make("FloatingTextController", Vector2.zero).AddComponent<FloatingTextController>();
        numbers.popupText = DamageText("PlayerDamage");
        numbers.canvas = canvas.gameObject;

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

    [Fact]
    public void ThePlayersDamageNumberAppearsOverTheEnemy()
    {
        Build();
        EngineHost.Run(3.5f);
        GameObject number = GameObject.Find("PlayerDamage(Clone)");
        Assert.Equal(enemy.transform.position.x - 1, number.transform.position.x, 3);
        Assert.Equal(enemy.transform.position.y + 1, number.transform.position.y, 3);
        Assert.Equal(app.damage.ToString(), number.GetComponent<FloatingText>().damageText.text);
    }
}
