/*
 * Drives the game-over screen and holds the game-wide state in the static fields of GlobalData,
 * which other scenes also read and write. Start refreshes the all-unlocked flag, counts toward an
 * interstitial ad, adds this run's platforms to GoogleAnal's total and sets up the panels. Each
 * frame, Update then refreshes the score text, the 150-coin unlock widgets and the sliding egg. UI
 * buttons call Button with a name, which starts AllCorontine to play a logo transition and then
 * opens a window, resets the free pinata or loads the Game scene. In the egg flow, the first
 * SelectEgg charges 150 coins, later taps are counted, and the sixth tap opens a random locked
 * character that Play then loads as NumberLevel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Static fields live for the whole app session and survive scene loads, but they are not saved on
/// their own; the code writes selected ones to PlayerPrefs whenever it changes them.
/// </summary>
public static class GlobalData {
    public static bool         IsPause = false;
    public static bool   ShowCloudLevel = false;
    public static bool BonusLevelActive = false;
    public static bool           IsFirst = true;
    public static int       BestRecord = 0;
    public static int      NumberLevel = 0;
    public static int    PinataTickets = 0;
    public static int       Coin       = 50;
    /// <summary>
    /// A slot holds 0 while that character is locked and 1 once it is opened; the unlock code only
    /// looks at indices 0 to 14, so slot 15 never counts.
    /// </summary>
    public static int[] OpenedPlayer   = new int [16];
    public static int CurrentFreePinataDay = 0;
    public static int CurrentFreePinataHour = 0;
    public static int CurrentFreePinataMinute = 0;
    public static int CurrentMissionDay = 0;
    public static int CurrentMissionHour = 0;
    public static int CurrentMissionMinute = 0;
    public static int [] Mission = new int [14];
    public static int CurrentMission = 0;
    public static int MissionComplite = 0;
    public static int CloudComplite = 0;
    public static bool FullOpenedPlayer = false;
    public static int NumberPlatform = 0;
    public static int IsRealFirstEgg = 0;
    public static int IsRealFirstCloud = 0;
    public static int MissionEat = 0;
    public static int MissionStars = 0;
    public static int MissionEats = 0;
    public static int LastRound = 0;
    public static int MissionDestroyPlatform = 0;
    public static int MissionFlashingPlatform = 0;
    /// <summary>
    /// Starts at -1, so the first free pinata opening raises it to 0 before it is saved and passed
    /// to DateMissionManager.InitNowTime.
    /// </summary>
    public static int CountOpenCloud = -1;
    public static int CountMusic = 0;
}

public class GameOverManager : MonoBehaviour {
    /// <summary>
    /// Static, so it keeps its value across scene loads; Init shows the bonus-level button only
    /// while it is true.
    /// </summary>
    static public bool OpenedBonus = false;
    public GameObject ScoreTitle;
    public GameObject CountCharater;
    public GameObject VideoADS;
    public GameObject BonusLevel;
    public GameObject FreeCloud;
    public GameObject OpenCharaterWindow;
    public GameObject Mission;
    public Button RestartButton;
    public Button ShopButton;
    [Space (10)]
    public Text RoundScoreTitle;
    public Text BestScoreTitle;
    public Text CountToUnlockCharacterTitle;
    public GameObject TitleOpenCharater;
    public Sprite [] NewCharaterSprite;
    [Space (10)]
    public PlayerController playerController;
    [Space (10)]
    public GameObject [] Eggs;
    /// <summary>
    /// The local position that a picked egg slides toward in MoveEggs.
    /// </summary>
    private Vector2 OpenEggPos = new Vector2 (0, -20);
    public GameObject BoomEffect;
    public GameObject particalOpen;
    public GameObject newCharaterObj;
    public GameObject priceOpenChar;
    public GameObject PlayOpenChar;
    public Animator WhitePanelAnim;
    public GameObject BackButton;
    public bool MissionEnabled;

    private GameObject currentEgg;
    [Space (10)]
    public GameObject FreePinataWindow;
    public GameManager GM;
    [Space (10)]
    public GameObject EggTutorial;
    public GameObject BackBlackCloud;
    public GameObject CloudTutorial;

    Transform SunShineNewCharaters;
    bool Selected = false;
    int CountClick = 0;
    /// <summary>
    /// Index of the character opened on this screen; it stays 0 unless an egg was opened, and Play
    /// copies it into GlobalData.NumberLevel.
    /// </summary>
    int newLevelGame = 0;
    
    List<int> LockedPlayers = new List<int> ();

    /// <summary>
    /// Static, so the count carries over between game-over screens for the whole session.
    /// </summary>
    public static int CountShowAds;
    public Admob_Runner Admob;
    public DateMissionManager Dmm;

    void Start()
    {
        // Runs before Init, which reads the FullOpenedPlayer that this sets, so the first screen
        // hides the unlock counter when every character is open.
        ManagerFullUnlockPlayer();
        CheckAds();
        // Each finished run adds its platforms once, for the average that GoogleAnal logs on quit.
        GoogleAnal.CountPlatformsGame += playerController.NumberPlatform;
        Init ();
    }

    /// <summary>
    /// SunShineNewCharaters is only assigned in Init, which Start runs before the first Update, so
    /// this per-frame rotation relies on that order.
    /// </summary>
    void Update () {
        ManagerButtonOpen ();
        TitleManager ();
        MoveEggs (currentEgg);
        SunShineNewCharaters.Rotate ( 0, 0, 1);
    }

    /// <summary>
    /// Starting from 0, the first three calls raise the counter to 1, 2 and 3, and the fourth
    /// resets it and shows the ad, so an interstitial appears on every fourth game-over screen.
    /// </summary>
    void CheckAds ()
    {
        if (CountShowAds < 3) {
            CountShowAds ++;
        } else {
            CountShowAds = 0;
            Admob.ShowInterstitial ();
        }
    }

    void Init () {
        // While tickets are waiting and the cloud tutorial has not been seen, restart and shop are
        // disabled so the cloud is the only path. With tickets but the tutorial already seen,
        // neither button is touched.
        if (GlobalData.PinataTickets > 0) {
            if (GlobalData.IsRealFirstCloud < 1) {
                FreeCloud.transform.GetChild (0).GetComponent<Animator> ().Play ("shadowCloud");
                RestartButton.interactable  = false;
                ShopButton.interactable     = false;
            }
        } else {
            RestartButton.interactable = true;
            ShopButton.interactable    = true;
        }
        // Child 0 of the new-character object is the glow that Update spins by one degree per
        // frame.
        SunShineNewCharaters = newCharaterObj.transform.GetChild (0);
        ScoreTitle.SetActive (true);
        Mission.SetActive (true);
        CountCharater.SetActive (!GlobalData.FullOpenedPlayer);
        BonusLevel.SetActive (OpenedBonus);
        FreeCloud.SetActive (true);
    }

    void ManagerButtonOpen () {
        VideoADS.SetActive (Admob.VideoIsLoaded);
        // Child 0 of the unlock widget is enabled only once the player has the 150 coins an unlock
        // costs.
        CountCharater.transform.GetChild (0).gameObject.SetActive (GlobalData.Coin >= 150);
    }

    void TitleManager () {
        BestScoreTitle.text = "Best: " + GlobalData.BestRecord;
        RoundScoreTitle.text = "Score: " + playerController.NumberPlatform;
        if (GlobalData.Coin < 150) {
            CountCharater.transform.GetChild (2).gameObject.SetActive (true);
            CountCharater.transform.GetChild (3).gameObject.SetActive (false);
            // Shows how many coins are still missing, e.g. 120 coins gives "30"; at 150 or more,
            // child 3 replaces this count.
            CountToUnlockCharacterTitle.text = (150 - GlobalData.Coin).ToString();
        } else {
            CountCharater.transform.GetChild (2).gameObject.SetActive (false);
            CountCharater.transform.GetChild (3).gameObject.SetActive (true);
        }
    }

    /// <summary>
    /// Names not listed here do nothing. Only OpenCharacter is gated on the 150-coin price; the
    /// other names go straight to the coroutine.
    /// </summary>
    public void Button (string name) {
        switch (name) {
            case "OpenCharacter": 
                if (GlobalData.Coin >= 150) {
                    StartCoroutine (AllCorontine ("OpenCharacter"));
                }
                break;

            case "Play":
                StartCoroutine (AllCorontine ("Play"));
            break;

            case "BackInGameOver":
                StartCoroutine (AllCorontine ("BackInGameOver"));
            break;

            case "OpenFreePinata":
                StartCoroutine (AllCorontine ("OpenFreePinata"));
            break;

            case "OpenBonusLevel":
                StartCoroutine (AllCorontine ("OpenBonusLevel"));
            break;
        }
    }

    /// <summary>
    /// The first call picks an egg, closes the others and charges 150 coins. Once Selected is true,
    /// every later call is counted as a tap on the egg at the given index.
    /// </summary>
    public void SelectEgg (int num) {
        if (Selected) {
            ClickEggSelected (Eggs [num]);
            return;
        }

        for (int i = 0; i < Eggs.Length; i++)
        {
            if (i == num) {
                Eggs [i].GetComponent<Animator> ().Play ("EggSelected");
                currentEgg = Eggs [i];
                Selected = true;
                // Deducted and saved as soon as an egg is picked, before it is opened, so the
                // charge stands even if the egg is never tapped open.
                GlobalData.Coin -= 150;
                PlayerPrefs.SetInt ("Coin", GlobalData.Coin);
                BackButton.SetActive (false);
                if (GlobalData.IsRealFirstEgg < 1) {
                    EggTutorial.SetActive (true);
                    GlobalData.IsRealFirstEgg ++;
                    PlayerPrefs.SetInt ("IsRealFirstEgg", GlobalData.IsRealFirstEgg);
                }
            } else {
                Eggs [i].GetComponent<Animator> ().Play ("EggClose");
            }
        }
    }

    /// <summary>
    /// Taps 1 to 5 only play the tap animation; on the sixth tap the counter passes 5, so the
    /// bursts spawn, the egg hides, a character is unlocked and the counter returns to 0.
    /// </summary>
    void ClickEggSelected (GameObject egg) {
        CountClick ++;
        egg.GetComponent<Animator> ().Play ("ClickEgg");
        if (CountClick > 5) {
            // The star burst is placed at z -9.5 at the new character's position and parented
            // beside it, with its scale reset to one.
            GameObject boomStar = Instantiate (particalOpen, new Vector3 (newCharaterObj.transform.position.x, newCharaterObj.transform.position.y, -9.5f), Quaternion.identity);
            boomStar.transform.SetParent (newCharaterObj.transform.parent);
            boomStar.transform.localScale = Vector3.one;
            GameObject boom = Instantiate (BoomEffect, newCharaterObj.transform.position, Quaternion.identity);
            boom.transform.SetParent (newCharaterObj.transform);
            boom.transform.localScale = Vector2.one;
            egg.SetActive (false);
            OpenNewCharater ();
            CountClick = 0;
        }
    }

    void OpenNewCharater () {
        List <int> newPLayers = new List<int>();
        // Only indices below 15 are candidates, so slot 15 of the 16-slot array is never unlocked
        // here. This method needs at least one locked candidate, since it indexes the list.
        for (int i = 0; i < GlobalData.OpenedPlayer.Length; i++) {
            if (GlobalData.OpenedPlayer [i] == 0 && i < 15) {
                newPLayers.Add (i);
            }
        }
        // The integer Random.Range excludes its upper bound, so j is always a valid index into the
        // candidate list, each with equal chance.
        int j = Random.Range (0, newPLayers.Count);
        GlobalData.OpenedPlayer [newPLayers [j]] = 1;
        newCharaterObj.SetActive (true);
        newCharaterObj.transform.GetChild (1).GetComponent<Image> ().sprite = NewCharaterSprite [newPLayers [j]];
        PlayerPrefs.SetInt ("OpenedPlayer" + newPLayers [j], GlobalData.OpenedPlayer [newPLayers [j]]);
        TitleOpenCharater.SetActive (false);
        priceOpenChar.SetActive (false);
        PlayOpenChar.SetActive (true);
        // Remembered so that pressing Play starts the game with the character just opened.
        newLevelGame = newPLayers [j];
        ManagerFullUnlockPlayer ();
    }

    //менеджерим наличие разблокированного игрока
    void ManagerFullUnlockPlayer () {
        // Rebuilds the list of locked indices below 15 from scratch; FullOpenedPlayer becomes true
        // only when that list is empty.
        LockedPlayers.Clear ();
        for (int i = 0; i < GlobalData.OpenedPlayer.Length; i++) {
            if (GlobalData.OpenedPlayer [i] == 0 && i < 15) {
                LockedPlayers.Add (i);
            }
        }
        GlobalData.FullOpenedPlayer = LockedPlayers.Count == 0;
    }

    //Двигаем яйца
    void MoveEggs (GameObject egg) {
        if (egg == null) {
            return;
        }

        Transform objTransform = egg.transform;
        // Each frame the egg covers a fraction deltaTime × 15 of the remaining distance, e.g. a
        // quarter at 60 fps. Vector2.Lerp clamps t, so at 15 fps or slower it jumps straight to
        // the target.
        objTransform.localPosition = Vector2.Lerp (objTransform.localPosition, OpenEggPos, Time.deltaTime * 15);
        // Unity's Vector2 equality is approximate, so the easing is counted as finished once the
        // egg is very close, and MoveEggs stops moving it.
        if ((Vector2) objTransform.localPosition == OpenEggPos) {
            currentEgg = null;
        }
    }

    //мои анимации и сценки
    IEnumerator AllCorontine (string name) {
        switch (name) {
            case "OpenFreePinata":
            if (GlobalData.PinataTickets > 0) {
                if (GlobalData.IsRealFirstCloud < 1) {
                    BackBlackCloud.SetActive (true);
                    CloudTutorial.SetActive (true);
                    GlobalData.IsRealFirstCloud ++;
                    PlayerPrefs.SetInt ("IsRealFirstCloud", GlobalData.IsRealFirstCloud);
                }
                GM.LogotypeAnimator.gameObject.SetActive (true);
                GM.LogotypeAnimator.Play ("StartLogo");
                yield return new WaitForSeconds (1.2f);
                GM.LogotypeAnimator.Play ("CloseLogo");
                GlobalData.IsFirst = true;
                FreePinataWindow.SetActive (true);
                // Deleting the saved free-pinata time clears the countdown, so the next timer
                // starts fresh from DateMissionManager.
                PlayerPrefs.DeleteKey ("CurrentFreePinataDay");
                PlayerPrefs.DeleteKey ("CurrentFreePinataHour");
                PlayerPrefs.DeleteKey ("CurrentFreePinataMinute");
                // Counted and saved before the tickets and cloud progress are cleared, and the new
                // count is passed to InitNowTime below.
                GlobalData.CountOpenCloud ++;
                PlayerPrefs.SetInt ("CountOpenCloud", GlobalData.CountOpenCloud);
                GlobalData.PinataTickets = 0;
                GlobalData.CloudComplite = 0;
                PlayerPrefs.SetInt ("CloudComplite", GlobalData.CloudComplite);
                Dmm.InitNowTime (GlobalData.CountOpenCloud);
                PlayerPrefs.SetInt ("PinataTickets", GlobalData.PinataTickets);
                yield return new WaitForSeconds (1.5f);
                GM.LogotypeAnimator.gameObject.SetActive (false);
            }
            break;

            case "OpenCharacter":
                GM.LogotypeAnimator.gameObject.SetActive (true);
                GM.LogotypeAnimator.Play ("StartLogo");
                yield return new WaitForSeconds (2.0f);
                OpenCharaterWindow.SetActive (true);
                GM.LogotypeAnimator.Play ("CloseLogo");
                yield return new WaitForSeconds (1.3f);
                GM.LogotypeAnimator.gameObject.SetActive (false);
            break;

            case "Play":
                // Copied before the scene loads, so Game reads the newly opened character, or 0 if
                // none was opened on this screen.
                GlobalData.NumberLevel = newLevelGame;
                GM.LogotypeAnimator.gameObject.SetActive (true);
                GM.LogotypeAnimator.Play ("StartLogo");
                yield return new WaitForSeconds (1.2f);
                GM.LogotypeAnimator.Play ("CloseLogo");
                SceneManager.LoadScene ("Game");
            break;

            case "OpenBonusLevel":
                GM.LogotypeAnimator.gameObject.SetActive (true);
                GM.LogotypeAnimator.Play ("StartLogo");
                yield return new WaitForSeconds (1.2f);
                GM.LogotypeAnimator.Play ("CloseLogo");
                // Set just before loading Game; in LevelGenerator this flag makes every standard
                // platform carry a coin.
                GlobalData.BonusLevelActive = true;
                SceneManager.LoadScene ("Game");
            break;

            case "BackInGameOver":
                WhitePanelAnim.Play ("OpenWhitePanel");
                GM.LogotypeAnimator.gameObject.SetActive (true);
                GM.LogotypeAnimator.Play ("StartLogo");
                yield return new WaitForSeconds (1.2f);
                // The window is hidden at the midpoint, while the white panel and logo cover the
                // screen, and the closing animations then reveal the game-over view.
                OpenCharaterWindow.SetActive (false);
                GM.LogotypeAnimator.Play ("CloseLogo");
                WhitePanelAnim.Play ("CloseWhitePanel");
                yield return new WaitForSeconds (1.3f);
                GM.LogotypeAnimator.gameObject.SetActive (false);
            break;
        }
    }
}
