/*
 * Central game state: a singleton, set in Awake, that holds the panels, the level and the player's
 * car. Level, gacha count and coin total live in PlayerPrefs, so they outlast a run. UpdateCoin
 * writes the coin total and refreshes the label each time, and Start calls it with 0 to show the
 * stored amount. StartNewGame fills the level with random passengers. GameOver passes from the
 * game panel to the end panel, and GameReset passes from the end panel back to the menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 游戏管理类
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public const int MaxPlayerLevel = 999;//最高等级
    public static string mCurrentCharId;//当前车辆

    //面板
    public MenuPanel menuPanel;
    public GamePanel gamePanel;
    public EndPanel endPanel;
    public CharacterPanel characterPanel;
    public SettingPanel settingPanel;
    public PausePanel pausePanel;
    public DailyLoginPanel dailyLoginPanel;
    public GameObject coinPanel;//金币面板
    public UILabel coinLabel;//金币数

    public Level mLevel;//关卡
    public GameObject mPlayer;//玩家的车
    public int mCoin;//本关获得的金币

    //当前等级
    public static int PlayerLevel
    {
        get { return PlayerPrefs.GetInt("PlayerLevel", 1); }
        set { PlayerPrefs.SetInt("PlayerLevel", value); }
    }

    //随机解锁的次数
    public static int GachaIndex
    {
        get { return PlayerPrefs.GetInt("GachaIndex", 0); }
        set { PlayerPrefs.SetInt("GachaIndex", value); }
    }

    //金币总数
    public static int Coin
    {
        get { return PlayerPrefs.GetInt("Coin", 0); }
    }

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        UpdateCoin(0);
    }

    //今天的奖励是否还没领取
    public bool CheckDailyGift()
    {
        // The gift is due whenever the stored day differs from today's short date string, so a day
        // never stored also counts as due.
        return PlayerPrefs.GetString("GetDailyGiftDay", string.Empty) != DateTime.Now.Date.ToShortDateString();
    }

    //增减金币并显示
    public void UpdateCoin(int add)
    {
        PlayerPrefs.SetInt("Coin", Coin + add);
        coinLabel.text = Coin.ToString();
    }

    //开始新的一关 每10级多一个乘客
    public void StartNewGame()
    {
        mCoin = 0;
        // Three passengers, plus one for every ten levels: levels 1 to 10 give 3, level 11 gives 4
        // and level 25 gives 5.
        mLevel.passengerNum = 3 + (PlayerLevel - 1) / 10;
        mLevel.passengers = new List<Passenger>();
        for (int i = 0; i < mLevel.passengerNum; i++)
        {
            mLevel.passengers.Add(new Passenger { busStationTarget = (BusStationTarget)UnityEngine.Random.Range(0, 10) });
        }
    }

    //回到菜单
    public void GameReset()
    {
        endPanel.Hide();
        menuPanel.Show();
    }

    //关卡结束
    public void GameOver(bool success)
    {
        gamePanel.Hide();
        endPanel.Show(success);
    }
}
