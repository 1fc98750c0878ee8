/*
 * Passes leaderboard, purchase, analytics and ad calls to their SDKs through one shared instance.
 * A purchase that is both paid and marked vip sets the meltavik_vip flag in PlayerPrefs.
 * ShowInterstitial checks that flag and skips the ad. A finished rewarded video calls back the
 * panel named by its VideoAdPanelType, and Default rewards nothing.
 */
using UnityEngine;

/// <summary>
/// SDK管理类 广告、内购、排行榜、统计
/// </summary>
public class SDKManager
{
    public static readonly SDKManager Instance = new SDKManager();

    public bool GameServerIsConnected()
    {
        return GameCenter.signedIn;
    }

    public void GameCenterConnect()
    {
        GameCenter.SignIn();
    }

    public void ShowLeaderboards()
    {
        GameCenter.ShowLeaderboard();
    }

    public void SendLeaderboard(string id, int score)
    {
        GameCenter.ReportScore(id, score);
    }

    //购买 会员付款后记下
    public void Purchase(string productId, bool vip)
    {
        // The flag is written only inside the SDK's callback, so an unpaid purchase, or one not
        // marked vip, stores nothing.
        InAppPurchase.Buy(productId, paid =>
        {
            if (paid && vip)
            {
                PlayerPrefs.SetInt("meltavik_vip", 1);
            }
        });
    }

    //统计事件
    public void UmengGameEvent(string id)
    {
        Umeng.Event(id);
    }

    public bool CanPlayVideoAd()
    {
        return VideoAds.IsReady();
    }

    //看完视频后回调对应的界面
    public void PlayVideoAd(VideoAdPanelType type)
    {
        VideoAds.ShowVideo(() =>
        {
            switch (type)
            {
                case VideoAdPanelType.DailyLoginPanel:
                    GameManager.Instance.dailyLoginPanel.PlayAdsSuccess();
                    break;
                case VideoAdPanelType.EndPanel:
                    GameManager.Instance.endPanel.PlayAdsSuccess();
                    break;
                case VideoAdPanelType.CarPanelView:
                    GameManager.Instance.characterPanel.CharItemPlayAdsSuccess();
                    break;
            }
        });
    }

    //插屏广告 会员没有
    public void ShowInterstitial()
    {
        if (PlayerPrefs.GetInt("meltavik_vip", 0) > 0)
        {
            return;
        }
        VideoAds.ShowInterstitial();
    }
}
