// Host: the popup prefabs the scripts load from Resources/Popups.
using UnityEngine;

/// <summary>
/// The prefabs the scripts load from Resources/Popups: the popup script on a root with a UIPanel,
/// and its fields. Names repeated inside one prefab carry their index, so the screen tells them apart.
/// </summary>
public static class Popups
{
    /// <summary>
    /// Each builder method itself is stored under the path the scripts load from Resources, with
    /// the Popups/ folder kept in the key, so a popup is constructed only when that entry's method
    /// is called.
    /// </summary>
    public static void Register()
    {
        UnityPlayer.Prefabs["Popups/Popup_Loading"] = Loading;
        UnityPlayer.Prefabs["Popups/Popup_Confirm"] = Confirm;
        UnityPlayer.Prefabs["Popups/Popup_YESNO"] = YesNo;
        UnityPlayer.Prefabs["Popups/Popup_Shop"] = Shop;
        UnityPlayer.Prefabs["Popups/Popup_Book"] = Book;
        UnityPlayer.Prefabs["Popups/Popup_Option"] = Option;
    }

    /// <summary>
    /// Only a waiting label showing "..." is placed, and no field of Popup_Base is assigned.
    /// </summary>
    static GameObject Loading()
    {
        Popup_Base popup = Make.Popup<Popup_Base>("Popup_Loading");
        Make.Label(popup.gameObject, "label_wait", 0, 0, "...");
        return popup.gameObject;
    }

    /// <summary>
    /// label_text starts empty because Make.Label defaults the text to "", so the script fills it;
    /// label_yes already reads "OK", 150 below it.
    /// </summary>
    static GameObject Confirm()
    {
        Popup_Confirm popup = Make.Popup<Popup_Confirm>("Popup_Confirm");
        popup.label_text = Make.Label(popup.gameObject, "label_text", 0, 50);
        popup.label_yes = Make.Label(popup.gameObject, "label_yes", 0, -100, "OK");
        return popup.gameObject;
    }

    /// <summary>
    /// Only label_text is assigned here, at the same spot as in the confirm popup.
    /// </summary>
    static GameObject YesNo()
    {
        Popup_YESNO popup = Make.Popup<Popup_YESNO>("Popup_YESNO");
        popup.label_text = Make.Label(popup.gameObject, "label_text", 0, 50);
        return popup.gameObject;
    }

