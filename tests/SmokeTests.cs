using UnityEngine;
using Xunit;

public class SmokeTests : Host
{
    [Fact]
    public void EveryLevelRuns()
    {
        for (int level = 1; level <= 50; level++)
        {
            Load(level.ToString());
            Get<GameNinjaController>("GameControl").startPlay();
            Scenes.Wait(6);
            Assert.True(Engine.errors.Count == 0, "level " + level + ": " + string.Join("\n", Engine.errors));
        }
    }
}
