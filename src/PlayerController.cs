/*
 * Drives a player who hops between platforms. Input picks the left or right neighbour, MovePlayer
 * animates a two-phase hop over several frames, and each landing collects pickups, checks the
 * platform for death, advances counters and asks the level generator for more platforms. The hop
 * state is shared across methods through LeftPlatform/RightPlatform (filled by
 * InitCurrentPlatform), the MoveL/MoveR flags and StatePlatform. Mission progress lives in
 * GlobalData: it is loaded at Start, updated on landing, shown every frame and saved on death.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Camera transform. TargetCamera moves it while the player is on the ground, and MovePlayer
    /// moves it toward the target platform during a hop above y = 0.
    /// </summary>
    public Transform cam;
    public LevelGenerator lg;
    /// <summary>
    /// Landings in this run. It also names the platform group 'Platforms: N' that
    /// InitCurrentPlatform searches, and it drives the congratulation, generation and obstacle
    /// thresholds.
    /// </summary>
    public int NumberPlatform;
    /// <summary>
    /// Hop phase: 0 while rising straight to point, above 0 while orbiting onto the target
    /// platform.
    /// </summary>
    public int CountPath;
    public Material TrailMaterial;
    /// <summary>
    /// CreateTrail indexes this 0 to 3 by GlobalData.NumberLevel, so it needs at least four
    /// entries.
    /// </summary>
    public Sprite[] TrailMainTexture;
    public GameManager gm;
    public GameOverManager GOM;
    public GameObject Obstracle;
    /// <summary>
    /// Only index 1 is used, as the effect spawned when a type 5 platform is destroyed.
    /// </summary>
    public GameObject[] DestroyPlatformEffect;

    public MissionManager missionManager;
    [Space(10)]
    public AudioSource JumpSound;
    public AudioSource EatSound;
    public AudioSource StarSound;
    public AudioSource CongratulationSound;

    [Space(10)]
    public Text MissionText;

    /// <summary>
    /// Neighbouring platforms, filled by InitCurrentPlatform and cleared on each landing; every hop
    /// aims at one of them.
    /// </summary>
    private GameObject LeftPlatform;
    private GameObject RightPlatform;
    /// <summary>
    /// MoveL and MoveR mark a hop in progress, and MovePlayer clears the set one on landing.
    /// </summary>
    private bool MoveL;
    private bool MoveR;
    private bool IsDeath;
    /// <summary>
    /// True for the whole hop, so OnCheckPlatform skips its death checks while the player is in the
    /// air.
    /// </summary>
    private bool InvisiblePlayer;
    /// <summary>
    /// Hop waypoint: the player's x at the target platform's height, reached in the first phase.
    /// </summary>
    private Vector2 point;
    /// <summary>
    /// Suffix of the oldest platform group still to be destroyed. It advances once per landing from
    /// the fourth landing on.
    /// </summary>
    private int DestroyNumber;
    private GameObject TrailObj;
    private Animator anim;
    private GameObject currentPlatform;
    /// <summary>
    /// Platform the player last landed on. Update pulls the player toward it while idle and checks
    /// it every frame.
    /// </summary>
    private GameObject StatePlatform;
    private SpriteRenderer sr;
    private Image BG;
    private MusicManager musicManager;

    /// <summary>
    /// Seconds the orbit phase lasts before landing; it is reset to 0.1 after each landing.
    /// </summary>
    public float TimerEndMove = 0.1f;

    private Transform MyTransform;

    void Start()
    {
        // Runs first so the saved mission counters are in GlobalData before MissionManager reads
        // them in the first Update.
        LoadMission();

        MyTransform = transform;
        anim = GetComponent<Animator>();
        BG = GameObject.Find("BG").GetComponent<Image>();
        sr = transform.GetChild(0).GetComponent<SpriteRenderer>();

        // Character sprite picked from GOM's list by the level index.
        sr.sprite = GOM.NewCharaterSprite[GlobalData.NumberLevel];

        // Needs a group named 'Platforms: ' plus the current NumberPlatform to exist, so the first
        // hop has targets.
        InitCurrentPlatform();
        // Shows the mission panel; MobileInput closes it on the first move.
        MissionText.transform.parent.gameObject.SetActive(true);

        musicManager = FindObjectOfType<MusicManager>();
    }

    /// <summary>
    /// Per frame, in order: camera, arrow keys routed into the same MobileInput entry point as
    /// outside callers, hop animation, mission text, then idle snapping and the platform check.
    /// </summary>
    void Update()
    {
        TargetCamera();

        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            MobileInput("Left");
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            MobileInput("Right");
        }
        MovePlayer();

        MissionManager();


        if (!MoveL && !MoveR && StatePlatform != null && !IsDeath)
        {
            // While idle, eases toward the landed platform at rate 35 per second. This closes the
            // gap left by the orbit and follows the platform if it moves.
            transform.position = Vector2.Lerp(transform.position, StatePlatform.transform.position, Time.deltaTime * 35f);
        }
        // This runs every frame, not only on landing, so a platform that turns inactive under a
        // standing player still ends the run. During a hop InvisiblePlayer, and after the death
        // IsDeath, make it a no-op.
        OnCheckPlatform(StatePlatform);
    }

    /// <summary>
    /// Runs every frame and does nothing once GlobalData.MissionComplite is 1. Otherwise the
    /// current mission's counter is compared with its target: CompliteMission is called when the
    /// target is reached, else the remainder is shown. Missions 0 to 3 share NumberPlatform with
    /// targets 100, 150, 200 and 250; missions 5 to 7 share MissionStars. Example: mission 1 with
    /// NumberPlatform at 120 shows 'Jump 30 platforms'.
    /// </summary>
    void MissionManager()
    {
        if (GlobalData.MissionComplite == 1)
        {
            return;
        }

        switch (GlobalData.CurrentMission)
        {
            case 0:
                if (GlobalData.NumberPlatform >= 100)
                {
                    missionManager.CompliteMission();
                }
                else
                {
                    MissionText.text = "Jump " + (100 - GlobalData.NumberPlatform) + " platforms";
                }
                break;
            case 1:
                if (GlobalData.NumberPlatform >= 150)
                {
                    missionManager.CompliteMission();
                }
                else
                {
                    MissionText.text = "Jump " + (150 - GlobalData.NumberPlatform) + " platforms";
                }
                break;
            case 2:
                if (GlobalData.NumberPlatform >= 200)
                {
                    missionManager.CompliteMission();
                }
                else
                {
                    MissionText.text = "Jump " + (200 - GlobalData.NumberPlatform) + " platforms";
                }
                break;
            case 3:
                if (GlobalData.NumberPlatform >= 250)
                {
                    missionManager.CompliteMission();
                }
                else
                {
                    MissionText.text = "Jump " + (250 - GlobalData.NumberPlatform) + " platforms";
                }
                break;
            case 4:
                if (GlobalData.MissionEat >= 50)
                {
                    missionManager.CompliteMission();
                }
                else
                {
                    MissionText.text = "Eat " + (50 - GlobalData.MissionEat) +" food(s)";
                }
                break;
            case 5:
                if (GlobalData.MissionStars >= 15)
                {
                    missionManager.CompliteMission();
                }
                else
                {
                    MissionText.text = "Collect " + (15 - GlobalData.MissionStars)+ " stars";
                }
                break;
            case 6:
                if (GlobalData.MissionStars >= 20)
                {
                    missionManager.CompliteMission();
                }
                else
                {
                    MissionText.text = "Collect " + (20 - GlobalData.MissionStars) + " stars";
                }
                break;
            case 7:
                if (GlobalData.MissionStars >= 25)
                {
                    missionManager.CompliteMission();
                }
                else
                {
                    MissionText.text = "Collect " + (25 - GlobalData.MissionStars) + " stars";
                }
                break;
            case 8:
                // Missions 8 to 11 all read MissionEats against a target of 15; OtherObjectManger
                // decides which food counts by its sprite name.
                if (GlobalData.MissionEats >= 15)
                {
                    missionManager.CompliteMission();
                }
                else
                {
                    MissionText.text = "Eat " + (15 - GlobalData.MissionEats) + " burgers";
                }
                break;
            case 9:
                if (GlobalData.MissionEats >= 15)
                {
                    missionManager.CompliteMission();
                }
                else
                {
                    MissionText.text = "Eat " + (15 - GlobalData.MissionEats) + " donuts";
                }
                break;
            case 10:
                if (GlobalData.MissionEats >= 15)
                {
                    missionManager.CompliteMission();
                }
                else
                {
                    MissionText.text = "Eat " + (15 - GlobalData.MissionEats) + " pineapples";
                }
                break;
            case 11:
                if (GlobalData.MissionEats >= 15)
                {
                    missionManager.CompliteMission();
                }
                else
                {
                    MissionText.text = "Eat " + (15 - GlobalData.MissionEats) + " icecream";
                }
                break;
            case 12:
                // OtherObjectManger advances the counters for missions 12 and 13 from the landed
                // platform's TypePlatform.
                if (GlobalData.MissionDestroyPlatform >= 20)
                {
                    missionManager.CompliteMission();
                }
                else
                {
                    MissionText.text = "Jump " + (20 - GlobalData.MissionDestroyPlatform) + " crush platform";
                }
                break;
            case 13:
                if (GlobalData.MissionFlashingPlatform >= 20)
                {
                    missionManager.CompliteMission();
                }
                else
                {
                    MissionText.text = "Jump " + (20 - GlobalData.MissionFlashingPlatform) + " flash platform";
                }
                break;

        }
    }

    /// <summary>
    /// Called on each landing with the landed platform. Only the first set flag among Coin, Health
    /// and Cloud is handled, and each one removes the pickup at child 0. The platform-type counters
    /// at the end are checked whatever the pickup. Mission counters grow only while the mission is
    /// incomplete and only for the matching mission.
    /// </summary>
    void OtherObjectManger(Transform platform)
    {
        if (platform.GetComponent<PlatformManager>().Coin)
        {
            Destroy(platform.GetChild(0).gameObject);
            GlobalData.Coin++;

            StarSound.Play();
            // Stars add to the mission counter only for missions 5, 6 and 7.
            if (GlobalData.MissionComplite == 0)
            {
                switch (GlobalData.CurrentMission)
                {
                    case 5:
                        GlobalData.MissionStars++;
                        break;
                    case 6:
                        GlobalData.MissionStars++;
                        break;
                    case 7:
                        GlobalData.MissionStars++;
                        break;
                }
            }
        }
        else if (platform.GetComponent<PlatformManager>().Health)
        {
            Destroy(platform.GetChild(0).gameObject);
            EatSound.Play();
            // Each food adds 25 to gm.health.
            gm.health += 25f;
            if (GlobalData.MissionComplite == 0)
            {
                switch (GlobalData.CurrentMission)
                {
                    case 4:
                        GlobalData.MissionEat++;
                        break;
                    case 8:
                        // Unity defers Destroy to the end of the frame, so child 0's sprite can
                        // still be read after the Destroy above. Each of missions 8 to 11 counts
                        // just one sprite name.
                        if (platform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name == "objects_11")
                        {
                            GlobalData.MissionEats++;
                        }
                        break;
                    case 9:
                        if (platform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name == "objects_12")
                        {
                            GlobalData.MissionEats++;
                        }
                        break;
                    case 10:
                        if (platform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name == "objects_8")
                        {
                            GlobalData.MissionEats++;
                        }
                        break;
                    case 11:
                        if (platform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name == "objects_7")
                        {
                            GlobalData.MissionEats++;
                        }
                        break;
                }
            }
        }
        else if (platform.GetComponent<PlatformManager>().Cloud)
        {
            // Sets the ticket count to 1 instead of adding to it, and writes it to PlayerPrefs at
            // once.
            GlobalData.PinataTickets = 1;
            PlayerPrefs.SetInt("PinataTickets", GlobalData.PinataTickets);
            CongratulationSound.Play();
            Destroy(platform.GetChild(0).gameObject);
        }
        if (GlobalData.MissionComplite == 0)
        {
            // TypePlatform 1 counts for mission 12 and TypePlatform 2 for mission 13.
            if (platform.GetComponent<PlatformManager>().TypePlatform == 1
                && GlobalData.CurrentMission == 12)
            {
                GlobalData.MissionDestroyPlatform++;
            }
            else if (platform.GetComponent<PlatformManager>().TypePlatform == 2
                && GlobalData.CurrentMission == 13)
            {
                GlobalData.MissionFlashingPlatform++;
            }
        }
    }

    /// <summary>
    /// The camera follows the player's x at rate 5 and keeps its own height, but only while the
    /// player is below y = 0. Above that, MovePlayer moves the camera instead.
    /// </summary>
    void TargetCamera()
    {
        if (MyTransform.position.y < 0f) //земля
        {
            cam.position = Vector2.Lerp(cam.position, new Vector2(MyTransform.position.x, cam.position.y), Time.deltaTime * 5f);
        }
    }

    /// <summary>
    /// Public entry for a hop request, also called by the arrow keys in Update. It is ignored after
    /// death or while paused; otherwise the jump sound plays even when an ongoing hop rejects the
    /// request below. The first call that gets this far closes the mission panel and sets
    /// gm.IsStart.
    /// </summary>
    public void MobileInput(string dir)
    {
        if (IsDeath)
        {
            return;
        }

        if (GlobalData.IsPause)
        {
            return;
        }

        JumpSound.Play();

        if (!gm.IsStart)
        {
            MissionText.transform.parent.GetComponent<Animator>().Play("MessageClose");
            gm.IsStart = true;
        }

        // On level 14 the two directions are swapped: 'Right' starts a hop to LeftPlatform and
        // 'Left' starts one to RightPlatform.
        if (GlobalData.NumberLevel != 14)
        {
            switch (dir)
            {
                case "Left":
                    if (MoveR)
                        return;
                    MoveL = true;
                    // point keeps the current x and takes the target's y. LeftPlatform must be set
                    // here, which InitCurrentPlatform does after every landing.
                    point = new Vector2(transform.position.x, LeftPlatform.transform.position.y);
                    sr.flipX = false;
                    CreateTrail();
                    break;

                case "Right":
                    if (MoveL)
                        return;
                    MoveR = true;
                    point = new Vector2(transform.position.x, RightPlatform.transform.position.y);
                    sr.flipX = true;
                    CreateTrail();
                    break;
            }
        }
        else
        {
            switch (dir)
            {
                case "Right":
                    if (MoveR)
                        return;
                    MoveL = true;
                    point = new Vector2(transform.position.x, LeftPlatform.transform.position.y);
                    sr.flipX = false;
                    CreateTrail();
                    break;

                case "Left":
                    if (MoveL)
                        return;
                    MoveR = true;
                    point = new Vector2(transform.position.x, RightPlatform.transform.position.y);
                    sr.flipX = true;
                    CreateTrail();
                    break;
            }
        }
    }

    /// <summary>
    /// Advances an active hop by one frame in two phases. Phase one (CountPath 0) moves straight to
    /// point at 40 units per second; MoveTowards lands exactly on it, so the zero-distance test
    /// then switches to phase two. Phase two orbits a centre arcWidth/2 from the target platform at
    /// 1600 degrees per second for TimerEndMove seconds. With 0.1 s that is about 160 of the half
    /// turn's 180 degrees, and the Lerp in Update closes the rest once the hop ends.
    /// </summary>
    void MovePlayer()
    {
        if (MoveL)
        {
            if (MoveR)
                return;
            if (GlobalData.IsPause)
                return;

            // Any hop sets the music manager's StartMusic flag.
            musicManager.StartMusic = true;

            InvisiblePlayer = true;
            if (transform.position.y > 0)
            {
                // Above y = 0 the camera is drawn toward the target platform at rate 10.
                cam.position = Vector2.Lerp(cam.position, LeftPlatform.transform.position, Time.deltaTime * 10);
            }
            float arcWidth = Vector2.Distance(LeftPlatform.transform.position, point);
            float distanceToPoint = Vector2.Distance(MyTransform.position, point);
            if(distanceToPoint == 0 && CountPath == 0)
            {
                CountPath++;
            }
            else if (CountPath == 0)
            {
                MyTransform.position = Vector2.MoveTowards(MyTransform.position, point, Time.deltaTime * 40f);
            }
            if (CountPath > 0)
            {
                MyTransform.RotateAround(new Vector2(LeftPlatform.transform.position.x + (arcWidth / 2), LeftPlatform.transform.position.y), new Vector3(0, 0, 1), Time.deltaTime * 1600f);
                // RotateAround also turns the transform, so the rotation is reset every frame to
                // keep the sprite upright.
                MyTransform.rotation = Quaternion.identity;
                TimerEndMove -= Time.deltaTime;
                if (TimerEndMove <= 0)
                {
                    // Landing. InvisiblePlayer is cleared first so that OnCheckPlatform, which
                    // skips while it is set, really checks the new platform. Pickups are collected
                    // before that check.
                    InvisiblePlayer = false;
                    MoveL = false;
                    TimerEndMove = 0.1f;
                    anim.Play("JumpPlayer");
                    StatePlatform = LeftPlatform;
                    OtherObjectManger(StatePlatform.transform);
                    CountPath = 0;
                    currentPlatform = LeftPlatform;
                    OnCheckPlatform(currentPlatform);
                    // Both neighbours are cleared because InitCurrentPlatform only fills
                    // LeftPlatform while it is null.
                    currentPlatform = null;
                    LeftPlatform = null;
                    RightPlatform = null;
                    NumberPlatform++;

                    // For missions 0 to 3 the saved jump total grows only while the mission is
                    // incomplete.
                    if (GlobalData.MissionComplite == 0 && GlobalData.CurrentMission <= 3)
                    {
                        GlobalData.NumberPlatform++;
                    }
                    // Plays the congratulation at 100, at 200, and when the count matches the
                    // previous run's count, which SaveMission stores in GlobalData.LastRound. A
                    // LastRound of 0 never matches.
                    if ((GlobalData.LastRound != 0 && NumberPlatform == GlobalData.LastRound) || NumberPlatform == 100 || NumberPlatform == 200)
                    {
                        CongratulationSound.Play();
                    }

                    // Must run after NumberPlatform++, because it looks up the group named by the
                    // new count.
                    InitCurrentPlatform();

                    lg.PlayerCurrentPos = transform.position;
                    // Detaching the trail leaves it behind to fade and self-destruct instead of
                    // following the player.
                    TrailObj.transform.SetParent(null);
                    // From the fourth landing on, lg.Generate adds platforms and the oldest group
                    // is destroyed. Example: landing 4 removes 'Platforms: 0' and landing 5
                    // removes 'Platforms: 1'.
                    if (NumberPlatform >= 4)
                    {
                        lg.Generate(1, false);
                        Destroy(GameObject.Find("Platforms: " + DestroyNumber));
                        DestroyNumber++;
                    }

                    CreateObstracle();
                }
            }
        }
        // Mirror of the left hop. The orbit centre is arcWidth/2 left of the right platform, and
        // the rotation runs the other way.
        if (MoveR)
        {
            float arcWidth = Vector2.Distance(RightPlatform.transform.position, point);
            float distanceToPoint = Vector2.Distance(MyTransform.position, point);
            musicManager.StartMusic = true;
            InvisiblePlayer = true;
            if (MyTransform.position.y > 0)
            {
                cam.position = Vector2.Lerp(cam.position, RightPlatform.transform.position, Time.deltaTime * 10);
            }
            if (distanceToPoint == 0 && CountPath == 0)
            {
                CountPath++;
            }
            else if (CountPath == 0)
            {
                MyTransform.position = Vector2.MoveTowards(MyTransform.position, point, Time.deltaTime * 40);
            }
            if (CountPath > 0)
            {
                MyTransform.RotateAround(new Vector2(RightPlatform.transform.position.x - (arcWidth / 2), RightPlatform.transform.position.y),
                    new Vector3(0, 0, 1), -Time.deltaTime * 1600);
                MyTransform.rotation = Quaternion.identity;
                TimerEndMove -= Time.deltaTime;
                if (TimerEndMove <= 0)
                {
                    InvisiblePlayer = false;
                    MoveR = false;
                    TimerEndMove = 0.1f;
                    anim.Play("JumpPlayer");
                    StatePlatform = RightPlatform;
                    OtherObjectManger(StatePlatform.transform);
                    CountPath = 0;
                    currentPlatform = RightPlatform;
                    OnCheckPlatform(currentPlatform);
                    currentPlatform = null;
                    LeftPlatform = null;
                    RightPlatform = null;
                    NumberPlatform++;

                    if (GlobalData.MissionComplite == 0 && GlobalData.CurrentMission <= 3)
                    {
                        GlobalData.NumberPlatform++;
                    }
                    if ((GlobalData.LastRound != 0 && NumberPlatform == GlobalData.LastRound) || NumberPlatform == 100 ||NumberPlatform == 200)
                    {
                        CongratulationSound.Play();
                    }

                    InitCurrentPlatform();

                    lg.PlayerCurrentPos = transform.position;
                    TrailObj.transform.SetParent(null);
                    if (NumberPlatform >= 4)
                    {
                        lg.Generate(1, false);
                        Destroy(GameObject.Find("Platforms: " + DestroyNumber));
                        DestroyNumber++;
                    }
                    CreateObstracle();
                }
            }
        }
    }

    /// <summary>
    /// Runs after each landing, and only on the listed background sprites. Once more than 50
    /// platforms are passed, it may spawn an obstacle 15 units above the player, which is removed
    /// after 15 seconds.
    /// </summary>
    void CreateObstracle()
    {
        if (BG.sprite.name == "BG-15" || BG.sprite.name == "BG-22" ||
           BG.sprite.name == "BG-04" || BG.sprite.name == "BG-05" ||
           BG.sprite.name == "BG-17" || BG.sprite.name == "BG-13" ||
           BG.sprite.name == "BG-09")
        {
            // The integer Random.Range excludes the maximum, so N runs 0 to 10 and N == 5 has a 1
            // in 11 chance.
            int N = Random.Range(0, 11);
            if (N == 5 && NumberPlatform > 50)
            {
                GameObject obj = Instantiate(Obstracle, new Vector2(transform.position.x, transform.position.y + 15f), Quaternion.identity);
                Destroy(obj, 15f);
            }
        }
    }

    /// <summary>
    /// Decides whether the given platform kills the player; it is skipped for null, during a hop,
    /// or after death. Type 5 always kills and is destroyed with an effect. Types 0 to 4 and 6 kill
    /// only when the platform's IsActive is false, and other types do nothing. Each death plays an
    /// animation, calls gm.GameOver, saves the missions and sets IsDeath, which stops every later
    /// check.
    /// </summary>
    void OnCheckPlatform(GameObject platform)
    {
        if (platform == null)
        {
            return;
        }
        if (InvisiblePlayer || IsDeath)
        {
            return;
        }

        PlatformManager pm = platform.GetComponent<PlatformManager>();
        switch (pm.TypePlatform)
        {
            case 0: //земля
                if (!pm.IsActive)
                {
                    // Types 0 and 6 play the spike death; the others play the cloud death.
                    anim.Play("PlayerDeathSpike");
                    gm.GameOver();
                    SaveMission();
                    IsDeath = true;
                }
                break;
            case 1: //используемая класика
                // Type 1 is marked used on every check, before the active test.
                pm.IsUsed = true;
                if (!pm.IsActive)
                {
                    anim.Play("PlayerDeathCloud");
                    gm.GameOver();
                    SaveMission();
                    IsDeath = true;
                }
                break;
            case 2: //мигающий
                if (!pm.IsActive)
                {
                    anim.Play("PlayerDeathCloud");
                    gm.GameOver();
                    SaveMission();
                    IsDeath = true;
                }
                break;
            case 3: //поиграть по горизонтали
                if (!pm.IsActive)
                {
                    anim.Play("PlayerDeathCloud");
                    gm.GameOver();
                    SaveMission();
                    IsDeath = true;
                }
                break;
            case 4: //поиграть по вертикали
                if (!pm.IsActive)
                {
                    anim.Play("PlayerDeathCloud");
                    gm.GameOver();
                    SaveMission();
                    IsDeath = true;
                }
                break;
            case 5: //обычная, но destroy
                anim.Play("PlayerDeathCloud");
                gm.GameOver();
                Instantiate(DestroyPlatformEffect[1], platform.transform.position, Quaternion.identity);
                Destroy(platform);
                SaveMission();
                IsDeath = true;
                break;
            case 6: //земля
                if (!pm.IsActive)
                {
                    anim.Play("PlayerDeathSpike");
                    gm.GameOver();
                    SaveMission();
                    IsDeath = true;
                }
                break;
        }
    }

    /// <summary>
    /// Picks the hop targets among the children of group 'Platforms: ' + NumberPlatform. Every
    /// child closer than 3.5 units qualifies: the first in child order becomes LeftPlatform, and
    /// each later one overwrites RightPlatform. With only one close child, RightPlatform stays
    /// null.
    /// </summary>
    void InitCurrentPlatform()
    {
        GameObject cr = GameObject.Find("Platforms: " + NumberPlatform);
        for (int i = 0; i < cr.transform.childCount; i++)
        {
            float ds = Vector2.Distance(transform.position, cr.transform.GetChild(i).position);
            if (ds < 3.5f)
            {
                if (LeftPlatform == null)
                {
                    LeftPlatform = cr.transform.GetChild(i).gameObject;
                }
                else
                {
                    RightPlatform = cr.transform.GetChild(i).gameObject;
                }
            }
        }

    }

    /// <summary>
    /// Builds a new trail object under the sprite child for every hop. MovePlayer detaches it on
    /// landing, and autodestruct removes it once it fades. The texture follows the level: 11 or 12
    /// uses index 0, 14 uses 1, 9 or 10 uses 2, and every other level uses 3.
    /// </summary>
    void CreateTrail()
    {
        GameObject go = new GameObject();
        go.name = "Trail";
        go.transform.SetParent(transform.GetChild(0));
        go.transform.localPosition = new Vector2(0, 0.5f);
        TrailRenderer trail = go.AddComponent<TrailRenderer>();
        trail.minVertexDistance = 0.1f;
        trail.startWidth = 0.8f;
        trail.endWidth = 0.8f;
        trail.numCornerVertices = 90;
        trail.numCapVertices = 0;
        trail.autodestruct = true;
        trail.material = TrailMaterial;
        if (GlobalData.NumberLevel == 11 || GlobalData.NumberLevel == 12)
        {
            trail.material.mainTexture = TrailMainTexture[0].texture;
        }
        else if (GlobalData.NumberLevel == 14)
        {
            trail.material.mainTexture = TrailMainTexture[1].texture;
        }
        else if (GlobalData.NumberLevel == 9 || GlobalData.NumberLevel == 10)
        {
            trail.material.mainTexture = TrailMainTexture[2].texture;
        }
        else
        {
            trail.material.mainTexture = TrailMainTexture[3].texture;
        }
        trail.time = 0.25f;
        TrailObj = go;
    }

    /// <summary>
    /// Called on death. Stores this run's count as LastRound for the next run's congratulation
    /// check, and writes the mission counters to PlayerPrefs under the keys LoadMission reads.
    /// </summary>
    public void SaveMission()
    {
        GlobalData.LastRound = NumberPlatform;

        PlayerPrefs.SetInt("NumberPlatform", GlobalData.NumberPlatform);
        PlayerPrefs.SetInt("MissionEat", GlobalData.MissionEat);
        PlayerPrefs.SetInt("MissionStars", GlobalData.MissionStars);
        PlayerPrefs.SetInt("MissionEats", GlobalData.MissionEats);
        PlayerPrefs.SetInt("MissionDestroyPlatform", GlobalData.MissionDestroyPlatform);
        PlayerPrefs.SetInt("MissionFlashingPlatform", GlobalData.MissionFlashingPlatform);
    }

    /// <summary>
    /// Restores each counter only when its key exists, so on a first run GlobalData keeps its
    /// defaults.
    /// </summary>
    void LoadMission()
    {
        if (PlayerPrefs.HasKey("NumberPlatform"))
        {
            GlobalData.NumberPlatform = PlayerPrefs.GetInt("NumberPlatform");
        }
        if (PlayerPrefs.HasKey("MissionEat"))
        {
            GlobalData.MissionEat = PlayerPrefs.GetInt("MissionEat");
        }
        if (PlayerPrefs.HasKey("MissionStars"))
        {
            GlobalData.MissionStars = PlayerPrefs.GetInt("MissionStars");
        }
        if (PlayerPrefs.HasKey("MissionEats"))
        {
            GlobalData.MissionEats = PlayerPrefs.GetInt("MissionEats");
        }
        if (PlayerPrefs.HasKey("MissionDestroyPlatform"))
        {
            GlobalData.MissionDestroyPlatform = PlayerPrefs.GetInt("MissionDestroyPlatform");
        }
        if (PlayerPrefs.HasKey("MissionFlashingPlatform"))
        {
            GlobalData.MissionFlashingPlatform = PlayerPrefs.GetInt("MissionFlashingPlatform");
        }
    }
}
