using UnityEngine.UI;
using Xunit;

public class JobTests
{
    [Fact]
    public void StartAndRestart()
    {
        World.Load(0);
        World.Run("click SwipeArea", "wait 0.5");
        Assert.False(Commands.Find("Canvas/Menu") != null);
        Assert.Equal("Wave 1", World.Get<Text>("Canvas/HUD/WaveLabel").text);
    }
}