    static GameObject Shop()
    {
        Popup_shop shop = Make.Popup<Popup_shop>("Popup_Shop");
        GameObject root = shop.gameObject;
        // The four menu sprites stand in one column at x -230, 150 apart: y 300, 150, 0 and -150.
        shop.menu_harvest = Make.Sprite(root, "menu_harvest", "menu_harvest", -230, 300).gameObject;
        shop.menu_adventure = Make.Sprite(root, "menu_adventure", "menu_adventure", -230, 150).gameObject;
        shop.menu_box = Make.Sprite(root, "menu_box", "menu_box", -230, 0).gameObject;
        shop.menu_leaf = Make.Sprite(root, "menu_leaf", "menu_leaf", -230, -150).gameObject;
        shop.label_ad_timer = Make.Label(root, "label_ad_timer", 150, -400);
        // The free-ad Animator sits on its own child 20 above the timer label, so animating it
        // leaves the label in place.
        shop.freeAd_ani = Make.Add<Animator>(root, "freeAd", 150, -380);

        shop.panelHarvest = Make.Add<Panel_Harvest>(root, "Panel_Harvest");
        // Six tags give six cells, and a cell's tag comes from its position in this list, so
        // reordering the tags changes which item measures what.
        shop.panelHarvest.items = Items(shop.panelHarvest.gameObject, "harvest", "time", "time", "amount", "amount", "percent", "minuate");
        shop.panelAdventure = Make.Add<Panel_Adventure>(root, "Panel_Adventure");
        shop.panelAdventure.items = Items(shop.panelAdventure.gameObject, "adventure", "percent", "percent", "percent", "percent", "percent", "percent");

        // The box panel gets a reference back to the shop, set before its children are built.
        Panel_Box box = Make.Add<Panel_Box>(root, "Panel_Box");
        box.parent = shop;
        // The free and paid box sprites share the spot (0, 300), so the script sees one or the
        // other by toggling them.
        box.obj_freeBox = Make.Sprite(box.gameObject, "obj_freeBox", "box_free", 0, 300).gameObject;
        box.obj_NotFreeBox = Make.Sprite(box.gameObject, "obj_NotFreeBox", "box_paper", 0, 300).gameObject;
        // A bare holder carries the free-time label, so hiding obj_freeTime hides the label with
        // it.
        box.obj_freeTime = Make.Child(box.gameObject, "obj_freeTime", 0, 230);
        box.label_freeTime = Make.Label(box.obj_freeTime, "label_freeTime");
        box.obj_adBoxPrice = Make.Sprite(box.gameObject, "obj_adBoxPrice", "box_price", 0, 200).gameObject;

        // The three box views are children of the shop root, not of the box panel, so hiding the
        // panel leaves them as they are.
        box.boxPaper = Make.Add<Box_Paper>(root, "Box_Paper");
        box.boxPaper.ani = box.boxPaper.gameObject.AddComponent<Animator>();
        box.boxPaper.sprite_som = Make.Sprite(box.boxPaper.gameObject, "paper_som", "");
        box.boxPaper.label_gold = Make.Label(box.boxPaper.gameObject, "paper_gold", 0, -80);
        box.boxPaper.obj_button = Make.Sprite(box.boxPaper.gameObject, "paper_close", "btn_close", 0, -200).gameObject;

        box.boxFabric = Make.Add<Box_Fabric>(root, "Box_Fabric");
        box.boxFabric.ani = box.boxFabric.gameObject.AddComponent<Animator>();
        // Three sprites at x -200, -100 and 0 fill the fabric view's three numbered fields in
        // order.
        UISprite[] fabric = BoxSoms(box.boxFabric.gameObject, "fabric_som", 3);
        box.boxFabric.sprite_som1 = fabric[0]; box.boxFabric.sprite_som2 = fabric[1]; box.boxFabric.sprite_som3 = fabric[2];
        box.boxFabric.obj_button = Make.Sprite(box.boxFabric.gameObject, "fabric_close", "btn_close", 0, -200).gameObject;

        box.boxWooden = Make.Add<Box_Wooden>(root, "Box_Wooden");
        box.boxWooden.ani = box.boxWooden.gameObject.AddComponent<Animator>();
        // Five sprites at x -200 to 200, 100 apart, fill the wooden view's five fields in order.
        UISprite[] wooden = BoxSoms(box.boxWooden.gameObject, "wooden_som", 5);
        box.boxWooden.sprite_som1 = wooden[0]; box.boxWooden.sprite_som2 = wooden[1]; box.boxWooden.sprite_som3 = wooden[2];
        box.boxWooden.sprite_som4 = wooden[3]; box.boxWooden.sprite_som5 = wooden[4];
        box.boxWooden.obj_button = Make.Sprite(box.boxWooden.gameObject, "wooden_close", "btn_close", 0, -200).gameObject;
        // In every view the close button was added last, after the soms and labels, so it is the
        // last child; adding another child after it would make this hide the wrong object.
        foreach (GameObject view in new[] { box.boxPaper.gameObject, box.boxFabric.gameObject, box.boxWooden.gameObject })
        {
            // The close button is hidden before the view itself, so it stays hidden when the
            // script shows the view.
            view.transform.GetChild(view.transform.childCount - 1).gameObject.SetActive(false);
            view.SetActive(false);
        }

        // The event panel hangs under the box panel 250 below it, and its labels are placed
        // relative to obj_panel.
        Panel_BoxEvent boxEvent = Make.Add<Panel_BoxEvent>(box.gameObject, "Panel_BoxEvent", 0, -250);
        boxEvent.obj_panel = Make.Sprite(boxEvent.gameObject, "event_box", "box_event").gameObject;
        boxEvent.label_count = Make.Label(boxEvent.obj_panel, "event_count", 40, 40);
        boxEvent.label_timer = Make.Label(boxEvent.obj_panel, "event_timer", 0, -60);
        boxEvent.eventBox_ani = boxEvent.obj_panel.AddComponent<Animator>();
        // The event panel gets the same wooden and fabric view objects the box panel holds, not
        // copies of them.
        boxEvent.boxWooden = box.boxWooden;
        boxEvent.boxFabric = box.boxFabric;
        shop.panelBox = box;

        shop.panelLeaf = Make.Add<Panel_Leaf>(root, "Panel_Leaf");
        UILabel[] leaves = new UILabel[6];
        // Labels are named from 1 (leaf_product1 to leaf_product6) and placed 110 apart: y 300,
        // 190, 80, -30, -140 and -250.
        for (int i = 0; i < 6; i++) leaves[i] = Make.Label(shop.panelLeaf.gameObject, "leaf_product" + (i + 1), 0, 300 - 110 * i);
        shop.panelLeaf.product1 = leaves[0]; shop.panelLeaf.product2 = leaves[1]; shop.panelLeaf.product3 = leaves[2];
        shop.panelLeaf.product4 = leaves[3]; shop.panelLeaf.product5 = leaves[4]; shop.panelLeaf.product6 = leaves[5];
        return root;
    }

