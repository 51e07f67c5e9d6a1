/*
 * Drives the start and menu screens through Game. Each test launches with fresh saved values,
 * clicks screen points or waits simulated seconds, then checks the loaded scene, the saved values,
 * the printed output, and the pictures and texts of named GUI objects. Several tests change saved
 * values while the menu is up and then reload the menu scene so it reads them again.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    static GUITexture Picture(string name) => GameObject.Find(name).guiTexture;

    [Fact]
    public void LaunchSeedsAFirstRunSignsInAsksForAnAdAndShowsTheMenuAfterHalfASecond()
    {
        using var game = new Game();
        // 0.4 s is before the half-second switch to the menu; the further 0.2 s below crosses it.
        game.Launch().Run("wait 0.4");
        Assert.Equal("start", game.Scene);
        Assert.Contains("Authentication successful", game.Output);
        Assert.Contains("[ad] a banner ad would show here", game.Output);
        Assert.Equal(1, PlayerPrefs.GetInt("adCtr", -1));
        Assert.Equal(0, PlayerPrefs.GetInt("currentBull", -1));
        game.Run("wait 0.2");
        Assert.Equal("menu", game.Scene);

        // A relaunch with a best keeps it and the unlocked bulls, but clears the run's distance and the ad counter.
        PlayerPrefs.SetFloat("best", 4.5f);
        PlayerPrefs.SetInt("bull", 2);
        PlayerPrefs.SetFloat("distance", 3);
        PlayerPrefs.SetInt("adCtr", 7);
        // Launches again without a new Game, so the same prefs file, with the values just set, is
        // read.
        game.Launch().Run("wait 1");
        Assert.Equal(4.5f, PlayerPrefs.GetFloat("best"));
        Assert.Equal(2, PlayerPrefs.GetInt("bull"));
        Assert.Equal(0f, PlayerPrefs.GetFloat("distance"));
        Assert.Equal(1, PlayerPrefs.GetInt("adCtr"));
        Assert.DoesNotContain("error:", game.Output);
    }

    [Fact]
    public void StatsShowTheLastRunThenCycleBestTopScoreAndTip()
    {
        using var game = new Game();
        game.Launch().Run("wait 1");
        PlayerPrefs.SetFloat("distance", 1.25f);
        PlayerPrefs.SetFloat("best", 4.5f);
        PlayerPrefs.SetFloat("last", 0.75f);
        // Reloading the menu makes it read the three values set just before.
        Application.LoadLevel("menu");
        game.Run("wait 0.1");
        Assert.Equal("1.25 km", GameObject.Find("distance").guiText.text);
        var stats = GameObject.Find("stats").guiText;
        Assert.Equal("last 0.75 KM", stats.text);
        // The stats line changes every 3 seconds, from the last run to the tip, to the best, and
        // back to the last run.
        game.Run("wait 3");
        Assert.Equal("Tip: hold an arrow key to take a corner", stats.text);
        game.Run("wait 3");
        Assert.Equal("best 4.50 KM", stats.text);
        game.Run("wait 3");
        Assert.Equal("last 0.75 KM", stats.text);

        // Once the leaderboard has a score (read 5 s after launch, or on opening it), it replaces the last run.
        Social.ReportScore(321, "smash1", ok => { });
        // The stat bar click opens the leaderboard, and 9 seconds leaves time for the score to be
        // read and for the cycle to reach its line.
        game.Run("click 512 75", "wait 9");
        Assert.Equal("top score \t321", stats.text);
    }

    [Fact]
    public void StatsAreInSpanishWhenTheMachineIs()
    {
        using var game = new Game("es_ES.UTF-8");
        // The Spanish stats line is checked in the printed output after enough time for the best
        // line to come up in the cycle.
        game.Launch().Run("wait 7.5");
        Assert.Contains("stats: mejor 0.00 KM", game.Output);
        Assert.Equal("playButton_es", Picture("playButton").texture.name);
    }

    [Theory]
    [InlineData("click 132 362", 0)]
    [InlineData("click 880 350", 1)]
    public void PlayFadesOutThenLoadsTheGameInItsMode(string button, int starMode)
    {
        using var game = new Game();
        // Half a second after the click the menu is still loaded, because the fade-out runs first;
        // the game scene follows within one more second.
        game.Launch().Run("wait 2", button, "wait 0.5");
        Assert.Equal("menu", game.Scene);
        Assert.True(game.Until(() => game.Scene == "smash", 1));
        Assert.Equal(starMode, PlayerPrefs.GetInt("starMode"));
        Assert.Equal(starMode == 1, game.Setup.starMode);
    }

    [Fact]
    public void BullPickerShowsLockedBullsAsTheirUnlockPictureAndSavesTheHighestUnlocked()
    {
        using var game = new Game();
        // With no bull unlocked, one click on the picker moves to bull 1. It is shown by its
        // unlock picture and is not saved as the current bull.
        game.Launch().Run("wait 1", "click 540 350");
        Assert.Equal("bullUnlock1", Picture("bullSelect").texture.name);
        Assert.Equal(0, PlayerPrefs.GetInt("currentBull"));

        // With bull 1 unlocked, the first click shows and saves bull 1. The second reaches locked
        // bull 2 and leaves the saved choice at 1. The third wraps round to bull 0.
        PlayerPrefs.SetInt("bull", 1);
        Application.LoadLevel("menu");
        game.Run("wait 0.1", "click 540 350");
        Assert.Equal("bull1", Picture("bullSelect").texture.name);
        Assert.Equal(1, PlayerPrefs.GetInt("currentBull"));
        game.Run("click 540 350");
        Assert.Equal("bullUnlock2", Picture("bullSelect").texture.name);
        Assert.Equal(1, PlayerPrefs.GetInt("currentBull"));
        game.Run("click 540 350");
        Assert.Equal("bull0", Picture("bullSelect").texture.name);
    }

    [Fact]
    public void ANewlyUnlockedBullShowsItsPictureThenTheBullOnce()
    {
        using var game = new Game();
        game.Launch().Run("wait 1");
        PlayerPrefs.SetInt("newBull", 2);
        PlayerPrefs.SetInt("currentBull", 2);
        Application.LoadLevel("menu");
        // At 1.4 s the unlock picture is showing; by 1.6 s the bull itself shows. newBull is reset
        // to 0 so this happens only once.
        game.Run("wait 1.4");
        Assert.Equal("bullUnlock2", Picture("bullSelect").texture.name);
        game.Run("wait 0.2");
        Assert.Equal("bull2", Picture("bullSelect").texture.name);
        Assert.Equal(0, PlayerPrefs.GetInt("newBull"));
    }

    [Fact]
    public void HelpOpensAndTheNextClickOnlyClosesIt()
    {
        using var game = new Game();
        game.Launch().Run("wait 1", "click 69 701");
        Assert.True(Picture("helpBox").enabled);
        // The click lands on the play button, yet after 2 s the menu is still loaded, because this
        // click only closes the help box.
        game.Run("click 132 362", "wait 2");
        Assert.False(Picture("helpBox").enabled);
        Assert.Equal("menu", game.Scene);
    }

    [Fact]
    public void TheStatBarShowsTheLeaderboardAndTheStarTheAchievements()
    {
        using var game = new Game();
        // The stat bar sits at the top middle and the star at the bottom right; both only print a
        // marker here.
        game.Launch().Run("wait 1", "click 512 75");
        Assert.Contains("[leaderboards]", game.Output);
        game.Run("click 957 701");
        Assert.Contains("[achievements]", game.Output);
        Assert.DoesNotContain("error:", game.Output);
    }
}
