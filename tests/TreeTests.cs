/*
 * Checks the tree scene through the host: how fruit grows, what the tree level shows, tap
 * harvests, a full basket, tutorial steps, the escape prompt, the backdrop tint, and menu buttons.
 * Tests either start from nothing or seed user and basket data. They read fruit, branch and sprite
 * markers, sound lists and popup lists from the printed screens, and check the saved keys after
 * focus loss or quit.
 */
using System.Linq;
using Xunit;

public class TreeTests
{
    /// <summary>Ten level-1 soms at work: a full basket at BASKETCAP level 1.</summary>
    static readonly string TenSoms = string.Concat(Enumerable.Repeat("1,WORKING,30:", 10));

    [Fact]
    public void FruitGrowsUpToTheTreeLevelAndWaits()
    {
        // Three fruit are up by 3 s and five by 34 s. Thirty seconds later there are still five,
        // because growth stops at the cap.
        string[] screens = HostRun.Screens(new HostRun().Run("wait 3", "screen", "wait 31", "screen", "wait 30", "screen"));
        Assert.Equal(3, HostRun.Count(screens[0], "fruit ["));
        Assert.Equal(5, HostRun.Count(screens[1], "fruit ["));
        Assert.Equal(5, HostRun.Count(screens[2], "fruit ["));
    }

    [Fact]
    public void TreeLevelShowsItsBranchesAndCells()
    {
        // A saved tree level of 3 shows branches 2 and 3 only. The saved count of seven fruit is
        // restored as is.
        HostRun host = new HostRun().Seed("USER_DATA", "{\"treelevel\":3,\"treeSomCount\":7,\"totalmadesom\":9}");
        string screen = HostRun.Screens(host.Run("wait 3", "screen")).Last();
        Assert.Equal(7, HostRun.Count(screen, "fruit ["));
        Assert.DoesNotContain("branch0 [", screen);
        Assert.Contains("branch2 [", screen);
        Assert.Contains("branch3 [", screen);
        Assert.DoesNotContain("branch4 [", screen);
    }

    [Fact]
    public void TapHarvestsIntoTheBasketAndHiddenCellsIgnoreTaps()
    {
        // Cell 5 is hidden, so its tap is ignored. Only cell 0 is harvested, leaving two of the
        // three fruit.
        string[] screens = HostRun.Screens(new HostRun().Run("wait 3", "tap Cell_SOM#0", "tap Cell_SOM#5", "wait 3", "screen"));
        Assert.Equal(2, HostRun.Count(screens[0], "fruit ["));
        Assert.Contains("label_som_capacity: 1/10", screens[0]);
        Assert.Contains("sprite_som_1st [", screens[0]);
        Assert.DoesNotContain("flying_som", screens[0]);
        Assert.Contains("sounds: se_som_farming se_som_basket_goal", screens[0]);
    }

    [Fact]
    public void FullBasketKeepsNothing()
    {
        HostRun host = new HostRun().Seed("USER_DATA", "{\"totalmadesom\":10}").Seed("SOM_DATA", TenSoms);
        // The tap harvests a som, but the full basket does not take it. The focus loss then saves
        // the basket and the made count unchanged.
        string screen = HostRun.Screens(host.Run("wait 3", "tap Cell_SOM#0", "wait 5", "screen", "focus false")).Last();
        Assert.Contains("label_som_capacity: 10/10", screen);
        Assert.Contains("sprite_som_3rd [", screen);
        Assert.Contains("se_som_basket_nogoal", screen);
        Assert.Equal(TenSoms, host.Saved("SOM_DATA"));
        Assert.Contains("\"totalmadesom\":10", host.Saved("USER_DATA"));
    }

    [Fact]
    public void TutorialMovesOnAfterTheSecondSom()
    {
        // The first tutorial step stays after one harvest and gives way to the second step after
        // the second harvest.
        string[] screens = HostRun.Screens(new HostRun().Run("wait 3", "screen", "tap Cell_SOM#0", "screen", "tap Cell_SOM#1", "screen"));
        Assert.Contains("obj_tutorial1 [", screens[0]);
        Assert.Contains("obj_tutorial1 [", screens[1]);
        Assert.DoesNotContain("obj_tutorial1 [", screens[2]);
        Assert.Contains("obj_tutorial2 [", screens[2]);
    }

    [Fact]
    public void EscapeAsksOnceCancelClosesAndOkSavesAndQuits()
    {
        HostRun host = new HostRun().Seed("USER_DATA", "{\"totalmadesom\":4}");
        // The second escape does not stack a second prompt. The last "screen" comes after OK has
        // quit, so it prints nothing.
        string output = host.Run("wait 3", "key escape", "key escape", "wait 1", "screen", "send Popup_YESNO OnCancel", "wait 1", "screen",
            "tap Cell_SOM#0", "key escape", "wait 1", "send Popup_YESNO OnOK", "screen");
        string[] screens = HostRun.Screens(output);
        Assert.Contains("popups: Popup_YESNO\n", screens[0]);
        Assert.Contains("label_text: 게임을 종료할까요?", screens[0]);
        Assert.Contains("popups: \n", screens[1]);
        Assert.Equal(2, screens.Length);
        Assert.EndsWith("quit\n", output);
        // The tap between the prompts raises the saved made count from 4 to 5, and OK saves it
        // before quitting.
        Assert.Contains("\"totalmadesom\":5", host.Saved("USER_DATA"));
    }

    [Fact]
    public void BackdropTintStepsEveryEightSeconds()
    {
        // At 16 s into the run the tint has stepped to a red shade. At 56 s it is back to white.
        string[] screens = HostRun.Screens(new HostRun().Run("wait 3", "wait 13", "screen", "wait 40", "screen"));
        Assert.Contains("Backdrop tint RGBA(1, 0.714, 0.714, 1)", screens[0]);
        Assert.Contains("Backdrop tint RGBA(1, 1, 1, 1)", screens[1]);
    }

    [Fact]
    public void ButtonsOpenEachPopupOnce()
    {
        // Repeated button presses open a popup only once. Closing the shop lets it open again.
        // Different popups can be open together.
        string[] screens = HostRun.Screens(new HostRun().Run("wait 3",
            "send Scene_Tree ShowPopupShop", "send Scene_Tree ShowPopupShop", "screen", "send Popup_shop ClickClose", "wait 1",
            "send Scene_Tree ShowPopupShop", "screen", "send Popup_shop ClickClose", "wait 1",
            "send Scene_Tree ShowPopupBook", "send Scene_Tree ShowPopupBook", "send Scene_Tree ShowOption", "send Scene_Tree ShowOption", "screen"));
        Assert.Contains("popups: Popup_shop\n", screens[0]);
        Assert.Contains("popups: Popup_shop\n", screens[1]);
        Assert.Contains("popups: Popup_Book Popup_Option\n", screens[2]);
    }
}
