/*
 * In-game HUD for a passenger level. On Show it reads the passenger total, draws divider marks
 * along the progress bar, and zeroes the picked-up (green) and delivered (white) sliders.
 * AddPassengerGet and AddPassengerOff advance these counts and show speech bubbles. A delivery
 * adds coins to GameManager.mCoin and announces the next passenger after a delay. The coin panel
 * is hidden while this HUD is up.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 游戏界面类
/// </summary>
public class GamePanel : BasePanel
{
    public UILabel curLevelLabel;//当前关卡
    public UILabel nextLevelLabel;//下一关卡

    public GameObject getMoneyEffectInWorld;//获取金币时进行append的对象
    //可获取乘客、已经送达乘客数两个进度条相关
    public GameObject progressAddSprite;//主题
    public Transform progressSpriteAnchor;//进度条的锚位
    public UISlider levelProgressGet;//绿色已经获取的进度条
    public UISlider levelProgressOff;//白色已经送达的进度条

    public GameObject topEmojiAnchor;//上方提示框锚位
    public UILabel topEmojiLabel;//上方提示框文字
    public GameObject centerEmojiAnchor;//中部提示框锚位
    public UILabel centerEmojiLabel;//中部提示框文字
    public UILabel coinLabel;//加金币动画

    public UILabel centerOnEmojiLabel;//特殊 位置不同

    public GameObject getOnAnchor;//松手提示锚位
    public GameObject getOffAnchor;//获取提示锚位

    private int passengerAllNum;    //乘客总数
    private int passengerNumGet;    //已获取人数
    private int passengerNumOff;    //已卸下人数

    private float progressLength = 420;//进度条长度420
    private float progressInit = -210;//进度条头-210

    private void Start()
    {
    }

    /**
     * 面板展示
     */
    public override void Show(bool direct = false)
    {
        base.Show(direct);
        //隐藏金币动画面板
        GameManager.Instance.coinPanel.SetActive(false);

        // Read fresh on each Show, so the counters and sliders start from zero every level.
        passengerAllNum = GameManager.Instance.mLevel.passengerNum;//乘客总数
        passengerNumGet = 0;
        passengerNumOff = 0;

        //销毁主题锚位的所有子项
        if (progressSpriteAnchor != null)
        {
            // Destroy is deferred to the end of the frame, so childCount and the indexes stay
            // valid during this loop.
            for (int i = 0; i < progressSpriteAnchor.childCount; i++)
            {
                Destroy(progressSpriteAnchor.GetChild(i).gameObject);
            }
        }

        //显示进度条
        if (passengerAllNum > 1)
        {
            // Draws passengerAllNum-1 marks evenly along the 420-unit bar starting at -210. With 4
            // passengers the gap is 105, giving marks at -105, 0 and 105. With 1 passenger there
            // are no marks.
            float gap = progressLength / passengerAllNum;
            for (int i = 1; i < passengerAllNum; i++)
            {
                //加进度条
                GameObject item = Instantiate<GameObject>(progressAddSprite);
                item.transform.parent = progressSpriteAnchor;
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = new Vector3(progressInit + i * gap, 0.0f, 0.0f);
            }
        }

        levelProgressGet.value = 0.0F;
        levelProgressOff.value = 0.0F;

        curLevelLabel.text = GameManager.PlayerLevel.ToString();
        nextLevelLabel.text = (GameManager.PlayerLevel + 1).ToString();
    }

    /**
     * 面板关闭
     * */
    public override void Hide(bool direct = false)
    {
        base.Hide(direct);
        //打开使得金币动能使能
        GameManager.Instance.coinPanel.SetActive(true);
    }

    /**
     * 获取一个乘客时
     * */
    public void AddPassengerGet()
    {
        passengerNumGet++;
        //绿色条上升
        levelProgressGet.value = (float)passengerNumGet / passengerAllNum;
        string[] content = { "Going to the ", "Get me to the " };
        string emoji = "Home";//提示的内容 送回家
        // Indexed by the delivered count, which points at the passenger not yet dropped off. A
        // target not listed keeps "Home".
        switch (GameManager.Instance.mLevel.passengers[passengerNumOff].busStationTarget)
        {
            case BusStationTarget.AnotherStation:
                emoji = "Next Station";
                break;
            case BusStationTarget.Television:
                emoji = "TV Station";
                break;
            case BusStationTarget.Supermarket:
                emoji = "Supermarket";
                break;
            case BusStationTarget.ClubHouse:
                emoji = "ClubHouse";
                break;
            case BusStationTarget.Church:
                emoji = "Church";
                break;
            case BusStationTarget.TajMahal:
                emoji = "Taj Mahal";
                break;
            case BusStationTarget.Mosque:
                emoji = "Mosque";
                break;
            case BusStationTarget.Home:
                emoji = "Home";
                break;
            case BusStationTarget.MumBai:
                emoji = "MumBai Landmark";
                break;
            case BusStationTarget.FruitShop:
                emoji = "FruitShop";
                break;
        }
        //显示表情
        if (UnityEngine.Random.Range(0, 10) < 4)
        {
            ShowCenterEmoji(content[UnityEngine.Random.Range(0, content.Length)] + emoji, 0, false);
        }
    }

    /**
     * 送下一个乘客时
     * */
    public void AddPassengerOff()
    {
        passengerNumOff++;
        //白色条上升
        levelProgressOff.value = (float)passengerNumOff / passengerAllNum;

        //奖励金币随机数
        int addCoin = 30 + UnityEngine.Random.Range(0, 10) + (GameManager.PlayerLevel / 10) * 10;
        // Adds to the level's earnings, which EndPanel later animates and credits.
        GameManager.Instance.mCoin += addCoin;
        GameObject eitem = Instantiate<GameObject>(getMoneyEffectInWorld);
        eitem.transform.position = GameManager.Instance.mPlayer.transform.position;
        string[] content = { "5 stars!", "Great Conversation", "Excellent Service", "Cool Car", "Very Nice", "No Complaints!", "Expert Navigation", "Professional", "Clean Car", "Very Nice" };
        string[] getMsg = { "C'mon,let's get going!", "Pick me up!", "Hurry,I'm late!", "Give me a lift!", "Come get me!" };
        //显示面板
        ShowCenterEmoji(content[UnityEngine.Random.Range(0, content.Length)], addCoin);
        //显示下一个乘客的信息
        if (passengerNumOff < GameManager.Instance.mLevel.passengerNum)
        {
            StartCoroutine(DelayAction(2.5f, () =>
            {
                SoundManager.Instance.PlaySoundByType(GameSoundType.NewPassenger);//上车时的音效
                ShowTopEmoji(getMsg[UnityEngine.Random.Range(0, getMsg.Length)]);//提示下一个乘客
            }));
        }
    }

    /**
     * 展示中间提示框
     * @para msg:中间提示框内容
     * @para coin:获得的金币
     * @para isOff:是否获取
     * */
    public void ShowCenterEmoji(string msg, int coin, bool isOff = true)
    {
        //显示中间提示框
        centerEmojiAnchor.SetActive(true);
        // Enabling the tween and rewinding it replays the pop-in on every call, even while the
        // bubble is already showing.
        centerEmojiAnchor.GetComponent<TweenScale>().enabled = true;
        //开始缩放过程
        centerEmojiAnchor.GetComponent<TweenScale>().ResetToBeginning();
        //显示位置修正
        if (Mathf.Abs(GameManager.Instance.mPlayer.transform.localRotation.eulerAngles.y) < 100)
        {
            //y旋转角度为90度时的调转
            centerEmojiAnchor.transform.localPosition = new Vector3(100.0f, 20, 0);
        }
        else
        {
            //y旋转角度为-90度时
            centerEmojiAnchor.transform.localPosition = new Vector3(-100.0f, 20, 0);
        }
        centerEmojiLabel.text = msg;
        // Both labels get the same text.
        centerOnEmojiLabel.text = msg;
        //获取乘客或者下车金币获得的动画
        if (coin > 0)//获取金币的提示显示
        {
            coinLabel.gameObject.SetActive(true);
            coinLabel.text = "+" + coin + "$";
        }
        else
        {
            coinLabel.gameObject.SetActive(false);
        }


        // Exactly one of the two hints shows: get-on when isOff is false, get-off otherwise.
        getOnAnchor.SetActive(!isOff);
        getOffAnchor.SetActive(isOff);
    }

    /**
     * 上方提示框显示
     * */
    public void ShowTopEmoji(string msg)
    {
        topEmojiAnchor.SetActive(true);
        topEmojiAnchor.GetComponent<TweenScale>().enabled = true;
        //开始缩放过程
        topEmojiAnchor.GetComponent<TweenScale>().ResetToBeginning();

        topEmojiLabel.text = msg;
    }

    /**
     * 点击暂停按钮
     * */
    public void ButtonPause()
    {
        GameManager.Instance.pausePanel.Show();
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
