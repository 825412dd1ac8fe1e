/*
 * Drives the tutorial scene through typed commands and checks its step counter QualEtapa, its
 * texts and counters, and the scene changes. Until taps and then runs up to 200 single frames
 * until the step matches, so each tap sequence must move the tutorial on to the expected step. The
 * other tests skip ahead by setting QualEtapa directly and placing demo objects, then check the
 * asteroid ending, the pause menu and the movement of a demo crystal.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class IntroTests
{
    static scriptIntro SI => scriptIntro.SI;

    /// <summary>Taps, then runs frames until the tutorial's step is reached.</summary>
    static void Until(int step, params string[] taps)
    {
        Do(taps);
        // The loop stops as soon as the step matches; if 200 frames pass first, the assert below
        // fails and reports the step that was actually reached.
        for (int i = 0; i < 200 && SI.QualEtapa != step; i++) Wait(1);
        Assert.Equal(step, SI.QualEtapa);
    }

    [Fact]
    public void TheWholeWalkThroughInEnglishEndsOnTheGameOverCanvas()
    {
        Start("sceneIntro");
        Do("scriptIntro.btnWhichLanguage true");
        Assert.Equal("Space Travel! There is a power up in a card below... choose:", Text("initText"));
        Assert.True(Shows("card canvas") && !Shows("canvasInit"));
        Do("scriptIntro.btnChoiseCard card2");
        Assert.Equal("card power 4", Get<UnityEngine.UI.Image>("card2 image").sprite.name);
        Until(4);
        Wait(1);
        Assert.StartsWith("This is a Power Up.", Text("btnActionNow"));
        Until(5, "scriptIntro.BtnTheAction");
        Assert.Equal(("3", "3"), (Text("blue count"), Text("red count")));
        Until(7, "scriptIntro.BtnTheAction", "scriptIntro.BtnTheAction");
        Assert.Equal("4", Text("blue count"));
        Until(10, "scriptIntro.tapChangeShield", "scriptIntro.BtnTheAction");
        Assert.Equal("red shield", SI.shield.GetComponent<Renderer>().material.name);
        Until(11, "scriptIntro.BtnTheAction");
        Until(12, "scriptIntro.tapChangeShield");
        Assert.Equal("2", Text("neutral count"));
        Do("slide slpos -3");
        Wait(60);
        Assert.True(SI.transform.position.y < -2.5f);
        Until(13, "scriptIntro.BtnTheAction");
        Do("scriptIntro.tapChangeShield", "scriptIntro.tapChangeShield", "scriptIntro.tapChangeShield");
        Assert.Equal(0.25f, Get<UnityEngine.UI.Slider>("slLifeBoss").value, 3);
        Until(15, "scriptIntro.tapChangeShield");
        Assert.False(Shows("boss"));
        Assert.Equal("1", Text("txtShield"));
        // Two taps take the last shield, and 60 frames later the shield reads 0 with no game over
        // yet; the game-over canvas appears only within the next 240 frames.
        Do("scriptIntro.BtnTheAction", "scriptIntro.BtnTheAction");
        Wait(60);
        Assert.Equal("0", Text("txtShield"));
        Assert.False(Shows("canvasGameOver"));
        Wait(240);
        Assert.True(Shows("canvasGameOver"));
        Do("scriptIntro.BTNContinueQuit false");
        Assert.Equal("sceneMenu", Engine.sceneName);
    }

    [Fact]
    public void AnAsteroidThatMeetsNoShieldEndsAtOnce()
    {
        Start("sceneIntro");
        // Game.Start sets the time scale before the scene loads, so it is set again here once the
        // scene is running.
        Time.timeScale = 1;
        SI.QualEtapa = 16;
        // Skipping to step 16 with the asteroid at the origin puts it on the ship. Within 60
        // frames the round ends, with the ship expected at x = -30.
        SI.asteroid1.transform.localPosition = new Vector3(0, 0, 0);
        Wait(60);
        Assert.True(Shows("canvasGameOver"));
        Assert.Equal(-30, SI.transform.position.x);
    }

    [Fact]
    public void PauseFreezesAndContinuesOrQuits()
    {
        Start("sceneIntro");
        Time.timeScale = 1;
        Do("scriptIntro.BTNReturn2Menu");
        Assert.True(Shows("canvasMenuPause") && Time.timeScale == 0);
        Do("scriptIntro.BTNContinueQuit true");
        Assert.True(!Shows("canvasMenuPause") && Time.timeScale == 1);
        Do("scriptIntro.BTNReturn2Menu", "scriptIntro.BTNContinueQuit false");
        Assert.Equal("sceneMenu", Engine.sceneName);
    }

    [Fact]
    public void ADemoObjectMovesOnlyAtItsStepAndAtFullSpeedAndGoesAtTheShip()
    {
        Start("sceneIntro");
        var crystal = SI.crystal[0].transform;
        crystal.localPosition = new Vector3(0, 0, 0);
        Time.timeScale = 1;
        SI.QualEtapa = 5;
        Wait(5);
        // At step 5 the crystal stays at x = 0. At step 6 it still stays there while the time
        // scale is 0.5. Only at a scale of 1 does it move, and -7 is compared after rounding both
        // values to 3 decimals.
        Assert.Equal(0, crystal.localPosition.x);
        SI.QualEtapa = 6;
        Time.timeScale = 0.5f;
        Wait(5);
        Assert.Equal(0, crystal.localPosition.x);
        Time.timeScale = 1;
        Wait(30);
        Assert.Equal(-7, crystal.localPosition.x, 3);
        Wait(30);
        Assert.DoesNotContain(Engine.Live(), g => g.name == "blue crystal");
    }
}