    /// <summary>A shop panel's six items, each tagged by what its value measures.</summary>
    static Cell_Shop_OneItem[] Items(GameObject panel, string prefix, params string[] tags)
    {
        // The array has one cell per tag, and each cell is named from the prefix and a 0-based
        // index, as in harvest0.
        Cell_Shop_OneItem[] items = new Cell_Shop_OneItem[tags.Length];
        for (int i = 0; i < tags.Length; i++)
        {
            // Cells stand in a column at x 50, y = 300 - 110 * i, so the sixth (i = 5) lands at y
            // -250.
            Cell_Shop_OneItem item = Make.Add<Cell_Shop_OneItem>(panel, prefix + i, 50, 300 - 110 * i);
            item.gameObject.tag = tags[i];
            item.label_effect = Make.Label(item.gameObject, prefix + i + "_effect", -120, 20);
            item.label_desc = Make.Label(item.gameObject, prefix + i + "_desc", -120, -20);
            item.obj_button = Make.Sprite(item.gameObject, prefix + i + "_button", "btn_buy", 150, 0).gameObject;
            // The price label is a child of the buy button, so it moves and hides with the button.
            item.label_price = Make.Label(item.obj_button, prefix + i + "_price");
            // The max marker covers the buy button's spot and starts inactive, so the script shows
            // one of the two at a time.
            item.obj_max = Make.Sprite(item.gameObject, prefix + i + "_max", "max", 150, 0).gameObject;
            item.obj_max.SetActive(false);
            items[i] = item;
        }
        return items;
    }

    /// <summary>
    /// Count sprites run left to right from x -200, 100 apart, named from 1 (fabric_som1), with
    /// empty sprite names for the script to set.
    /// </summary>
    static UISprite[] BoxSoms(GameObject view, string prefix, int count)
    {
        UISprite[] soms = new UISprite[count];
        for (int i = 0; i < count; i++) soms[i] = Make.Sprite(view, prefix + (i + 1), "", -200 + 100 * i, 0);
        return soms;
    }

    /// <summary>
    /// The detail labels are fixed, while the number of book cells comes from the length of the
    /// books array Popup_Book already holds.
    /// </summary>
    static GameObject Book()
    {
        Popup_Book book = Make.Popup<Popup_Book>("Popup_Book");
        GameObject root = book.gameObject;
        book.sprite_main_char = Make.Sprite(root, "sprite_main_char", "", 0, 250);
        book.label_index = Make.Label(root, "label_index", -150, 330);
        book.label_name = Make.Label(root, "label_name", 0, 330);
        book.label_hp = Make.Label(root, "label_hp", 150, 250);
        book.label_poop_value = Make.Label(root, "label_poop_value", 150, 200);
        book.label_haveNum = Make.Label(root, "label_haveNum", 150, 150);
        book.label_note = Make.Label(root, "label_note", 0, 100);
        book.label_page = Make.Label(root, "label_page", 0, -380);
        for (int i = 0; i < book.books.Length; i++)
        {
            // The cells fill a four-column grid: x = -180 + 120 * (i % 4), y = -50 - 150 * (i /
            // 4), so cell 5 lands at (-60, -200).
            Cell_OneBook cell = Make.Add<Cell_OneBook>(root, "Cell_OneBook" + i, -180 + 120 * (i % 4), -50 - 150 * (i / 4));
            // Each cell keeps a reference back to the book popup.
            cell.parent = book;
            cell.sprite_som = Make.Sprite(cell.gameObject, "book_som" + i, "");
            // The lock sprite shares the som sprite's spot and starts active, so every cell begins
            // locked until the script changes it.
            cell.obj_locked = Make.Sprite(cell.gameObject, "book_lock" + i, "lock").gameObject;
            book.books[i] = cell;
        }
        return root;
    }

    static GameObject Option()
    {
        Popup_Option option = Make.Popup<Popup_Option>("Popup_Option");
        GameObject root = option.gameObject;
        // The option controls and the credits are two sibling groups, and both start active.
        option.obj_option = Make.Child(root, "obj_option");
        option.sprite_music = Make.Sprite(option.obj_option, "sprite_music", "option_toggle_on", 100, 200);
        option.sprite_sfx = Make.Sprite(option.obj_option, "sprite_sfx", "option_toggle_on", 100, 100);
        option.popupList = Make.Add<UIPopupList>(option.obj_option, "UIPopupList", 0, 0);
        option.popupList.items.AddRange(new[] { "한국어", "English", "Thai", "日本語" });
        // NGUI's EventDelegate finds the handler by the name "OnLanguage" on Popup_Option, so
        // renaming that method breaks the link without a compile error.
        option.popupList.onChange.Add(new EventDelegate(option, "OnLanguage"));
        option.obj_credit = Make.Child(root, "obj_credit");
        Make.Label(option.obj_credit, "label_credit", 0, 200, "Credits");
        // The secret sprite is a child of the credits group, so it shows only while the credits
        // do.
        option.obj_scret = Make.Sprite(option.obj_credit, "obj_scret", "secret", 0, -200).gameObject;
        return root;
    }
}
