/*
 * Plays level 3 and checks the start countdown: each counter stays up for one second, and three
 * seconds in, the control, jump and movement flags are set and the first control button is
 * showing, with no engine errors logged.
 */
using UnityEngine;
using Xunit;

public class HudTests : TestScene
{
    [Fact]
    public void CountdownShowsEachCounterForASecondThenStartsTheRun()
    {
        PlayLevel(3);
        Hud hud = Object.FindObjectOfType<Hud>();
        Assert.False(Variables.CanUseControls);
        Assert.True(hud.Counter[0].activeSelf);
        EngineHost.Run(1f);
        Assert.False(hud.Counter[0].activeSelf);
        Assert.True(hud.Counter[1].activeSelf);
        Assert.Equal(2, SingeltonBase<SoundManager>.Instance.effectSource.OneShotCount);
        EngineHost.Run(2f);
        Assert.True(Variables.CanUseControls && Variables.CanUseJump && Variables.canPlayerMove);
        Assert.True(SingletonForScripts<References>.Instance.ControlButtons[0].gameObject.activeSelf);
        Assert.Empty(EngineHost.Errors);
    }
}
