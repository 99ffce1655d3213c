/*
 * Runs the basket scene from saved games through HostRun command scripts: sends to scene objects,
 * waits in seconds, drags and keys. Each "screen" command captures the text that HostRun.Screens
 * returns, in order. Saved combines a som list in the colon-ended form that Soms builds with a
 * user JSON, which by default has ten made soms and tutorial 3. The tests cover the basket's
 * labels, coin earning, merging by drag and by the auto merge item, fruit counts, leaving by
 * escape, and the merge tutorial.
 */
using System.Linq;
using Xunit;

public class BasketTests
{
    /// <summary>
    /// Puts a colon after each entry, so Soms("1,WORKING,30", "2,WORKING,30") gives
    /// "1,WORKING,30:2,WORKING,30:", the same form as the saved SOM_DATA it is compared with.
    /// </summary>
    static string Soms(params string[] soms) => string.Concat(soms.Select(s => s + ":"));

    static HostRun Saved(string soms, string user = "{\"totalmadesom\":10,\"tutorial\":3}") => HostRun.SavedGame(user, soms);

    [Fact]
    public void BasketShowsEachSavedSomAndARecoveringOneGoesBackToWork()
    {
        // Three listed soms plus eight more of level 1 make eleven in all, nine of them level 1.
        // That is over the capacity of 10, so the capacity label is expected to mark the 11 in
        // red.
        string soms = Soms("1,WORKING,30", "2,WORKING,30", "3,RECOVER,5") + string.Concat(Enumerable.Repeat("1,WORKING,30:", 8));
        string[] screens = HostRun.Screens(Saved(soms, "{\"totalmadesom\":10,\"tutorial\":3,\"gold\":1500,\"leaf\":2}").Run(
            "send Scene_Intro GotoTreeScene", "send Scene_Tree GoToBasket", "wait 1.5", "send Scene_Basket ShowPopupAdventureSelect", "screen",
            "wait 5", "screen"));
        // The saved 1500 gold is expected shortened to 1K.
        Assert.Contains("label_gold: 1K", screens[0]);
        Assert.Contains("label_leaf: 2", screens[0]);
        Assert.Contains("label_som_capacity: [FF0000]11[-]/10", screens[0]);
        Assert.Equal(9, HostRun.Count(screens[0], "sprite_char [1]"));
        Assert.Contains("sprite_char [2]", screens[0]);
        Assert.Contains("sprite_char [3]", screens[0]);
        // The RECOVER som saved with 5 reads 0:03 after the 1.5 s wait. Five seconds later its
        // label is expected gone.
        Assert.Contains("label_recover: 0:03", screens[0]);
        Assert.DoesNotContain("label_recover", screens[1]);

        // Leaving the basket almost at once must save the som list unchanged, including the
        // RECOVER entry.
        HostRun leftAtOnce = Saved(soms);
        leftAtOnce.Run("send Scene_Intro GotoTreeScene", "send Scene_Tree GoToBasket", "wait 0.04", "send Scene_Basket GotoTreeScene");
        Assert.Equal(soms, leftAtOnce.Saved("SOM_DATA"));
    }

    [Fact]
    public void WorkingSomsEarnTheirCoinEachPoopTime()
    {
        // POOPSPEED level 5 takes 25% off a level-1 som's 5 s: one coin of 2 every 3.75 s, two for 8 s on the tree.
        string[] screens = HostRun.Screens(Saved(Soms("1,WORKING,30"), "{\"totalmadesom\":10,\"tutorial\":3,\"poopspeed\":5}").Run(
            "send Scene_Intro GotoTreeScene", "wait 8", "send Scene_Tree GoToBasket", "wait 0.1", "screen", "wait 4", "screen"));
        // Coins of 2 fall at 3.75 s and 7.5 s of the 8 s on the tree, giving 4. The next coin, at
        // 11.25 s, falls within the four later seconds, giving 6.
        Assert.Contains("label_gold: 4", screens[0]);
        Assert.Contains("label_gold: 6", screens[1]);
        Assert.Contains("poop_gold: 2", screens[1]);
        Assert.Contains("se_gold_farming", screens[1]);
    }

    /// <summary>
    /// Soms stand where chance puts them, and two that already touch meet no more: before each merging
    /// drag, the dragged som first visits a som of another level.
    /// </summary>
    [Fact]
    public void DraggingASomOntoOneOfItsLevelMergesThem()
    {
        string[] screens = HostRun.Screens(Saved(Soms("1,WORKING,30", "2,WORKING,30", "32,WORKING,30", "32,WORKING,30", "3,WORKING,30", "3,WORKING,30")).Run(
            "send Scene_Intro GotoTreeScene", "send Scene_Tree GoToBasket", "wait 1",
            "drag OneBasketSom#0 OneBasketSom#1", "drag OneBasketSom#2 OneBasketSom#3", "screen",
            "drag OneBasketSom#4 OneBasketSom#0", "drag OneBasketSom#4 OneBasketSom#5", "screen"));
        // Neither drag merges: the first joins levels 1 and 2, and the pair of level 32 is
        // expected to stay two soms with no compose sound.
        Assert.Contains("label_som_capacity: 6/10", screens[0]);
        Assert.DoesNotContain("se_som_compose", screens[0]);
        // Som #4, of level 3, first visits the level-1 som and then merges with the other level 3
        // into a level 4. Six soms become five and no level 3 is left.
        Assert.Contains("label_som_capacity: 5/10", screens[1]);
        Assert.Contains("sprite_char [4]", screens[1]);
        Assert.DoesNotContain("sprite_char [3]", screens[1]);
        Assert.Contains("obj_getNewSom [", screens[1]);
        Assert.Contains("event: UPGRADE_SOM LEVEL=4", screens[1]);
    }

