/*
 * Schedules and grants a free pinata ticket on a wall-clock timer, keeping the schedule in
 * GlobalData and copying it to PlayerPrefs. Start restores saved state, then InitNowTime sets a
 * target day, hour and minute once per cycle. Update calls CloudCheckTime every frame, which
 * either shows a countdown in CloudText or grants the ticket once the target is reached.
 * CloudComplite marks that a target is set, and PinataTickets above zero stops both the scheduling
 * and the countdown.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
public class DateMissionManager : MonoBehaviour
{
    public GameOverManager Gom;
    public Text CloudText;
    int Day, Hour, Minute, Second;
    /// <summary>
    /// Read from the IsFirstOpen key; it stays 0 when the key is missing, which makes Start hand
    /// out the first ticket.
    /// </summary>
    int IsFirstOpen;
    void Start()
    {
        LoadTimeCloud();
        // Runs before the first-launch grant below, so on a first launch a target may be scheduled
        // while PinataTickets is still 0.
        InitNowTime(GlobalData.CountOpenCloud);
        // The grant and the flag are both written to PlayerPrefs, so this branch runs only while
        // no IsFirstOpen value has been saved.
        if (IsFirstOpen == 0)
        {
            GlobalData.PinataTickets = 1;
            PlayerPrefs.SetInt("PinataTickets", GlobalData.PinataTickets);
            IsFirstOpen = 1;
            PlayerPrefs.SetInt("IsFirstOpen", IsFirstOpen);
        }
    }
    void Update()
    {
        CloudCheckTime();
    }
    public void InitNowTime(int NumberMission)
    {
        // A target that is already set is kept until CloudComplite is cleared, and a held ticket
        // needs no timer.
        if (GlobalData.CloudComplite == 1)
        {
            return;
        }
        if (GlobalData.PinataTickets == 1)
        {
            return;
        }
        // CountOpenCloud picks the delay, always counted from now: 0 gives five minutes, 1 gives
        // ten minutes, and 2 or more gives four hours.
        if (GlobalData.CountOpenCloud == 0)
        {
            // Minute plus offset is not wrapped, so at 58 minutes the target becomes 63;
            // CloudCheckTime then compares it within the same hour, where the current minute never
            // reaches 63, and in the next hour compares hours and minutes together, so the ticket
            // comes at minute 3.
            GlobalData.CurrentFreePinataMinute = DateTime.Now.Minute + 5;
            GlobalData.CurrentFreePinataHour = DateTime.Now.Hour;
            GlobalData.CurrentFreePinataDay = DateTime.Now.Day;
        }
        else if (GlobalData.CountOpenCloud == 1)
        {
            GlobalData.CurrentFreePinataMinute = DateTime.Now.Minute + 10;
            GlobalData.CurrentFreePinataHour = DateTime.Now.Hour;
            GlobalData.CurrentFreePinataDay = DateTime.Now.Day;
        }
        else
        {
            GlobalData.CurrentFreePinataMinute = DateTime.Now.Minute;
            // At 14:20, for example, the target becomes 18:20 on the same day.
            GlobalData.CurrentFreePinataHour = DateTime.Now.Hour + 4;
            GlobalData.CurrentFreePinataDay = DateTime.Now.Day;
        }
        // Marked as scheduled and saved together with the target, so after a restart LoadTimeCloud
        // resumes the same countdown.
        GlobalData.CloudComplite = 1;
        PlayerPrefs.SetInt("CloudComplite",GlobalData.CloudComplite);
        SaveTime();
    }
    void SaveTime()
    {
        PlayerPrefs.SetInt("CurrentFreePinataMinute", GlobalData.CurrentFreePinataMinute);
        PlayerPrefs.SetInt("CurrentFreePinataHour", GlobalData.CurrentFreePinataHour);
        PlayerPrefs.SetInt("CurrentFreePinataDay", GlobalData.CurrentFreePinataDay);
    }//Сохраняет текущее время для вывода информации о облаке =>
     //  CloudCheckTime, InitNowTime(а)
    void LoadTimeCloud()
    {
        // Each value is read only if its key exists, so for a key that was never saved the value
        // already in GlobalData stands.
        if (PlayerPrefs.HasKey("CurrentFreePinataMinute"))
        {
            GlobalData.CurrentFreePinataMinute = PlayerPrefs.GetInt("CurrentFreePinataMinute");
        }
        if (PlayerPrefs.HasKey("CurrentFreePinataHour"))
        {
            GlobalData.CurrentFreePinataHour = PlayerPrefs.GetInt("CurrentFreePinataHour");
        }
        if (PlayerPrefs.HasKey("CurrentFreePinataDay"))
        {
            GlobalData.CurrentFreePinataDay = PlayerPrefs.GetInt("CurrentFreePinataDay");
        }
        if (PlayerPrefs.HasKey("PinataTickets"))
        {
            GlobalData.PinataTickets = PlayerPrefs.GetInt("PinataTickets");
        }
        if (PlayerPrefs.HasKey("CloudComplite"))
        {
            GlobalData.CloudComplite = PlayerPrefs.GetInt("CloudComplite");
        }
        if (PlayerPrefs.HasKey("IsFirstOpen"))
        {
            IsFirstOpen = PlayerPrefs.GetInt("IsFirstOpen");
        }
        if (PlayerPrefs.HasKey("CountOpenCloud"))
        {
            GlobalData.CountOpenCloud = PlayerPrefs.GetInt("CountOpenCloud");
        }
    }
    void CloudCheckTime()
    {
        // While a ticket is held, the text stays on Cloud opened and no time is read.
        if (GlobalData.PinataTickets > 0)
        {
            CloudText.text = "Cloud opened";
            return;
        }

        // Day, Hour and Minute are compared as separate fields of local time.
        Day = DateTime.Now.Day;
        Hour = DateTime.Now.Hour;
        Minute = DateTime.Now.Minute;
        Second = DateTime.Now.Second;

        if (GlobalData.CurrentFreePinataDay == Day)
        {

            if (GlobalData.CurrentFreePinataHour == Hour)
            {
                // Same day and same hour: the target is reached once the current minute is at or
                // past the target minute.
                if (GlobalData.CurrentFreePinataMinute <= Minute)
                {
                    // Grants exactly one ticket and saves it; from the next frame the early return
                    // above takes over.
                    if (GlobalData.PinataTickets == 0)
                    {
                        GlobalData.PinataTickets = 1;
                        PlayerPrefs.SetInt("PinataTickets", GlobalData.PinataTickets);
                    }
                }
                else
                {
                    // CountOpenCloud 0 or 1 means a minute-level target. With 2 or more, the
                    // display shows whole hours left minus one, then the minutes to the top of the
                    // hour. For example, target 14:30 and now 11:40:10 gives 14-11-1 = 2, 60-40 =
                    // 20 and 60-10 = 50.
                    if (GlobalData.CountOpenCloud <= 1)
                    {
                        // For example, target 10:45 and now 10:42:20 gives 0, then 45-42-1 = 2,
                        // then 60-20 = 40, shown as Open cloud: 0:02:40.
                        CloudText.text = "Open cloud: " + (GlobalData.CurrentFreePinataHour - Hour) + ":" + (GlobalData.CurrentFreePinataMinute - Minute - 1).ToString("00") + ":" + (60 - Second).ToString("00");
                    }
                    else
                        CloudText.text = "Open cloud: " + (GlobalData.CurrentFreePinataHour - Hour - 1) + ":" + (60 - Minute).ToString("00") + ":" + (60 - Second).ToString("00");
                }
            }

            else if (GlobalData.CurrentFreePinataHour * 60 + GlobalData.CurrentFreePinataMinute <= Hour * 60 + Minute)
            {
                // Different hour on the same day: the target is met once its minutes since
                // midnight, hour times 60 plus minute, are at or below the current ones. For
                // example, 18:20 is 1100 and is not met at 17:00, which is 1020.
                if (GlobalData.PinataTickets == 0)
                {
                    GlobalData.PinataTickets = 1;
                    PlayerPrefs.SetInt("PinataTickets", GlobalData.PinataTickets);
                }
            }
            else
                if (GlobalData.CountOpenCloud <= 1)
            {
                // The minute part uses C# integer division and remainder, both of which truncate
                // toward zero.
                CloudText.text = "Open cloud: " + (GlobalData.CurrentFreePinataHour - Hour + (GlobalData.CurrentFreePinataMinute - Minute - 1) / 60) + ":" + ((GlobalData.CurrentFreePinataMinute - Minute - 1) % 60).ToString("00") + ":" + (60 - Second).ToString("00");
            }
            else
                CloudText.text = "Open cloud: " + (GlobalData.CurrentFreePinataHour - Hour - 1) + ":" + (60 - Minute).ToString("00") + ":" + (60 - Second).ToString("00");
        }
        else if (GlobalData.CurrentFreePinataDay < DateTime.Now.Day)
        {
            // When the saved day differs from today, earlier here and later in the branch below, a
            // ticket is granted without comparing hours.
            if (GlobalData.PinataTickets == 0)
            {
                GlobalData.PinataTickets = 1;
                PlayerPrefs.SetInt("PinataTickets", GlobalData.PinataTickets);
            }
        }
        else
        {
            if (GlobalData.PinataTickets == 0)
            {
                GlobalData.PinataTickets = 1;
                PlayerPrefs.SetInt("PinataTickets", GlobalData.PinataTickets);
            }
        }
    }

}
