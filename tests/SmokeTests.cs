using Xunit;

public class SmokeTests : GameTest
{
    [Fact]
    public void FirstHopScoresOne()
    {
        Do("click MainManager.Buttons Play", "wait 8", "key RightArrow", "wait 1");
        Assert.Equal(1, Find<PlayerController>().NumberPlatform);
        Assert.Contains("Score: 1", Do("look Player"));
    }
}
