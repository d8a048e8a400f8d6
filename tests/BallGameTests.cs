/*
 * Drives the ball game's menu and game scenes with Host messages, clicks and touches, then checks
 * scene objects, clip and music clocks, textures, texts and the time scale. Each test begins with
 * Game.Load, which clears the prefs, resets the time scale and random seed, and runs one frame.
 * Engine.Run and Engine.Frame then advance time so that timed effects can be seen.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>MenuScene and GameScene, and the rules they rest on.</summary>
public class BallGameTests
{
    static GameObject Find(string name) => GameObject.Find(name);
    static Mainmenu Menu => Find("MenuCamera").GetComponent<Mainmenu>();
    static AnimationState CameraClip => Find("MenuCamera").animation["animMainMenuCamera"];

    /// <summary>
    /// The gesture the intro tests use to skip: a touch at (500, 500) with a count of 2.
    /// </summary>
    static void DoubleTap() => Host.Touch(500, 500, 2);

    [Fact]
    public void TheIntroEventsPlayOnce()
    {
        Game.Load("MenuScene");
        var cam = Find("MenuCamera").transform;
        Host.Send("MenuCamera", "StartMusic");
        Assert.True(Menu.music.isPlaying);
        var logo = Menu.logo;
        var rest = cam.position;
        Host.Send("MenuCamera", "AnimateLogo");
        Assert.True(logo.animation.IsPlaying("animMenuLogo") && logo.audio.isPlaying);
        Assert.NotEqual(rest, cam.position);

        foreach (var (method, button, clip) in new[] { ("AnimatePlayButton", "buttonPlay", "animPlayButton"),
            ("AnimateOptionsButton", "buttonOptions", "animOptionsButton"), ("AnimateGameCenterButton", "buttonGameCenter", "animGameCenterButton") })
        {
            Host.Send("MenuCamera", method);
            Assert.True(Find(button).animation.IsPlaying(clip));
        }
        // After half a second every event is sent again. AudioSource.Play and Animation.Play both
        // restart a playing clip at 0, so music past 20000 samples (0.5 s is 22050) and clips past
        // 0.4 s show that the repeats started nothing anew.
        Engine.Run(0.5f);
        foreach (var method in new[] { "StartMusic", "AnimateLogo", "AnimatePlayButton", "AnimateOptionsButton", "AnimateGameCenterButton" })
            Host.Send("MenuCamera", method);
        Assert.True(Menu.music.timeSamples > 20000);
        Assert.True(logo.animation["animMenuLogo"].time > 0.4f);
        Assert.All(new[] { "buttonPlay", "buttonOptions", "buttonGameCenter" }, b => Assert.True(Find(b).animation["anim" + b.Substring(6) + "Button"].time > 0.4f));

        Host.Send("MenuCamera", "PulseLogo");
        Assert.True(logo.animation.IsPlaying("animLogoPulse"));
        Host.Send("MenuCamera", "DestroyFadeInPlane");
        Assert.Null(cam.Find("FadeIn"));

        Game.Load("MenuScene");
        DoubleTap();
        // A skip on a fresh menu jumps the camera clip to about 12 s and the music with it: 12 ×
        // 44100 = 529200 samples, inside the range checked.
        Assert.InRange(CameraClip.time, 12f, 12.2f);
        Assert.InRange(Menu.music.timeSamples, 520000, 530000);
        Assert.Null(Find("FadeIn"));
    }

    [Fact]
    public void TheIntroSkipsOnlyEarlyAndOnce()
    {
        Game.Load("MenuScene");
        // Past 12.1 s a double tap must change nothing: FadeIn stays and the clip runs on.
        Engine.Run(12.1f);
        DoubleTap();
        Assert.True(Find("FadeIn"));
        Assert.InRange(CameraClip.time, 12.1f, 12.3f);

        Game.Load("MenuScene");
        DoubleTap();
        // Rewinding both clocks after one skip and tapping again shows that the skip happens once:
        // the clip stays near 1 s and the music at 0.
        CameraClip.time = 1;
        Menu.music.timeSamples = 0;
        DoubleTap();
        Assert.InRange(CameraClip.time, 1f, 1.2f);
        Assert.Equal(0, Menu.music.timeSamples);
    }

    [Fact]
    public void TheMenuButtonsWork()
    {
        Game.Load("MenuScene");
        Game.Click(Find("buttonOptions"));
        Assert.True(Find("optionsMenu"));

        // Debug.Log writes to Console, so the console's writer is swapped to catch the game center
        // message, then put back.
        var stdout = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        Game.Click(Find("buttonGameCenter"));
        Game.Click(Find("buttonOK"));
        Console.SetOut(stdout);
        Assert.Contains("game center", log.ToString());
        Assert.Equal("MenuScene", Application.loadedLevelName);
        Assert.True(Find("optionsMenu"));

        var gloves = Find("Gloves").transform;
        var p = Host.At(gloves.gameObject);
        Host.Hold(p.x, p.y + 8);
        // With the default orthographic size of 5 and a 768-pixel screen, a pixel is 10/768 world
        // units, so 8 pixels move the gloves about 0.104 from -1.
        Assert.Equal(-1 + 8 * 10 / 768f, gloves.localPosition.y, 3);
        Host.Hold(p.x, p.y - 8);
        Assert.Equal(-1 - 8 * 10 / 768f, gloves.localPosition.y, 3);

        Game.Click(Find("buttonPlay"));
        Assert.Equal("GameScene", Application.loadedLevelName);
    }

    [Fact]
    public void TheGlovesStayWithinTheirRange()
    {
        Game.Load("MenuScene");
        Game.Click(Find("buttonOptions"));
        var gloves = Find("Gloves").transform;
        var p = Host.At(gloves.gameObject);
        Host.Hold(p.x, p.y + 30);
        // 30 pixels would be about 0.39 up, past -0.85, so the gloves stop there. From there, 37
        // pixels down would reach about -1.33, so they stop at -1.27.
        Assert.Equal(-0.85f, gloves.localPosition.y, 4);
        // Read again because the gloves have moved and the next hold starts from them.
        p = Host.At(gloves.gameObject);
        Host.Hold(p.x, p.y - 37);
        Assert.Equal(-1.27f, gloves.localPosition.y, 4);
    }

    [Fact]
    public void TheCameraShakesUpToItsMaximum()
    {
        Game.Load("GameScene");
        var cam = Find("Camera").transform;
        var rest = cam.position;
        // Over 40 frames the shake must move the camera on nearly every frame, yet keep it within
        // about 0.01 of rest.
        Host.Send("Camera", "IncreaseMagnitude", "100");
        var seen = Enumerable.Range(0, 40).Select(_ => { Engine.Frame(); return cam.position; }).ToArray();
        Assert.True(seen.Distinct().Count() > 35);
        Assert.All(seen, v => Assert.True((v - rest).magnitude <= 0.0101f));
        // 0.3 s later the shake has ended, so the camera holds still.
        Engine.Run(0.3f);
        var still = cam.position;
        Engine.Run(0.2f);
        Assert.Equal(still, cam.position);
    }

    [Fact]
    public void TheScoreAddsWithItsMultiplier()
    {
        Game.Load("GameScene");
        var score = Find("BBScore").GetComponent<ScoreController>();
        Host.Send("BBScore", "AddScore", "10");
        // With the multiplier as loaded, 10 shows as 20 and "+20 ( x2 )". With the multiplier at
        // 0, 5 is added as it is: 20 + 5 = 25.
        Assert.Equal("20", Find("BBScore").GetComponent<TextMesh>().text);
        Assert.Equal("+20 ( x2 )", score.gainedScoreText.text);
        score.scoreMultiplier = 0;
        Host.Send("BBScore", "AddScore", "5");
        Assert.Equal(25, score.GetScore());
        Assert.Equal("25", Find("BBScore").GetComponent<TextMesh>().text);
    }

    [Fact]
    public void LosingTheLastBallEndsTheGame()
    {
        Game.Load("GameScene");
        var balls = Find("balls").renderer.material;
        var over = Find("UIBallController").GetComponent<UIBallController>().gameOverMenu;
        Host.Send("UIBallController", "RemoveBall", "1");
        // One ball removed shows the texture for four and four more show the one for none, so the
        // scene starts with five.
        Assert.Equal("balls4", balls.mainTexture.name);
        Host.Send("UIBallController", "RemoveBall", "4");
        Assert.Equal("balls0", balls.mainTexture.name);
        // Game over waits about 2 s. At 1.9 s the pause button is still up and no menu is found;
        // by 2.1 s the button is gone, the controller's own menu is found and time is stopped.
        Engine.Run(1.9f);
        Assert.True(Find("PauseButton"));
        Assert.Null(Find("gameOverMenu"));
        Engine.Run(0.2f);
        Assert.False(Find("PauseButton"));
        Assert.Same(over, Find("gameOverMenu"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void PauseStopsTimeUntilResumed()
    {
        Game.Load("GameScene");
        var pause = Find("PauseButton");
        Game.Click(pause);
        Assert.True(Find("pauseMenu"));
        Assert.Equal(0, Time.timeScale);
        Game.Click(Find("ResumeButton"));
        Assert.False(Find("pauseMenu"));
        Assert.Equal(1, Time.timeScale);

        Game.Click(pause);
        Game.Click(Find("RestartButton"));
        // Restart reloads the scene, so the old pause button no longer exists and time runs again.
        Assert.False(pause);
        Assert.Equal("GameScene", Application.loadedLevelName);
        Assert.Equal(1, Time.timeScale);

        Game.Click(Find("PauseButton"));
        Game.Click(Find("MenuButton"));
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TheCountdownShowsAndStartsTheShooter()
    {
        Game.Load("GameScene");
        // isDone is static and Game.Load does not reset it, so it is cleared here before SetToDone
        // is checked.
        CountdownMethods.isDone = false;
        Host.Send("Countdown", "SetTextureTo", "2");
        Assert.Equal("countdown2", Find("Countdown").renderer.material.mainTexture.name);
        Host.Send("Countdown", "SetToDone");
        Assert.True(CountdownMethods.isDone);
        Assert.True(Find("Shooter").animation.IsPlaying("animShooter"));
        // The one-shot object is made at the countdown's position and plays the named clip.
        Host.Send("Countdown", "PlayAudio", "beep");
        var sound = Find("One shot audio");
        Assert.True(sound.audio.isPlaying);
        Assert.Equal("beep", sound.audio.clip.name);
        Assert.Equal(Find("Countdown").transform.position, sound.transform.position);
    }

    [Fact]
    public void TheWorldBestArrivesFromTheScoreServer()
    {
        Game.Load("GameScene");
        var nik = Find("bestNIK").GetComponent<TextMesh>();
        Assert.Equal("World Best : wait...", nik.text);
        Engine.Run(0.1f);
        var best = File.ReadAllLines(new Uri(Find("postscore").GetComponent<postscore>().worldBestURL).LocalPath);
        Assert.Equal("World Best : " + best[0], nik.text);
        Assert.Equal(best[1], Find("bestScore").GetComponent<TextMesh>().text);
    }
}
