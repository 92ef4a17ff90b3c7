// Stand-ins for the ad services (AdsManager and StartApp's SDK) and the phone's share sheet:
// they print what they are asked and decide nothing for the game.
using System;

public class AdsManager
{
    public static readonly AdsManager Instance = new AdsManager();

    public void ShowBannerAtBottom()
    {
        Console.WriteLine("AdsManager.ShowBannerAtBottom");
    }

    public void HideBanner()
    {
        Console.WriteLine("AdsManager.HideBanner");
    }

    public void ShowUnityAdmobHeyzap()
    {
        Console.WriteLine("AdsManager.ShowUnityAdmobHeyzap");
    }
}

public static class SocialNetworks
{
    public static void ShareURL(string title, string url)
    {
        Console.WriteLine("SocialNetworks.ShareURL " + title + " " + url);
    }
}

namespace StartApp
{
    public static class StartAppWrapper
    {
        static bool loaded;

        public static void loadAd()
        {
            loaded = true;
            Console.WriteLine("StartApp: ad loaded");
        }

        // Shows the loaded ad, if there is one, in place of the back press.
        public static bool onBackPressed(string gameObjectName)
        {
            bool shown = loaded;
            loaded = false;
            Console.WriteLine(shown ? "StartApp: ad shown on back from " + gameObjectName : "StartApp: no ad to show");
            return shown;
        }
    }
}

// DOTween's namespace: the scripts name it, and call nothing in it.
namespace DG.Tweening
{
    static class Placeholder
    {
    }
}
