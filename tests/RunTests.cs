/*
 * Plays the street scene through Game and checks the rules of a run: track pieces, barriers and
 * ambulances, lanes, corners, speed and charge, energy, power-ups, the frenzy, pausing and the
 * saving of the run. Most tests call Play to reach a running bull. They then place prefabs or
 * runners just ahead with the helpers below, set fields by reflection, and run frames until a
 * condition holds. Some call the non-public addRoad and addTrack of the setup directly, to build
 * street without driving.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RunTests
{
    /// <summary>
    /// The copy stands the given distance along the transform's forward and faces the same way, so
    /// it lies straight in that transform's path.
    /// </summary>
    static GameObject Ahead(GameObject prefab, Transform bull, float distance) =>
        (GameObject)Object.Instantiate(prefab, bull.position + bull.forward * distance, bull.rotation);

    static bool Achieved(string id)
    {
        bool found = false;
        // found is set only if the callback runs before LoadAchievements returns; a later callback
        // would leave it false.
        Social.LoadAchievements(all => found = all.Any(a => a.id == id));
        return found;
    }

    // A runner of the street, put just ahead of the bull in its lane and slowed so the bull reaches it.
    static manScript RunnerAhead(Game game, int pupId = -1)
    {
        // Entries of runners can be null, so the first live one is taken. Both the runner and its
        // man are moved 0.8 units ahead of the bull. It is given the bull's lane and a speed of
        // 0.5 so the bull catches it. A pupId of -1 means no power-up; the tests use 0 for the
        // rocket and 1 for the hat.
        var runner = game.Setup.runners.Cast<GameObject>().First(r => r != null).GetComponent<manScript>();
        runner.transform.position = runner.man.transform.position = game.Bull.position + game.Bull.forward * 0.8f;
        runner.transform.rotation = game.Bull.rotation;
        Game.Set(runner, "lane", Game.Get(game.Player, "lane"));
        Game.Set(runner, "speed", 0.5f);
        Game.Set(runner, "pupId", pupId);
        return runner;
    }

    [Fact]
    public void TheStreetIsAddedAheadAndRemovedBehindAndRunnersAreRefilled()
    {
        using var game = new Game();
        game.Play();
        var first = GameObject.Find("road(Clone)");
        Assert.NotNull(first);
        int pieces = game.Setup.trackCtr;
        var layout = (UnityScript.Lang.Array)Game.Get(game.Setup, "layout");
        var seen = game.Setup.runners.Cast<GameObject>().ToList();
        var starts = new System.Collections.Generic.List<float>();
        // Drives for up to 30 s until the first road piece has been removed and the piece counter
        // has grown. Along the way, the start of each new batch of runners is recorded.
        Assert.True(game.Drive(30, () =>
        {
            // A refill's first runner starts 2 units before the piece after the one the bull enters,
            // which is third in the trimmed street.
            var fresh = game.Setup.runners.Cast<GameObject>().Except(seen).ToList();
            var ahead = ((GameObject)layout[2]).transform;
            if (fresh.Count > 0) starts.Add(Vector3.Distance(fresh[0].transform.position, ahead.position - ahead.forward * 2));
            seen.AddRange(fresh);
            return first == null && game.Setup.trackCtr > pieces;
        }));
        // The removed runners are made up to the full number within a second.
        Assert.True(game.Until(() => game.Setup.runners.length == game.Setup.maxRunners, 1));
        Assert.NotEmpty(starts);
        Assert.All(starts, d => Assert.True(d < 0.01f, d.ToString()));
        Assert.Equal("playGame", game.Player.gameState);
    }

    [Fact]
    public void BarriersAndAmbulancesComeWithDistance()
    {
        using var game = new Game();
        game.Play();
        var setup = game.Setup;
        MethodInfo addRoad = typeof(setupScript).GetMethod("addRoad", BindingFlags.Instance | BindingFlags.NonPublic);
        MethodInfo addTrack = typeof(setupScript).GetMethod("addTrack", BindingFlags.Instance | BindingFlags.NonPublic);
        int Barriers() => Engine.SceneObjects.Count(g => g.name == "barrier");
        int Ambulances() => Engine.SceneObjects.Count(g => g.name == "ambulance(Clone)");

        Assert.Equal(0, Barriers());
        // Each row gives a distance and the barriers one addRoad adds there. At 50 none are added,
        // from 60 one, from 150 two, from 250 three, and at 450 four. Counting the difference
        // keeps earlier barriers out of it.
        foreach (var (dist, count) in new[] { (50f, 0), (60f, 1), (150f, 2), (250f, 3), (450f, 4) })
        {
            int before = Barriers();
            game.Player.dist = dist;
            addRoad.Invoke(setup, null);
            Assert.Equal(count, Barriers() - before);
        }

        // An ambulance needs both distance and a long enough straight. At 140 there is none even
        // with 4 straights. At 160 there is one with 4 but none with 3. At 310, 3 straights are
        // enough.
        foreach (var (dist, straight, count) in new[] { (140f, 4, 0), (160f, 4, 1), (160f, 3, 0), (310f, 3, 1) })
        {
            int before = Ambulances();
            game.Player.dist = dist;
            Game.Set(setup, "straight", straight);
            addTrack.Invoke(setup, null);
            Assert.Equal(count, Ambulances() - before);
        }
    }

    [Theory]
    [InlineData(2, 2)]
    [InlineData(3, 2)]
    public void TheLastAndBestBannersStandOnTheirSavedPieces(int last, int best)
    {
        using var game = new Game();
        game.Launch().Run("wait 1");
        PlayerPrefs.SetInt("lastTrackPos", last);
        PlayerPrefs.SetInt("bestTrackPos", best);
        game.Run("click 132 362", "wait 2");
        // Each banner is a child of its road piece, named road_ and the saved position. When last
        // equals best, only the best banner is placed.
        Assert.Equal("road_" + best, GameObject.Find("bestBanner(Clone)").transform.parent.name);
        var lastBanner = GameObject.Find("lastBanner(Clone)");
        if (last == best) Assert.Null(lastBanner);
        else Assert.Equal("road_" + last, lastBanner.transform.parent.name);
    }

    [Fact]
    public void TheBullSpeedsUpChangesLaneAndCharges()
    {
        using var game = new Game();
        game.Play();
        game.Run("wait 1");
        // After a second the bull runs at 3 units a second. Edge measures the distance to the
        // street wall on its right.
        Assert.Equal(3f, game.Player.bullSpeed, 3);
        float Edge() { Physics.Raycast(game.Bull.position, game.Bull.right, out var hit, 5, 1 << Scenes.Proxy); return hit.distance; }
        // The starting lane is 0.7 from the right wall. One left step moves it to 1.1, and two
        // right steps to 0.3, so lanes are 0.4 apart.
        Assert.Equal(0.7f, Edge(), 2);
        game.Run("key LeftArrow");
        Assert.Equal(1.1f, Edge(), 2);
        game.Run("key RightArrow", "key RightArrow");
        Assert.Equal(0.3f, Edge(), 2);

        float d0 = game.Player.dist;
        game.Run("wait 0.5");
        float d1 = game.Player.dist;
        game.Run("key Space 0.5");
        // Half a second at speed 3 covers 1.5. Holding Space for half a second covers 1.875, which
        // is 1.25 times that.
        Assert.Equal(1.5f, d1 - d0, 1);
        Assert.Equal(1.875f, game.Player.dist - d1, 1);
        Assert.Matches(@"^\d+\.\d\d km$", GameObject.Find("distance").guiText.text);
    }

    [Fact]
    public void NearACornerTheArrowShowsAndTheHeldKeyTurns()
    {
        using var game = new Game();
        game.Play();
        // The bull is not steered, so it simply runs until a corner wall is within reach.
        Assert.True(game.Until(() => game.CornerAhead() != null, 20));
        string side = game.CornerAhead();
        var arrow = GameObject.Find("arrow").guiTexture;
        game.Run("wait 0.05");
        Assert.True(arrow.enabled);
        Assert.Equal(side == "left" ? "arrowLeft" : "arrowRight", arrow.texture.name);
        float heading = game.Bull.eulerAngles.y;
        game.Run(side == "left" ? "key LeftArrow" : "key RightArrow");
        // A right turn adds 90 degrees to the heading, and a left turn adds 270, the same as
        // turning back 90, each taken mod 360.
        Assert.Equal((heading + (side == "left" ? 270 : 90)) % 360, game.Bull.eulerAngles.y, 1);
        Assert.Equal("playGame", game.Player.gameState);
    }

    [Theory]
    [InlineData(0f, "Your best distance!")]
    [InlineData(50f, "GAME OVER")]
    public void AWallAheadEndsTheRunAndTheMenuComesBackWithTheRunSaved(float best, string message)
    {
        using var game = new Game();
        game.Launch().Run("wait 1");
        PlayerPrefs.SetFloat("best", best);
        game.Run("click 132 362");
        // With no steering the bull runs into a wall within 30 seconds.
        Assert.True(game.Until(() => game.Scene == "smash" && game.Player.gameState == "gameOver", 30));
        // dist is scaled by 0.01 to give the saved distance in km.
        float dist = game.Player.dist * 0.01f;
        int trackPos = game.Player.trackPos;
        var doors = GameObject.Find("doors");
        Assert.True(game.Until(() => game.Output.Contains("message: " + message), 2));
        Assert.True(game.Until(() => doors.GetComponentsInChildren(typeof(Renderer)).Cast<Renderer>().All(r => r.enabled), 2));
        Assert.True(game.Until(() => GameObject.Find("fader").guiTexture.color.a >= 1, 4));
        Assert.True(game.Until(() => game.Scene == "menu", 4));
        Assert.Equal(dist, PlayerPrefs.GetFloat("distance"), 3);
        Assert.Equal(trackPos, PlayerPrefs.GetInt("lastTrackPos"));
        // A saved best of 0 is beaten by any run, which brings the new-best message and saves this
        // run as best. A best of 50 is kept, and the saved best position stays 0.
        Assert.Equal(best > 0 ? best : dist, PlayerPrefs.GetFloat("best"), 3);
        Assert.Equal(best > 0 ? 0 : trackPos, PlayerPrefs.GetInt("bestTrackPos"));
        // Launch set the ad counter to 1, and the finished run raised it to 2.
        Assert.Equal(2, PlayerPrefs.GetInt("adCtr"));
    }

    [Fact]
    public void ABarrierAheadOrLeavingTheStreetEndsTheRun()
    {
        using var game = new Game();
        game.Play();
        Ahead(game.Setup.barrier, game.Bull, 1);
        Assert.True(game.Until(() => game.Player.gameState == "gameOver", 1));

        using var again = new Game();
        again.Play();
        // Moving the bull 5 units to its right takes it off the street, and that alone ends the
        // run.
        again.Bull.position += again.Bull.right * 5;
        again.Run("wait 0.05");
        Assert.Equal("gameOver", again.Player.gameState);
    }

    [Fact]
    public void WhereTwoStraightsMeetTheFloorIsFoundAndTheRunGoesOn()
    {
        using var game = new Game();
        game.Play();
        // A road piece is placed at a set point, turned 90 degrees and made the piece the setup
        // builds on. The two addRoad calls then join straights onto it.
        var rd = (GameObject)Object.Instantiate(game.Setup.road[0], new Vector3(3.8888f, 0, 0), Quaternion.identity);
        rd.transform.Rotate(Vector3.up * 90);
        Game.Set(game.Setup, "rd", rd);
        Game.Set(game.Setup, "isStraight", true);
        var addRoad = typeof(setupScript).GetMethod("addRoad", BindingFlags.Instance | BindingFlags.NonPublic);
        addRoad.Invoke(game.Setup, null);
        var first = ((GameObject)Game.Get(game.Setup, "rd")).transform;
        addRoad.Invoke(game.Setup, null);
        // The bull is put 3 units into the first added piece, facing along it. If it is still
        // playing a moment later, floor was found under it.
        game.Bull.position = first.position + first.forward * 3;
        game.Bull.rotation = first.rotation;
        game.Run("wait 0.05");
        Assert.Equal("playGame", game.Player.gameState);
    }

    [Fact]
    public void ARunnerCloseAheadIsTossedForEnergyTheHitCountAndItsAchievements()
    {
        using var game = new Game();
        game.Play();
        // Starting from 9, one toss brings the count to 10, the count that gives the runners
        // achievement.
        game.Player.hitCount = 9;
        int perc = game.Gui.perc;
        var runner = RunnerAhead(game);
        Assert.True(game.Until(() => game.Player.hitCount == 10, 1));
        // One toss adds about 5 to the energy bar.
        Assert.InRange(game.Gui.perc, perc + 4, perc + 6);
        Assert.True(Achieved("ACHIEVEMENT_ID_RUNNERS_10"));
        Assert.True(game.Until(() => runner == null, 2));
    }

    [Fact]
    public void TheHatTakesOneCrash()
    {
        using var game = new Game();
        game.Play();
        RunnerAhead(game, pupId: 1);
        Assert.True(game.Until(() => game.Player.showHat, 1));
        // The bull is not turned, so it runs into the corner wall. With the hat, the crash turns
        // it instead of ending the run, and the hat is used up.
        Assert.True(game.Until(() => game.CornerAhead(0.1f) != null, 20));
        float heading = game.Bull.eulerAngles.y;
        game.Run("wait 1");
        Assert.Equal("playGame", game.Player.gameState);
        Assert.NotEqual(heading, game.Bull.eulerAngles.y, 1);
        Assert.False(game.Player.showHat);
    }

    [Fact]
    public void TheRocketGivesFiveSecondsOfTurbo()
    {
        using var game = new Game();
        game.Play();
        RunnerAhead(game, pupId: 0);
        // The rocket turns turbo on and starts the first fireworks.
        Assert.True(game.Until(() => (bool)Game.Get(game.Player, "turbo"), 1));
        Assert.True(game.Player.fireWorks[0].isPlaying);
        // The two waits bracket five seconds: turbo is still on after 4.8 and off by 5.1.
        game.Run("wait 4.8");
        Assert.True((bool)Game.Get(game.Player, "turbo"));
        game.Run("wait 0.3");
        Assert.False((bool)Game.Get(game.Player, "turbo"));
        Assert.False(game.Player.fireWorks[0].isPlaying);
    }

    [Fact]
    public void TheEnergyBarDrainsBlinksOutsideItsBandAndEmptyTiresTheBull()
    {
        using var game = new Game();
        game.Play();
        var life = GameObject.Find("life").guiTexture;
        game.Gui.perc = 30;
        game.Run("wait 1");
        // Energy drains by about 1 to 3 a second; 30 falls to 27 to 29 after one second.
        Assert.InRange(game.Gui.perc, 27, 29);
        game.Gui.perc = 20;
        // At 20 the bar is outside its band and blinks, so its shown state changes within 0.2 s.
        game.Run("wait 5.5");
        bool shown = life.enabled;
        game.Run("wait 0.2");
        Assert.NotEqual(shown, life.enabled);

        game.Gui.perc = 1;
        Assert.True(game.Until(() => game.Player.gameState == "gameOver", 1));
        Assert.True(GameObject.Find("bull").animation.IsPlaying("bull_tired"));
        Assert.True(game.Until(() => game.Scene == "menu", 8));
    }

    [Fact]
    public void AFullBarStartsTheFrenzy()
    {
        using var game = new Game();
        game.Play();
        // Raising the bar from 99 fills it. Time runs at a fifth of its speed while the frenzy
        // picture shows, then runs normally under red light after about 2.6 s.
        game.Gui.perc = 99;
        game.Gui.addPerc();
        Assert.Equal("smashMode", game.Player.gameState);
        Assert.Equal(0.2f, Time.timeScale);
        Assert.True(GameObject.Find("smash").guiTexture.enabled);
        game.Run("wait 2.6");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(Color.red, RenderSettings.ambientLight);

        // Corners are taken by themselves, barriers are smashed.
        float heading = game.Bull.eulerAngles.y;
        // With no keys sent, the heading still changes, so corners turn by themselves in the
        // frenzy.
        Assert.True(game.Until(() => game.Bull.eulerAngles.y != heading, 8));
        Assert.Equal("smashMode", game.Player.gameState);
        var barrier = Ahead(game.Setup.barrier, game.Bull, 1.5f);
        // A smashed barrier turns off its single collider and plays its hit animation.
        Assert.True(game.Until(() => !barrier.GetComponentsInChildren(typeof(Collider)).Cast<Collider>().Single().enabled, 1));
        Assert.True(barrier.animation.IsPlaying("barrier_hit"));
        Assert.True(Achieved("ACHIEVEMENT_ID_BARRIER_1"));

        // When the frenzy ends, the bar is set to 50 and the light is no longer red.
        Assert.True(game.Until(() => game.Player.gameState == "playGame", 12));
        Assert.Equal(50, game.Gui.perc);
        Assert.NotEqual(Color.red, RenderSettings.ambientLight);
    }

    [Fact]
    public void RunnersJumpBarriersAndTheHatSendsOneFlying()
    {
        using var game = new Game();
        game.Play();
        var runner = game.Setup.runners.Cast<GameObject>().First(r => r != null).GetComponent<manScript>();
        // A barrier 0.3 units ahead of a runner's body makes it jump. The body plays a man or
        // woman jump animation.
        Ahead(game.Setup.barrier, runner.man.transform, 0.3f);
        game.Run("wait 0.05");
        Assert.True((bool)Game.Get(runner, "jumping"));
        Assert.True(runner.man.animation.IsPlaying("man_jump") || runner.man.animation.IsPlaying("woman_jump"));

        // With the hat on, a barrier hit is smashed rather than ending the run.
        game.Player.doHat();
        var barrier = Ahead(game.Setup.barrier, game.Bull, 1);
        Assert.True(game.Until(() => barrier.animation.IsPlaying("barrier_hit"), 1));
        Assert.Equal("playGame", game.Player.gameState);
        Assert.True(Achieved("ACHIEVEMENT_ID_BARRIER_1"));
    }

    [Fact]
    public void AnAmbulanceStopsShortOfTheBullOrIsSmashedInTheFrenzy()
    {
        using var game = new Game();
        game.Play();
        // The ambuScript sits on the first child of the ambulance copy. Started 5 units ahead, the
        // ambulance stops between 1.5 and 1.9 units from the bull.
        var ambulance = Ahead(game.Setup.ambulance, game.Bull, 5).transform.GetChild(0).GetComponent<ambuScript>();
        Assert.True(game.Until(() => (bool)Game.Get(ambulance, "ambuStop"), 2));
        Assert.InRange(Vector3.Distance(ambulance.transform.position, GameObject.Find("bull").transform.position), 1.5f, 1.9f);
        Assert.Equal("playGame", game.Player.gameState);

        game.Gui.perc = 99;
        // In the frenzy the next ambulance is hit instead of stopping, gives its achievement and
        // is removed.
        game.Gui.addPerc();
        game.Run("wait 2.6");
        var smashed = Ahead(game.Setup.ambulance, game.Bull, 5).transform.GetChild(0).GetComponent<ambuScript>();
        Assert.True(game.Until(() => (bool)Game.Get(smashed, "isHit"), 2));
        Assert.True(Achieved("ACHIEVEMENT_ID_AMBULANCE_1"));
        Assert.True(game.Until(() => smashed == null, 2));
    }

    [Fact]
    public void PauseStopsTimeQuitGoesToTheMenuAndLosingFocusPauses()
    {
        using var game = new Game();
        game.Play();
        // Both buttons are on the bottom bar: the first pauses and resumes, the second quits to
        // the menu.
        game.Run("click 242 736");
        Assert.Contains("message: PAUSED", game.Output);
        Assert.Equal(0, AudioListener.volume);
        float dist = game.Player.dist;
        game.Run("wait 1");
        // While paused, distance does not change over a whole second; after resuming it grows
        // again and the message is hidden.
        Assert.Equal(dist, game.Player.dist);
        game.Run("click 242 736", "wait 0.5");
        Assert.True(game.Player.dist > dist);
        Assert.False(GameObject.Find("message").guiText.enabled);

        // Losing focus stops time as a pause does.
        game.Run("focus lost");
        Assert.Equal(0, Time.timeScale);
        game.Run("click 798 736", "wait 0.1");
        Assert.Equal("menu", game.Scene);
    }

    [Theory]
    [InlineData(0, "[ad] a full-screen ad would show here")]
    [InlineData(3, "[achievements]")]
    public void AfterTheRunBullsUnlockTheScoreIsPostedAndAnAchievementOrAnAdFollows(int runAch, string after)
    {
        using var game = new Game();
        game.Play();
        // At 301 bull 1 is unlocked and announced. At 501 bull 2 follows and becomes the current
        // bull.
        game.Player.dist = 301;
        game.Run("wait 0.6");
        Assert.Equal(1, PlayerPrefs.GetInt("newBull"));
        Assert.Equal(1, PlayerPrefs.GetInt("bull"));
        game.Player.dist = 501;
        game.Run("wait 0.6");
        Assert.Equal(2, PlayerPrefs.GetInt("newBull"));
        Assert.Equal(2, PlayerPrefs.GetInt("currentBull"));
        // runAch picks what follows the run: with 0 a full-screen ad shows, with 3 the
        // achievements screen opens.
        PlayerPrefs.SetInt("runAch", runAch);

        game.Bull.position += game.Bull.right * 5;
        Assert.True(game.Until(() => game.Player.gameState == "gameOver", 1));
        // The reported score is the distance rounded to a whole number.
        int score = Mathf.RoundToInt(game.Player.dist);
        Assert.True(game.Until(() => game.Scene == "menu", 10));
        Assert.Contains($"Reporting score {score} on leaderboard", game.Output);
        Assert.Contains(after, game.Output);
        game.Run("wait 0.05");
        // Back at the menu, the newly unlocked bull shows its unlock picture first, then the bull
        // itself.
        Assert.Equal("bullUnlock2", GameObject.Find("bullSelect").guiTexture.texture.name);
        game.Run("wait 1.6");
        Assert.Equal("bull2", GameObject.Find("bullSelect").guiTexture.texture.name);
    }

    [Fact]
    public void ASwipeChangesLaneOrTurnsAndALongPressCharges()
    {
        using var game = new Game();
        game.Play();
        float Edge() { Physics.Raycast(game.Bull.position, game.Bull.right, out var hit, 5, 1 << Scenes.Proxy); return hit.distance; }
        // A swipe changes lane just as an arrow key does: the bull moves from 0.7 to 1.1 from the
        // right wall.
        game.Run("swipe left", "wait 0.05");
        Assert.Equal(1.1f, Edge(), 2);
        game.Run("wait 1");
        float d0 = game.Player.dist;
        // A one-second press charges. At the normal speed of 3 the bull would cover 3 units, so
        // more than 3.2 shows the charge.
        game.Run("touch 1");
        Assert.True(game.Player.dist - d0 > 3.2f, (game.Player.dist - d0).ToString());

        Assert.True(game.Until(() => game.CornerAhead(0.8f) != null, 20));
        float heading = game.Bull.eulerAngles.y;
        // Near a corner, a swipe toward its side turns the bull.
        game.Run("swipe " + game.CornerAhead(), "wait 0.05");
        Assert.NotEqual(heading, game.Bull.eulerAngles.y, 1);
        Assert.Equal("playGame", game.Player.gameState);
    }

    [Fact]
    public void TheGamePlaysItsFirstTrack()
    {
        using var game = new Game();
        game.Play();
        var music = GameObject.Find("musicPlayer").audio;
        Assert.Equal("music0", music.clip.name);
        Assert.True(music.isPlaying);
    }
}
