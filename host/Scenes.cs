// Host: the four scene files, built as the scripts read them.
using UnityEngine;

/// <summary>
/// The four scenes, as their scene files would place them: the scene script, every field it and its
/// children read, and the prefabs those fields name. Positions are in anchor space (0..540, 0..960).
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Thirteen fruit positions in anchor space, in rows from the top (y about 830) down to one at
    /// y 460.
    /// </summary>
    static readonly Vector2[] cells =
    {
        new Vector2(150, 820), new Vector2(270, 840), new Vector2(390, 820), new Vector2(90, 720), new Vector2(210, 730),
        new Vector2(330, 730), new Vector2(450, 720), new Vector2(150, 630), new Vector2(270, 640), new Vector2(390, 630),
        new Vector2(210, 540), new Vector2(330, 540), new Vector2(270, 460)
    };

    /// <summary>
    /// Popups register here as well, so Main's single call fills both the scene and the prefab
    /// tables.
    /// </summary>
    public static void Register()
    {
        UnityPlayer.Scenes["Scene_Intro"] = Intro;
        UnityPlayer.Scenes["Scene_Tree"] = Tree;
        UnityPlayer.Scenes["Scene_Basket"] = Basket;
        UnityPlayer.Scenes["Scene_Explore"] = Explore;
        Popups.Register();
    }

    static void Intro()
    {
        // The loading label stands at (270, 200) in anchor space, in the horizontal middle of the
        // 540 width.
        Scene_Intro intro = Make.Scene<Scene_Intro>(out GameObject anchor);
        intro.label_loading = Make.Label(anchor, "label_loading", 270, 200);
        // The settings object is created at the root, outside the scene hierarchy, and carries the
        // three platform managers.
        GameObject settings = new GameObject("GameSettingsPrefab");
        settings.AddComponent<PlatformManager>();
        settings.AddComponent<GooglePlayServiceManager>();
        settings.AddComponent<LocalNotificationManager>();
    }

    static void Tree()
    {
        Scene_Tree tree = Make.Scene<Scene_Tree>(out GameObject anchor);
        tree.obj_anchor = anchor;
        GameObject backdrop = Make.Child(anchor, "Backdrop", 270, 480);
        // The day-night control drives a SpriteRenderer on the same object, whose tint the screen
        // command prints.
        backdrop.AddComponent<DayNight_Control>().sprite_out = backdrop.AddComponent<SpriteRenderer>();

        SomTreeMrg mrg = Make.Add<SomTreeMrg>(anchor, "SomTreeMrg");
        // One branch per slot of SomTreeMrg's own branch array, stacked 40 apart upward from y 450
        // at x 270, under the anchor.
        for (int i = 0; i < mrg.branch.Length; i++)
            mrg.branch[i] = Make.Sprite(anchor, "branch" + i, "branch" + i, 270, 450 + 40 * i).gameObject;
        // The array takes its length from Constants.GameInfo.MAX_SOM_TREE, and the loop fills one
        // entry per listed position in list order.
        mrg.cellSoms = new Cell_SOM[Constants.GameInfo.MAX_SOM_TREE];
        for (int i = 0; i < cells.Length; i++)
        {
            // Cells hang under the manager, which sits at the anchor's origin, so the listed
            // positions stay anchor coordinates.
            Cell_SOM cell = Make.Add<Cell_SOM>(mrg.gameObject, "Cell_SOM" + i, cells[i].x, cells[i].y);
            // An 80 by 80 collider gives each fruit its tap area.
            cell.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(80, 80);
            // The fruit sprite sits on a child that also carries the sprite animation.
            cell.sprite_som = Make.Sprite(cell.gameObject, "fruit", "som1_");
            cell.sprite_som.gameObject.AddComponent<UISpriteAnimation>();
            mrg.cellSoms[i] = cell;
        }
        tree.somTreeMrg = mrg;

        tree.obj_basket = Make.Sprite(anchor, "obj_basket", "basket", 270, 150).gameObject;
        // The three basket sprites are placed relative to the basket: (-60, 30), (0, 40) and (60,
        // 30).
        tree.sprite_som_1st = Make.Sprite(tree.obj_basket, "sprite_som_1st", "basket_som_1st", -60, 30);
        tree.sprite_som_2nd = Make.Sprite(tree.obj_basket, "sprite_som_2nd", "basket_som_2nd", 0, 40);
        tree.sprite_som_3rd = Make.Sprite(tree.obj_basket, "sprite_som_3rd", "basket_som_3rd", 60, 30);
        tree.label_som_capacity = Make.Label(anchor, "label_som_capacity", 270, 60);
        tree.label_gold = Make.Label(anchor, "label_gold", 120, 920);
        tree.label_leaf = Make.Label(anchor, "label_leaf", 300, 920);
        tree.obj_getNewSom = Make.Sprite(anchor, "obj_getNewSom", "new", 500, 80).gameObject;
        tree.obj_tutorial1 = Make.Sprite(anchor, "obj_tutorial1", "tutorial_tap", 270, 700).gameObject;
        tree.obj_tutorial2 = Make.Sprite(anchor, "obj_tutorial2", "tutorial_basket", 270, 250).gameObject;

        // The flying-som template is made parentless, and its panel and sprite are added to the
        // object Make.Prefab returns.
        tree.obj_oneSom = Make.Prefab(Make.Child(null, "obj_oneSom"));
        tree.obj_oneSom.AddComponent<UIPanel>();
        Make.Sprite(tree.obj_oneSom, "flying_som", "som1_");
    }

    static void Basket()
    {
        Scene_Basket basket = Make.Scene<Scene_Basket>(out GameObject anchor);
        basket.obj_anchor = anchor;
        basket.label_gold = Make.Label(anchor, "label_gold", 120, 920);
        basket.label_leaf = Make.Label(anchor, "label_leaf", 300, 920);
        basket.label_som_capacity = Make.Label(anchor, "label_som_capacity", 270, 60);
        basket.obj_getNewSom = Make.Sprite(anchor, "obj_getNewSom", "new", 500, 80).gameObject;
        // The made-som badge and its label start hidden until the script shows them.
        basket.obj_madeSom = Make.Sprite(anchor, "obj_madeSom", "made_som", 60, 80).gameObject;
        basket.label_madeSom = Make.Label(basket.obj_madeSom, "label_madeSom");
        basket.obj_madeSom.SetActive(false);
        // The sunshine objects are named "1", "2" and "3" and stand 170 apart near the top, at y
        // 900.
        basket.obj_sunshine1 = Make.Sprite(anchor, "1", "sunshine", 100, 900).gameObject;
        basket.obj_sunshine2 = Make.Sprite(anchor, "2", "sunshine", 270, 900).gameObject;
        basket.obj_sunshine3 = Make.Sprite(anchor, "3", "sunshine", 440, 900).gameObject;
        // The adventure popup is a child of the scene root, not of the anchor, with its own panel
        // at depth 10.
        basket.popupAdventure = Make.Add<Popup_Adventure_Select>(basket.gameObject, "popupAdventure");
        basket.popupAdventure.gameObject.AddComponent<UIPanel>().depth = 10;
        Make.Label(basket.popupAdventure.gameObject, "label_adventure", 0, 400, "Adventure");

        Item_AutoMerge auto = Make.Add<Item_AutoMerge>(anchor, "Item_AutoMerge", 480, 200);
        auto.obj_noActive = Make.Sprite(auto.gameObject, "obj_noActive", "automerge_off").gameObject;
        auto.obj_Active = Make.Sprite(auto.gameObject, "obj_Active", "automerge_on").gameObject;
        auto.sprite_timer = Make.Sprite(auto.obj_Active, "sprite_timer", "automerge_timer");
        auto.label_timer = Make.Label(auto.obj_Active, "label_timer");
        auto.obj_tutorial = Make.Sprite(auto.gameObject, "obj_guide", "guide", -200, 0).gameObject;
        auto.label_guide = Make.Label(auto.obj_tutorial, "label_guide");
        // Only obj_noActive shows at first: the active part and the guide start hidden.
        auto.obj_Active.SetActive(false);
        auto.obj_tutorial.SetActive(false);
        basket.autoMerge = auto;

        // The basket som template is tagged "Som", carries a panel at depth 3 and a collider, and
        // its poop sprite sits 50 below, holding the gold label.
        GameObject som = Make.Prefab(Make.Child(null, "OneBasketSom"));
        som.tag = "Som";
        som.AddComponent<UIPanel>().depth = 3;
        som.AddComponent<BoxCollider2D>();
        OneBasketSom one = som.AddComponent<OneBasketSom>();
        one.sprite_char = Make.Sprite(som, "sprite_char", "1");
        one.sprite_poop = Make.Sprite(som, "sprite_poop", "poop", 0, -50);
        one.label_gold = Make.Label(one.sprite_poop.gameObject, "poop_gold");
        basket.obj_OneSom = som;

        // The merge effect is a ParticleSystem on its own template object.
        basket.Fx_merge = Make.Prefab(Make.Child(null, "Fx_merge")).AddComponent<ParticleSystem>();
        basket.obj_recoverTime = Make.Prefab(Make.Child(null, "obj_recoverTime"));
        basket.obj_recoverTime.AddComponent<UISprite>().spriteName = "recover";
        Make.Label(basket.obj_recoverTime, "label_recover");
        basket.obj_tutorial = Make.Prefab(Make.Child(null, "obj_tutorial"));
        basket.obj_tutorial.AddComponent<UISprite>().spriteName = "tutorial_hand";
    }

    static void Explore()
    {
        Scene_Explore explore = Make.Scene<Scene_Explore>(out GameObject anchor);
        GameObject scene = explore.gameObject;
        explore.obj_anchor = anchor;
        // These three tuning values are set on the scene script as the scene file holds them.
        explore.Som_Made_Distance = 10;
        explore.Adjust_Level = 1;
        explore.Reduce_Som1_Probability = 10;
        // The backdrop and the black cover both sit at (270, 480), the middle of anchor space.
        explore.sprite_back = Make.Add<UI2DSprite>(anchor, "sprite_back", 270, 480);
        explore.sprite_black = Make.Sprite(anchor, "sprite_black", "black", 270, 480);
        // Objects placed under the scene root instead of the anchor start at its origin; with the
        // anchor offset (-270, -480), that is the anchor's (270, 480).
        explore.obj_hp = Make.Child(scene, "obj_hp");
        explore.sprite_hp = Make.Sprite(explore.obj_hp, "sprite_hp", "hp_bar");
        explore.label_hp = Make.Label(explore.obj_hp, "label_hp");
        explore.label_distance = Make.Label(scene, "label_distance");
        explore.label_counter = Make.Label(scene, "label_counter");
        // The alarm stands at x 510, near the right edge of the 540 width.
        explore.obj_alarm = Make.Sprite(anchor, "obj_alarm", "alarm", 510, 480).gameObject;

        // The pool sits at x -300, left of the 0 to 540 range of anchor space.
        ObjectPoolMrg pool = Make.Add<ObjectPoolMrg>(anchor, "ObjectPoolMrg", -300, 0);
        pool.obj_coin = Bonus("coin");
        pool.obj_leaf = Bonus("leaf");
        pool.obj_heart = Bonus("heart");
        pool.obj_som = Bonus("1");
        pool.obj_brick = Pooled("brick").gameObject;
        pool.obj_brick.AddComponent<Cell_Brick>();
        pool.obj_brick.AddComponent<BoxCollider2D>();
        // The brick sprite is 80 wide with a bottom pivot, so its position marks its base.
        UISprite brick = pool.obj_brick.GetComponent<UISprite>();
        brick.width = 80;
        brick.pivot = UIWidget.Pivot.Bottom;
        pool.obj_madbird = Pooled("madbird").gameObject;
        // Only the madbird's Enemy_Object gets its collider assigned, a circle of radius 30; the
        // paper plane gets a polygon collider and a 40 high sprite.
        pool.obj_madbird.AddComponent<Enemy_Object>().coll = pool.obj_madbird.AddComponent<CircleCollider2D>();
        pool.obj_madbird.GetComponent<CircleCollider2D>().radius = 30;
        pool.obj_paperplane = Pooled("paperplane").gameObject;
        pool.obj_paperplane.AddComponent<Enemy_Object>();
        pool.obj_paperplane.AddComponent<PolygonCollider2D>();
        pool.obj_paperplane.GetComponent<UISprite>().height = 40;
        explore.poolMrg = pool;
        explore.obj_brick = pool.obj_brick;
        explore.obj_som = pool.obj_som;
        explore.obj_coin = pool.obj_coin;

        // The mountain manager stands at x 654, right of the 540 width.
        MountainMrg mountains = Make.Add<MountainMrg>(anchor, "MountainMrg", 654, 0);
        // Each bottom set is a pair at x 0 and 925, set A at y 40 and set B at y 20, under the
        // anchor.
        mountains.bottom_setA_0 = Mountain(anchor, "bottom_setA_0", MountainMrg.TYPE.SMALL, 0, 40);
        mountains.bottom_setA_1 = Mountain(anchor, "bottom_setA_1", MountainMrg.TYPE.SMALL, 925, 40);
        mountains.bottom_setB_0 = Mountain(anchor, "bottom_setB_0", MountainMrg.TYPE.SMALL, 0, 20);
        mountains.bottom_setB_1 = Mountain(anchor, "bottom_setB_1", MountainMrg.TYPE.SMALL, 925, 20);
        // Three big and three middle mountains go into the manager's pools as its children, at y
        // 300 and 200.
        for (int i = 0; i < 3; i++)
        {
            mountains.pool_big.Add(Mountain(mountains.gameObject, "mountain_big" + i, MountainMrg.TYPE.BIG, 0, 300));
            mountains.pool_middle.Add(Mountain(mountains.gameObject, "mountain_middle" + i, MountainMrg.TYPE.MIDDLE, 0, 200));
        }
        explore.mountainMrg = mountains;

        explore.somPool = Make.Add<Exploer_SomPool>(anchor, "Exploer_SomPool");
        // One template per slot of the pool's own array; slot i gets sprite name i + 1, so slot 0
        // shows "1".
        for (int i = 0; i < explore.somPool.somPool.Length; i++)
        {
            GameObject go = Make.Prefab(Make.Child(null, "OneSomExploer"));
            OneSomExploer som = go.AddComponent<OneSomExploer>();
            som.sprite_char = go.AddComponent<UISprite>();
            som.sprite_char.spriteName = (i + 1).ToString();
            som.DamageColor = new Color(1f, 0.4f, 0.4f);
            som.current_state = OneSomExploer.ACTION_TYPE.WAIT;
            // The body is a trigger circle of radius 40.
            CircleCollider2D body = go.AddComponent<CircleCollider2D>();
            body.radius = 40;
            body.isTrigger = true;
            explore.somPool.somPool[i] = som;
        }

        Popup_StartItem items = Make.Add<Popup_StartItem>(scene, "Popup_StartItem");
        items.obj_asset = Make.Child(items.gameObject, "obj_asset", -150, 400);
        items.label_gold = Make.Label(items.obj_asset, "label_gold");
        items.label_leaf = Make.Label(items.obj_asset, "label_leaf", 150, 0);
        GameObject[] products = new GameObject[3], contents = new GameObject[3], onclicks = new GameObject[3], defaults = new GameObject[3];
        UILabel[] prices = new UILabel[3];
        for (int i = 0; i < 3; i++)
        {
            // The three products sit at x -150, 0 and 150, 380 below the popup's centre, each with
            // its own collider.
            products[i] = Make.Child(items.gameObject, "obj_product" + (i + 1), -150 + 150 * i, -380);
            products[i].AddComponent<BoxCollider2D>();
            // Each content holder keeps the highlight, the default item sprite and the price 60
            // below, all moving together.
            contents[i] = Make.Child(products[i], "obj_content" + (i + 1));
            onclicks[i] = Make.Sprite(contents[i], "obj_onclick" + (i + 1), "item_on").gameObject;
            defaults[i] = Make.Sprite(contents[i], "obj_default" + (i + 1), "item" + (i + 1)).gameObject;
            prices[i] = Make.Label(contents[i], "label_price" + (i + 1), 0, -60);
        }
        // The arrays fill the popup's numbered fields in order: index 0 goes to the fields ending
        // in 1.
        items.obj_product1 = products[0]; items.obj_product2 = products[1]; items.obj_product3 = products[2];
        items.obj_content1 = contents[0]; items.obj_content2 = contents[1]; items.obj_content3 = contents[2];
        items.obj_onclick1 = onclicks[0]; items.obj_onclick2 = onclicks[1]; items.obj_onclick3 = onclicks[2];
        items.obj_default1 = defaults[0]; items.obj_default2 = defaults[1]; items.obj_default3 = defaults[2];
        items.label_price1 = prices[0]; items.label_price2 = prices[1]; items.label_price3 = prices[2];
        explore.popup_startItem = items;

        // The pause and score boards start 1200 above the scene origin, beyond the 960 height.
        explore.popup_pause = Make.Add<Popup_Pause>(scene, "Popup_Pause", 0, 1200);
        Make.Label(explore.popup_pause.gameObject, "label_pause", 0, 0, "Pause");
        Popup_ScoreBoard score = Make.Add<Popup_ScoreBoard>(scene, "Popup_ScoreBoard", 0, 1200);
        score.label_score = Make.Label(score.gameObject, "label_score", 0, 100);
        score.label_coin = Make.Label(score.gameObject, "label_coin", -100, 0);
        score.label_leaf = Make.Label(score.gameObject, "label_leaf", 100, 0);
        explore.popup_score = score;
    }

    /// <summary>A pool's template; the pool keeps its clones where the som never flies.</summary>
    static UISprite Pooled(string spriteName)
    {
        // The template is made parentless, and its sprite is named after it.
        GameObject go = Make.Prefab(Make.Child(null, spriteName));
        UISprite sprite = go.AddComponent<UISprite>();
        sprite.spriteName = spriteName;
        return sprite;
    }

    /// <summary>
    /// A bonus template gets a Cell_Bonus holding its own sprite and a circle collider.
    /// </summary>
    static GameObject Bonus(string spriteName)
    {
        UISprite sprite = Pooled(spriteName);
        Cell_Bonus bonus = sprite.gameObject.AddComponent<Cell_Bonus>();
        bonus.sprite_bonus = sprite;
        bonus.coll = sprite.gameObject.AddComponent<CircleCollider2D>();
        return sprite.gameObject;
    }

    /// <summary>
    /// A mountain's sprite name equals its object name, as in "bottom_setA_0", and its type is set
    /// on Cell_Mountain.
    /// </summary>
    static GameObject Mountain(GameObject parent, string name, MountainMrg.TYPE type, float x, float y)
    {
        Cell_Mountain m = Make.Add<Cell_Mountain>(parent, name, x, y);
        m.type = type;
        m.gameObject.AddComponent<UISprite>().spriteName = name;
        return m.gameObject;
    }
}
