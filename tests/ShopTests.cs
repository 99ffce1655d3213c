/*
 * Checks shop behaviour through the host: switching panels, buying harvest and adventure upgrades,
 * opening boxes, and the timed free leaf. Every test starts from a saved game with a single
 * level-1 working som and its own user fields. It opens the shop from the tree or the basket,
 * sends panel messages, and reads labels, sound lists and event lines from the printed screens.
 * Prices are checked through the gold and leaf labels before and after each purchase. Free limits
 * are checked through timers, error sounds and the free-box count saved on focus loss.
 */
using System;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Seeds the user data with one level-1 working som in the basket, a save that every shop test
    /// shares.
    /// </summary>
    static HostRun Saved(string user) => HostRun.SavedGame(user, "1,WORKING,30:");

    [Fact]
    public void MenusShowTheirPanelsAndCloseLetsItOpenAgain()
    {
        HostRun host = Saved("{\"totalmadesom\":10,\"tutorial\":3}").Seed("EVENT_TWO",
            "{\"EventEndDate\":\"999999999999999999\",\"lastOpenEventBoxTime\":\"0\",\"openCount\":5}");
        // The shop opens on the harvest panel. Each menu click swaps the panel that is shown.
        // Reopening after close shows the shop again.
        string[] screens = HostRun.Screens(host.Run("send Scene_Intro GotoTreeScene", "send Scene_Tree GoToBasket", "wait 0.5",
            "send Scene_Basket ShowPopupShop", "wait 1", "screen", "send Popup_shop ClickMenu Adventure", "screen",
            "send Popup_shop ClickMenu Box", "wait 1", "screen", "send Popup_shop ClickMenu Leaf", "screen",
            "send Popup_shop ClickClose", "wait 1", "screen", "send Scene_Basket ShowPopupShop", "screen"));
        // Each harvest description reads as the current value, an arrow, then the value at the
        // next level.
        Assert.Contains("harvest0_desc: 10초 → 9초", screens[0]);
        Assert.Contains("harvest2_desc: 5개 → 6개", screens[0]);
        Assert.Contains("harvest4_desc: 0% → 5%", screens[0]);
        Assert.Contains("harvest5_desc: 30분 → 60분", screens[0]);
        Assert.Contains("harvest0_price: 150", screens[0]);
        Assert.Contains("adventure0_effect: Level 1", screens[1]);
        // The adventure panel replaces the harvest panel, so no harvest label remains.
        Assert.DoesNotContain("harvest0", screens[1]);
        Assert.Contains("obj_freeBox [", screens[2]);
        // Even with an event end far in the future, the box panel shows no event box.
        Assert.DoesNotContain("event_box", screens[2]);
        Assert.Contains("leaf_product6: 나뭇잎 1500개", screens[3]);
        Assert.Contains("popups: \n", screens[4]);
        Assert.Contains("popups: Popup_shop", screens[5]);
    }

    [Fact]
    public void HarvestUpgradesPayTheCutPriceAndRaiseTheLevel()
    {
        // Starting gold is 3000 and leaf is 50. The first buy leaves about 1.0K.
        string[] screens = HostRun.Screens(Saved("{\"totalmadesom\":10,\"tutorial\":3,\"gold\":3000,\"leaf\":50,\"makesom\":4,\"basketcap\":8}").Run(
            "send Scene_Intro GotoTreeScene", "wait 0.1", "send Scene_Tree ShowPopupShop", "wait 1",
            "send Panel_Harvest BuyProduct FasterSom", "screen", "send Panel_Harvest BuyProduct FasterSom", "screen",
            "send Panel_Harvest BuyProduct AutoMerge", "send Panel_Harvest BuyProduct GrowTree", "screen",
            "send Popup_shop ClickClose", "wait 20", "screen"));
        Assert.Contains("label_gold: 1.0K", screens[0]);
        Assert.Contains("harvest0_effect: Level 5", screens[0]);
        // The next level's price, 6K, is more than the gold left, so the second buy fails.
        Assert.Contains("harvest0_price: 6K", screens[0]);
        Assert.Contains("se_upgrade", screens[0]);
        Assert.Contains("event: FasterSom LEVEL=5", screens[0]);
        // The seeded basket capacity level already shows the third harvest item at its top level,
        // with its max marker.
        Assert.Contains("harvest3_max [", screens[0]);
        Assert.Contains("harvest3_desc: 최대 30개", screens[0]);
        Assert.Contains("label_gold: 1.0K", screens[1]);
        // The failed buy plays only the error sound, leaving gold and level unchanged.
        Assert.Contains("sounds: se_btn_error", screens[1]);
        Assert.Contains("harvest0_effect: Level 5", screens[1]);
        // The AutoMerge upgrade is paid in leaves, 50 down to 45. The GrowTree upgrade then takes
        // gold from about 1.0K down to 700.
        Assert.Contains("label_leaf: 45", screens[2]);
        Assert.Contains("harvest1_effect: Level 2", screens[2]);
        Assert.Contains("label_gold: 700", screens[2]);
        // After 20 s the grown tree shows branch1 in place of branch0 and holds six fruit.
        Assert.Contains("branch1 [", screens[3]);
        Assert.DoesNotContain("branch0 [", screens[3]);
        Assert.Equal(6, HostRun.Count(screens[3], "fruit ["));
    }

    [Fact]
    public void AdventureUpgradesPayInTheirUnit()
    {
        // Gold 500 pays MoreHeart and leaf 3 pays MoreLeaf. With 100 gold and no leaves left,
        // LessBlockDamage fails.
        string[] screens = HostRun.Screens(Saved("{\"totalmadesom\":10,\"tutorial\":3,\"gold\":500,\"leaf\":3,\"plusheart\":4}").Run(
            "send Scene_Intro GotoTreeScene", "wait 0.1", "send Scene_Tree ShowPopupShop", "wait 1", "send Popup_shop ClickMenu Adventure",
            "send Panel_Adventure BuyProduct MoreHeart", "send Panel_Adventure BuyProduct MoreLeaf", "send Panel_Adventure BuyProduct LessBlockDamage", "screen"));
        Assert.Contains("adventure0_effect: Level 2", screens[0]);
        Assert.Contains("adventure1_effect: Level 2", screens[0]);
        Assert.Contains("adventure2_effect: Level 1", screens[0]);
        Assert.Contains("label_gold: 100", screens[0]);
        Assert.Contains("label_leaf: 0", screens[0]);
        // The sounds follow the order of the buys: two upgrades, then the error.
        Assert.Contains("se_upgrade se_upgrade se_btn_error", screens[0]);
        Assert.Contains("event: MoreHeart LEVEL=2", screens[0]);
        Assert.Contains("adventure5_max [", screens[0]);
        Assert.Contains("adventure5_desc: 최대 40%", screens[0]);
    }

    [Fact]
    public void BoxesGiveSomsToTheOpenBasketForLeaves()
    {
        // The first paper box is free. The second paper box, the fabric box and one wooden box are
        // paid in leaves. The second wooden box cannot be paid for.
        string[] screens = HostRun.Screens(Saved("{\"totalmadesom\":10,\"tutorial\":3,\"leaf\":50}").Run(
            "send Scene_Intro GotoTreeScene", "send Scene_Tree GoToBasket", "wait 0.5", "send Scene_Basket ShowPopupShop", "wait 1",
            "send Popup_shop ClickMenu Box", "send Panel_Box OpenPaperBox", "wait 3", "screen",
            "send Panel_Box OpenPaperBox", "send Panel_Box OpenFebricBox", "send Panel_Box OpenWoodenBox", "send Panel_Box OpenWoodenBox", "wait 4", "screen",
            "send Box_Wooden CloseBox", "screen"));
        // Opening the free box starts an hour-long countdown before the next free one.
        Assert.Matches("label_freeTime: 59:5[0-9]", screens[0]);
        Assert.Contains("event: FREE_PAPERBOX AMOUNT=1", screens[0]);
        int soms = HostRun.Number(screens[0], "label_som_capacity");
        // The three paid boxes add nine soms to the basket and cost 48 leaves between them.
        Assert.Equal(soms + 9, HostRun.Number(screens[1], "label_som_capacity"));
        Assert.Equal(HostRun.Number(screens[0], "label_leaf") - 48, HostRun.Number(screens[1], "label_leaf"));
        Assert.Contains("se_btn_error", screens[1]);
        Assert.Contains("event: PAID_PAPERBOX AMOUNT=1", screens[1]);
        Assert.Matches("wooden_som5 \\[([89]|1[0-4])@256\\]", screens[1]);
        Assert.Matches("fabric_som3 \\[[4-8]@256\\]", screens[1]);
        Assert.Matches("paper_som \\[[2-4]@256\\]", screens[1]);
        // Closing the wooden box removes its som display.
        Assert.DoesNotContain("wooden_som", screens[2]);

        // Ten free boxes a day: the count holds while the last one was today and starts again the next day.
        foreach ((DateTime last, int count) in new[] { (DateTime.Now, 10), (DateTime.Now.AddDays(-1), 0) })
        {
            // The free-box count holds at 10 when the last free box was opened today. If it was
            // opened yesterday, the count resets to 0 once the box panel opens, and the focus loss
            // saves that value.
            HostRun capped = Saved("{\"totalmadesom\":10,\"tutorial\":3,\"FreeAdCount\":10,\"lastFreePaperBoxTime\":\"" + last.Ticks + "\"}");
            capped.Run("send Scene_Intro GotoTreeScene", "wait 0.5", "send Scene_Tree ShowPopupShop", "wait 1", "send Popup_shop ClickMenu Box", "focus false");
            Assert.Contains("\"FreeAdCount\":" + count, capped.Saved("USER_DATA"));
        }
    }

    [Fact]
    public void FreeLeafEveryHalfHour()
    {
        string[] screens = HostRun.Screens(Saved("{\"totalmadesom\":10,\"tutorial\":3}").Run(
            "send Scene_Intro GotoTreeScene", "wait 0.1", "send Scene_Tree ShowPopupShop", "wait 1",
            "send Popup_shop OnUnityAD", "wait 3", "screen", "send Popup_shop OnUnityAD", "wait 3", "screen"));
        // Watching the ad gives one leaf and starts a 30-minute countdown.
        Assert.Contains("label_leaf: 1", screens[0]);
        Assert.Matches("label_ad_timer: 29:5[0-9]", screens[0]);
        Assert.Contains("label_leaf: 1", screens[1]);
        // A second ad inside that countdown gives nothing and plays the error sound.
        Assert.Contains("sounds: se_btn_error", screens[1]);
    }
}
