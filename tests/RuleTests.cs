/*
 * Checks the rules the game's jobs rest on, one at a time. Each test goes from the menu to the
 * Game scene through Load, which steps single frames until a new GameManager exists, so platforms
 * and GlobalData can be pinned before the scene gets going. Keys, clicks and waits then go through
 * Do, and the test checks GlobalData, PlayerPrefs, scene objects and captured console output. Pin
 * rewrites one platform's type, pickup flags and pickup child from the generator's prefabs, and
 * PinRightPath chains it along the platforms that repeated right hops reach. Die ends a run by
 * zeroing health.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The rules, branches and error paths the jobs rest on, each driven through the game's own code
/// with typed commands; fields are set only to pin a roll or a state.
/// </summary>
public class RuleTests : GameTest
{
    /// <summary>
    /// About one frame at 60 frames per second.
    /// </summary>
    const string Frame = "wait 0.017";

    /// <summary>
    /// Re-evaluated on each access, so Load can compare it with the manager that existed before the
    /// command.
    /// </summary>
    static GameManager Gm => Find<GameManager>();
    static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>Runs a command that (re)loads "Game" and stops right after the load, before the scene's first frame.</summary>
    void Load(string command)
    {
        GameManager old = Gm;
        Do(command);
        // Steps at most 200 frames, about 3.4 s, and stops at the first frame where a different
        // GameManager is found. If that never happens, the test fails only if the active scene is
        // not Game.
        for (int i = 0; i < 200 && Gm == old; i++)
        {
            Do(Frame);
        }
        Assert.Equal("Game", Scene);
    }

    /// <summary>Plays that character (opened for the test) from the menu.</summary>
    void Play(int character = 0)
    {
        GlobalData.OpenedPlayer[character] = 1;
        // Setting the carousel slot directly skips the arrow clicks that JobTests uses.
        Find<MainManager>().currentPlayer = character;
        Load("click MainManager.Buttons Play");
    }

    /// <summary>Pins the platform of that row nearest x to a type and a pickup (0 coin, 1 burger, 2 cloud, -1 none).</summary>
    static PlatformManager Pin(int row, float x, int type = 0, int pickup = -1)
    {
        Transform r = GameObject.Find("Platforms: " + row).transform;
        // Picks the child with the smallest horizontal distance to x. OrderBy is stable, so on a
        // tie the lower child index wins.
        Transform p = Enumerable.Range(0, r.childCount).Select(r.GetChild).OrderBy(t => Math.Abs(t.position.x - x)).First();
        PlatformManager pm = p.GetComponent<PlatformManager>();
        pm.TypePlatform = type;
        pm.Coin = pickup == 0;
        pm.Health = pickup == 1;
        pm.Cloud = pickup == 2;
        // Unity's Destroy takes effect only at the end of the frame. Detaching the child first
        // makes childCount drop right away, without which this loop would never end.
        while (p.childCount > 0)
        {
            GameObject old = p.GetChild(0).gameObject;
            old.transform.SetParent(null);
            UnityEngine.Object.Destroy(old);
        }
        if (pickup >= 0)
        {
            LevelGenerator lg = Find<LevelGenerator>();
            // The pickup code indexes the generator's prefab list, and the item sits 0.7 above the
            // platform's centre.
            GameObject item = UnityEngine.Object.Instantiate(lg.OtherObj[pickup], p.position + new Vector3(0, 0.7f, 0), Quaternion.identity);
            if (pickup == 1)
            {
                item.GetComponent<SpriteRenderer>().sprite = lg.EatSprite[2];
            }
            item.transform.SetParent(p);
        }
        return pm;
    }

    /// <summary>Makes the right-hand path of the first rows plain platforms: x 1.15, 2.15, 3.65, 4.65.</summary>
    static void PinRightPath(int rows)
    {
        // Row r is pinned at xs[r], so more than four rows would run past the array.
        float[] xs = { 1.15f, 2.15f, 3.65f, 4.65f };
        for (int row = 0; row < rows; row++)
        {
            Pin(row, xs[row]);
        }
    }

    void Hop(string key, int times = 1)
    {
        for (int i = 0; i < times; i++)
        {
            // 0.4 s per hop leaves room for the landing, which comes about 0.17 s after the key.
            Do("key " + key, "wait 0.4");
        }
    }

    void Die()
    {
        // Zero health must bring up the game-over window within 0.1 s.
        Gm.health = 0;
        Do("wait 0.1");
        Assert.True(Gm.GameOverWindow.activeSelf);
    }

    [Fact]
    public void CarouselWrapsThroughTheCubeAndPlayNeedsAnOpenCharacter()
    {
        MainManager main = Find<MainManager>();
        Do("click MainManager.ArrowManager Left");
        Assert.Equal(-1, main.currentPlayer);
        Do("click MainManager.ArrowManager Left");
        Assert.Equal(15, main.currentPlayer);
        // Right from 15 wraps back to -1, the reverse of the Left step.
        Do("click MainManager.ArrowManager Right");
        Assert.Equal(-1, main.currentPlayer);

        // Two Rights from -1 reach slot 1, which is locked, so Play leaves the menu in place.
        Do("click MainManager.ArrowManager Right", "click MainManager.ArrowManager Right", "click MainManager.Buttons Play", "wait 2");
        Assert.Equal(1, main.currentPlayer);
        Assert.Equal("Main", Scene);

        GlobalData.OpenedPlayer[9] = 1;
        // Two Lefts from 1 go to 0 and then -1. The cube then picks one of the opened characters,
        // 0 or 9.
        Do("click MainManager.ArrowManager Left", "click MainManager.ArrowManager Left");
        Load("click MainManager.Buttons Play");
        Assert.Contains(GlobalData.NumberLevel, new[] { 0, 9 });
    }

    /// <summary>sets: the generator sets allowed (a level from 0 to 11 rolls between two or three).</summary>
    [Theory]
    [InlineData(12, false, "17", false)]
    [InlineData(14, false, "18", true)]
    [InlineData(7, false, "5 0", false)]
    [InlineData(14, true, "9", true)] // the bonus set whatever the level; the camera still follows the level
    public void LevelPicksItsSet(int level, bool bonus, string sets, bool upsideDown)
    {
        // Set before Play so the level manager reads it when the scene starts.
        GlobalData.BonusLevelActive = bonus;
        Play(level);
        Do(Frame);
        LevelManager lm = Find<LevelManager>();
        int set = lm.Generator.numberSpritePlatform;
        Assert.Contains(set.ToString(), sets.Split(' '));
        // The background is numbered one above the set and padded to two digits: set 5 gives BG-06
        // and set 17 gives BG-18.
        Assert.Equal("BG-" + (set + 1).ToString("00"), lm.BgImage.sprite.name);
        Assert.Equal("StartPlatform" + set, lm.StartPlatformSprite[0].sprite.name);
        Assert.Equal("ActivePlatform1_" + set, GameObject.Find("Platforms: 0").transform.GetChild(6).GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(upsideDown ? 180f : 0f, Camera.main.transform.rotation.z);
    }

    [Fact]
    public void GeneratorLaysRowsAndSlidesItsWindowFromTheFourthLanding()
    {
        Play();
        for (int row = 0; row < 10; row++)
        {
            Transform r = GameObject.Find("Platforms: " + row).transform;
            // Every row has 13 platforms at y = -1 + 2 × row, each 2.5 along x from the one
            // before; the first child compares with itself as 2.5.
            Assert.Equal(13, r.childCount);
            for (int i = 0; i < 13; i++)
            {
                Assert.Equal(-1 + 2 * row, r.GetChild(i).position.y, 3);
                Assert.Equal(2.5f, i == 0 ? 2.5f : r.GetChild(i).position.x - r.GetChild(i - 1).position.x, 3);
                // Passive types 4 and 5 take the set's two passive sprites; type 6 has none.
                int type = r.GetChild(i).GetComponent<PlatformManager>().TypePlatform;
                if (type >= 4)
                {
                    Sprite sprite = r.GetChild(i).GetComponent<SpriteRenderer>().sprite;
                    Assert.Equal(type == 6 ? null : "PosivePlatform" + (type - 3) + "_" + Find<LevelGenerator>().numberSpritePlatform, sprite?.name);
                }
            }
        }
        // Row 0: no type 1 to 3 anywhere, and no passive type after the first platform (the roll
        // made before the row's loop can still make its first platform passive).
        Transform first = GameObject.Find("Platforms: 0").transform;
        int[] types = Enumerable.Range(0, 13).Select(i => first.GetChild(i).GetComponent<PlatformManager>().TypePlatform).ToArray();
        Assert.DoesNotContain(types[0], new[] { 1, 2, 3 });
        Assert.All(types.Skip(1), t => Assert.Equal(0, t));

        // The pinned path makes all four landings plain so the run survives to the fourth.
        PinRightPath(4);
        Hop("RightArrow", 3);
        Assert.NotNull(GameObject.Find("Platforms: 0"));
        Assert.Null(GameObject.Find("Platforms: 10"));
        Hop("RightArrow");
        // The fourth landing drops row 0 and lays row 10 at y = -1 + 2 × 10 = 19.
        Assert.Null(GameObject.Find("Platforms: 0"));
        Assert.NotNull(GameObject.Find("Platforms: 1"));
        Transform last = GameObject.Find("Platforms: 10").transform;
        Assert.Equal(13, last.childCount);
        Assert.Equal(19f, last.GetChild(0).position.y, 3);
    }

    [Theory]
    [InlineData("LeftArrow", -1.35f, -1f)]
    [InlineData("RightArrow", 1.15f, -1f)]
    [InlineData("RightArrow LeftArrow", -0.35f, 1f)] // the staggered next row, found again at landing
    public void HopGoesToTheNearerPlatformOnThatSide(string keys, float x, float y)
    {
        Play();
        // The row comes from y: y -1 gives (0)/2 = 0 and y 1 gives 2/2 = 1. The target is made
        // plain so the landing is not lost.
        Pin((int)(y + 1) / 2, x);
        foreach (string key in keys.Split(' '))
        {
            Hop(key);
        }
        Vector2 at = Find<PlayerController>().transform.position;
        Assert.Equal(x, at.x, 2);
        Assert.Equal(y, at.y, 2);
    }

    /// <summary>
    /// Hops onto the pinned platform (landing about 0.17 s after the key) and samples its IsActive
    /// ("gone" once destroyed) and whether the run is over at 0.6, 1.2 and 2.2 s after the key.
    /// hole: the local y of the trip's hole (its child sits within 0.5 of the platform at -0.4).
    /// </summary>
    [Theory]
    [InlineData(1, 0f, "on run, off over, off over")]
    [InlineData(2, 0f, "on run, off over, on over")]
    [InlineData(3, -1f, "on run, on run, on run")]
    [InlineData(3, -0.4f, "off over, off over, off over")]
    [InlineData(4, 0f, "off over, off over, off over")]
    [InlineData(5, 0f, "gone over, gone over, gone over")]
    public void StandingOnEachPlatformType(int type, float hole, string expected)
    {
        Play();
        PlatformManager pm = Pin(0, 1.15f, type);
        // A hole of 0 means no trip is added.
        if (hole != 0)
        {
            GameObject trip = UnityEngine.Object.Instantiate(Find<LevelGenerator>().Trip, pm.transform.position, Quaternion.identity);
            trip.transform.SetParent(pm.transform);
            // At scale 1.7 the trip's child lies within 0.5 of the platform when its local y is
            // -0.4, which ends the run at once; at -1 it never does.
            trip.transform.localScale = new Vector2(1.7f, 1.7f);
            trip.transform.GetChild(0).localPosition = new Vector2(0, hole);
        }
        Do("key RightArrow");
        string seen = string.Join(", ", new[] { "wait 0.6", "wait 0.6", "wait 1" }.Select(wait =>
        {
            Do(wait);
            // A destroyed platform tests false, which is reported as "gone" before IsActive is
            // read.
            return (pm ? pm.IsActive ? "on" : "off" : "gone") + " " + (Gm.GameOverWindow.activeSelf ? "over" : "run");
        }));
        Assert.Equal(expected, seen);
    }

    /// <summary>pickup: 0 coin, 1 burger, 2 cloud; the counter is a GlobalData field.</summary>
    [Theory]
    [InlineData(0, 5, 0, "MissionStars", 1)]
    [InlineData(0, 5, 1, "MissionStars", 0)]
    [InlineData(1, 4, 0, "MissionEat", 1)]
    [InlineData(1, 8, 0, "MissionEats", 1)]
    [InlineData(1, 9, 0, "MissionEats", 0)]
    [InlineData(2, 0, 0, "NumberPlatform", 1)]
    [InlineData(2, 4, 0, "NumberPlatform", 0)]
    [InlineData(2, 2, 1, "NumberPlatform", 0)] // jump missions count nothing during their cooldown
    public void PickupsAndTheCurrentMissionsCounter(int pickup, int mission, int complete, string counter, int expected)
    {
        // Marking the first launch as done keeps the launch gift from adding a ticket, so the
        // cloud is the only source of the ticket checked below.
        PlayerPrefs.SetInt("IsFirstOpen", 1);
        GlobalData.CurrentMission = mission;
        GlobalData.MissionComplite = complete;
        GlobalData.CurrentMissionDay = DateTime.Now.Day;
        // The mission timestamp an hour ahead keeps any cooldown running during the test.
        GlobalData.CurrentMissionHour = DateTime.Now.Hour + 1;
        Play();
        Pin(0, 1.15f, 0, pickup);
        // Health of 60 makes the burger's gain visible below the cap of 100.
        Gm.health = 60;
        Hop("RightArrow");
        switch (pickup)
        {
            case 0:
                Assert.Equal(51, GlobalData.Coin);
                break;
            case 1:
                Assert.InRange(Gm.health, 80f, 82f);
                break;
            case 2:
                Assert.Equal(1, GlobalData.PinataTickets);
                Assert.Equal(1, PlayerPrefs.GetInt("PinataTickets"));
                break;
        }
        // The counter is read by reflection from the public static GlobalData field named in the
        // data; for example, a coin on mission 5 raises MissionStars to 1 unless the mission is
        // already complete.
        Assert.Equal(expected, (int)typeof(GlobalData).GetField(counter).GetValue(null));
    }

    [Fact]
    public void LoadingScreenClosesAfterSixSecondsWhenNoBannerArrives()
    {
        SceneManager.Register("Game", () =>
        {
            // The Game scene is built as usual, but Admob_Runner is disabled, so no banner can
            // arrive.
            Scenes.BuildGame();
            GameObject.Find("Admob_Runner").SetActive(false);
        });
        Play();
        Do("wait 7");
        // Without a banner, the loading screen is still up at 7 s and closes by 8.5 s.
        Assert.NotNull(GameObject.Find("Loading"));
        Do("wait 1.5");
        Assert.Null(GameObject.Find("Loading"));
    }

    [Fact]
    public void MissionCompletesCoolsDownAndWrapsAfterTheLast()
    {
        GlobalData.NumberPlatform = 99;
        GlobalData.MissionEat = 7;
        Play();
        // With 99 preset, this landing completes mission 0, and both counters are reset to 0.
        Hop("RightArrow");
        Assert.Equal(1, GlobalData.MissionComplite);
        Assert.Equal(1, PlayerPrefs.GetInt("MissionComplite"));
        Assert.Equal(0, GlobalData.NumberPlatform + GlobalData.MissionEat);
        Assert.Equal(0, PlayerPrefs.GetInt("NumberPlatform"));
        Assert.Equal("Mission Complite", Find<PlayerController>().MissionText.text);
        Assert.True(GameOverManager.OpenedBonus);

        Do("wait 4.5");
        MissionManager missions = Find<MissionManager>();
        // The countdown reads 0:04 or 0:05 minutes, which puts the cooldown at five minutes.
        Assert.Matches(@"^New mission: 0:0[45]:[0-6]\d$", missions.MissionTitle.text);

        // Ending the cooldown of mission 13 wraps to mission 0, "Jump 100 platforms".
        GlobalData.CurrentMission = 13;
        GlobalData.CurrentMissionDay = DateTime.Now.Day;
        GlobalData.CurrentMissionHour = DateTime.Now.Hour;
        GlobalData.CurrentMissionMinute = DateTime.Now.Minute;
        Do(Frame, Frame);
        Assert.Equal(0, GlobalData.CurrentMission);
        Assert.Equal(0, GlobalData.MissionComplite);
        Assert.Equal(0, PlayerPrefs.GetInt("MissionComplite"));
        Assert.Equal("Jump 100 platforms", missions.MissionTitle.text);
    }

    [Fact]
    public void FreeCloudTicketOnFirstLaunchThenFiveTenMinutesAndFourHours()
    {
        Play();
        Do(Frame);
        DateMissionManager dmm = Find<DateMissionManager>();
        Assert.Equal(1, GlobalData.PinataTickets);
        Assert.Equal(1, PlayerPrefs.GetInt("PinataTickets"));
        Assert.Equal("Cloud opened", dmm.CloudText.text);
        Die();

        // Successive openings set timers of 5 minutes, 10 minutes, then 4 hours.
        foreach ((int minutes, int hours) in new[] { (5, 0), (10, 0), (0, 4) })
        {
            GlobalData.PinataTickets = 1;
            DateTime before = DateTime.Now;
            Do("click GameOverManager.Button OpenFreePinata", "wait 1.5");
            DateTime after = DateTime.Now;
            Assert.Equal(0, GlobalData.PinataTickets);
            var timer = (GlobalData.CurrentFreePinataHour, GlobalData.CurrentFreePinataMinute);
            // The timer is accepted against the clock read either before or after the wait, since
            // the minute may change in between.
            Assert.Contains(timer, new[] { (before.Hour + hours, before.Minute + minutes), (after.Hour + hours, after.Minute + minutes) });
        }
    }

    [Fact]
    public void EggNeeds150CoinsAndCracksOnTheSixthTap()
    {
        Play();
        Die();
        GameOverManager gom = Find<GameOverManager>();
        GlobalData.Coin = 149;
        // 149 coins are one short of the egg's 150, so the window stays shut.
        Do("click GameOverManager.Button OpenCharacter", "wait 2.5");
        Assert.False(gom.OpenCharaterWindow.activeSelf);
        GlobalData.Coin = 150;
        Do("click GameOverManager.Button OpenCharacter", "wait 2.5");
        Assert.True(gom.OpenCharaterWindow.activeSelf);

        // Only character 7 is still locked among those an egg can give (0 to 14).
        for (int i = 0; i < 15; i++)
        {
            // With slot 7 the only one locked, the egg has to give character 7.
            GlobalData.OpenedPlayer[i] = i == 7 ? 0 : 1;
        }
        Do("click GameOverManager.SelectEgg 1");
        for (int i = 0; i < 5; i++)
        {
            Do("click GameOverManager.SelectEgg 1");
        }
        // The pick charges all 150 coins and saves them, yet five more taps do not crack the egg.
        Assert.Equal(0, PlayerPrefs.GetInt("Coin"));
        Assert.False(gom.newCharaterObj.activeSelf);
        Assert.Equal(0, GlobalData.OpenedPlayer[7]);

        // The sixth tap after the pick cracks it, opens slot 7 and saves it.
        Do("click GameOverManager.SelectEgg 1");
        Assert.True(gom.newCharaterObj.activeSelf);
        Assert.Equal(0, GlobalData.Coin);
        Assert.Equal(1, GlobalData.OpenedPlayer[7]);
        Assert.Equal(1, PlayerPrefs.GetInt("OpenedPlayer7"));
    }

    [Fact]
    public void InterstitialOnEveryFourthGameOverAndRewardOnce()
    {
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            Play();
            for (int run = 1; run <= 4; run++)
            {
                Die();
                Do(Frame);
                // The count is over everything printed so far, so it stays 0 for three deaths and
                // becomes 1 at the fourth.
                Assert.Equal(run == 4 ? 1 : 0, Regex.Matches(printed.ToString(), "ads: interstitial shown").Count);
                if (run < 4)
                {
                    Load("click GameManager.Button Restart");
                }
            }
        }
        finally
        {
            Console.SetOut(console);
        }
        Do("click Admob_Runner.ShowRewardedVideo");
        Assert.Equal(70, GlobalData.Coin);
        Assert.Equal(70, PlayerPrefs.GetInt("Coin"));
        Assert.True(Gm.RewardedWindow.activeSelf);
        // A second reward request from the game's own button pays nothing.
        Do("click GameManager.RewardedVideo");
        Assert.Equal(70, GlobalData.Coin);
    }

    [Fact]
    public void HealthClampsDrainsOnceStartedTakesObstaclesAndEndsAtZero()
    {
        Play();
        Do("wait 1");
        // Before the first hop, health does not drain in a second.
        Assert.Equal(100f, Gm.health);
        Gm.health = 100.5f;
        Do(Frame);
        // A value above 100 is clamped back to 100 within a frame.
        Assert.Equal(100f, Gm.health);

        Pin(0, 1.15f);
        Do("key RightArrow", "wait 1");
        // Starting the run and waiting a second drains about 9.
        Assert.InRange(Gm.health, 90.5f, 91.2f);

        PlayerController pc = Find<PlayerController>();
        float before = Gm.health;
        // The obstacle is dropped 1 unit above the player; it hits within 0.5 s and is destroyed.
        UnityEngine.Object.Instantiate(pc.Obstracle, pc.transform.position + new Vector3(0, 1f, 0), Quaternion.identity);
        Do("wait 0.5");
        Assert.InRange(before - Gm.health, 14.3f, 14.7f);
        Assert.Null(GameObject.Find("Obstracle(Clone)"));

        Gm.health = 0.5f;
        Do("wait 0.3");
        // Health of 0.5 drains to zero within 0.3 s.
        Assert.True(Gm.GameOverWindow.activeSelf);
    }

    [Fact]
    public void MusicFadesBetweenPreGameAndGameAndOneManagerSurvives()
    {
        Play();
        Do("wait 0.5");
        MusicManager music = Find<MusicManager>();
        Assert.True(music.PreGameMusic.isPlaying);
        Assert.False(music.GameMusic.isPlaying);

        Do("key RightArrow", "wait 0.7");
        Assert.Equal(1f, music.GameMusic.volume);
        Assert.True(music.GameMusic.isPlaying);
        Assert.False(music.PreGameMusic.isPlaying);

        Die();
        Do("wait 0.7");
        Assert.Equal(1f, music.PreGameMusic.volume);
        Assert.True(music.PreGameMusic.isPlaying);
        Assert.False(music.GameMusic.isPlaying);

        Load("click GameManager.Button Restart");
        Do("wait 0.5");
        // Restarting keeps exactly one music manager in the scene.
        Assert.Single(Engine.SceneObjects(), go => go.GetComponent<MusicManager>() != null);
        Assert.True(music.PreGameMusic.isPlaying);

        Do("click GameManager.Button MainMenu", "wait 1.5");
        Assert.Equal("Main", Scene);
        Assert.False(music.PreGameMusic.isPlaying || music.GameMusic.isPlaying);
    }

    [Fact]
    public void QuitReportsAveragePlatformsRecordSessionsAndVideos()
    {
        Play();
        PinRightPath(3);
        // The first run lands 3 platforms and the second 2, then a video is watched.
        Hop("RightArrow", 3);
        Die();
        Load("click GameManager.Button Restart");
        PinRightPath(2);
        Hop("RightArrow", 2);
        Die();
        Do("click Admob_Runner.ShowRewardedVideo");

        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            Do("quit");
        }
        finally
        {
            Console.SetOut(console);
        }
        string report = printed.ToString();
        // 5 platforms over 2 runs are reported as 2. The maximum of the two runs is 3.
        Assert.Contains("analytics: event Statistics / Average value platforms / 2 / 1", report);
        Assert.Contains("analytics: event Statistics / Max platforms / 3 / 1", report);
        Assert.Contains("analytics: event Statistics / Count session on game / 2 / 1", report);
        Assert.Contains("analytics: event Statistics / Count rewarded Video / 1 / 1", report);
    }
}
