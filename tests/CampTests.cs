using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    [Fact]
    public void ExpAddsUpToOneLevelPerCallKeepingTheSurplus()
    {
        Count lvUp = Heard("showLvUp");
        app.addExp(1200);
        Assert.Equal((2, 700, 1), (app.now_lv, app.now_exp, lvUp.n));
        app.addExp(499);
        Assert.Equal((3, 699, 2), (app.now_lv, app.now_exp, lvUp.n));
    }
}
