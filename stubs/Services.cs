// Stand-ins for the services that can't be had here: the Chartboost ad SDK, the analytics plug-in, the ad
// mediation and the share plug-in. Each prints one line of what it was asked to do. The SDK's state
// (an ad on screen, more-apps content) is only set by a test; here there is none.
using System;

namespace ChartboostSDK
{
    public enum CBLocation { Default }

    public static class Chartboost
    {
        public static bool impressionVisible, moreAppsCached;
        public static bool isImpressionVisible() => impressionVisible;
        public static bool hasMoreApps(CBLocation location) => moreAppsCached;
        public static void showMoreApps(CBLocation location) => Console.WriteLine("chartboost: more apps " + location);
    }
}

public static class UniversalAnalytics
{
    public static void LogScreenView(string screen) => Console.WriteLine("analytics: screen " + screen);

    public static void LogEvent(string category, string action, string label, long value) =>
        Console.WriteLine($"analytics: event {category}/{action}/{label}/{value}");
}

public enum eGameStates { MAINMENU, GAMEOVER }

public static class AdsManager
{
    public static void ShowGameStateAd(eGameStates state) => Console.WriteLine("ad: " + state);
}

public class NativeShare
{
    public static readonly NativeShare Instance = new NativeShare();
    public void ShareScreenshotWithText(string text) => Console.WriteLine("share: " + text);
}

// Imported by the game's scripts, which use nothing from them.
namespace UnityEngine.UI { }
namespace Defective.JSON { }
namespace WingsAssets { }
