/*
 * Daily login reward panel with a seven-day cycle. The claim count is kept in PlayerPrefs and
 * reduced modulo 7, icons mark claimed days, and the next day is highlighted. A claim, normal or
 * doubled after a video ad, adds coins, advances the count, saves the claim date and closes the
 * panel.
 */
using System;
using UnityEngine;

/**
 * 每日登陆界面类
 */
public class DailyLoginPanel : BasePanel
{
    public GameObject[] dailyIconUnGet;
    public GameObject[] dailyIconGet;
    public GameObject[] dailyIconEffect;
    private int gachaCoin;

    //领取奖励数
    private int getGiftNums;

    //每份奖励的金币数
    private int[] giftNums = { 300, 500, 600, 800, 800, 900, 1000 };

    private void Start()
    {
       
    }

    //面板显示
    public override void Show(bool direct = false)
    {
        //缩放的基类
        base.Show(direct);
        gameObject.SetActive(true);

        // A stored count of 9 becomes 9 % 7 = 2. Days 0 and 1 show as claimed, day 2 gets the
        // effect, and a claim pays giftNums[2] = 600, or 1200 when doubled.
        getGiftNums = PlayerPrefs.GetInt("GetDailyGiftNum", 0);
        getGiftNums = getGiftNums % 7;
        UpdateDailyIcon();
    }

    //更新UI效果
    void UpdateDailyIcon()
    {
        // Assumes each of the three icon arrays has at least 7 entries.
        for (int i = 0; i < 7; i++)
        {
            if (i < getGiftNums)
            {
                dailyIconUnGet[i].SetActive(false);
                dailyIconGet[i].SetActive(true);
            }
            else
            {
                dailyIconUnGet[i].SetActive(true);
                dailyIconGet[i].SetActive(false);
            }

            if (i == getGiftNums)
            {
                dailyIconEffect[i].SetActive(true);
            }
            else
            {
                dailyIconEffect[i].SetActive(false);
            }
        }
    }

    //隐藏
    public override void Hide(bool direct = false)
    {
        base.Hide(direct);
    }

    //领取每日奖励
    void GetDailyGift(int doubleGet = 0)
    {
        if (doubleGet == 1)
        {
            GameManager.Instance.UpdateCoin(giftNums[getGiftNums] * 2);
        }
        else
        {
            GameManager.Instance.UpdateCoin(giftNums[getGiftNums]);
        }


        //领取奖励时的金币音效
        SoundManager.Instance.PlaySoundByType(GameSoundType.CollectCoin);

        // The count is saved before the modulo, so 7 is stored after the last day and wraps to 0
        // on the next Show.
        getGiftNums++;
        PlayerPrefs.SetInt("GetDailyGiftNum", getGiftNums);

        DateTime dt = DateTime.Now.Date;
        // Saves the claim date as a date-only short string.
        PlayerPrefs.SetString("GetDailyGiftDay", dt.ToShortDateString());
        PlayerPrefs.Save();
        UpdateDailyIcon();
        Hide();

    }

    // 点击领取
    public void ButtonGetDailyGift()
    {
        // The event name uses the 1-based day number.
        SDKManager.Instance.UmengGameEvent("GetReward_Daily_" + (getGiftNums + 1));
        GetDailyGift();
    }

    //点击双倍领取
    public void ButtonDoubleGetDailyGift()
    {
        SDKManager.Instance.UmengGameEvent("GetDoubleReward_Daily_" + (getGiftNums + 1));
        if (SDKManager.Instance.CanPlayVideoAd())
        {
            SDKManager.Instance.PlayVideoAd(VideoAdPanelType.DailyLoginPanel);
        }
    }

    //回调
    public void PlayAdsSuccess()
    {
        // A finished ad pays the doubled amount.
        GetDailyGift(1);

        SDKManager.Instance.UmengGameEvent("GetDoubleReward_DailyPanel");
    }

    //点击关闭
    public void ButtonClose()
    {
        Hide(false);
    }
}
