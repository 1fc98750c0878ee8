// Stand-in for the video and interstitial ad SDK: a video is always ready and is always watched
// to the end. It says what it shows.
using System;

public static class VideoAds
{
    public static bool IsReady()
    {
        return true;
    }

    public static void ShowVideo(Action finished)
    {
        Console.WriteLine("  ad: video watched to the end");
        finished();
    }

    public static void ShowInterstitial()
    {
        Console.WriteLine("  ad: interstitial shown");
    }
}
