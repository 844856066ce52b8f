/*
 * Drives a timed mission cycle kept in GlobalData and PlayerPrefs. A MissionComplite value of 0
 * means the current mission is open and its name is shown; 1 means it is done and a countdown is
 * shown. CompliteMission sets the flag, stamps the opening time of the next mission, resets and
 * deletes the progress counters, and saves. Every frame, OpenNewMissionCheckTime compares the
 * stored day, hour and minute with the clock. Once that time is reached, it clears the flag and
 * advances CurrentMission, wrapping 14 back to 0.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class MissionManager : MonoBehaviour
{
    public Text MissionTitle;
    public GameObject MessageObj;

    /// <summary>
    /// False while the completion message is still up, which holds back Update's own countdown
    /// text; OpenNewMissionCheckTime still writes TimeTitle in the meantime.
    /// </summary>
    private bool ShowTimer;
    private string TimeTitle = "Error Date: Please, reinstall the game";
    void Start()
    {
        LoadDataMission();
        // The message object shows only while a mission is open; a finished mission enables the
        // countdown at once.
        MessageObj.SetActive(GlobalData.MissionComplite == 0);
        if (GlobalData.MissionComplite == 0)
            ShowTimer = false;
        else
            ShowTimer = true;
    }
    void Update()
    {
        // Runs before the title update, so a mission that opens this frame shows its name
        // immediately.
        OpenNewMissionCheckTime();
        InitNewMissionName(GlobalData.CurrentMission, TimeTitle);

        //Время на выполнения задания или нового
        if (GlobalData.MissionComplite==1& ShowTimer)
        {
            // Missions 0 and 1 wait only minutes, so the remaining minutes are taken directly, and a
            // stored minute past 59 carries its whole hours over.
            // Later missions wait hours, so the minutes shown are 60 minus the current minute. The
            // seconds always count down as 60 minus the current second, so at second 0 they show
            // "60".
            if (GlobalData.CurrentMission <= 1)
                TimeTitle = "New mission: " + (GlobalData.CurrentMissionHour- DateTime.Now.Hour + (GlobalData.CurrentMissionMinute- DateTime.Now.Minute) / 60).ToString ("0")+ ":" +((GlobalData.CurrentMissionMinute- DateTime.Now.Minute) % 60).ToString("00")+":" + (60 -DateTime.Now.Second).ToString("00");
            else
                TimeTitle = "New mission: " + (GlobalData.CurrentMissionHour-DateTime.Now.Hour).ToString("0") + ":" + (60 -DateTime.Now.Minute).ToString("00") + ":" + (60-DateTime.Now.Second).ToString("00");
        }
    }
    /// <summary>
    /// Only flag values 0 and 1 change the title; NumberMission is used only when the flag is 0.
    /// </summary>
    void InitNewMissionName(int NumberMission, string TimeClosedMission)
    {
        switch (GlobalData.MissionComplite)
        {
            case 0:
                MissionTitle.text = NameMission(NumberMission);
                break;
            case 1:
                MissionTitle.text = TimeClosedMission;
                break;

        }
    }
    /// <summary>
    /// Names missions 0 to 13; any other number returns null.
    /// </summary>
    string NameMission(int NumberMission)
    {
        switch (NumberMission)
        {
            case 0:
                return "Jump 100 platforms";
            case 1:
                return "Jump 150 platforms";
            case 2:
                return "Jump 200 platforms";
            case 3:
                return "Jump 250 platforms";
            case 4:
                return "Eat 50 Foods";
            case 5:
                return "Collect 15 stars";
            case 6:
                return "Collect 20 stars";
            case 7:
                return "Collect 25 stars";
            case 8:
                return "Eat 15 burgers";
            case 9:
                return "Eat 15 donuts";
            case 10:
                return "Eat 15 pineapples";
            case 11:
                return "Eat 15 icecream";
            case 12:
                return "Jumping 20 crashing platforms";
            case 13:
                return "Jumping 20 blinking platforms";
            default: return null;
        }
    }
    /// <summary>
    /// Stores the opening time without normalising it. Mission 0 adds 5 minutes, mission 1 adds 30,
    /// and later missions add 3 hours; completing mission 1 at 10:45, for example, stores hour 10
    /// and minute 75.
    /// </summary>
    void InitNowTime(int NumberMission)
    {
        if (GlobalData.CurrentMission == 0)
        {
            // The minute can go past 59, so a later hour is compared in hours and minutes together:
            // minute 63 of hour 10 opens the next mission at 11:03.
            GlobalData.CurrentMissionMinute = DateTime.Now.Minute + 5;
            GlobalData.CurrentMissionHour = DateTime.Now.Hour;
            GlobalData.CurrentMissionDay = DateTime.Now.Day;
        }
        else if (GlobalData.CurrentMission == 1)
        {
            GlobalData.CurrentMissionMinute = DateTime.Now.Minute + 30;
            GlobalData.CurrentMissionHour = DateTime.Now.Hour;
            GlobalData.CurrentMissionDay = DateTime.Now.Day;
        }
        else
        {
            GlobalData.CurrentMissionMinute = DateTime.Now.Minute;
            // At 22:00 this stores hour 25, which no clock hour equals, so that mission opens
            // through the day check once the date changes.
            GlobalData.CurrentMissionHour = DateTime.Now.Hour + 3;
            GlobalData.CurrentMissionDay = DateTime.Now.Day;

        }

        // Saves only the target time; the flag was already saved by CompliteMission before this
        // call.
        SaveTime();
    }
    void SaveTime()
    {

        PlayerPrefs.SetInt("CurrentMissionMinute", GlobalData.CurrentMissionMinute);
        PlayerPrefs.SetInt("CurrentMissionHour", GlobalData.CurrentMissionHour);
        PlayerPrefs.SetInt("CurrentMissionDay", GlobalData.CurrentMissionDay);
    }
    void LoadDataMission()
    {
        if (PlayerPrefs.HasKey("CurrentMission")) GlobalData.CurrentMission = PlayerPrefs.GetInt("CurrentMission");
        // Missing keys keep GlobalData's current values.
        if (PlayerPrefs.HasKey("MissionComplite")) GlobalData.MissionComplite = PlayerPrefs.GetInt("MissionComplite");

        if (PlayerPrefs.HasKey("CurrentMissionMinute")) GlobalData.CurrentMissionMinute = PlayerPrefs.GetInt("CurrentMissionMinute");
        if (PlayerPrefs.HasKey("CurrentMissionHour")) GlobalData.CurrentMissionHour = PlayerPrefs.GetInt("CurrentMissionHour");
        if (PlayerPrefs.HasKey("CurrentMissionDay")) GlobalData.CurrentMissionDay = PlayerPrefs.GetInt("CurrentMissionDay");
    }

    /// <summary>
    /// Checks the stored day first. Any day other than today opens the next mission at once. On the
    /// same day, the same hour compares minutes only, while another hour compares minutes since
    /// midnight, so stored minutes past 59 still work. Every path that does not open a mission
    /// refreshes TimeTitle instead.
    /// </summary>
    void OpenNewMissionCheckTime()
    {
        // Runs before the flag check, so a CurrentMission of 14, whether reached after mission 13
        // or loaded from PlayerPrefs, wraps to 0 even while a mission is open.
        if (GlobalData.CurrentMission == 14) GlobalData.CurrentMission = 0;
        if (GlobalData.MissionComplite == 0) return;
        if (GlobalData.CurrentMissionDay == DateTime.Now.Day)
            if (GlobalData.CurrentMissionHour == DateTime.Now.Hour)
            {
                if (GlobalData.CurrentMissionMinute <= DateTime.Now.Minute)
                {
                    GlobalData.MissionComplite = 0;
                    GlobalData.CurrentMission += 1;
                    // Flag and number are saved together, so a restart comes back to the newly
                    // opened mission.
                    PlayerPrefs.SetInt("MissionComplite", GlobalData.MissionComplite);
                    PlayerPrefs.SetInt("CurrentMission", GlobalData.CurrentMission);

                }
                else
                   if (GlobalData.CurrentMission <= 1)
                    TimeTitle = "New mission: " + (GlobalData.CurrentMissionHour - DateTime.Now.Hour).ToString("0") + ":" + (GlobalData.CurrentMissionMinute - DateTime.Now.Minute).ToString("00") + ":" + (60 - DateTime.Now.Second).ToString("00");
                else
                    TimeTitle = "New mission: " + (GlobalData.CurrentMissionHour - DateTime.Now.Hour).ToString("0") + ":" + (60 - DateTime.Now.Minute).ToString("00") + ":" + (60 - DateTime.Now.Second).ToString("00");

            }
            else
                if (GlobalData.CurrentMissionHour * 60 + GlobalData.CurrentMissionMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute)
            {
                GlobalData.MissionComplite = 0;
                GlobalData.CurrentMission += 1;
                PlayerPrefs.SetInt("MissionComplite", GlobalData.MissionComplite);
                PlayerPrefs.SetInt("CurrentMission", GlobalData.CurrentMission);
            }
            else
               if (GlobalData.CurrentMission <= 1)
                TimeTitle = "New mission: " + (GlobalData.CurrentMissionHour - DateTime.Now.Hour + (GlobalData.CurrentMissionMinute - DateTime.Now.Minute) / 60).ToString("0") + ":" + ((GlobalData.CurrentMissionMinute - DateTime.Now.Minute) % 60).ToString("00") + ":" + (60 - DateTime.Now.Second).ToString("00");
            else
                TimeTitle = "New mission: " + (GlobalData.CurrentMissionHour - DateTime.Now.Hour).ToString("0") + ":" + (60 - DateTime.Now.Minute).ToString("00") + ":" + (60 - DateTime.Now.Second).ToString("00");
        else
            if (GlobalData.CurrentMissionDay < DateTime.Now.Day)
        {
            GlobalData.MissionComplite = 0;
            GlobalData.CurrentMission += 1;
            PlayerPrefs.SetInt("MissionComplite", GlobalData.MissionComplite);
            PlayerPrefs.SetInt("CurrentMission", GlobalData.CurrentMission);
        }
        else
        {
            // A stored day later than today, as after a month change from the 31st to the 1st,
            // also opens the next mission immediately.
            GlobalData.MissionComplite = 0;
            GlobalData.CurrentMission += 1;
            PlayerPrefs.SetInt("MissionComplite", GlobalData.MissionComplite);
            PlayerPrefs.SetInt("CurrentMission", GlobalData.CurrentMission);
        }
    }
    /// <summary>
    /// Marks the mission done, then stamps the next opening time from the current mission number,
    /// since CurrentMission advances only later. It then resets every progress counter and deletes
    /// its PlayerPrefs key, and finally calls SaveMission on the first PlayerController found.
    /// </summary>
    public void CompliteMission()
    {
        Debug.Log("Mission: " + GlobalData.CurrentMission + " Complite");
        GlobalData.MissionComplite = 1;
        PlayerPrefs.SetInt("MissionComplite", GlobalData.MissionComplite);
        InitNowTime(GlobalData.CurrentMission);
        GameOverManager.OpenedBonus = true;
        // Saves the ticket count as it stands; this method does not change it.
        PlayerPrefs.SetInt("PinataTickets", GlobalData.PinataTickets);
        StartCoroutine(CloseMessage());
        GlobalData.NumberPlatform = 0;
        GlobalData.MissionEat = 0;
        GlobalData.MissionStars = 0;
        GlobalData.MissionEats = 0;
        //Destroy Platform
        GlobalData.MissionDestroyPlatform = 0;
        GlobalData.MissionFlashingPlatform = 0;

        PlayerPrefs.DeleteKey("NumberPlatform");
        PlayerPrefs.DeleteKey("MissionEat");
        PlayerPrefs.DeleteKey("MissionStars");
        PlayerPrefs.DeleteKey("MissionEats");
        //Platform dest
        PlayerPrefs.DeleteKey("MissionDestroyPlatform");
        PlayerPrefs.DeleteKey("MissionFlashingPlatform");


        // Needs a PlayerController in the scene; otherwise FindObjectOfType returns null and the
        // call throws.
        FindObjectOfType<PlayerController>().SaveMission();
    }
    /// <summary>
    /// Shows the message for 2 seconds, plays its close animation, and waits 2 more seconds before
    /// enabling Update's countdown and hiding the message.
    /// </summary>
    IEnumerator CloseMessage()
    {
        MessageObj.SetActive(true);
        MessageObj.GetComponent<Animator>().Play("MessageOpen");
        MessageObj.GetComponentInChildren<Text>().text = "Mission Complite";
        yield return new WaitForSeconds(2f);
        MessageObj.GetComponent<Animator>().Play("MessageClose");
        yield return new WaitForSeconds(2f);
        ShowTimer = true;
        MessageObj.SetActive(false);
    }

}
