/*
 * Drives each CEffect through ScreenEffect's push and pop. Push returns an effect whose material
 * animates. Pop fades the material's value back to rest over fadeOutTime, starting from whatever
 * value had been reached. Read takes either the float _Amp or the y of the _Command vector.
 * Further tests cover the Replay button, Slomo3 being uncovered, and the hv_slomo_time curve.
 */
using System.Collections.Generic;
using C_SCREEN_EFFECT;
using UnityEngine;
using Xunit;
using static Scenes;

public class ScreenEffectTests : SceneTest
{
    static float Read(Material mat, string property) =>
        property == "_Command" ? mat.GetVector(property).y : mat.GetFloat(property);

    [Theory]
    [InlineData(CEffect.Shield, "_Amp", 0f)]
    [InlineData(CEffect.SingleDark, "_Amp", 1f)]
    [InlineData(CEffect.Slomo1, "_Command", 0f)]
    [InlineData(CEffect.Slomo2, "_Command", 0f)]
    [InlineData(CEffect.Slomo3, "_Command", 0f)]
    [InlineData(CEffect.Test, "_Amp", 0f)]
    [InlineData(CEffect.UnderIce, "_Amp", 0f)]
    [InlineData(CEffect.UnderWater, "_Amp", 0f)]
    [InlineData(CEffect.Video, "_Amp", 0f)]
    public void PushedEffectAnimatesThenFadesOutWhenPopped(CEffect type, string property, float faded)
    {
        ScreenEffect screen = Camera();
        Material mat = screen.Push(type).mat;
        Assert.Equal("ScreenEffect/" + type, mat.shader.name);
        HashSet<float> values = new HashSet<float>();
        // More than ten distinct values in two seconds shows that the property animates rather
        // than being set once.
        Run(2, 1, () => values.Add(Read(mat, property)));
        Assert.True(values.Count > 10, $"{property} took only {values.Count} values");

        screen.Pop();
        Run(screen.fadeOutTime);
        // After the fade the value rests at its idle level, 1 for SingleDark and 0 for the others,
        // and holds there for a further second.
        Assert.Equal(faded, Read(mat, property), 3);
        Run(1);
        Assert.Equal(faded, Read(mat, property), 3);
    }

    [Fact]
    public void FadeOutStartsFromTheValueReached()
    {
        ScreenEffect screen = Camera();
        Material water = screen.Push(CEffect.UnderWater).mat;
        Run(0.5f);
        Assert.Equal(0.005f, water.GetFloat("_Amp"), 5);
        screen.Pop();
        Run(screen.fadeOutTime / 2);
        // The fade is linear from the value reached, so 0.005 becomes 0.0025 halfway through.
        Assert.Equal(0.0025f, water.GetFloat("_Amp"), 5);
        Run(screen.fadeOutTime / 2);

        Material dark = screen.Push(CEffect.SingleDark).mat;
        Run(0.5f);
        screen.Pop();
        Run(screen.fadeOutTime / 2);
        // SingleDark's _Amp falls from 1 to 0.5 in half a second, then fades back toward 1, so it
        // reads 0.75 halfway through.
        Assert.Equal(0.75f, dark.GetFloat("_Amp"), 3);
        Run(screen.fadeOutTime / 2);

        foreach (CEffect type in new[] { CEffect.Slomo1, CEffect.Slomo2 })
        {
            Material slomo = screen.Push(type).mat;
            Run(3);
            float color = slomo.GetVector("_Command").y;
            screen.Pop();
            Run(screen.fadeOutTime / 2);
            Assert.Equal(color / 2, slomo.GetVector("_Command").y, 3);
        }
    }

    [Fact]
    public void ReplayButtonRestartsTheEffect()
    {
        ScreenEffect screen = Camera();
        Material mat = screen.Push(CEffect.SingleDark).mat;
        Run(2);
        Assert.Equal(0f, mat.GetFloat("_Amp"));
        GUI.Click("Replay");
        Run(2 * Dt);
        // After two frames _Amp reads 1 - Dt, so the restart takes effect one frame after the
        // click.
        Assert.Equal(1 - Dt, mat.GetFloat("_Amp"), 4);
        Run(0.5f);
        Assert.Equal(0.5f - Dt, mat.GetFloat("_Amp"), 4);
    }

    [Fact]
    public void Slomo3PlaysItsIntroWhenPushedAndItsLoopWhenShownAgain()
    {
        ScreenEffect screen = Camera();
        Slomo3Effect slomo = (Slomo3Effect)screen.Push(CEffect.Slomo3);
        Run(0.5f);
        Assert.Equal(EffectState.Showing, slomo.state);
        Assert.Equal(0f, slomo.mat.GetVector("_Command").w);

        Material water = screen.Push(CEffect.UnderWater).mat;
        Run(0.5f);
        screen.Pop();
        Run(screen.fadeOutTime);
        // Once the covering UnderWater effect has faded, stackPush is false and Slomo3 is shown
        // again. On the next frame its _Command.w switches from the intro value 0 to the loop
        // value 1.
        Assert.False(ScreenEffect.stackPush);
        Assert.Equal(EffectState.Show, slomo.state);
        Run(Dt);
        Assert.Equal(1f, slomo.mat.GetVector("_Command").w);
        Assert.Equal(0f, water.GetFloat("_Amp"));
    }

    [Fact]
    public void SlomoBeatLengthsStayAboveZero()
    {
        AnimationCurve time = CCurveManager.INSTANCE.GetCurve("hv_slomo_time");
        // Samples the curve every 0.05 from 0 up to about 1 and requires every beat length to be
        // positive.
        for (float t = 0; t <= 1; t += 0.05f)
            Assert.True(time.Evaluate(t) > 0, $"hv_slomo_time({t}) = {time.Evaluate(t)}");
    }
}
