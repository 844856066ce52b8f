/*
 * Runs the player select menu. Awake loads saved coins, record, tickets and unlocked players from
 * PlayerPrefs into GlobalData. Update then lays the cards out as a carousel around currentPlayer,
 * and Play moves to the Game scene. currentPlayer is the shared state: ArrowManager moves it, and
 * Update copies it into GlobalData.NumberLevel every frame. The value -1 is the random slot marked
 * by RandomCube, where an unlocked player is drawn just before the scene loads.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class MainManager : MonoBehaviour
{

    public GameObject Menu;//Игровое меню
    public RectTransform[] Players;//Массив всех платформ
    public Animator WhitePanelAnim;//Анимация для перехода между окнами
    public Animator StartLogoAnimator;//Анимация для лого запуска игры
    public Text CoinTitle;//Игровая валюта

    /// <summary>
    /// Kept one card spacing (350) left of card 0, acting as slot -1 of the carousel.
    /// </summary>
    public Transform RandomCube;
    public Transform SunShine;


    /// <summary>
    /// Ranges from -1, the random slot, to Players.Length - 1; ArrowManager keeps it within that
    /// range.
    /// </summary>
    public int currentPlayer=0;

    private bool RandomPlayer;

    void Awake()
    {
        // Runs before LoadData, so any saved OpenedPlayer value overrides the defaults set here.
        InitOpenedPlayers();
               LoadData();

    }
    void Start()
    {
        StartCoroutine(AllCorontine("CloseGameLogo"));
    }
    void Update()
    {
        PlayerSelectManager();
        PlayerOpenedManager();
        CoinTitle.text = GlobalData.Coin.ToString();
        // Holds -1 while the random slot is selected. After Play on that slot, PlayRandomPlayer
        // replaces it with a real index, which Update copies here during the wait before the scene
        // loads.
        GlobalData.NumberLevel = currentPlayer;
        ManagerRandomCube();
    }
    private void ManagerRandomCube()
    {
        // With currentPlayer at -1, card 0 heads for x = 350, so the cube heads for x = 0, the
        // centre where a selected card sits.
        RandomCube.localPosition = new Vector2(Players[0].transform.localPosition.x - 350, Players[0].transform.localPosition.y);
        if (currentPlayer == -1)
        {
            // Lerp by Time.deltaTime * 15 closes a fixed share of the remaining gap each frame, a
            // quarter at 60 fps; t is clamped to 1, so the target is never overshot.
            RandomCube.localScale = Vector2.Lerp(RandomCube.localScale, new Vector2(1.8f, 1.8f), Time.deltaTime * 15);
            SunShine.localScale= Vector2.Lerp(SunShine.localScale, Vector2.one, Time.deltaTime * 15);
        }else
        {
            RandomCube.localScale = Vector2.Lerp(RandomCube.localScale, Vector2.one, Time.deltaTime * 15);
        }
    }
    void LoadData()
    {
        // Missing keys leave GlobalData untouched, so a first launch keeps its defaults.
        if(PlayerPrefs.HasKey("Coin")) GlobalData.Coin= PlayerPrefs.GetInt("Coin");
        if(PlayerPrefs.HasKey("BestRecord")) GlobalData.BestRecord= PlayerPrefs.GetInt("BestRecord");
        #region Ticket
        if (PlayerPrefs.HasKey("PinataTickets")) GlobalData.PinataTickets = PlayerPrefs.GetInt("PinataTickets");
        #endregion
        for (int i = 0; i < GlobalData.OpenedPlayer.Length; i++)
        {
           
            // One key per slot, for example OpenedPlayer3; in this class a value of 1 marks the
            // player as unlocked.
            if(PlayerPrefs.HasKey("OpenedPlayer"+i)) GlobalData.OpenedPlayer[i]= PlayerPrefs.GetInt("OpenedPlayer"+i);
        }
    }
    void InitOpenedPlayers()
    {
        GlobalData.OpenedPlayer[0] = 1;
        if (GlobalData.FullOpenedPlayer == true)
        {
            GlobalData.OpenedPlayer[15] = 1;
            Players[15].transform.GetChild(0).gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Targets x = 350 × (index − currentPlayer) with y unchanged. With selection 4, for example,
    /// card 2 heads to −700, card 6 to 700, and card 4 to 0 at scale 1.8.
    /// </summary>
    void PlayerSelectManager()
    {
        for (int i = 0; i < Players.Length; i++)
        {

           
            #region Image
            Image currentState = Players[i].GetComponent<Image>();
            #endregion

            if (i == currentPlayer)
            {

                Players[i].localPosition = Vector2.Lerp(Players[i].localPosition, new Vector2(0, Players[i].localPosition.y), Time.deltaTime * 15);
                Players[i].localScale = Vector2.Lerp(Players[i].localScale, new Vector2(1.8f, 1.8f), Time.deltaTime * 15);
                if (GlobalData.OpenedPlayer[i] == 1)
                {
                    SunShine.localScale = Vector2.Lerp(SunShine.localScale, Vector2.one, Time.deltaTime * 15);
                }else
                {
                    SunShine.localScale = Vector2.Lerp(SunShine.localScale, Vector2.zero, Time.deltaTime * 15);
                }
            }
            else
            {

                if (i < currentPlayer)
                {

                    Players[i].localPosition = Vector2.Lerp(Players[i].localPosition, new Vector2(-350 * (currentPlayer - i), Players[i].localPosition.y), Time.deltaTime * 15);
                }
                else
                   if (i > currentPlayer)
                {
                    
                    Players[i].localPosition = Vector2.Lerp(Players[i].localPosition, new Vector2(350 * (i - currentPlayer), Players[i].localPosition.y), Time.deltaTime * 15);
                }

                
                Players[i].localScale = Vector2.Lerp(Players[i].localScale, new Vector2(1f, 1f), Time.deltaTime * 15);

                #region Image
                if ((GlobalData.OpenedPlayer[i] == 1))
                {
                    
                    // PlayerOpenedManager runs after this in the same Update and pulls every
                    // unlocked card toward white again.
                    currentState.color = Color.Lerp(currentState.color, Color.gray, Time.deltaTime * 8);
                }
                #endregion
            }

        }


    }
    /// <summary>
    /// Loops over the length of OpenedPlayer but indexes Players, so Players needs at least that
    /// many entries. Locked cards are set outright to black at 80% alpha instead of blended.
    /// </summary>
    void PlayerOpenedManager()
    {
        for (int i = 0; i < GlobalData.OpenedPlayer.Length; i++)
        {
            #region Image
            Image currentState = Players[i].GetComponent<Image>();
            #endregion

            if (GlobalData.OpenedPlayer[i] == 1)
            {
                currentState.color = Color.Lerp(currentState.color, Color.white, Time.deltaTime * 8);
            }
            else currentState.color = new Color(0, 0, 0, 0.8f); ;
        }
    }
    /// <summary>
    /// Wraps through the random slot: Right from the last card gives -1, Left from -1 gives the
    /// last card, and Left from 0 gives -1. Other strings change nothing.
    /// </summary>
    public void ArrowManager(string dir)
    {
        switch (dir)
        {
            case "Left":
                {
                    currentPlayer--;
                    if (currentPlayer == -2) currentPlayer = Players.Length - 1;
                    break;
                }

            case "Right":
                {
                    currentPlayer++;
                    if (currentPlayer == Players.Length) currentPlayer = -1;
                    break;
                }
        }
    }
    public void Buttons(string name)
    {
        switch (name)
        {
            #region Play
            case "Play":
                // A locked selection returns without any transition; the random slot skips this
                // check because its player is drawn later.
                if ((currentPlayer != -1) && (GlobalData.OpenedPlayer[currentPlayer] == 0)) return;
                StartCoroutine(AllCorontine("Interwindow Animation"));
                break;
            #endregion
        }
    }
    void PlayRandomPlayer()
    {
        // Draws uniformly among unlocked players other than index 16. With an empty list,
        // Random.Range(0, 0) returns 0 and the indexer throws ArgumentOutOfRangeException.
        List<int> PlayersRandom=new List<int>();
        
        for (int i = 0; i < GlobalData.OpenedPlayer.Length; i++)
        {
            if((GlobalData.OpenedPlayer[i] == 1) && (i!=16)) PlayersRandom.Add(i);
        }
                int RandomIndex = Random.Range(0, PlayersRandom.Count);
                currentPlayer = PlayersRandom[RandomIndex];
                Debug.Log(RandomIndex);
   }

    #region CoroutineSwitch
    IEnumerator AllCorontine(string name)
    {
        switch (name)
        {
            #region CloseGameLogo
            case "CloseGameLogo":
                WhitePanelAnim.Play ("CloseWhitePanel");
                StartLogoAnimator.gameObject.SetActive(true);
                StartLogoAnimator.Play("CloseLogo");
                yield return new WaitForSeconds(1.5f);
                StartLogoAnimator.gameObject.SetActive(false);
                break;
            #endregion
            #region MenuToGame
            case "Interwindow Animation":
                StartLogoAnimator.gameObject.SetActive(true);
                StartLogoAnimator.Play("StartLogo");
                WhitePanelAnim.Play("OpenWhitePanel");
                // The draw happens before the 1.2 second wait, so Update copies the new index into
                // GlobalData.NumberLevel on the frames before the Game scene loads.
                if(currentPlayer == -1){PlayRandomPlayer();}
                yield return new WaitForSeconds(1.2f);
                SceneManager.LoadScene("Game");
                break;
                #endregion
        }

    }
    #endregion

}
