// Stand-in for the IGAWorks (Adbrix/LiveOps) SDK plugins: there is no analytics or push service here, so calls record nothing.
namespace IgaworksUnityAOS
{
    public static class IgaworksUnityPluginAOS
    {
        /// <summary>
        /// Every method in this stub has an empty body, so nothing is sent to IGAWorks and no popup
        /// or local push is ever shown or scheduled.
        /// </summary>
        public static void InitPlugin()
        {
        }

        public static class Common
        {
            public static void setUserId(string userId)
            {
            }

            public static void startSession()
            {
            }

            public static void endSession()
            {
            }
        }

        public static class LiveOps
        {
            public static void initialize()
            {
            }

            public static void resume()
            {
            }

            public static void showPopUp(string spaceKey)
            {
            }

            public static void enableService(bool enable)
            {
            }

            public static void setNotificationIconStyle(string smallIcon, string largeIcon, string color)
            {
            }

            public static void setStackingNotificationOption(bool useStacking, bool useTitleForStacking, string contentTitle, string bigContentTitle, string bigContentSummaryText, string contentText)
            {
            }

            public static void requestPopupResource()
            {
            }

            public static void setNormalClientPushEvent(int seconds, string content, int eventId, bool alwaysShown)
            {
            }

            public static void cancelClientPushEvent(int eventId)
            {
            }
        }

        public static class Adbrix
        {
            public static void firstTimeExperience(string activityName)
            {
            }

            public static void retention(string activityName)
            {
            }
        }
    }
}

/// <summary>
/// The iOS classes are empty as well, so these calls do nothing on any platform.
/// </summary>
public static class IgaworksCorePluginIOS
{
    public static void SetLogLevel(int logLevel)
    {
    }

    public static void IgaworksCoreWithAppKey(string appKey, string hashKey)
    {
    }

    public static void SetUserId(string userId)
    {
    }
}

public static class LiveOpsPluginIOS
{
    public static void LiveOpsInitPush()
    {
    }

    public static void LiveOpsPopupGetPopups()
    {
    }

    public static void LiveOpsRegisterLocalPushNotification(int localPushId, string date, string body, string button, string soundName, int badgeNumber, string customPayload)
    {
    }

    public static void LiveOpsCancelLocalPush(int localPushId)
    {
    }
}
