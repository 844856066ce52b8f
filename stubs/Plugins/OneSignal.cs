// Stand-in for the OneSignal push plug-in: registration is printed and the opened handler kept; no push service is reached.
using System;

public class OneSignal
{
    public enum LOG_LEVEL
    {
        NONE
    }

    public delegate void NotificationOpened(OSNotificationOpenedResult result);

    public static NotificationOpened openedHandler;

    public class Builder
    {
        public string appID;

        public Builder HandleNotificationOpened(NotificationOpened handler)
        {
            openedHandler = handler;
            return this;
        }

        public void EndInit()
        {
            Console.WriteLine("push: registered " + appID);
        }
    }

    public static Builder StartInit(string appID, string googleProjectNumber)
    {
        return new Builder { appID = appID };
    }
}

public class OSNotificationOpenedResult
{
}

namespace OneSignalPush.MiniJSON
{
    /// <summary>Only here so that the plug-in's namespace resolves; nothing calls it.</summary>
    public static class Json
    {
    }
}
