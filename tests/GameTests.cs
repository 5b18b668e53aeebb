/*
 * Tests drive the game through Example's commands on a freshly loaded scene, one test at a time.
 * The constructor clears prefs, lives and sign-in, seeds the random numbers and reloads the scene,
 * since all of that is static and would otherwise carry over from the test before. Fly plays
 * automatically, and its miss offset steers the bird into a pipe on purpose. Many expected values
 * are exact floats that hold for seed 1 and frames of 1/60 s.
 */
using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

// The engine's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays on the scene that the example builds.
public class GameTests
{
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        Jumping99.Life = 0;
        PlayGamesPlatform.refuseSignIn = false;
        PlayGamesPlatform.Instance.SignOut();
        UnityEngine.Random.InitState(1);
        Example.Load();
    }

    static float Y => Example.bird.transform.position.y;
    static string Score => Example.bird.Score.text;

    // Taps as a player would, to keep the bird level with the next pipe's gap, or miss above it.
    static void Fly(Func<bool> done, float miss = 0)
    {
        for (int f = 0; f < 3000 && !done(); f++)
        {
            var next = Example.Pipes().Where(p => p.position.x > -2).OrderBy(p => p.position.x).FirstOrDefault();
            // Taps when the bird is below the target, which is the next pipe's y (1 with no pipe)
            // plus miss less 0.6, and otherwise waits a frame. With miss 2 the bird crosses about
            // 1.4 above the gap, past Frames' limit of 1, and meets Top.
            Example.Run(Y < (next ? next.position.y : 1) + miss - 0.6f ? "tap" : "wait 0.02");
        }
    }

    [Fact]
    public void LifeDrawsTheLivesAsHearts()
    {
        var life = Example.hearts;
        Jumping99.Life = 2;
        // The frame runs Life's Start and Update; two lives should then draw as two full hearts
        // and one empty.
        Engine.Frame();
        Assert.Equal(new[] { life.fullHeart, life.fullHeart, life.emptyHeart }, life.hearts.Select(h => h.sprite));

        life.numOfHearts = 2;
        Jumping99.Life = 5;
        // With numOfHearts cut to 2, a Life of 5 is expected to fall to 2 and the third image to
        // hide.
        Engine.Frame();
        Assert.Equal(2, Jumping99.Life);
        Assert.Equal(new[] { true, true, false }, life.hearts.Select(h => h.enabled));
    }

    [Fact]
    public void ARoundScoresPassesAndEndsOnTheFloorOnce()
    {
        while (Example.Pipes().Length == 0)
        {
            Example.Run("wait 0.02");
        }
        Assert.True(Y > 0);
        Assert.Equal(4 - 0.035f, Example.Pipes()[0].position.x, 4);

        Fly(() => Score == "1");
        Assert.Equal("1", Score);
        var pipes = Example.Pipes();
        Assert.Equal(4.2f, pipes[1].position.x - pipes[0].position.x, 1);

        // After 180 frames without a tap, the bird should rest exactly at -2.55, with Life still
        // 0.
        Example.Run("wait 3");
        Assert.Equal(-2.55f, Y);
        Assert.Equal(0, Jumping99.Life);
    }

    [Fact]
    public void HittingAPipeEndsTheRoundAndOnlyAHigherBestIsKept()
    {
        Fly(() => Score == "1");
        // Aiming 2 above the gap runs the bird into a pipe's Top; a Y above -2.55 shows the round
        // ended there, not on the floor.
        Fly(() => Example.bird.Quit.activeSelf, 2);
        Assert.True(Y > -2.55f);
        Assert.Contains("gameover=1 best 1", Example.Status());

        PlayerPrefs.SetInt("BestScore", 5);
        Example.Load();
        Fly(() => Example.bird.Quit.activeSelf, 2);
        Assert.Contains("gameover=0 best 5", Example.Status());
    }

    [Fact]
    public void TheTenthPointStartsAFeverThatAddsSixPoints()
    {
        Fly(() => Score == "10");
        var pipe = Example.Pipes()[0];
        float x = pipe.position.x;
        Example.Run("wait 0.02");
        Assert.Equal(x - 0.075f, pipe.position.x, 4);
        Assert.Equal(1, PlayerPrefs.GetInt("Fever"));
        var output = new StringWriter();
        Console.SetOut(output);
        Example.Run("achievements");
        Assert.Contains(GPGSIds.achievement_fever + ": 100%", output.ToString());

        Fly(() => Example.bird.Quit.activeSelf, 2);
        Assert.Equal("10", Score);
        Example.Run("wait 10");
        Assert.Equal("16", Score);
    }

    [Fact]
    public void AFinishedAdGivesThreeLivesAndASkippedOneNothing()
    {
        Example.Run("wait 2");
        // Two seconds without a tap end the round with no lives, offering the ad and not the
        // restart.
        Assert.Contains("life=0 hearts=empty,empty,empty gameover=0 best 0 ad=shown restart=disabled", Example.Status());

        Example.Run("ad Skipped");
        Assert.Contains("life=0 hearts=empty,empty,empty gameover=0 best 0 ad=shown restart=disabled", Example.Status());

        Example.Run("ad");
        Assert.Equal(3, Jumping99.Life);
        Assert.Contains("restart=enabled", Example.Status());
    }

    [Fact]
    public void RestartLoadsTheSceneAgainAndKeepsTheLives()
    {
        var bird = Example.bird;
        Jumping99.Life = 3;
        Fly(() => Score == "1");
        Example.Run("wait 3");
        Example.Run("restart");
        // The old bird counts as null after the reload, and one of the three lives is spent.
        Assert.False(bird);
        Assert.Equal("0", Score);
        Assert.Equal(2, Jumping99.Life);
    }

    [Fact]
    public void AchievementsAreReportedOnlyWhenSignedIn()
    {
        Example.Run("tap");
        Assert.Equal(1, PlayerPrefs.GetInt("First"));
        var output = new StringWriter();
        Console.SetOut(output);
        Example.Run("achievements");
        Assert.Contains(GPGSIds.achievement_first_start + ": 100%", output.ToString());

        // Signed out with sign-in refused, the reload can't sign in, so the fever must not be
        // stored.
        PlayGamesPlatform.Instance.SignOut();
        PlayGamesPlatform.refuseSignIn = true;
        Example.Load();
        GooglePlayServiceManager.Instance.CompleteFever();
        Assert.False(PlayerPrefs.HasKey("Fever"));
    }

    [Fact]
    public void TheBackKeyQuits()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Example.Run("back");
        Assert.True(quit);
    }

    [Fact]
    public void TheCeilingIsLowerForTheBirdOf99()
    {
        for (int k = 0; k < 60; k++)
        {
            Example.Run("tap");
        }
        // Sixty taps press the bird to its ceiling; with a best of 99 the bird is scaled to 0.3
        // and stops lower.
        Assert.Equal(4.6670f, Y);

        PlayerPrefs.SetInt("BestScore", 99);
        Example.Load();
        for (int k = 0; k < 60; k++)
        {
            Example.Run("tap");
        }
        Assert.Equal(new Vector3(0.3f, 0.3f, 1), Example.bird.transform.localScale);
        Assert.Equal(4.60043f, Y);
    }
}
