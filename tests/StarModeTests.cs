/*
 * Plays star-mode runs through the Game harness and checks the HUD, output messages, game state,
 * scene changes and saved prefs. Runs start, meet a rival's intro, then end in a catch, an escape,
 * a win or a crash. Chase must run before Catch, because Catch works on the rival that Chase
 * returns.
 */
using UnityEngine;
using Xunit;

public class StarModeTests
{
    // Plays a star run until a rival has come and its intro is over.
    static manScript Chase(Game game)
    {
        game.Play(starMode: true);
        // The rival's arrival shows up as the cut-scene state, and play resumes once its intro is
        // over.
        Assert.True(game.Drive(30, () => game.Player.gameState == "cutScene"));
        Assert.True(game.Until(() => game.Player.gameState == "playGame", 5));
        return game.Rival;
    }

    // The bull reaches the rival: the other runners leave the street, and the rival is put just ahead
    // in the bull's lane and heading, and slowed.
    static void Catch(Game game, manScript rival)
    {
        foreach (GameObject runner in game.Setup.runners)
            if (runner != null && runner != rival.gameObject) runner.GetComponent<manScript>().removeMan();
        // One frame passes so the removals take effect before the rival is moved.
        game.Host.Frames(1);
        // Both the rival root and its man child are moved, 0.8 units ahead along the bull's
        // forward.
        rival.transform.position = rival.man.transform.position = game.Bull.position + game.Bull.forward * 0.8f;
        rival.transform.rotation = game.Bull.rotation;
        Game.Set(rival, "lane", Game.Get(game.Player, "lane"));
        // A speed of 0.5 lets the bull close the gap.
        Game.Set(rival, "speed", 0.5f);
    }

    [Fact]
    public void TheHudHasNoEnergyBarNorDistanceShowsTheHelpAndFlashesThePlate()
    {
        using var game = new Game();
        game.Play(starMode: true);
        Assert.False(GameObject.Find("life").guiTexture.enabled);
        Assert.Equal(0, GameObject.Find("bar").guiTexture.pixelInset.width);
        Assert.Equal(" ", GameObject.Find("distance").guiText.text);
        var help = GameObject.Find("help").guiText;
        Assert.True(help.enabled);
        Assert.StartsWith("Hunt your rivals", help.text);
        var plate = GameObject.Find("scoreBack").guiTexture;
        string before = plate.texture.name;
        // Within 0.25 seconds the plate texture changes to plate1 or plate3, which shows it
        // flashing.
        game.Run("wait 0.25");
        Assert.NotEqual(before, plate.texture.name);
        Assert.Contains(plate.texture.name, new[] { "plate1", "plate3" });
        // About six seconds in all have passed here, and the help is expected to be hidden by
        // then.
        game.Run("wait 5.8");
        Assert.False(help.enabled);
    }

    [Fact]
    public void ARivalAppearsAheadWithItsIntroThenTheChaseOnTheStarCamera()
    {
        using var game = new Game();
        game.Play(starMode: true);
        Assert.True(game.Drive(30, () => game.Rival != null));
        // The cut scene must follow within 0.1 seconds of the rival appearing.
        Assert.True(game.Until(() => game.Player.gameState == "cutScene", 0.1f));
        Assert.True(game.Until(() => game.Output.Contains("message: Rival 5"), 3));
        // The intro runs at a fifth of normal speed.
        Assert.Equal(0.2f, Time.timeScale);
        Assert.True(game.Until(() => game.Player.gameState == "playGame", 5));
        var rival = game.Rival;
        // The star camera and the pointer are parented to the rival's man, so they follow it.
        Assert.Same(rival.man.transform, GameObject.Find("starCam").transform.parent);
        Assert.Same(rival.man.transform, GameObject.Find("pointer(Clone)").transform.parent);
        Assert.True(GameObject.Find("starCam").camera.enabled);
    }

    [Fact]
    public void CatchingTheRivalTossesItStartsTheFrenzyAndBringsTheNextOne()
    {
        using var game = new Game();
        var rival = Chase(game);
        Catch(game, rival);
        Assert.True(game.Until(() => game.Player.cutSceneId == 1, 2));
        Assert.True(GameObject.Find("smash").guiTexture.enabled);
        Assert.Contains("star removed", game.Output);
        Assert.True(game.Until(() => game.Player.gameState == "smashMode", 4));
        // The first rival announced is Rival 5, so starId is 5 after it is caught, and Rival 6
        // comes next.
        Assert.Equal(5, game.Setup.starId);
        Assert.True(game.Drive(30, () => game.Output.Contains("message: Rival 6")));
    }

    [Fact]
    public void ARivalThatGetsAwayEndsTheRun()
    {
        using var game = new Game();
        var rival = Chase(game);
        // The bull passes it: the rival stands on the straight the bull has just left.
        int last = game.Player.trackCounter;
        bool NextStraight()
        {
            // This is true only on the frame where trackCounter rises by one and a short downward
            // ray, one unit behind the bull on the proxy layer, hits the collider named after the
            // previous counter. That means the bull has just left that straight.
            bool next = game.Player.trackCounter == last + 1 && Physics.Raycast(game.Bull.position - game.Bull.forward + Vector3.up * 0.25f,
                -Vector3.up, out var floor, 0.5f, 1 << Scenes.Proxy) && floor.collider.name == last.ToString();
            last = game.Player.trackCounter;
            return next;
        }
        Assert.True(game.Drive(30, NextStraight));
        // The rival is set one unit behind the bull, facing the same way, so it counts as behind.
        rival.transform.position = rival.man.transform.position = game.Bull.position - game.Bull.forward;
        rival.transform.rotation = game.Bull.rotation;
        Assert.True(game.Until(() => rival.behind, 0.1f));
        Assert.True(game.Drive(6, () => game.Output.Contains("message: Got away!")));
        Assert.True(game.Until(() => game.Scene == "menu", 8));
        Assert.Equal(0, PlayerPrefs.GetFloat("best"));
    }

    [Theory]
    [InlineData("en_US.UTF-8", 7, "message: You are the new World Leader!")]
    [InlineData("es_ES.UTF-8", 3, "message: ¡Eres el nuevo PRESIDENTE!")]
    public void CatchingTheLastRivalWins(string lang, int lastRival, string message)
    {
        using var game = new Game(lang);
        var rival = Chase(game);
        // starId starts at lastRival minus 3, which is 4 in English and 0 in Spanish. Setting it
        // to lastRival makes this catch the final one.
        Assert.Equal(lastRival - 3, game.Setup.starId);
        game.Setup.starId = lastRival;
        Catch(game, rival);
        Assert.True(game.Until(() => game.Output.Contains(message), 10));
        Assert.Equal("won", game.Player.gameState);
        Assert.True(game.Until(() => game.Scene == "menu", 8));
    }

    [Fact]
    public void ACrashEndsAStarRunWithNoBestSaved()
    {
        using var game = new Game();
        game.Play(starMode: true);
        // A five-unit sideways shift throws the bull off its lane, which causes the crash.
        game.Bull.position += game.Bull.right * 5;
        Assert.True(game.Until(() => game.Output.Contains("message: GAME OVER"), 3));
        Assert.True(game.Until(() => game.Scene == "menu", 8));
        Assert.Equal(0, PlayerPrefs.GetFloat("best"));
        Assert.Equal(1, PlayerPrefs.GetInt("adCtr"));
    }
}
