/*
 * Builds the two scenes' object trees for the builders registered with SceneManager. These run
 * inside Engine.Build, where every Awake waits until the builder returns, so the cross-references
 * wired here between managers, windows and their parts are all set before any script wakes.
 * Objects made hidden stay asleep until activated. Objects turned into prefabs never wake, and
 * only their Instantiate copies run. The analytics tracker prefab is created once and shared by
 * both scenes.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of the scenes "Main" and "Game": the objects, components and inspector values
/// that the scripts read, named after the fields that hold them. Art is blank placeholders.
/// </summary>
public static class Scenes
{
    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        // With a parent, the local position is reset to zero, so a child starts at its parent's
        // position; callers that need an offset set it afterwards.
        if (parent != null)
        {
            go.transform.SetParent(parent);
            go.transform.localPosition = Vector2.zero;
        }
        return go;
    }

    /// <summary>
    /// Makes a new object carrying only that component and returns the component. With no parent
    /// given, the object is a root of the scene.
    /// </summary>
    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Make(name, parent, typeof(T)).GetComponent<T>();
    }

    /// <summary>
    /// Deactivated as soon as it is made. AwakeTree skips inactive objects, so its scripts, and
    /// those of children added under it later, get no Awake while it stays inactive.
    /// </summary>
    static GameObject Hidden(string name, Transform parent, params Type[] components)
    {
        GameObject go = Make(name, parent, components);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// A 1×1 texture covering the whole rect. The name is set afterwards because Sprite.Create
    /// leaves it empty, so a SpriteRenderer or Image dumped by look prints this name instead of the
    /// type name.
    /// </summary>
    static Sprite Blank(string name)
    {
        Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        sprite.name = name;
        return sprite;
    }

    /// <summary>
    /// One named blank per index: Blanks(3, i =&gt; "x" + i) gives x0, x1, x2.
    /// </summary>
    static Sprite[] Blanks(int count, Func<int, string> name)
    {
        return Enumerable.Range(0, count).Select(i => Blank(name(i))).ToArray();
    }

    /// <summary>
    /// Built as an ordinary root object, then marked as a prefab together with all the children it
    /// has at that moment. Build's Awake pass and SceneObjects then pass over it.
    /// </summary>
    static GameObject Prefab(string name, params Type[] components)
    {
        return Engine.Prefab(Make(name, null, components));
    }

    /// <summary>
    /// Holds the shared tracker prefab across both scene builds, for the life of the process.
    /// </summary>
    static GameObject gav4;

    /// <summary>The analytics tracker's prefab, one for both scenes; made in a build, so it never wakes.</summary>
    static GoogleAnalyticsV4 Gav4()
    {
        // The first call creates it; every later call, from either scene, reuses the same object.
        if (gav4 == null)
        {
            gav4 = Prefab("Gav4", typeof(GoogleAnalyticsV4));
        }
        return gav4.GetComponent<GoogleAnalyticsV4>();
    }

    public static void BuildMain()
    {
        MainManager main = Add<MainManager>("MainManager");
        main.Menu = Make("Menu", null);
        // Sixteen slots on one row, 350 units apart on x: slot 0 sits at x 0 and slot 15 at x
        // 5250. Each slot has a Lock child at the slot's own position.
        main.Players = new RectTransform[16];
        for (int i = 0; i < main.Players.Length; i++)
        {
            GameObject slot = Make("Players" + i, main.Menu.transform, typeof(RectTransform), typeof(Image));
            slot.transform.localPosition = new Vector2(350 * i, 0);
            Make("Lock", slot.transform);
            main.Players[i] = (RectTransform)slot.transform;
        }
        main.WhitePanelAnim = Add<Animator>("WhitePanelAnim");
        main.StartLogoAnimator = Add<Animator>("StartLogoAnimator");
        main.StartLogoAnimator.gameObject.SetActive(false);
        main.CoinTitle = Add<Text>("CoinTitle");
        main.RandomCube = Make("RandomCube", null).transform;
        main.SunShine = Make("SunShine", null).transform;

        MyADS ads = Add<MyADS>("MyADS");
        // A file URI for blank.png next to the program, so WWW reads the icon from disk. Both icon
        // entries use the same file.
        string icon = new Uri(Path.Combine(AppContext.BaseDirectory, "blank.png")).AbsoluteUri;
        ads.wwwIcon = new[] { icon, icon };
        // Two Image slots, one per icon entry, in the same order.
        ads.sprite = new[] { Add<Image>("sprite0"), Add<Image>("sprite1") };

        Add<OneSignal_Runner>("OneSignal_Runner")._appId = "onesignal-app-id-placeholder";
        // Each scene gets its own GoogleAnal, and both point at the same tracker prefab's
        // component.
        Add<GoogleAnal>("GoogleAnal").Gav4 = Gav4();
    }

    public static void BuildGame()
    {
        MusicManager music = Add<MusicManager>("Musics");
        // Both audio sources are extra components on the Musics object itself, not separate
        // objects.
        music.GameMusic = music.gameObject.AddComponent<AudioSource>();
        music.PreGameMusic = music.gameObject.AddComponent<AudioSource>();

        Transform cam = Make("cam", null).transform;
        // The camera is a child of cam, 10 units back on z, so moving cam carries it along. The
        // MainCamera tag is what Camera.main looks up.
        GameObject mainCamera = Make("Main Camera", cam, typeof(Camera));
        mainCamera.tag = "MainCamera";
        mainCamera.transform.localPosition = new Vector3(0, 0, -10);

        Image bg = Add<Image>("BG");

        LevelManager lm = Add<LevelManager>("LevelManager");
        // Each level-art array holds 22 blanks. BG names count from 1 and pad to two digits, so
        // index 0 is BG-01 and index 21 is BG-22.
        lm.LevelBg = Blanks(22, i => "BG-" + (i + 1).ToString("00"));
        lm.StartPlatform = Blanks(22, i => "StartPlatform" + i);
        lm.ActivePlatform1 = Blanks(22, i => "ActivePlatform1_" + i);
        // These names cycle through 1 to 9: index 8 is "9", index 9 is "1" and index 21 is "4".
        lm.ActivePlatform2 = Blanks(22, i => (i % 9 + 1).ToString());
        lm.ActivePlatform3 = Blanks(22, i => "ActivePlatform3_" + i);
        lm.PosivePlatform1 = Blanks(22, i => "PosivePlatform1_" + i);
        lm.PosivePlatform2 = Blanks(22, i => "PosivePlatform2_" + i);
        lm.BgImage = bg;
        SpriteRenderer startPlatform = Add<SpriteRenderer>("StartPlatformSprite0");
        // The start platform sits half a unit below the player's start height of -3.
        startPlatform.transform.position = new Vector2(0, -3.5f);
        lm.StartPlatformSprite = new[] { startPlatform };

        LevelGenerator lg = Add<LevelGenerator>("Generator");
        lm.Generator = lg;
        // The player's start position; the Player object is placed here further down.
        lg.PlayerCurrentPos = new Vector2(0, -3);
        // The order is Coin, Food, Cloud, each a prefab with only a SpriteRenderer.
        lg.OtherObj = new[] { Prefab("Coin", typeof(SpriteRenderer)), Prefab("Food", typeof(SpriteRenderer)), Prefab("Cloud", typeof(SpriteRenderer)) };
        lg.Lm = lm;
        lg.EatSprite = new[] { Blank("objects_7"), Blank("objects_8"), Blank("objects_11"), Blank("objects_12") };
        lg.Squat = Blank("Squat");
        lg.BG = bg;
        lg.Trip = Prefab("Trip");
        // Trip's Hole sits one unit below Trip, with a Spike at the Hole's own position.
        GameObject hole = Make("Hole", lg.Trip.transform);
        hole.transform.localPosition = new Vector2(0, -1);
        Make("Spike", hole.transform);
        lg.SpriteNumberRecord = Blanks(8, i => "SpriteNumberRecord" + i);

        GameManager gm = Add<GameManager>("GameManager");
        gm.HealthSlider = Add<Slider>("HealthSlider");
        gm.WhitePanelAnim = Add<Animator>("WhitePanelAnim");
        // LogotypeAnimator, Loading and RewardedWindow start inactive. SunShine is active and
        // carries an Image.
        gm.LogotypeAnimator = Hidden("LogotypeAnimator", null, typeof(Animator)).GetComponent<Animator>();
        gm.Loading = Hidden("Loading", null);
        gm.SunShine = Make("SunShine", null, typeof(Image));
        gm.RewardedWindow = Hidden("RewardedWindow", null);
        gm.BestScore = Add<Text>("BestScore");
        gm.Score = Add<Text>("Score");
        gm.RoundCoinTitle = Add<Text>("RoundCoinTitle");
        // GameManager holds the tracker's GameObject, while GoogleAnal holds its component; both
        // belong to the one shared prefab.
        gm.Gav4 = Gav4().gameObject;
        Add<GoogleAnal>("GoogleAnal").Gav4 = Gav4();

        GameObject messageObj = Make("MessageObj", null, typeof(Animator));
        GameObject player = Make("Player", null, typeof(Animator), typeof(PlayerController), typeof(BoxCollider2D));
        // A layer name gets its number on first use, after the eight built-in ones. The obstacle
        // masks below ask for the same names, so the bit WatsIsPlayer selects is this object's
        // layer.
        player.layer = LayerMask.NameToLayer("Player");
        player.transform.position = lg.PlayerCurrentPos;
        Make("PlayerSprite", player.transform, typeof(SpriteRenderer), typeof(Animator));
        PlayerController pc = player.GetComponent<PlayerController>();
        gm.Player = player;
        gm.pc = pc;
        pc.cam = cam;
        pc.lg = lg;
        pc.gm = gm;
        pc.TrailMaterial = new Material();
        pc.TrailMainTexture = Enumerable.Range(0, 4).Select(i => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero)).ToArray();
        pc.Obstracle = Prefab("Obstracle", typeof(SpriteRenderer), typeof(ObstracleManager));
        ObstracleManager obstracle = pc.Obstracle.GetComponent<ObstracleManager>();
        obstracle.WatsIsPlatform = LayerMask.GetMask("Platform");
        obstracle.WatsIsPlayer = LayerMask.GetMask("Player");
        obstracle.SpriteBody = Blanks(5, i => "SpriteBody" + i);
        // The effect is built in the scene with its four Piece children first, and only then
        // turned into a prefab, so Engine.Prefab marks the children too and none of it wakes.
        GameObject effect = Make("DestroyPlatformEffect0", null, typeof(DestroyPlatformManager));
        for (int i = 0; i < 4; i++)
        {
            Make("Piece" + i, effect.transform, typeof(SpriteRenderer));
        }
        DestroyPlatformManager pieces = effect.GetComponent<DestroyPlatformManager>();
        // Four arrays of nine blanks each.
        pieces.one = Blanks(9, i => "one" + i);
        pieces.two = Blanks(9, i => "two" + i);
        pieces.three = Blanks(9, i => "three" + i);
        pieces.fowr = Blanks(9, i => "fowr" + i);
        // Two effect prefabs; the second has no component beyond its Transform.
        pc.DestroyPlatformEffect = new[] { Engine.Prefab(effect), Prefab("DestroyPlatformEffect1") };
        pc.JumpSound = Add<AudioSource>("JumpSound");
        pc.EatSound = Add<AudioSource>("EatSound");
        pc.StarSound = Add<AudioSource>("StarSound");
        pc.CongratulationSound = Add<AudioSource>("CongratulationSound");
        pc.MissionText = Add<Text>("MissionText", messageObj.transform);

        // The game-over window starts inactive and everything below is built under it, so none of
        // its scripts get Awake while it stays inactive.
        GameObject window = Hidden("GameOverWindow", null, typeof(GameOverManager));
        GameOverManager gom = window.GetComponent<GameOverManager>();
        gm.GameOverWindow = window;
        pc.GOM = gom;
        // The links run both ways: GameOverManager reaches GameManager and PlayerController, and
        // shares GameManager's WhitePanelAnim.
        gom.GM = gm;
        gom.playerController = pc;
        gom.WhitePanelAnim = gm.WhitePanelAnim;
        gom.ScoreTitle = Make("ScoreTitle", window.transform);
        gom.RoundScoreTitle = Add<Text>("RoundScoreTitle", gom.ScoreTitle.transform);
        gom.BestScoreTitle = Add<Text>("BestScoreTitle", gom.ScoreTitle.transform);
        gom.CountCharater = Make("CountCharater", window.transform);
        Make("OpenCharacterButton", gom.CountCharater.transform);
        Make("CharacterIcon", gom.CountCharater.transform);
        // This Text lives on a NeedCoins child of CountCharater, two levels below the window.
        gom.CountToUnlockCharacterTitle = Add<Text>("CountToUnlockCharacterTitle", Make("NeedCoins", gom.CountCharater.transform).transform);
        Make("CanUnlock", gom.CountCharater.transform);
        gom.VideoADS = Make("VideoADS", window.transform);
        gom.BonusLevel = Make("BonusLevel", window.transform);
        gom.FreeCloud = Make("FreeCloud", window.transform);
        Make("FreeCloudShadow", gom.FreeCloud.transform, typeof(Animator));
        gom.Mission = Make("Mission", window.transform);
        gom.RestartButton = Add<Button>("RestartButton", window.transform);
        gom.ShopButton = Add<Button>("ShopButton", window.transform);
        gom.NewCharaterSprite = Blanks(16, i => "NewCharaterSprite" + i);
        // The character-opening window is a hidden child of the game-over window, and the parts
        // below hang under it.
        gom.OpenCharaterWindow = Hidden("OpenCharaterWindow", window.transform);
        Transform shop = gom.OpenCharaterWindow.transform;
        gom.Eggs = Enumerable.Range(0, 3).Select(i => Make("Eggs" + i, shop, typeof(Animator))).ToArray();
        gom.TitleOpenCharater = Make("TitleOpenCharater", shop);
        gom.newCharaterObj = Hidden("newCharaterObj", shop);
        Make("SunShineNewCharaters", gom.newCharaterObj.transform);
        Make("NewCharater", gom.newCharaterObj.transform, typeof(Image));
        gom.priceOpenChar = Make("priceOpenChar", shop);
        gom.PlayOpenChar = Hidden("PlayOpenChar", shop);
        gom.BackButton = Make("BackButton", shop);
        gom.EggTutorial = Hidden("EggTutorial", shop);
        gom.BoomEffect = Prefab("BoomEffect");
        gom.particalOpen = Prefab("particalOpen");
        gom.FreePinataWindow = Hidden("FreePinataWindow", window.transform);
        gom.BackBlackCloud = Hidden("BackBlackCloud", window.transform);
        gom.CloudTutorial = Hidden("CloudTutorial", window.transform);

        Admob_Runner admob = Add<Admob_Runner>("Admob_Runner");
        admob.BannerId = "banner-ad-unit-placeholder";
        admob.InterstitialId = "interstitial-ad-unit-placeholder";
        admob.RewardedId = "rewarded-ad-unit-placeholder";
        // Ad callbacks reach GameManager through this field, and the game-over window reaches the
        // ads through its Admob field.
        admob.gm = gm;
        gom.Admob = admob;

        MissionManager missions = Add<MissionManager>("MissionManager");
        // The mission title lives in the window's Mission part. MessageObj is the same object that
        // holds the PlayerController's MissionText.
        missions.MissionTitle = Add<Text>("MissionTitle", gom.Mission.transform);
        missions.MessageObj = messageObj;
        pc.missionManager = missions;

        DateMissionManager dmm = Add<DateMissionManager>("DateMissionManager");
        dmm.Gom = gom;
        // CloudText sits under FreeCloud; Gom and Dmm point at each other.
        dmm.CloudText = Add<Text>("CloudText", gom.FreeCloud.transform);
        gom.Dmm = dmm;
    }
}
