/*
 * End-of-level screen. It shows the current and next level, a win or fail title, and the level's
 * coin earnings counting up from zero, then credits those coins once the count finishes. A win
 * below the maximum level raises PlayerLevel and posts it to the leaderboard. A finished video ad
 * credits the earnings again and resets the game after 0.8 s. Hiding shows an interstitial.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 游戏结束界面类
/// </summary>
public class EndPanel : BasePanel
{
    public GameObject levelTag;    //关卡标记 只有过关才显示
    public UILabel curLevelLabel;  //当前等级
    public UILabel nextLevelLabel; //下一个等级
    public UILabel titleLabel;     //双倍领取奖励的标题
    public UILabel levelTitleLabel;//关卡完成提示
    public UILabel coinGameLabel;  //游戏赚取总数
    public GameObject videoAdsButton;  //双倍领取的按钮

    //进游戏Awake前
    private void Start()
    {
    }

    /**
     * 面板展示
     */
    public void Show(bool success, bool direct = false)
    {
        base.Show(direct);
        //当前关卡数
        curLevelLabel.text = GameManager.PlayerLevel.ToString();
        //下一个关卡数
        nextLevelLabel.text = (GameManager.PlayerLevel + 1).ToString();
        //若过关则显示下一级标记
        levelTag.SetActive(success);
        //关卡开始时把游戏中获得的奖励清空
        coinGameLabel.text = string.Empty + 0;
        //金币的动画效果
        StartCoroutine(ShowCoinAnim(0, GameManager.Instance.mCoin, coinGameLabel));

        if (success)//已通关
        {
            //胜利时的音效
            SoundManager.Instance.PlaySoundByType(GameSoundType.ScreenWin);
            titleLabel.text = "Whoops!";
            //提示过关
            levelTitleLabel.text = string.Format("Level {0} completed!", GameManager.PlayerLevel);

            //未满级则升级并上传分数
            if (GameManager.PlayerLevel < GameManager.MaxPlayerLevel)
            {
                // Only a win below MaxPlayerLevel raises the level, and the raised value is the
                // one sent to the leaderboard.
                GameManager.PlayerLevel++;
                //上传分数
                SDKManager.Instance.SendLeaderboard("YOUR_LEADERBOARD_ID", GameManager.PlayerLevel);
            }

        }
        else
        {
            //失败时的音效
            SoundManager.Instance.PlaySoundByType(GameSoundType.ScreenFail);
            titleLabel.text = "Sorry!";
            //提示失败
            levelTitleLabel.text = string.Format("Level {0} uncompleted!", GameManager.PlayerLevel);

        }

        //有收获金币
        if (GameManager.Instance.mCoin > 0)
        {
            //显示双倍领取的按钮
            videoAdsButton.SetActive(true);//展示按钮  按钮进行广告检查
        }
        else
        {
            //按钮隐藏
            videoAdsButton.SetActive(false);
        }
    }

    //面板隐藏
    public override void Hide(bool direct = false)
    {
        base.Hide(direct);

        //隐藏时播放插屏广告
        SDKManager.Instance.ShowInterstitial();

    }

    /**
     * 获取金币时的动画
     * lastcoin当前金币数
     * add需要新增的金币数
     * coinLabel需要展示的位置
     * */
    IEnumerator ShowCoinAnim(int lastcoin, int add, UILabel coinLabel)
    {
        //获取金币数大于2
        if (Mathf.Abs(add) > 2)
        {
            float time = 0.8f;//显示的时间
            // The count moves add/40 per 0.02 s tick, and at least ±1. For add = 200 it moves 5
            // per tick. For add = 30, 30/40 = 0 becomes 1.
            int addcount = add / 40;//平均显示
            if (Mathf.Abs(addcount) < 1)
            {
                if (addcount >= 0)
                {
                    addcount = 1;
                }
                else
                {
                    addcount = -1;
                }
            }
            int count = lastcoin;//累加金额用
            // The timer runs from 0.8 down in 0.02 steps, about 41 ticks, so small amounts can
            // overshoot before the final line corrects them.
            while (time >= 0)
            {
                count += addcount;
                //金币数据更新
                coinLabel.text = string.Empty + count;
                time -= 0.02f;
                yield return new WaitForSeconds(0.02f);
            }

        }
        //获取金币小于2个的时候 把剩下分数展示
        coinLabel.text = string.Empty + (lastcoin + add);
        // The coins are credited here, once the display has reached its final value.
        GameManager.Instance.UpdateCoin(add);
    }

    /**
     * 重新进行关卡
     * */
    public void RestartGame()
    {
        GameManager.Instance.GameReset();
    }

    /**
     * 播放视频广告
     * */
    public void ButtonAds()
    {
        if (SDKManager.Instance.CanPlayVideoAd())
        {
            SDKManager.Instance.PlayVideoAd(VideoAdPanelType.EndPanel);
        }
    }

    /**
     * 视频播放成功回调
     * 金币双倍
     * 并进入下一个关卡
     *
     * */
    public void PlayAdsSuccess()
    {
        // Credits the level earnings a second time on top of the credit from ShowCoinAnim, which
        // doubles the reward.
        GameManager.Instance.UpdateCoin(GameManager.Instance.mCoin);
        SDKManager.Instance.UmengGameEvent("GetDoubleReward");
        // The 0.8 s delay matches the length of the coin animation before the game resets.
        StartCoroutine(DelayAction(0.8f, () => RestartGame()));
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
