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

        Assert.True(Engine.RunUntil(() => World.Common.commonParameters.cantTouch));
        float before = blackout.color.a;
        Assert.True(Engine.RunUntil(() => World.Loaded("Title")));
        Assert.True(blackout.color.a > before);
        World.RunTo("Title");
        Engine.Step();

        Assert.False(World.Loaded("Logo"));
        Assert.Equal(0f, blackout.color.a);
        Assert.Equal(CommonDefine.SCENE_CHANGE_BLACKOUT_NOT_DISP_POS, blackout.transform.localPosition);
        Assert.NotNull(World.Script<TitleScene>());
    }
}
