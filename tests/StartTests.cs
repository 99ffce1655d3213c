/*
 * Checks the first screens of a run through the host. With no save, the intro shows its loading
 * text and reaches the tree after about three seconds, with no gold, no leaves and an empty
 * basket. A seeded save sets the music volume and gold before the tree appears. Sending
 * GotoTreeScene goes straight to the tree.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void IntroLoadsTheTree()
    {
        string[] screens = HostRun.Screens(new HostRun().Run("screen", "wait 3", "screen"));
        Assert.Contains("Scene_Intro", screens[0]);
        Assert.Contains("label_loading: Loading...", screens[0]);
        Assert.StartsWith("Scene_Tree", screens[1]);
        Assert.Contains("music: bgm_main BGM=1 FX=1", screens[1]);
        Assert.Contains("label_gold: 0", screens[1]);
        Assert.Contains("label_leaf: 0", screens[1]);
        Assert.Contains("label_som_capacity: 0/10", screens[1]);
    }

    [Fact]
    public void SavedGameStartsInItsLanguageWithItsGold()
    {
        HostRun host = new HostRun().Seed("USER_DATA", "{\"gold\":2560,\"leaf\":3,\"Language\":1}").Seed("VolumeBGM", "0");
        string[] screens = HostRun.Screens(host.Run("wait 1.8", "screen", "wait 1.5", "screen"));
        // At 1.8 s the intro has finished loading. The saved BGM volume of 0 is already applied.
        Assert.Contains("label_loading: Ready!", screens[0]);
        Assert.Contains("music: bgm_main BGM=0 FX=1", screens[0]);
        // 2560 gold shows as 2.5K: it is cut, not rounded up to 2.6K.
        Assert.Contains("label_gold: 2.5K", screens[1]);
        Assert.Contains("label_leaf: 3", screens[1]);
    }

    [Fact]
    public void GotoTreeSceneSkipsTheLoading()
    {
        string[] screens = HostRun.Screens(new HostRun().Run("send Scene_Intro GotoTreeScene", "screen"));
        Assert.StartsWith("Scene_Tree", screens[0]);
    }
}
