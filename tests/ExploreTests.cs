/*
 * Follows a som from the basket's adventure choice into the explore scene and back, through
 * HostRun command scripts and their captured screens. Fly opens the adventure popup, presses the
 * first basket som and waits half a second before the test's own commands. The tests cover flying
 * and coming back to recover, paying a leaf for a resting som, a run without taps, coins with the
 * bonus, start items with refund and revive, and pausing.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class ExploreTests
{
    /// <summary>From the basket, the first som flies; then the given commands.</summary>
    static string Fly(HostRun host, params string[] then) => host.Run(new[] { "send Scene_Intro GotoTreeScene", "send Scene_Tree GoToBasket",
        "wait 0.5", "send Scene_Basket ShowPopupAdventureSelect", "send OneBasketSom#0 OnPress true", "wait 0.5" }.Concat(then).ToArray());

    [Fact]
    public void ChosenSomFliesAndComesBackRecovering()
    {
        HostRun host = HostRun.SavedGame("{\"totalmadesom\":10,\"tutorial\":3}", "1,WORKING,30:1,WORKING,30:2,WORKING,30:");
        string[] screens = HostRun.Screens(host.Run("send Scene_Intro GotoTreeScene", "send Scene_Tree GoToBasket", "wait 0.5",
            "send Scene_Basket ShowPopupAdventureSelect", "screen", "send Scene_Basket ClosePopupAdventureSelect", "screen",
            "send Scene_Basket ShowPopupAdventureSelect", "send OneBasketSom#2 OnPress true", "wait 1", "screen", "wait 12",
            "send Popup_ScoreBoard GoToBasket", "wait 1", "send Scene_Basket ShowPopupAdventureSelect", "screen"));
        Assert.Contains("label_adventure: Adventure", screens[0]);
        Assert.DoesNotContain("label_adventure", screens[1]);
        Assert.StartsWith("Scene_Explore", screens[2]);
        Assert.Contains("OneSomExploer(Clone) [2]", screens[2]);
        Assert.StartsWith("Scene_Basket", screens[3]);
        // After about twelve seconds away, the som comes back recovering with 0:40 to 0:59 left
        // and is saved as RECOVER.
        Assert.Matches("label_recover: 0:[45][0-9]", screens[3]);
        Assert.Contains("2,RECOVER,", host.Saved("SOM_DATA"));
    }

    [Fact]
    public void RecoveringSomFliesForLeavesOrSendsToTheLeafShop()
    {
        // With no leaf saved, the first OK leads to the not-enough-leaves question, and the second
        // OK opens the shop.
        string[] screens = HostRun.Screens(Fly(HostRun.SavedGame("{\"totalmadesom\":10,\"tutorial\":3}", "1,RECOVER,30:"),
            "screen", "send Popup_YESNO OnOK", "wait 1", "screen", "send Popup_YESNO OnOK", "wait 1", "screen"));
        Assert.Contains("label_text: 쉬고 있는 솜이에요. 나뭇잎 1개로 바로 모험을 떠날까요?", screens[0]);
        Assert.Contains("label_text: 나뭇잎이 부족합니다. 상점으로 이동 할까요?", screens[1]);
        Assert.Contains("popups: Popup_shop", screens[2]);
        Assert.Contains("leaf_product1: 나뭇잎 20개", screens[2]);

        // With two leaves saved, OK spends one and the run starts.
        string paid = HostRun.Screens(Fly(HostRun.SavedGame("{\"totalmadesom\":10,\"tutorial\":3,\"leaf\":2,\"gold\":1000}", "1,RECOVER,30:"),
            "send Popup_YESNO OnOK", "wait 1", "screen"))[0];
        Assert.StartsWith("Scene_Explore", paid);
        Assert.Contains("label_leaf: 1", paid);
    }

    [Fact]
    public void RunWithoutTapsCountsDownFallsAndEndsOnTheScoreBoard()
    {
        string[] screens = HostRun.Screens(Fly(HostRun.SavedGame("{\"totalmadesom\":10,\"tutorial\":3}", "1,WORKING,30:"),
            "screen", "wait 5.5", "screen", "wait 8", "screen"));
        // During the countdown there is no hp label. After 5.5 s, four countdown sounds and the
        // start sound have played.
        Assert.Contains("label_counter: 5", screens[0]);
        Assert.DoesNotContain("label_hp", screens[0]);
        Assert.DoesNotContain("label_counter", screens[1]);
        Assert.Contains("se_adventure_countdown se_adventure_countdown se_adventure_countdown se_adventure_countdown se_adventure_start", screens[1]);
        // With no taps, hp burns to 0 of 200 and the run ends with no distance and no coins.
        Assert.Contains("label_hp: 0/200", screens[2]);
        Assert.Contains("se_hp_burn se_adventure_result", screens[2]);
        Assert.Contains("label_score: 0.0m", screens[2]);
        Assert.Contains("label_coin: 0", screens[2]);
    }

    [Fact]
    public void TappingCollectsCoinsAndTheBonusGivesFourTimesMore()
    {
        HostRun host = HostRun.SavedGame("{\"totalmadesom\":10,\"tutorial\":3,\"gold\":1000}", "1,WORKING,30:");
        // Item 2 is bought from the saved 1000 gold, then Hover(25) adds the tapping commands.
        string[] screens = HostRun.Screens(Fly(host, new[] { "wait 0.7", "send Popup_StartItem ClickProduct Btn_item2" }.Concat(HostRun.Hover(25))
            .Concat(new[] { "wait 20", "screen", "send Popup_ScoreBoard ReqeustBonus", "wait 3", "screen" }).ToArray()));
        int coins = HostRun.Number(screens[0], "label_coin");
        Assert.True(coins > 0);
        Assert.Matches("label_score: [1-9][0-9.]*m", screens[0]);
        Assert.StartsWith("Scene_Basket", screens[1]);
        // The lower bound is 1000, less the 500 that item 2 leaves, plus each coin once and four
        // times more from the bonus: 500 + 5 × coins, with up to 20 gold of slack. For example, 12
        // coins give 560 to 580.
        Assert.InRange(HostRun.Number(screens[1], "label_gold"), 500 + 5 * coins, 500 + 5 * coins + 20);
        Assert.Matches("\"highestdistance\":[1-9]", host.Saved("USER_DATA"));
    }

    [Fact]
    public void StartItemsAreBoughtRefundedAndResumeRevivesOnce()
    {
        // Items 1 and 3 take all 1000 gold, so item 2 fails with the error sound; pressing item 1
        // again refunds its 300.
        string[] screens = HostRun.Screens(Fly(HostRun.SavedGame("{\"totalmadesom\":10,\"tutorial\":3,\"gold\":1000}", "1,WORKING,30:"),
            "wait 1.5", "send Popup_StartItem ClickProduct Btn_item1", "send Popup_StartItem ClickProduct Btn_item3",
            "send Popup_StartItem ClickProduct Btn_item2", "screen", "send Popup_StartItem ClickProduct Btn_item1", "screen",
            "wait 5", "screen", "wait 15", "screen"));
        Assert.Contains("label_gold: 0", screens[0]);
        Assert.Contains("obj_onclick1 [", screens[0]);
        Assert.Contains("obj_onclick3 [", screens[0]);
        Assert.Contains("obj_default2 [", screens[0]);
        Assert.Contains("se_btn_error", screens[0]);
        Assert.Contains("label_gold: 300", screens[1]);
        Assert.Contains("obj_default1 [", screens[1]);
        Assert.DoesNotContain("label_price", screens[2]);
        // The run revives once: exactly one continue sound and two hp burns.
        Assert.Equal(1, HostRun.Count(screens[3], "se_continue"));
        Assert.Equal(2, HostRun.Count(screens[3], "se_hp_burn"));
    }

    [Fact]
    public void EscapePausesTheRunUntilResumedOrQuit()
    {
        // After the second escape, six seconds in, the pause is still shown, and hp must not
        // change over the next three seconds. ResumeGame ends the pause, and QuitGame from a new
        // pause reaches the score board with the result sound.
        string[] screens = HostRun.Screens(Fly(HostRun.SavedGame("{\"totalmadesom\":10,\"tutorial\":3}", "1,WORKING,30:"),
            "key escape", "wait 6", "key escape", "wait 1.5", "screen", "wait 3", "screen", "send Scene_Explore ResumeGame", "wait 1.5",
            "key escape", "wait 1.5", "send Popup_Pause QuitGame", "wait 2", "screen"));
        Assert.Contains("label_pause: Pause", screens[0]);
        string hp = Regex.Match(screens[0], "label_hp: [0-9]+").Value;
        Assert.Contains(hp, screens[1]);
        Assert.Contains("label_pause: Pause", screens[1]);
        Assert.DoesNotContain("label_pause", screens[2]);
        Assert.Contains("label_score: ", screens[2]);
        Assert.Contains("se_adventure_result", screens[2]);
    }
}