    [Fact]
    public void AutoMergeTakesALeafAndMergesUntilItsTimeIsOut()
    {
        string soms = Soms("1,WORKING,30", "1,WORKING,30", "2,WORKING,30");
        string[] screens = HostRun.Screens(Saved(soms, "{\"totalmadesom\":10,\"tutorial\":3,\"leaf\":1}").Run(
            "send Scene_Intro GotoTreeScene", "send Scene_Tree GoToBasket", "wait 1",
            "send Item_AutoMerge BuyItem", "screen", "send Item_AutoMerge BuyItem", "wait 1", "screen", "wait 10", "screen"));
        // The first BuyItem only shows the guide; the leaf is spent by the second.
        Assert.Contains("label_guide: 10초 동안 자동 합성!", screens[0]);
        Assert.Contains("label_leaf: 0", screens[1]);
        // The two level-1 soms make a level 2, which with the saved level 2 makes a level 3, so
        // three soms become one within the first second.
        Assert.Contains("sprite_char [3]", screens[1]);
        Assert.Contains("label_som_capacity: 1/10", screens[1]);
        Assert.Contains("label_timer: 0:09", screens[1]);
        Assert.Contains("obj_noActive [", screens[2]);

        // Without a leaf the purchase fails with the error sound and the three soms stay.
        string noLeaf = HostRun.Screens(Saved(soms).Run("send Scene_Intro GotoTreeScene", "send Scene_Tree GoToBasket", "wait 1",
            "send Item_AutoMerge BuyItem", "send Item_AutoMerge BuyItem", "wait 1", "screen"))[0];
        Assert.Contains("se_btn_error", noLeaf);
        Assert.Contains("label_som_capacity: 3/10", noLeaf);

        string resumed = HostRun.Screens(Saved(soms, "{\"totalmadesom\":10,\"tutorial\":3,\"deltaAutoMergeTime\":7}").Run(
            "send Scene_Intro GotoTreeScene", "send Scene_Tree GoToBasket", "wait 5.5", "screen"))[0];
        // A saved 7 s of auto merge, less the 5.5 s waited, reads 0:01, and the merges have
        // already happened by then.
        Assert.Contains("label_timer: 0:01", resumed);
        Assert.Contains("sprite_char [3]", resumed);
    }

    [Fact]
    public void FruitGrownMeanwhileShowsUpToTheTreesCount()
    {
        string[] screens = HostRun.Screens(Saved(Soms("1,WORKING,30")).Run(
            "send Scene_Intro GotoTreeScene", "send Scene_Tree GoToBasket", "wait 21", "screen", "wait 40", "screen"));
        Assert.Contains("label_madeSom: 2", screens[0]);
        Assert.Contains("label_madeSom: 5", screens[1]);
    }

    [Fact]
    public void EscapeKeepsTheSomsSavesAndGoesBackToTheTree()
    {
        HostRun host = Saved(Soms("1,WORKING,30", "1,WORKING,30", "5,WORKING,30"));
        // The first drag meets the level-5 som and does not merge. The second merges the two
        // level-1 soms into a level 2, leaving two soms.
        string[] screens = HostRun.Screens(host.Run("send Scene_Intro GotoTreeScene", "send Scene_Tree GoToBasket", "wait 1",
            "drag OneBasketSom#0 OneBasketSom#2", "drag OneBasketSom#0 OneBasketSom#1", "key escape", "wait 1", "screen"));
        Assert.StartsWith("Scene_Tree", screens[0]);
        Assert.Contains("label_som_capacity: 2/10", screens[0]);
        // The merged level-2 som is expected first in the saved list.
        Assert.StartsWith("2,WORKING,", host.Saved("SOM_DATA"));
    }

    [Fact]
    public void MergeTutorialShowsTheHandOnce()
    {
        // Tutorial step 1 with four made soms sets up the merge tutorial. After it runs, the saved
        // step is 2 and the hand is gone.
        HostRun host = Saved(Soms("1,WORKING,30", "1,WORKING,30"), "{\"totalmadesom\":4,\"tutorial\":1}");
        string[] screens = HostRun.Screens(host.Run("send Scene_Intro GotoTreeScene", "send Scene_Tree GoToBasket", "wait 1.5", "screen", "wait 4", "screen"));
        Assert.Contains("obj_tutorial(Clone) [tutorial_hand]", screens[0]);
        Assert.DoesNotContain("tutorial_hand", screens[1]);
        Assert.Contains("\"tutorial\":2", host.Saved("USER_DATA"));
    }
}
