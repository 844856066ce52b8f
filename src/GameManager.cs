/*
 * Runs one round in the Game scene. Awake loads coins, best record, mission and ticket progress
 * and unlocked players from PlayerPrefs into GlobalData, then starts the logo or loading sequence.
 * Update drains health while IsStart is true, refreshes the score texts and best record, fades the
 * background rays, and calls GameOver at zero health. GameOver pauses play and saves coins and
 * best record. The Restart and MainMenu buttons play the white panel and logo animation before
 * loading a scene, all through one coroutine keyed by a string.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


//Управляет всеми вкладками на сцене Game
public class GameManager : MonoBehaviour
{

    /// <summary>
    /// Static, so it survives scene loads: the long loading screen shows on the first Game scene of
    /// the process, and later loads only play the closing logo.
    /// </summary>
    public static bool IsFirstOpenGameForLogo = true;
    [Space(10)]
    public GameObject Player;
    public GameObject GameOverWindow;
    public float health = 100;//Количество здоровья

    public Slider HealthSlider;
    public Animator WhitePanelAnim;
    public Animator LogotypeAnimator;
    /// <summary>
    /// Static holder, so the analytics prefab is instantiated only while this is null.
    /// </summary>
    public static GameObject Gav4Instance;
    public GameObject Gav4;
    public PlayerController pc;
    public GameObject SunShine;
    public GameObject RewardedWindow;
    Image sunShineColor;
    public GameObject Loading;//Загрузочный экран с логотипом
    public bool IsStart;//находится ли игрок в бою


    [Space(10)]
    public Text BestScore;
    public Text Score;
    public Text RoundCoinTitle;
    bool setRewardedDobleVideo = false;//переменная наблюдает могли ли мы вначчала перед выводом инструкции на вывод этой кнопки которая появляется после конца основной игры_P

    int CountShowAds;

    private void Awake()
    {
        // Loaded before OpenLoading and before any Start reads GlobalData.
        LoadData();
        OpenLoading(string.Empty);
    }
    void Start()
    {
        if (Gav4Instance == null)
        {
            Gav4Instance = Instantiate(Gav4);
        }
        GlobalData.IsPause = false;
        // Level 14 turns the main camera 180 degrees about z, so the view is upside down.
        if (GlobalData.NumberLevel == 14)
        {
            Camera.main.transform.rotation = Quaternion.Euler(0f, 0f, 180f);
        }
        sunShineColor = SunShine.GetComponent<Image>();
    }
    public void OpenLoading(string command)
    {
        if (IsFirstOpenGameForLogo == true)
        {
            Loading.SetActive(true);
            // After six seconds this closes the loading screen, but only if BannerCloseLoading has
            // not already done so.
            StartCoroutine(AllCorontine("CloseLoading"));
            IsFirstOpenGameForLogo = false;
        }
        else
            StartCoroutine(AllCorontine("CloseGameLogo"));
    }
    public void DamagePlayer()
    {
        // Ten points per hit; the animation plays on the Player's first child, which must carry an
        // Animator.
        health -= 10;
        Player.transform.GetChild(0).GetComponent<Animator>().Play("PlayerDamage");

    }
    public void BannerCloseLoading()
    {
        // Cuts the loading screen short, and does nothing once the screen is already hidden.
        if (Loading.activeInHierarchy)
        {
            StartCoroutine(AllCorontine("StartGameLogo"));
        }
    }
    void SaveData()
    {
        PlayerPrefs.SetInt("Coin", GlobalData.Coin);
        PlayerPrefs.SetInt("BestRecord", GlobalData.BestRecord);
    }


    void TextManager()
    {
        RoundCoinTitle.text = GlobalData.Coin.ToString();
        BestScore.text = "Best: " + GlobalData.BestRecord.ToString();
        Score.text = pc.NumberPlatform.ToString();

        // Kept in sync every frame, but written to PlayerPrefs only by SaveData in GameOver.
        if (pc.NumberPlatform >= GlobalData.BestRecord)//если игрок переу=плюнул на предыдущий рекорд
        {
            GlobalData.BestRecord = pc.NumberPlatform;
        }
    }

    void LoadData()//Выгружает все данные с плеера
    {
        // Player 0 is always unlocked, but a saved OpenedPlayer0 value from the loop below
        // replaces this.
        GlobalData.OpenedPlayer[0] = 1;
        if (PlayerPrefs.HasKey("Coin"))
        {
            GlobalData.Coin = PlayerPrefs.GetInt("Coin");
        }

        if (PlayerPrefs.HasKey("BestRecord"))
        {
            GlobalData.BestRecord = PlayerPrefs.GetInt("BestRecord");
        }
        if (PlayerPrefs.HasKey("MissionComplite"))
        {
            GlobalData.MissionComplite = PlayerPrefs.GetInt("MissionComplite");
        }
        if (PlayerPrefs.HasKey("CurrentMission"))
        {
            GlobalData.CurrentMission = PlayerPrefs.GetInt("CurrentMission");
        }
        if (PlayerPrefs.HasKey("PinataTickets"))
        {
            GlobalData.PinataTickets = PlayerPrefs.GetInt("PinataTickets");
        }
        if (PlayerPrefs.HasKey("IsRealFirstCloud"))
        {
            GlobalData.IsRealFirstCloud = PlayerPrefs.GetInt("IsRealFirstCloud");
        }
        if (PlayerPrefs.HasKey("IsRealFirstEgg"))
        {
            GlobalData.IsRealFirstEgg = PlayerPrefs.GetInt("IsRealFirstEgg");
        }
        for (int i = 0; i < GlobalData.OpenedPlayer.Length; i++)
        {
            // Keys are OpenedPlayer followed by the index, for example OpenedPlayer2.
            if (PlayerPrefs.HasKey("OpenedPlayer" + i))
                GlobalData.OpenedPlayer[i] = PlayerPrefs.GetInt("OpenedPlayer" + i);
        }
    }
    private void Update()
    {
        HealthManager();

        TextManager();

        HealthSlider.gameObject.SetActive(IsStart);//если мы не в бою то сркыть полосу здоровья

        if (SunShine != null)
        {
            // Turns 0.05 degrees per frame, so the speed follows the frame rate.
            SunShine.transform.Rotate(0, 0, 0.05f);
        }
        if (IsStart)//если мы в бою то понемногу делаем прозрачным эффект лучей фона
        {
            if (sunShineColor.color.a > 0)
            {
                // Alpha falls by 0.005 per frame, so starting from 1 the rays vanish after about
                // 200 frames and are then destroyed. The null check above stops the rotation
                // afterwards.
                sunShineColor.color = new Color(1, 1, 1, sunShineColor.color.a - 0.005f);
            }
            else
                Destroy(SunShine);
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            // The D key clears every PlayerPrefs key, including coins, records and unlocks.
            PlayerPrefs.DeleteAll();
            Debug.Log("Delete All Data");
        }

    }

    void HealthManager()
    {
        // The slider shows the value before it is clamped to 100 below.
        HealthSlider.value = health;
        if (health > 100)
        {
            health = 100;
        }
        else if (health <= 0)
        {
            // GameOver sets IsPause and clears IsStart, which stops the drain below.
            GameOver();
        }
        if (GlobalData.IsPause || !IsStart)
            return;
        // Nine points per second, so a full bar of 100 empties in about 11 seconds if nothing else
        // changes it.
        health -= Time.deltaTime * 9;
    }

    public void Button(string name)
    {
        // Names other than Restart and MainMenu do nothing.
        switch (name)
        {
            case "Restart":
                StartCoroutine(AllCorontine("Restart"));
                break;
            case "MainMenu":
                StartCoroutine(AllCorontine("Main"));
                break;

        }
    }
    public void RewardedVideo()
    {
        // The flag is an instance field, so the 20-coin reward is paid once per scene load; the
        // coins are saved at once.
        if (setRewardedDobleVideo)
            return;

        GlobalData.Coin += 20;
        RewardedWindow.SetActive(true);
        PlayerPrefs.SetInt("Coin", GlobalData.Coin);
        setRewardedDobleVideo = true;
    }
    public void GameOver()
    {

        GlobalData.IsPause = true;

        IsStart = false;

        GameOverWindow.SetActive(true);
        // Needs a MusicManager in the scene.
        FindObjectOfType<MusicManager>().StartMusic = false;
        SaveData();
        // Leaving a bonus level through game over clears both bonus flags.
        if (GlobalData.BonusLevelActive)
        {
            GameOverManager.OpenedBonus = false;
            GlobalData.BonusLevelActive = false;
        }
    }
    //Coroutine
    IEnumerator AllCorontine(string name)
    {
        switch (name)
        {
            case "CloseLoading":
                {
                    // Six seconds of loading screen, then the logo opens for 1.2 s and closes for
                    // 1.5 s before it is hidden.
                    yield return new WaitForSeconds(6);
                    if (Loading.activeInHierarchy)
                    {
                        LogotypeAnimator.gameObject.SetActive(true);
                        LogotypeAnimator.Play("StartLogo");
                        yield return new WaitForSeconds(1.2f);
                        LogotypeAnimator.Play("CloseLogo");
                        Loading.SetActive(false);
                        yield return new WaitForSeconds(1.5f);
                        LogotypeAnimator.gameObject.SetActive(false);
                    }
                    break;
                }
            case "StartGameLogo":
                {
                    LogotypeAnimator.gameObject.SetActive(true);
                    LogotypeAnimator.Play("StartLogo");
                    yield return new WaitForSeconds(1.2f);
                    // BannerCloseLoading may start this after CloseLoading has already hidden the
                    // screen, hence the check.
                    if (Loading.activeInHierarchy)
                    {
                        Loading.SetActive(false);
                    }
                    LogotypeAnimator.Play("CloseLogo");
                    yield return new WaitForSeconds(1.5f);
                    LogotypeAnimator.gameObject.SetActive(false);
                    break;
                }
            case "CloseGameLogo":
                {
                    LogotypeAnimator.gameObject.SetActive(true);
                    LogotypeAnimator.Play("CloseLogo");
                    yield return new WaitForSeconds(1.5f);
                    LogotypeAnimator.gameObject.SetActive(false);
                    break;
                }
            case "Restart":
                {
                    WhitePanelAnim.Play("OpenWhitePanel");
                    LogotypeAnimator.gameObject.SetActive(true);
                    LogotypeAnimator.Play("StartLogo");
                    yield return new WaitForSeconds(1.2f);
                    // Reloads the current scene by name after the 1.2-second logo; the static logo
                    // flag keeps the loading screen from showing again.
                    SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                    break;
                }
            case "Main":
                {

                    WhitePanelAnim.Play("OpenWhitePanel");
                    LogotypeAnimator.gameObject.SetActive(true);
                    LogotypeAnimator.Play("StartLogo");
                    yield return new WaitForSeconds(1.2f);
                    SceneManager.LoadScene("Main");
                    break;
                }
        }

    }
}
