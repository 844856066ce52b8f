/*
 * Runs each of the game's jobs end to end. The tests send typed command strings through Do
 * (clicks, key presses, waits, looks and quit) and check the screen text it returns, the
 * GlobalData and PlayerPrefs values, and scene objects found by name. The helpers build on one
 * another. Play opens a character, steps the carousel to it and presses Play. Hop rewrites the
 * platforms the next landing can reach and then presses a key. Die is a Hop onto type 5 platforms
 * wrapped in Logged, which captures console output by swapping Console.Out for the length of the
 * commands.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test per job the game does, driven through the typed commands of the start.</summary>
public class JobTests : GameTest
{
    /// <summary>
    /// Expression-bodied, so the controller is looked up again on every access instead of being
    /// cached; after a scene load this returns the controller of the current scene.
    /// </summary>
    static PlayerController Pc => Find<PlayerController>();

    static GameManager Gm => Find<GameManager>();

    /// <summary>
    /// Expects an object with that name to exist; if none is found, the test fails with an
    /// exception, not an assertion message.
    /// </summary>
    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>Opens the character, steps the carousel to it and plays it.</summary>
    void Play(int character = 0)
    {
        // Play refuses a locked character, so the slot is opened first. The carousel starts at 0,
        // so pressing Right `character` times reaches that slot; for 0 the array is empty and no
        // arrow is clicked.
        GlobalData.OpenedPlayer[character] = 1;
        Do(Enumerable.Repeat("click MainManager.ArrowManager Right", character).ToArray());
        Do("click MainManager.Buttons Play", "wait 3");
    }

    /// <summary>Sets the platforms of the next row that the coming hop can land on, then hops.</summary>
    string Hop(string key, Action<PlatformManager> set = null)
    {
        // NumberPlatform is the index of the row the next hop lands on;
        // HopsToNearerPlatformKeysSwappedOnLevel14 first lands on row 0. Only platforms within 3.5
        // units of the player are rewritten, so both candidates on either side are covered while
        // the rest of the row stays as generated.
        foreach (PlatformManager p in Row(Pc.NumberPlatform).Where(p => Vector2.Distance(p.transform.position, Pc.transform.position) < 3.5f))
        {
            // With no setter the reachable platforms keep whatever type and pickups the generator
            // gave them.
            set?.Invoke(p);
        }
        // Half a second covers the landing, so the returned screen text already shows the new
        // score and mission line.
        return Do("key " + key, "wait 0.5");
    }

    static PlatformManager[] Row(int n)
    {
        // Children come back in index order, which is left to right: GeneratorBuildsAndSlidesRows
        // checks that each next child sits 2.5 further along x.
        Transform row = GameObject.Find("Platforms: " + n).transform;
        return Enumerable.Range(0, row.childCount).Select(i => row.GetChild(i).GetComponent<PlatformManager>()).ToArray();
    }

    static void Type(PlatformManager p, int type)
    {
        p.TypePlatform = type;
        p.ActiveScript = true;
    }

    /// <summary>A solid plain platform without pickups.</summary>
    static void Plain(PlatformManager p)
    {
        // Plain goes through Type so the type and ActiveScript are set together before the pickup
        // flags are cleared.
        Type(p, 0);
        // Clearing all three flags keeps coin, health and ticket counters unchanged on landing,
        // which the later exact asserts rely on.
        p.Coin = p.Health = p.Cloud = false;
    }

    /// <summary>A plain platform with a pickup child, as the generator adds one; the caller sets its flag.</summary>
    static PlatformManager Pickup(PlatformManager p)
    {
        // Plain clears every flag first, so after the caller sets one flag exactly one pickup is
        // active.
        Plain(p);
        new GameObject("Pickup").transform.SetParent(p.transform);
        return p;
    }

    /// <summary>
    /// Type 5 platforms are destroyed and end the run on landing (see RuleTests' type table). The
    /// console is captured so that ad messages printed at game over can be checked.
    /// </summary>
    string Die(string key = "RightArrow") => Logged(() => Hop(key, p => Type(p, 5)));

    /// <summary>What the game and the stand-ins print to the console while the commands run.</summary>
    string Logged(Action commands)
    {
        // The previous writer is kept so the finally block can restore it even when a command
        // throws; otherwise later output would keep going into this StringWriter.
        TextWriter was = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            commands();
        }
        finally
        {
            Console.SetOut(was);
        }
        // Returns only console output, which differs from the screen text Do returns.
        return log.ToString();
    }

    [Fact]
    public void MenuStartLoadsSavedData()
    {
        // Saved values are written before Boot so the start reads them back into GlobalData.
        PlayerPrefs.SetInt("Coin", 300);
        PlayerPrefs.SetInt("BestRecord", 42);
        PlayerPrefs.SetInt("PinataTickets", 1);
        PlayerPrefs.SetInt("OpenedPlayer3", 1);
        Program.Boot();
        Assert.Contains("CoinTitle: 300", Do("wait 0.5"));
        Assert.Contains("state=CloseLogo", Do("look StartLogoAnimator"));
        // OpenedPlayer[0] is 1 without a saved key, slot 3 comes from the saved key and slot 4
        // stays locked.
        Assert.Equal((42, 1, 1, 1, 0), (GlobalData.BestRecord, GlobalData.PinataTickets, GlobalData.OpenedPlayer[0], GlobalData.OpenedPlayer[3], GlobalData.OpenedPlayer[4]));
        Do("wait 1.5");
        // The logo object is gone 2 s after boot.
        Assert.Null(GameObject.Find("StartLogoAnimator"));
    }

    [Fact]
    public void CarouselWrapsThroughRandomCube()
    {
        MainManager main = Find<MainManager>();
        // One Left from the starting slot 0 gives -1, the random cube; a second Left wraps to 15.
        Do("click MainManager.ArrowManager Left");
        Assert.Equal(-1, main.currentPlayer);
        Do("click MainManager.ArrowManager Left");
        Assert.Equal(15, main.currentPlayer);
        // Three Rights from 15 go 15, -1, 0, 1; the 2 s wait lets the slide animation finish
        // before positions are checked.
        Do("click MainManager.ArrowManager Right", "click MainManager.ArrowManager Right", "click MainManager.ArrowManager Right", "wait 2");
        Assert.Equal(1, main.currentPlayer);
        Transform selected = GameObject.Find("Players1").transform;
        // The selected slot sits at the centre at scale 1.8, and its neighbours sit 350 units to
        // each side.
        Assert.Equal(new Vector2(0, 0), (Vector2)selected.localPosition);
        Assert.Equal(new Vector2(1.8f, 1.8f), (Vector2)selected.localScale);
        Assert.Equal(-350, GameObject.Find("Players0").transform.localPosition.x, 1);
        Assert.Equal(350, GameObject.Find("Players2").transform.localPosition.x, 1);
        // Slot 1 is drawn black at 0.8 alpha, while slot 0 keeps a red channel of at least 0.7.
        Assert.Equal(new Color(0, 0, 0, 0.8f), Get<Image>("Players1").color);
        Assert.InRange(Get<Image>("Players0").color.r, 0.7f, 1f);
    }

    [Fact]
    public void PlayLoadsSelectedCharacter()
    {
        // Only slot 2 is opened here. The first Play, on slot 1, leaves the menu in place, and the
        // second, on slot 2, loads the game.
        GlobalData.OpenedPlayer[2] = 1;
        Assert.Contains("[Main]", Do("click MainManager.ArrowManager Right", "click MainManager.Buttons Play", "wait 2"));
        Assert.Contains("[Game]", Do("click MainManager.ArrowManager Right", "click MainManager.Buttons Play", "wait 2"));
        Assert.Equal(2, GlobalData.NumberLevel);
        Do("click GameManager.Button MainMenu", "wait 2", "click MainManager.ArrowManager Left");
        // The random cube picks its character with UnityEngine.Random, so seeding makes the pick
        // repeatable; with this seed it lands on 2.
        UnityEngine.Random.InitState(2);
        Assert.Contains("[Game]", Do("click MainManager.Buttons Play", "wait 2"));
        Assert.Equal(2, GlobalData.NumberLevel);
    }

    [Fact]
    public void CrossPromotionIconsLoadAndOpen()
    {
        Do("wait 0.2");
        // After 0.2 s both icons have loaded textures 100 pixels wide.
        Assert.Equal(100, Get<Image>("sprite0").sprite.texture.width);
        Assert.Equal(100, Get<Image>("sprite1").sprite.texture.width);
        // Opening a link is observed only through the line it prints to the console.
        Assert.Contains("open url: https://example.com/app", Logged(() => Do("click MyADS.OpenUrl https://example.com/app")));
    }

    [Fact]
    public void PushRegistersAppId()
    {
        // Registration is printed within the first 0.1 s.
        Assert.Contains("push: registered onesignal-app-id-placeholder", Logged(() => Do("wait 0.1")));
    }

    [Fact]
    public void LevelSetUpFollowsNumberLevel()
    {
        // Character 14 uses platform set 18, so the background is numbered one higher (BG-19)
        // while the start and active platforms carry 18. An up vector with y below -0.99 means the
        // camera is turned upside down.
        Play(14);
        Assert.Equal("BG-19", Get<Image>("BG").sprite.name);
        Assert.Equal("StartPlatform18", Get<SpriteRenderer>("StartPlatformSprite0").sprite.name);
        Assert.Equal("ActivePlatform1_18", Row(0)[6].GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(Camera.main.transform.up.y < -0.99f);
    }

    [Fact]
    public void GeneratorBuildsAndSlidesRows()
    {
        // The best record is set before the run so the generator places the record marker among
        // the rows.
        GlobalData.BestRecord = 5;
        Play();
        for (int i = 0; i < 10; i++)
        {
            Transform row = GameObject.Find("Platforms: " + i).transform;
            Assert.Equal(13, row.childCount);
            // Row i sits at y = -1 + 2i, so the ten rows span y -1 to 17 with 13 platforms each.
            Assert.Equal(-1 + 2 * i, row.GetChild(0).position.y, 3);
            Assert.Equal(2.5f, row.GetChild(1).position.x - row.GetChild(0).position.x, 3);
        }
        Transform best = GameObject.Find("New Game Object").transform;
        Assert.Equal(("Squat", 8f), (best.GetComponent<SpriteRenderer>().sprite.name, best.position.y));
        Assert.Equal("SpriteNumberRecord7", best.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
        // Plain platforms keep every landing safe; alternating keys keeps the player near the
        // middle of the rows.
        Hop("RightArrow", Plain);
        Hop("LeftArrow", Plain);
        Hop("RightArrow", Plain);
        // Three landings leave the ten-row window as it is.
        Assert.Null(GameObject.Find("Platforms: 10"));
        Hop("LeftArrow", Plain);
        // From the fourth landing on, each landing adds the next row on top and removes the oldest
        // one: row 10 replaces row 0, then row 11 replaces row 1.
        Assert.NotNull(GameObject.Find("Platforms: 10"));
        Assert.Null(GameObject.Find("Platforms: 0"));
        Hop("RightArrow", Plain);
        Assert.NotNull(GameObject.Find("Platforms: 11"));
        Assert.Null(GameObject.Find("Platforms: 1"));
    }

    [Fact]
    public void HopsToNearerPlatformKeysSwappedOnLevel14()
    {
        Play(14);
        // A new save starts on the "Jump 100 platforms" mission.
        Assert.Contains("MissionText: Jump 100 platforms", Do("wait 0.1"));
        // Child 5 of row 0 is the platform to the left of the start, at x -1.35.
        Transform left = GameObject.Find("Platforms: 0").transform.GetChild(5);
        // On level 14 the keys are swapped, so RightArrow lands on the left-hand platform.
        string screen = Hop("RightArrow", Plain);
        Assert.Contains("Score: 1", screen);
        Assert.Equal((Vector2)left.position, (Vector2)Pc.transform.position);
        Assert.True(Gm.IsStart);
        // The first hop starts the run: the game flag is set, the message closes and a trail
        // appears.
        Assert.Contains("state=MessageClose", Do("look MessageObj"));
        Assert.NotNull(GameObject.Find("Trail"));
        // The camera has followed part of the way toward the player's x of -1.35.
        Assert.InRange(Pc.cam.position.x, -1.35f, -1f);
        Transform right = GameObject.Find("Platforms: 1").transform.GetChild(5);
        // LeftArrow then goes right, to child 5 of row 1, and the score counts each landing.
        Assert.Contains("Score: 2", Hop("LeftArrow", Plain));
        Assert.Equal((Vector2)right.position, (Vector2)Pc.transform.position);
    }

    [Fact]
    public void PlatformsAndPickups()
    {
        Play();
        // A coin adds one to the starting 50.
        Hop("RightArrow", p => Pickup(p).Coin = true);
        Assert.Equal(51, GlobalData.Coin);
        float health = Gm.health = 50;
        // A health pickup adds about 20 to 25 to the health of 50 set just before.
        Hop("LeftArrow", p => Pickup(p).Health = true);
        Assert.InRange(Gm.health, health + 20, health + 25);
        GlobalData.PinataTickets = 0;
        // Tickets are zeroed first so the cloud pickup's +1 shows as exactly 1.
        Hop("RightArrow", p => Pickup(p).Cloud = true);
        Assert.Equal(1, GlobalData.PinataTickets);
        // A type 1 platform holds at landing and breaks about a second later, so the game-over
        // window only appears after the wait.
        Hop("LeftArrow", p => { Type(p, 1); p.GetComponent<SpriteRenderer>().sprite = Find<LevelManager>().ActivePlatform2[10]; });
        Assert.Null(GameObject.Find("GameOverWindow"));
        Do("wait 1");
        Assert.Equal("one1", GameObject.Find("DestroyPlatformEffect0(Clone)").transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
        Assert.NotNull(GameObject.Find("GameOverWindow"));
        // Dead, the player no longer follows the platform it stands on.
        Vector2 at = Pc.transform.position;
        // The player stands on row NumberPlatform - 1. Its nearest platform is moved 1 unit along
        // x to show that the dead player stays where it was.
        Row(Pc.NumberPlatform - 1).OrderBy(p => Vector2.Distance(p.transform.position, at)).First().transform.Translate(new Vector3(1, 0, 0));
        Do("wait 0.5");
        Assert.Equal(at.x, Pc.transform.position.x, 3);
    }

    [Fact]
    public void HealthDrainsAndEndsTheRun()
    {
        Play();
        // The first landing starts the drain; before it, health stays put.
        Hop("RightArrow", Plain);
        float health = Gm.health;
        Do("wait 1");
        // Drain is about 9 per second.
        Assert.InRange(health - Gm.health, 8.5f, 9.5f);
        Gm.health = 95;
        // A health pickup at 95 is capped at 100.
        Hop("LeftArrow", p => Pickup(p).Health = true);
        Assert.InRange(Gm.health, 95, 100);
        // From 100 at about 9 per second the bar lasts a little over 11 s, so the run is still
        // going after 10 s and over by 12 s.
        Do("wait 10");
        Assert.Null(GameObject.Find("GameOverWindow"));
        Do("wait 2");
        Assert.NotNull(GameObject.Find("GameOverWindow"));
        Assert.Null(GameObject.Find("HealthSlider"));
    }

    [Fact]
    public void ObstacleDropsAndHurts()
    {
        Play(13);
        // Each pass resets health so that draining does not end the run while the test hops toward
        // an obstacle; 200 hops is the upper bound.
        for (int i = 0; i < 200 && GameObject.Find("Obstracle(Clone)") == null; i++)
        {
            Gm.health = 100;
            Hop(i % 2 == 0 ? "RightArrow" : "LeftArrow", Plain);
        }
        Transform obstacle = GameObject.Find("Obstracle(Clone)").transform;
        // No obstacle appears before platform 50, and it appears 13 to 15 units above the player.
        Assert.True(Pc.NumberPlatform > 50);
        Assert.InRange(obstacle.position.y - Pc.transform.position.y, 13, 15);
        Assert.Equal("SpriteBody4", obstacle.GetComponent<SpriteRenderer>().sprite.name);
        // A Unity object turns false once destroyed, so the loop stops as soon as the obstacle is
        // gone.
        for (int i = 0; i < 20 && obstacle; i++)
        {
            Gm.health = 100;
            // Hopping to the obstacle's side is meant to get the player hit; with health reset
            // each hop, the hit leaves 80 to 90.
            Hop(obstacle.position.x < Pc.transform.position.x ? "LeftArrow" : "RightArrow", Plain);
        }
        Assert.InRange(Gm.health, 80, 90);
    }

    [Fact]
    public void ScoreRecordAndLoadingScreen()
    {
        // Marking the cloud tutorial as seen keeps Restart from being locked at game over.
        GlobalData.IsRealFirstCloud = 1;
        Do("click MainManager.Buttons Play", "wait 1.3");
        // The loading screen is still up 1.3 s after Play and gone 1.5 s later.
        Assert.NotNull(GameObject.Find("Loading"));
        Do("wait 1.5");
        Assert.Null(GameObject.Find("Loading"));
        Hop("RightArrow", Plain);
        string screen = Hop("LeftArrow", Plain);
        Assert.Contains("Score: 2", screen);
        // A best of 2 on a fresh save shows up live during the run.
        Assert.Contains("BestScore: Best: 2", screen);
        Assert.Contains("RoundCoinTitle: 50", screen);
        // Health drains out within 12 s. The run's 50 coins and the record of 2 are saved at game
        // over.
        Do("wait 12");
        Assert.Equal((50, 2), (PlayerPrefs.GetInt("Coin"), PlayerPrefs.GetInt("BestRecord")));
        Do("click GameManager.Button Restart", "wait 1.3");
        // A restart shows no loading screen; the logotype animator closes instead.
        Assert.Null(GameObject.Find("Loading"));
        Assert.Contains("state=CloseLogo", Do("look LogotypeAnimator"));
    }

    [Fact]
    public void MissionCountsCompletesAndCoolsDown()
    {
        // Mission 0 asks for 100 platforms, so 99 saved leaves "Jump 1 platforms" and one landing
        // completes it.
        PlayerPrefs.SetInt("NumberPlatform", 99);
        Play();
        Assert.Contains("MissionText: Jump 1 platforms", Do("wait 0.1"));
        Assert.Contains("MissionText: Mission Complite", Hop("RightArrow", Plain));
        // Completion saves the flag, resets the counter to 0 and opens the bonus level.
        Assert.Equal((1, 0), (PlayerPrefs.GetInt("MissionComplite"), GlobalData.NumberPlatform));
        Assert.True(GameOverManager.OpenedBonus);
        MissionManager missions = Find<MissionManager>();
        Do("wait 4");
        // During the cooldown the title shows a "New mission: " countdown.
        Assert.StartsWith("New mission: ", missions.MissionTitle.text);
        (GlobalData.CurrentMissionDay, GlobalData.CurrentMissionHour, GlobalData.CurrentMissionMinute) = (DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute);
        Do("wait 0.1");
        // Ending the cooldown moves on to mission 1, "Jump 150 platforms", and clears the
        // completion flag.
        Assert.Equal((0, 1), (GlobalData.MissionComplite, GlobalData.CurrentMission));
        Assert.Equal("Jump 150 platforms", missions.MissionTitle.text);
    }

    [Fact]
    public void GameOverScreenAdsAndRewardedVideo()
    {
        GlobalData.IsRealFirstCloud = 1; // the cloud tutorial was seen: Restart is not locked
        Play();
        // Three deaths with a restart after each show no interstitial.
        for (int i = 0; i < 3; i++)
        {
            Assert.DoesNotContain("ads: interstitial", Die());
            Assert.Contains("[Game]", Do("click GameManager.Button Restart", "wait 2"));
        }
        Hop("RightArrow", Plain);
        // The fourth game over shows the interstitial; the run that ends there scores 2, the hop
        // plus the fatal landing.
        Assert.Contains("ads: interstitial shown", Die("LeftArrow"));
        string screen = Do("wait 0.1");
        Assert.Contains("RoundScoreTitle: Score: 2", screen);
        Assert.Contains("BestScoreTitle: Best: 2", screen);
        Assert.NotNull(GameObject.Find("VideoADS"));
        // Tapping the rewarded video twice pays 20 only once, 50 to 70, both in memory and in the
        // save.
        Do("click Admob_Runner.ShowRewardedVideo", "click Admob_Runner.ShowRewardedVideo");
        Assert.Equal((70, 70), (GlobalData.Coin, PlayerPrefs.GetInt("Coin")));
        Assert.NotNull(GameObject.Find("RewardedWindow"));
        Assert.Contains("[Main]", Do("click GameManager.Button MainMenu", "wait 2"));
    }

    [Fact]
    public void EggUnlocksACharacter()
    {
        // With 200 coins the 150-coin egg is affordable.
        GlobalData.Coin = 200;
        Play();
        Die();
        Do("click GameOverManager.Button OpenCharacter", "wait 3.5");
        Assert.NotNull(GameObject.Find("OpenCharaterWindow"));
        Do("click GameOverManager.SelectEgg 1");
        // The egg's price is charged at the pick, before it cracks.
        Assert.Equal((50, 50), (GlobalData.Coin, PlayerPrefs.GetInt("Coin")));
        Do(Enumerable.Repeat("click GameOverManager.SelectEgg 1", 6).ToArray()); // the sixth tap after the pick cracks it
        // Single requires exactly one slot from 1 to 14 to be open, so before this only slot 0 may
        // be open.
        int opened = Enumerable.Range(1, 14).Single(i => GlobalData.OpenedPlayer[i] == 1);
        Assert.Equal(1, PlayerPrefs.GetInt("OpenedPlayer" + opened));
        Assert.Equal("NewCharaterSprite" + opened, Get<Image>("NewCharater").sprite.name);
        Do("click GameOverManager.Button BackInGameOver", "wait 3");
        Assert.Null(GameObject.Find("OpenCharaterWindow"));
        Assert.Contains("[Game]", Do("click GameOverManager.Button Play", "wait 2"));
        // Play from the game-over screen loads the newly opened character.
        Assert.Equal(opened, GlobalData.NumberLevel);
    }

    [Fact]
    public void NoEggCounterOnTheFirstScreenWhenEveryCharacterIsOpen()
    {
        GlobalData.Coin = 200;
        for (int i = 0; i < 15; i++)
        {
            GlobalData.OpenedPlayer[i] = 1;
        }
        Play();
        Die();
        // With all 15 slots open, the game-over screen shows no egg counter.
        Assert.Null(GameObject.Find("CountCharater"));
    }

    [Fact]
    public void BonusLevelAfterMission()
    {
        PlayerPrefs.SetInt("NumberPlatform", 99);
        Play();
        // The preset 99 makes this landing complete the mission, which opens the bonus level for
        // the next game over.
        Hop("RightArrow", Plain);
        Die("LeftArrow");
        Assert.NotNull(GameObject.Find("BonusLevel"));
        Do("click GameOverManager.Button OpenBonusLevel", "wait 2");
        Assert.True(GlobalData.BonusLevelActive);
        // The bonus level uses platform set 9, so its background is BG-10. In row 3, every plain
        // platform carries a coin.
        Assert.Equal("BG-10", Get<Image>("BG").sprite.name);
        Assert.Contains(Row(3), p => p.TypePlatform == 0);
        Assert.All(Row(3).Where(p => p.TypePlatform == 0), p => Assert.True(p.Coin));
        Die();
        // Dying in the bonus level turns it off and uses up the bonus.
        Assert.False(GlobalData.BonusLevelActive || GameOverManager.OpenedBonus);
    }

    [Fact]
    public void FreeCloudTickets()
    {
        Play();
        // The first launch gives one free ticket and saves IsFirstOpen.
        Assert.Equal((1, 1), (GlobalData.PinataTickets, PlayerPrefs.GetInt("IsFirstOpen")));
        Die();
        Assert.Contains("CloudText: Cloud opened", Do("wait 0.1"));
        // Until the cloud tutorial is seen, the game over locks Restart and Shop.
        Assert.False(Pc.GOM.RestartButton.interactable || Pc.GOM.ShopButton.interactable);
        int now = DateTime.Now.Hour * 60 + DateTime.Now.Minute;
        // The time is read before the click so the new timer can be measured in minutes of the
        // day.
        Do("click GameOverManager.Button OpenFreePinata", "wait 1.5");
        Assert.NotNull(GameObject.Find("FreePinataWindow"));
        Assert.NotNull(GameObject.Find("CloudTutorial"));
        // Opening the free cloud spends the ticket, shows the tutorial and saves IsRealFirstCloud.
        Assert.Equal((0, 1), (GlobalData.PinataTickets, PlayerPrefs.GetInt("IsRealFirstCloud")));
        // The first timer is 5 minutes, allowing 4 if the minute changes during the waits.
        Assert.InRange(GlobalData.CurrentFreePinataHour * 60 + GlobalData.CurrentFreePinataMinute - now, 4, 5);
        Assert.StartsWith("Open cloud: ", Get<Text>("CloudText").text);
        (GlobalData.CurrentFreePinataDay, GlobalData.CurrentFreePinataHour, GlobalData.CurrentFreePinataMinute) = (DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute);
        Assert.Contains("CloudText: Cloud opened", Do("wait 0.1"));
        now = DateTime.Now.Hour * 60 + DateTime.Now.Minute;
        Do("click GameOverManager.Button OpenFreePinata", "wait 1.5");
        // The second timer is 10 minutes.
        Assert.InRange(GlobalData.CurrentFreePinataHour * 60 + GlobalData.CurrentFreePinataMinute - now, 9, 10);
    }

    [Fact]
    public void MusicFadesAndSurvivesReloads()
    {
        Play();
        MusicManager music = Find<MusicManager>();
        // Pre-game music plays until the first hop, and then game music takes over at full volume.
        Assert.True(music.PreGameMusic.isPlaying);
        Assert.False(music.GameMusic.isPlaying);
        Hop("RightArrow", Plain);
        Assert.True(music.GameMusic.isPlaying);
        Assert.False(music.PreGameMusic.isPlaying);
        Assert.Equal(1, music.GameMusic.volume);
        Die("LeftArrow");
        Do("wait 1");
        // A second after death, the pre-game music is back.
        Assert.True(music.PreGameMusic.isPlaying);
        Assert.False(music.GameMusic.isPlaying);
        Do("click GameManager.Button MainMenu", "wait 2");
        // Leaving for the menu stops the music.
        Assert.False(music.PreGameMusic.isPlaying);
        Do("click MainManager.Buttons Play", "wait 2");
        // After the reload the same manager is still found, and the scene's object named Musics no
        // longer exists.
        Assert.Same(music, Find<MusicManager>());
        Assert.Null(GameObject.Find("Musics"));
        Assert.True(music.PreGameMusic.isPlaying);
    }

    [Fact]
    public void AnalyticsLogsLoadsAndQuit()
    {
        GlobalData.IsRealFirstCloud = 1;
        // Loading the menu and the game logs a screen view for each and a player statistics event.
        string log = Logged(() => Play());
        Assert.Contains("analytics: screen Main", log);
        Assert.Contains("analytics: screen Game", log);
        Assert.Contains("analytics: event Statistics / Players / 0 / 1", log);
        GoogleAnalyticsV4 tracker = Find<GoogleAnalyticsV4>();
        Hop("RightArrow", Plain);
        Hop("LeftArrow", Plain);
        // The run ends within 12 s with 2 platforms, and one rewarded video is watched.
        Do("wait 12", "click Admob_Runner.ShowRewardedVideo");
        Assert.Contains("analytics: screen Game", Logged(() => Do("click GameManager.Button Restart", "wait 2")));
        Assert.Contains("analytics: screen Main", Logged(() => Do("click GameManager.Button MainMenu", "wait 2")));
        // The tracker survives both scene changes.
        Assert.Same(tracker, Find<GoogleAnalyticsV4>());
        log = Logged(() => Do("quit"));
        // The runs had 2 and 0 platforms, so the average is (2 + 0) / 2 = 1 and the maximum is 2,
        // over two sessions and one video.
        Assert.Contains("Statistics / Average value platforms / 1 / 1", log);
        Assert.Contains("Statistics / Max platforms / 2 / 1", log);
        Assert.Contains("Statistics / Count session on game / 2 / 1", log);
        Assert.Contains("Statistics / Count rewarded Video / 1 / 1", log);
    }

    [Fact]
    public void KeyDDeletesSavedData()
    {
        Play();
        Die();
        Assert.True(PlayerPrefs.HasKey("Coin") && PlayerPrefs.HasKey("BestRecord"));
        // Key D deletes the saved coins, record and first-launch flag.
        Do("key D");
        Assert.False(PlayerPrefs.HasKey("Coin") || PlayerPrefs.HasKey("BestRecord") || PlayerPrefs.HasKey("IsFirstOpen"));
    }
}
