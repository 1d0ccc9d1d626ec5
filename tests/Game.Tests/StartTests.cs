/*
 * Starts a new world and follows the game's opening: the logo fades into the title, then a new
 * player goes from the title through the terms of service into the tutorial battle. It checks
 * loaded scenes, the blackout image, PlayerPrefs and the replies GameHost gives to taps.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void LogoFadesAndHandsOverToTitle()
    {
        World.Start();
        Engine.Step();
        Assert.True(World.Loaded("Logo"));
        var blackout = GameObject.Find("SceneChangeBlackout").GetComponent<Image>();

        // The blackout's alpha is read once cantTouch turns on, so the rise during the fade can be
        // compared with it.
        Assert.True(Engine.RunUntil(() => World.Common.commonParameters.cantTouch));
        float before = blackout.color.a;
        Assert.True(Engine.RunUntil(() => World.Loaded("Title")));
        Assert.True(blackout.color.a > before);
        World.RunTo("Title");
        Engine.Step();

        Assert.False(World.Loaded("Logo"));
        // Once the title has settled, the blackout is fully clear and moved to its not-displayed
        // position.
        Assert.Equal(0f, blackout.color.a);
        Assert.Equal(CommonDefine.SCENE_CHANGE_BLACKOUT_NOT_DISP_POS, blackout.transform.localPosition);
        Assert.NotNull(World.Script<TitleScene>());
    }

    [Fact]
    public void NewPlayerAgreesToTermsAndGoesToTheTutorialBattle()
    {
        World.Start();
        World.RunTo("Title");
        Assert.Equal("tapped TitleScene.TapButton", GameHost.Tap("TapButton"));
        World.RunTo("TermsOfService");
        // An unknown button name returns a message instead of throwing.
        Assert.StartsWith("no loaded script", GameHost.Tap("NoSuchButton"));

        GameHost.Tap("AgreeButton");
        Assert.True(Engine.RunUntil(() => World.Loaded("Game")));

        Assert.Equal(1, PlayerPrefs.GetInt("TermsOfServiceFlg"));
        Assert.Equal(1, PlayerPrefs.GetInt("gameTutorialPlay"));
        Assert.True(World.Common.commonParameters.isTutorialTarget);
        // Agreeing fills all five loadouts with the handgun first.
        for (int i = 1; i <= 5; i++) Assert.StartsWith("01001,-1", PlayerPrefs.GetString("WeaponEdit" + i));
        Assert.False(World.Loaded("TermsOfService"));

        // The battle field is not built here, so this handler throws: logged, and the taps go on.
        Engine.Step();
        int errors = Engine.Errors.Count;
        Assert.Equal("tapped GameScene.DeadlyAttack", GameHost.Tap("GameScene.DeadlyAttack"));
        // The handler's throw is counted in Engine.Errors, one more than before, and the tap still
        // returns its reply.
        Assert.Equal(errors + 1, Engine.Errors.Count);
        GameHost.Tap("FailedAdsContinue");
        Assert.Equal("tapped PopupBase.TapButton", GameHost.Tap("TapButton OK"));
        Assert.Null(World.Popup);
    }
}
