/*
 * Starts the OneSignal push SDK on Start with the app id set on this component, and registers a
 * handler that runs when a user opens a notification.
 */
using UnityEngine;
using OneSignalPush.MiniJSON;

public class OneSignal_Runner : MonoBehaviour
{
    public string _appId;
    void Start()
    {
        Init();
    }
    private void Init()
    {
        OneSignal.StartInit(_appId, null)
        .HandleNotificationOpened(HandleNotificationOpened)
        .EndInit();
    }
    private static void HandleNotificationOpened(OSNotificationOpenedResult result)
    {
        
    }
}
