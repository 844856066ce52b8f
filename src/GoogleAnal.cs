/*
 * Sends analytics on each scene start and on quit. Every Start logs the scene name, and in the
 * Game scene it also logs the level number and counts a session. The counters are static, so they
 * add up over scene loads until the process ends.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GoogleAnal : MonoBehaviour
{
    public GoogleAnalyticsV4 Gav4;
    public static int CountPlatformsGame;
    public static int CountVideoAds;//Количество раз просмотренных rewarded video
    public static int CountGameSession;//Сколько всего игровых сессий 
    // Start is called before the first frame update
    void Start()
    {
        Gav4.LogScreen(SceneManager.GetActiveScene().name);
        if (SceneManager.GetActiveScene().name == "Game")
        {
            Gav4.LogEvent("Statistics", "Players", GlobalData.NumberLevel.ToString(), 1);
            CountGameSession++;
        }
    }

    void OnApplicationQuit()
    {
        // Integer division: 250 platforms over 3 sessions reports 83, and with no sessions it
        // reports 0.
        Gav4.LogEvent("Statistics", "Average value platforms", (CountGameSession > 0 ? CountPlatformsGame / CountGameSession : 0).ToString(), 1);
        Gav4.LogEvent("Statistics", "Max platforms", GlobalData.BestRecord.ToString(), 1);
        Gav4.LogEvent("Statistics", "Count session on game", CountGameSession.ToString(), 1);
        Gav4.LogEvent("Statistics", "Count rewarded Video", CountVideoAds.ToString(), 1);
    }
}
