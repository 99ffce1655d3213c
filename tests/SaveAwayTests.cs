/*
 * Plays runs through the host process and checks what it saves on focus loss and what a later run
 * restores. Each test seeds user and basket data in its own folder, sends scene messages, waits
 * and taps, then reads the printed screens or the saved keys. Commands named "away" simulate time
 * spent outside the game. The tests check gold earned while away, fruit regrowth, countdowns on
 * recovering soms, and the scenes where nothing is saved. The last two tests check leaderboard
 * reports and the two notifications scheduled at start.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class SaveAwayTests
{
    [Fact]
    public void FocusLostSavesAndTheNextRunRestores()
    {
        HostRun host = HostRun.SavedGame("{\"totalmadesom\":10,\"tutorial\":1,\"gold\":1234,\"leaf\":7,\"makesom\":3,\"deltaAutoMergeTime\":8}",
            "1,WORKING,30:2,RECOVER,100:");
        // Harvesting one som adds a fourth som to the basket. The focus loss then writes the save.
        host.Run("send Scene_Intro GotoTreeScene", "wait 1", "tap Cell_SOM#0", "wait 3", "focus false");
        string soms = host.Saved("SOM_DATA");
        Assert.StartsWith("1,WORKING,30:2,RECOVER,100:", soms);
        // The harvested som is appended after the two seeded ones as a fresh level-1 working
        // entry.
        Assert.EndsWith(":1,WORKING,60:", soms);
        Assert.NotNull(host.Saved("PAUSE_TIME"));
        Assert.Contains("\"openCount\":30", host.Saved("EVENT_TWO"));

        // The second run restores the data saved by the first run, in the same folder.
        string[] screens = HostRun.Screens(host.Run("send Scene_Intro GotoTreeScene", "wait 0.5", "screen",
            "send Scene_Tree GoToBasket", "wait 1", "send Scene_Basket ShowPopupAdventureSelect", "screen"));
        // Gold of 1234 shows as 1.2K: it is cut to one decimal, not rounded.
        Assert.Contains("label_gold: 1.2K", screens[0]);
        Assert.Contains("label_leaf: 7", screens[0]);
        Assert.Contains("label_som_capacity: 3/10", screens[0]);
        Assert.Equal(2, HostRun.Count(screens[0], "fruit ["));
        Assert.DoesNotContain("obj_tutorial1", screens[0]);
        // The seeded 100-second recovery has been counted down by the few seconds both runs spent,
        // so it reads in the 1:30 to 1:49 range.
        Assert.Matches("label_recover: 1:[34][0-9]", screens[1]);
        Assert.Equal(2, HostRun.Count(screens[1], "sprite_char [1]"));
        Assert.Contains("label_timer: 0:0", screens[1]);
    }

    [Fact]
    public void NothingIsSavedBeforeFourSomsNorOnTheIntroOrARun()
    {
        HostRun host = new HostRun();
        // The first focus loss happens on the intro, and the second comes after harvesting only
        // one som. Neither writes user data.
        host.Run("focus false", "wait 3", "tap Cell_SOM#0", "wait 3", "focus false");
        Assert.Null(host.Saved("USER_DATA"));

        HostRun flying = HostRun.SavedGame("{\"totalmadesom\":10,\"tutorial\":3,\"gold\":5}", "1,WORKING,30:");
        // The focus loss happens during an adventure run, so the basket stays exactly as seeded.
        flying.Run("send Scene_Intro GotoTreeScene", "send Scene_Tree GoToBasket", "wait 0.5", "send Scene_Basket ShowPopupAdventureSelect",
            "send OneBasketSom#0 OnPress true", "wait 1", "focus false");
        Assert.Equal("1,WORKING,30:", flying.Saved("SOM_DATA"));
    }

    [Fact]
    public void TimeAwayGrowsFruitPaysGoldAndMovesTimersOn()
    {
        HostRun host = HostRun.SavedGame("{\"totalmadesom\":10,\"tutorial\":3,\"treeSomCount\":0}", "1,WORKING,30:2,WORKING,30:3,RECOVER,100:3,RECOVER,1000:");
        string[] screens = HostRun.Screens(host.Run("send Scene_Intro GotoTreeScene", "wait 0.5", "away 600", "wait 0.5", "screen", "wait 1", "screen",
            "send Popup_Confirm OnOK", "wait 1", "send Scene_Tree GoToBasket", "wait 1", "send Scene_Basket ShowPopupAdventureSelect", "screen"));
        // The first screen after 600 seconds away shows the earnings popup. No fruit has regrown
        // yet at that point.
        Assert.Contains("popups: Popup_Confirm", screens[0]);
        Assert.Contains("label_text: 자리를 비운 동안 720 골드를 벌었어요!", screens[0]);
        Assert.Contains("label_gold: 720", screens[0]);
        Assert.DoesNotContain("fruit [", screens[0]);
        Assert.Equal(5, HostRun.Count(screens[1], "fruit ["));
        Assert.Equal(1, HostRun.Count(screens[2], "label_recover"));
        // The 100-second recovery ends while away. The 1000-second one has 1000 - 600 = 400 s
        // left, that is 6:40, less the waits, so it reads 6:3x or 6:4x.
        Assert.Matches("label_recover: 6:[34][0-9]", screens[2]);

        // Half a second away earns no working som anything, and still moves the recovering one on.
        string brief = HostRun.Screens(HostRun.SavedGame("{\"totalmadesom\":10,\"tutorial\":3}", "1,WORKING,30:3,RECOVER,5.3:").Run(
            "send Scene_Intro GotoTreeScene", "wait 0.1", "away 0.5", "send Scene_Tree GoToBasket", "wait 0.1",
            "send Scene_Basket ShowPopupAdventureSelect", "screen"))[0];
        // 5.3 s of recovery, less 0.1 + 0.5 + 0.1 = 0.7 s elapsed, leaves about 4.6 s, which shows
        // as 0:04.
        Assert.Contains("label_recover: 0:04", brief);
    }

    [Fact]
    public void GoldPastThePoopOffTimeIsNotPaidAndAWatchedAdSkipsThePopupOnce()
    {
        // A level-1 som stops earning after 1800 s plus 30 minutes: 3600 s, 720 coins of 2.
        HostRun host = HostRun.SavedGame("{\"totalmadesom\":10,\"tutorial\":3}", "1,WORKING,30:");
        // The watched ad in the shop makes the next away popup be skipped, but only once.
        string[] screens = HostRun.Screens(host.Run("send Scene_Intro GotoTreeScene", "wait 0.5", "send Scene_Tree ShowPopupShop", "wait 1",
            "send Popup_shop OnUnityAD", "wait 3", "send Popup_shop ClickClose", "wait 1", "away 10000", "wait 0.5", "screen",
            "away 100", "wait 0.5", "screen"));
        // 10000 s away pays only up to the 3600 s cap: 720 coins of 2 gold is 1440, shown as 1.4K.
        // The popup list is empty.
        Assert.Contains("label_gold: 1.4K", screens[0]);
        Assert.Contains("popups: \n", screens[0]);
        // The next 100 s away is paid in full and shows the popup: 100 s at 1440 gold per 3600 s
        // is 40 gold.
        Assert.Contains("label_text: 자리를 비운 동안 40 골드를 벌었어요!", screens[1]);
    }

    [Fact]
    public void AwayOnTheBasketRaisesTheTreesCount()
    {
        HostRun host = HostRun.SavedGame("{\"totalmadesom\":10,\"tutorial\":3,\"treeSomCount\":1}", "1,WORKING,30:");
        string[] screens = HostRun.Screens(host.Run("send Scene_Intro GotoTreeScene", "send Scene_Tree GoToBasket", "wait 0.5", "away 30",
            "send Popup_Confirm OnOK", "wait 1", "key escape", "wait 1", "screen"));
        // 30 s away adds three fruit to the one saved on the tree, giving four when back on the
        // tree.
        Assert.Equal(4, HostRun.Count(screens[0], "fruit ["));
    }

    [Fact]
    public void LeaderboardsShowTheReportedScores()
    {
        HostRun host = HostRun.SavedGame("{\"totalmadesom\":10,\"tutorial\":3,\"gold\":1000}", "1,WORKING,30:");
        string[] screens = HostRun.Screens(host.Run(new[] { "send Scene_Intro GotoTreeScene", "wait 0.5", "send Scene_Tree ShowLeaderBoard",
            "screen", "focus false", "send Scene_Tree ShowLeaderBoard", "screen", "send Scene_Tree GoToBasket", "wait 0.5",
            "send Scene_Basket ShowPopupAdventureSelect", "send OneBasketSom#0 OnPress true", "wait 1.2",
            "send Popup_StartItem ClickProduct Btn_item2" }.Concat(HostRun.Hover(25))
            .Concat(new[] { "wait 20", "send Popup_ScoreBoard GoToBasket", "wait 1", "send Scene_Basket ShowLeaderBoard", "screen" }).ToArray()));
        // Before anything has been reported, the leaderboard screen lists no scores.
        Assert.DoesNotContain("leaderboards", screens[0]);
        // The focus loss reports the 10 soms made.
        Assert.Contains("leaderboards: YOUR_GODOFSOM_LEADERBOARD_ID 10\n", screens[1]);
        // After an adventure run with a start item and 25 hovering taps, an adventure score of at
        // least 1 is reported as well.
        Assert.Matches("leaderboards: YOUR_GODOFSOM_LEADERBOARD_ID 10, YOUR_GODOFADVENTURE_LEADERBOARD_ID [1-9]", screens[2]);
    }

    [Fact]
    public void StartSchedulesTwoNotifications()
    {
        string screen = HostRun.Screens(new HostRun().Run("screen"))[0];
        Assert.Equal(2, HostRun.Count(screen, "notification at "));
        // The two notifications fall at 12:00 and 18:00, each with a title, a body and the shown
        // closing text, separated by slashes.
        Assert.Equal(2, Regex.Matches(screen, "notification at [A-Z][a-z]{2} [0-9-]{10} (12|18):00: [^/]+ / [^/]+ / 솜이 불러요!").Count);
    }
}
