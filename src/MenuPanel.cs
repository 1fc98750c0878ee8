/*
 * Main menu. It shows the player's level, offers the daily gift once per process shortly after
 * start, refreshes the level and the player's car on Show, and routes buttons to the game, car,
 * settings, leaderboard and VIP purchase flows.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// 游戏入口界面类
/// </summary>
public class MenuPanel : BasePanel
{
    public UILabel levelLabel; //当前等级

    /// <summary>
    /// Static, so the daily gift panel is offered at most once per process even when the menu
    /// starts again.
    /// </summary>
    private static bool isDailyGiftChecked = false;

    //进游戏Awake前
    private void Start()
    { 
        levelLabel.text = GameManager.PlayerLevel + string.Empty;

        // The flag is set only when a gift is due, so a later Start can still offer one that
        // becomes due.
        if (GameManager.Instance.CheckDailyGift() && !isDailyGiftChecked)
        {
            // The 0.15 s delay opens the gift panel after this frame's startup.
            StartCoroutine(DelayAction(0.15f, () => GameManager.Instance.dailyLoginPanel.Show(false)));
            isDailyGiftChecked = true;
        }
    }

    /**
     * 面板展示
     */
    public override void Show(bool direct = false)
    {

        base.Show(direct);
        //更新等级
        levelLabel.text = (GameManager.PlayerLevel) + string.Empty;

        //更新车辆
        GameManager.Instance.mLevel.UpdatePlayer();
    }

    /**
     * 面板隐藏
     * */
    public override void Hide(bool direct = false)
    {
        base.Hide(direct);
    }

    /**
     * 点击开始游戏按钮
     * */
    public void ButtonStartGame()
    {
        Hide(false);
        // Hides the menu first, then starts the new game, and only then shows the HUD.
        GameManager.Instance.StartNewGame();
        GameManager.Instance.gamePanel.Show(false);


    }

    /**
     * 点击角色选择按钮
     */
    public void ButtonCharacter()
    {
        Hide(false);
        GameManager.Instance.characterPanel.Show();

    }

    /**
     * 点击设置按钮
     * */
    public void ButtonSetting()
    {
        Hide(false);
        GameManager.Instance.settingPanel.Show(false);

    }

    /**
     * 点击排行榜按钮
     * */
    public void ButtonRank()
    {
        //是否已经连接gc服务器
        if (!SDKManager.Instance.GameServerIsConnected())
        {
            SDKManager.Instance.GameCenterConnect();
        }

        //显示排行榜面板
        SDKManager.Instance.ShowLeaderboards();
    }

    /**
     * 购买VIP
     * */
    public void ButtonPurchaseVIP()
    {
        //是否已经连接gc服务器
        if (!SDKManager.Instance.GameServerIsConnected())
        {
            SDKManager.Instance.GameCenterConnect();
        }

        //判断会员是否获取
        if (PlayerPrefs.GetInt("meltavik_vip",0) > 0)
        {
            return;
        }

        //购买会员
        SDKManager.Instance.Purchase("com.jalvano.pickme.noads", true);
    }

    /**
     * 延迟执行
     * */
    public IEnumerator DelayAction(float dtime, System.Action callback)
    {
        yield return new WaitForSeconds(dtime);
        callback();
    }
}
