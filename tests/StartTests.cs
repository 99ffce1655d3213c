using Xunit;

public class StartTests
{
    [Fact]
    public void IntroLoadsTheTree()
    {
        string output = new HostRun().Run("screen", "wait 3", "screen");
        Assert.Contains("label_loading: Loading...", output);
        Assert.Contains("scene: Scene_Tree", output);
    }
}
