/*
 * Runs the car selection screen, laying the cars out in pages of six, with coin-bought cars first
 * and ad-unlocked cars after them, plus a dot per page and a counter of unlocked cars. InitUI
 * builds the pages, items, dots and page positions once per process, guarded by the static isInit,
 * and Show then restores the last selected page. Swipe input runs as a chain of coroutines:
 * WaitInput waits for a press, SelectDirection reads the drag, and MoveToPoint slides to the
 * chosen page and restarts WaitInput. On coin pages a paid draw (ButtonRandomCar, then RandCar)
 * flashes through the page's items and unlocks where it stops. isRandChar blocks closing, swiping
 * and a second draw while a draw runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 车辆列表界面类
/// </summary>
public class CharacterPanel : BasePanel
{

    //标记是否初始化过
    private static bool isInit = false;

    //各个需要在界面更新内容的控件
    public UILabel unLockNumLabel;
    public BoxCollider triggerCollider;
    public GameObject selectCarMesh;
    public Transform characterAnchor;//角色
    public UICharacterItem characterItem;//角色Item
    public GameObject dotAnchor;//底部点
    public ScrollDot dotItem;//每个点

    //底部按钮
    public GameObject bottomButtonAnchor;
    public UILabel coinCostLabel;
    /// <summary>
    /// Price of a draw on any coin page after the first one; only element 0 is read.
    /// </summary>
    private int[] coinCost = { 2000, 2000 };
    /// <summary>
    /// Price of a draw on the first page, indexed by GachaIndex and clamped to the last entry:
    /// GachaIndex 0 gives 500, 3 gives 1200, and 7 still gives 1200.
    /// </summary>
    private int[] coinCostFirst = { 500, 800, 1000, 1200 };

    ///点击控制
    public PressBt pressArea;

    //特性
    [HideInInspector]
    public List<ScrollDot> scrollDots = new List<ScrollDot>();
    [HideInInspector]
    public List<UICharacterItem> characterItems = new List<UICharacterItem>();
    //车辆prefab
    public List<Character> playerPrefabs;
    /// <summary>
    /// Set while a random unlock is spinning; closing, swiping and another draw are ignored until
    /// it clears.
    /// </summary>
    private bool isRandChar = false;
    /// <summary>
    /// Count of coin-sold pages; a page index below it shows the draw button.
    /// </summary>
    private int randGetNum;
    public ParticleSystem gachaRewardParticle;
    /// <summary>
    /// Page i sits at x = i*900 under characterAnchor, and the anchor moves to -i*900 to centre it.
    /// </summary>
    private float charGap = 900.0f;
    /// <summary>
    /// Item whose ad was requested, kept until CharItemPlayAdsSuccess reports the ad finished.
    /// </summary>
    private UICharacterItem characterAdsItem;

    /// <summary>
    /// Cleared when SelectDirection ends a gesture, which stops both input loops until MoveToPoint
    /// sets it again.
    /// </summary>
    private bool waitInput = true;         //等待输入

    private GameObject selectItem;         //当前选择的item
    private int indexSelect = 0;           //当前选择第几个
    /// <summary>
    /// Page shown before the current move, so MoveToPoint can rescale it together with the new one.
    /// </summary>
    private int latestIndexSelect = 0;     //鼠标点击时的值
    /// <summary>
    /// Pointer position at press time; SelectDirection measures the swipe from it.
    /// </summary>
    private Vector3 getMousePos;           //鼠标点击时的值
    private List<GameObject> listItems = new List<GameObject>();
    private List<Vector3> points = new List<Vector3>();

    //进游戏一次、
    private void Start()
    {
    }

    //显示面板
    public void Show()
    {
        gameObject.SetActive(true);
        CameraManager.instance.SwitchToCarport(true);

        //如果没有进行过初始化操作  则进行初始化操作
        if (!isInit)
        {
            UnityEngine.Debug.Log("==============init");
            // Pages are built only on the first Show in the process, because isInit is static;
            // later shows reuse the same objects.
            InitUI();
            isInit = true;
        }

        //定位 背景不会刷新
        characterAnchor.localPosition = points[indexSelect];
        latestIndexSelect = indexSelect;
        ChangeUIState();
        //等待输入
        StartCoroutine(WaitInput());
    }

    //关闭面板
    public void Hide()
    {
        gameObject.SetActive(false);
        CameraManager.instance.SwitchToGame(true);
    }

    /**
     * 点击返回按钮
     * */
    public void ButtonColse()
    {
        //操作中直接无效果
        if (isRandChar)
        {
            return;
        }
        // Returns to the menu only when no draw is spinning.
        Hide();
        GameManager.Instance.menuPanel.Show(false);
    }


    //右下角数字
    private void ChangeUIState()
    {
        // Highlights only the dot of the current page.
        for (int i = 0; i < scrollDots.Count; i++)
        {
            if (i == indexSelect)
            {
                scrollDots[i].ShowDotTag(true);
            }
            else
            {
                scrollDots[i].ShowDotTag(false);
            }
        }
        // The draw button appears only on coin pages; ad pages unlock per item instead.
        if (indexSelect < randGetNum)
        {
            bottomButtonAnchor.SetActive(true);
            if (indexSelect <= 0)
            {
                // Uses the same clamped lookup as ButtonRandomCar, so the label matches the amount
                // charged.
                coinCostLabel.text = coinCostFirst[GameManager.GachaIndex < coinCostFirst.Length ? GameManager.GachaIndex : coinCostFirst.Length - 1].ToString();
            }
            else
            {
                coinCostLabel.text = coinCost[0].ToString();
            }
        }
        else
        {
            bottomButtonAnchor.SetActive(false);
        }

        //解锁汽车数量
        unLockNumLabel.text = DataManager.Instance.GetUnlockCharacterNum() + "/" + playerPrefabs.Count;
    }
    //Init UI
    public void InitUI()
    {
        // Starts every list empty before filling it.
        listItems = new List<GameObject>();
        characterItems = new List<UICharacterItem>();
        points = new List<Vector3>();
        scrollDots = new List<ScrollDot>();


        List<Character> coinSellPrefabs = new List<Character>();
        List<Character> adsSellPrefabs = new List<Character>();

        //清空
        coinSellPrefabs.Clear();
        adsSellPrefabs.Clear();
        // Splits the prefabs by IsAdsSell and keeps the inspector order within each group.
        for (int i = 0; i < playerPrefabs.Count; i++)
        {
            if (playerPrefabs[i].IsAdsSell)
            {
                adsSellPrefabs.Add(playerPrefabs[i]);
            }
            else
            {
                coinSellPrefabs.Add(playerPrefabs[i]);
            }
        }


        //页面数
        int listNum = (coinSellPrefabs.Count + 5) / 6;
        int adsListNum = (adsSellPrefabs.Count + 5) / 6;

        randGetNum = listNum;
        //总页面
        int allListNum = listNum + adsListNum;

        // Dots are 40 units apart and centred on x = 0. With 4 pages, moveX = -(1*40) - 20 = -60,
        // giving -60, -20, 20, 60. With 3 pages, moveX = -40, giving -40, 0, 40.
        float moveX = 0;
        //间距40 中心
        if (allListNum % 2 == 0)
        {
            moveX = -1 * (allListNum / 2 - 1) * 40 - 20;
        }
        else
        {
            moveX = -1 * (allListNum / 2) * 40;
        }

        //创建每个页面
        int panelIndex;

        for (int i = 0; i < listNum; i++)
        {
            GameObject oitem = new GameObject("Panel_" + i);
            oitem.transform.parent = characterAnchor;
            oitem.transform.localPosition = new Vector3(i * charGap, 0.0f, 0.0f);
            oitem.transform.localScale = Vector3.one;



            //需要创建的角色数
            if (coinSellPrefabs.Count > 6 * (i + 1))
            {
                panelIndex = 6 * (i + 1);

            }
            else
            {
                panelIndex = coinSellPrefabs.Count;
            }

            for (int j = 6 * i; j < panelIndex; j++)
            {
                UICharacterItem item = Instantiate<UICharacterItem>(characterItem);
                item.name = coinSellPrefabs[j].id;
                item.transform.parent = oitem.transform;
                item.transform.localScale = Vector3.one;
                // Coin cars start with the plain lock; ad cars start with the ad lock.
                item.lockIcon.SetActive(true);
                item.lockAds.SetActive(false);
                item.InitItem(coinSellPrefabs[j]);
                // Grid of 3 columns by 2 rows. Because 6i is a multiple of 3, j%3-1 gives column x
                // values -235, 0, 235. For j = 7 on page 1: 7%3-1 = 0, so x = 0, and 7 < 9 puts it
                // in the top row at y = 115.
                if (j < 6 * i + 3)
                {
                    item.transform.localPosition = new Vector3((j % 3 - 1) * 235, 115, 0);
                }
                else
                {
                    item.transform.localPosition = new Vector3((j % 3 - 1) * 235, -115, 0);
                }
                // characterItems holds all coin items in order and then the ad items, so index
                // indexSelect*6+k in RandCar is item k of coin page indexSelect.
                characterItems.Add(item);
            }

            listItems.Add(oitem);
            // Target anchor position that centres this page.
            points.Add(new Vector3(-1 * i * charGap, 0.0f, 0.0f));

            //点
            ScrollDot dot = Instantiate<ScrollDot>(dotItem);
            dot.transform.parent = dotAnchor.transform;
            dot.transform.localPosition = new Vector3(moveX + i * 40, 0.0f, 0.0f);
            dot.transform.localScale = Vector3.one;
            scrollDots.Add(dot);
        }


        for (int i = 0; i < adsListNum; i++)
        {
            // Ad pages continue the numbering after the coin pages, so names, positions, points
            // and dots are all offset by listNum.
            GameObject oitem = new GameObject("Panel_" + (i + listNum));
            oitem.transform.parent = characterAnchor;
            oitem.transform.localPosition = new Vector3((i + listNum) * charGap, 0.0f, 0.0f);
            oitem.transform.localScale = Vector3.one;

            //需要创建的角色数
            if (adsSellPrefabs.Count > 6 * (i + 1))
            {
                panelIndex = 6 * (i + 1);

            }
            else
            {
                panelIndex = adsSellPrefabs.Count;
            }

            for (int j = 6 * i; j < panelIndex; j++)
            {
                UICharacterItem item = Instantiate<UICharacterItem>(characterItem);
                item.name = adsSellPrefabs[j].id;
                item.transform.parent = oitem.transform;
                item.transform.localScale = Vector3.one;
                item.lockIcon.SetActive(false);
                item.lockAds.SetActive(true);
                item.InitItem(adsSellPrefabs[j]);
                if (j < 6 * i + 3)
                {
                    item.transform.localPosition = new Vector3((j % 3 - 1) * 235, 115, 0);
                }
                else
                {
                    // The bottom row of ad items sits at y -130, not -115.
                    item.transform.localPosition = new Vector3((j % 3 - 1) * 235, -130, 0);   //广告车
                }
                characterItems.Add(item);
            }

            listItems.Add(oitem);
            points.Add(new Vector3(-1 * (i + listNum) * charGap, 0.0f, 0.0f));

            //点
            ScrollDot dot = Instantiate<ScrollDot>(dotItem);
            dot.transform.parent = dotAnchor.transform;
            dot.transform.localPosition = new Vector3(moveX + (i + listNum) * 40, 0.0f, 0.0f);
            dot.transform.localScale = Vector3.one;
            scrollDots.Add(dot);
        }

        // Starts with page 0 centred; Show then moves to the remembered page.
        characterAnchor.localPosition = Vector3.zero;
        for (int i = 0; i < listItems.Count; i++)
        {
            points.Add(new Vector3(-1 * i * charGap, 0.0f, 0.0f));
        }

        //设置交通工具的中心
        SetCenterCharMesh();
    }

    //SetCenterCharMesh
    public void SetCenterCharMesh()
    {
        // Stays at 0, the first prefab, when no id matches GameManager.mCurrentCharId.
        int selectIndex = 0;
        for (int i = 0; i < playerPrefabs.Count; i++)
        {
            if (playerPrefabs[i].id == GameManager.mCurrentCharId)
            {
                selectIndex = i;
                break;
            }
        }
        // Copies both the mesh and the material from the matching prefab.
        selectCarMesh.GetComponent<MeshFilter>().mesh = playerPrefabs[selectIndex].charMesh;
        selectCarMesh.GetComponent<MeshRenderer>().material = playerPrefabs[selectIndex].charMeshShader;
    }

    //随机解锁一个角色
    IEnumerator RandCar()
    {
        // Set before anything else, so the close button, swipes and further draws ignore input
        // until the end.
        isRandChar = true;
        //随机次数
        int randStep = 15;
        // Number of items the draw can land on: the coin cars from the start of the selected page,
        // held at 6.
        int randMax = 6;
        int randIndex = 0;
        //需要创建的物品数
        if (playerPrefabs.FindAll(c => !c.IsAdsSell).Count - indexSelect * 6 > 6)
        {
            randMax = 6;
        }
        else
        {
            randMax = playerPrefabs.FindAll(c => !c.IsAdsSell).Count - indexSelect * 6;
        }
        while (randStep > 0)
        {
            //每一帧状态同步
            for (int i = 0; i < characterItems.Count; i++)
            {
                // Calling without an argument clears every item's highlight, so only the item
                // chosen next stays marked this step.
                characterItems[i].RandSelectItem();
            }

            //取随机数 围绕缩放那里
            randIndex = indexSelect * 6 + UnityEngine.Random.Range(0, randMax);
            // For the last four of the 15 steps, on the first page, while GachaIndex is at most 1
            // (ButtonRandomCar has already incremented it), the first item of the page is skipped.
            if (GameManager.GachaIndex <= 1 && randStep < 5 && indexSelect <= 0)
            {
                //随机从第二个角色开始
                randIndex = indexSelect * 6 + UnityEngine.Random.Range(1, randMax);
            }
            //缩放那里
            characterItems[randIndex].RandSelectItem(true);

            //取随机数
            randStep--;

            //随机时的音效
            SoundManager.Instance.PlaySoundByType(GameSoundType.GachaReward);
            // 15 steps at 0.15 s each make a spin of about 2.25 s.
            yield return new WaitForSeconds(0.15f);
        }

        //停留一下最后的结果 0.3秒
        yield return new WaitForSeconds(0.3f);

        //解锁
        characterItems[randIndex].UnLockItem();
        ChangeUIState();


        yield return new WaitForSeconds(0.3f);

        //解锁时的音效、特效
        SoundManager.Instance.PlaySoundByType(GameSoundType.PurchaseOk);
        gachaRewardParticle.gameObject.SetActive(true);
        gachaRewardParticle.Play();
        //停留一下最后的结果


        yield return new WaitForSeconds(0.5f);
        // After about 3.35 s in total, the panel accepts input again.
        isRandChar = false;

    }

    /**
     * 随机获得一个角色
     */
    public void ButtonRandomCar()
    {
        //操作中直接无效果
        if (isRandChar)
        {
            return;
        }
        int cost = 0;
        // The price follows the same rule as ChangeUIState: the first page uses the escalating
        // table, other pages use the flat price.
        if (indexSelect <= 0)
        {
            cost = coinCostFirst[GameManager.GachaIndex < coinCostFirst.Length ? GameManager.GachaIndex : coinCostFirst.Length - 1];
        }
        else
        {
            cost = coinCost[0];
        }

        // Too few coins plays the error sound and leaves GachaIndex and the coin balance
        // unchanged.
        if (GameManager.Coin < cost)
        {
            //报错声
            SoundManager.Instance.PlaySoundByType(GameSoundType.ButtonWrong);
            return;
        }
        SDKManager.Instance.UmengGameEvent("GachaCar");//开始操作
        // Incremented before the spin, so the next draw already uses the next price and RandCar
        // sees the new count.
        GameManager.GachaIndex++;
        //花费金币
        GameManager.Instance.UpdateCoin(-cost);

        //开始转
        StopCoroutine(RandCar());
        StartCoroutine(RandCar());

    }

    /**
     * 点击解锁一个角色
     */
    public void ButtonCharItemAds(UICharacterItem characterItem)
    {
        // The item is remembered even when no ad can play.
        characterAdsItem = characterItem;
        if (SDKManager.Instance.CanPlayVideoAd())
        {
            SDKManager.Instance.PlayVideoAd(VideoAdPanelType.CarPanelView);
        }
    }

    /**
     * 播放广告完成回调
     */
    public void CharItemPlayAdsSuccess()
    {
        // Stays null until an ad item has been tapped, so a stray callback does nothing.
        if (characterAdsItem != null)
        {
            characterAdsItem.CharItemPlayAdsSuccess();
        }
    }

    //成功解锁一辆新的汽车
    public void UnlockCarSuccess()
    {
        // Refreshes the unlock counter after an ad unlock, then plays the same sound and particle
        // as a draw.
        ChangeUIState();
        //解锁时的音效、特效
        SoundManager.Instance.PlaySoundByType(GameSoundType.PurchaseOk);
        gachaRewardParticle.gameObject.SetActive(true);
        gachaRewardParticle.Play();
    }

    public void ButtonAds()
    {
        if (SDKManager.Instance.CanPlayVideoAd())
        {
            SDKManager.Instance.PlayVideoAd(VideoAdPanelType.Default);
        }
    }

    /**
     * 延迟执行的方法
     */
    public IEnumerator DelayAction(float dtime, Action callback)
    {
        yield return new WaitForSeconds(dtime);
        // The callback runs on the frame the wait ends, as long as this object is still active.
        callback();
    }

    //等待点击
    private IEnumerator WaitInput()
    {
        bool input = false;
        // Polls once per frame for a left press that starts with no draw spinning and the press
        // area not held.
        while (!input && waitInput)
        {
            //当不处于随机解锁角色且未按下重置角色按钮、轮盘转动
            if (!isRandChar && !pressArea.isPressing && Input.GetMouseButtonDown(0))//（0:left, 1:right, 2:middle）
            {
                getMousePos = Input.mousePosition;
                input = true;
            }
            yield return 0;
        }
        // Hands the press to SelectDirection, which measures its drag.
        StartCoroutine(SelectDirection());
    }
    //判断方向
    private IEnumerator SelectDirection()
    {
        bool input = false;
        while (!input && waitInput)
        {
            // Dragging more than 40 px left moves to the next page, clamped at the last one.
            // Dragging right more than 40 px moves back, clamped at 0.
            if (Input.mousePosition.x - getMousePos.x < -40 && !pressArea.isPressing)
            {
                indexSelect++;
                if (indexSelect >= listItems.Count - 1)
                {
                    indexSelect = listItems.Count - 1;
                }
                waitInput = false;
                input = true;
            }
            if (Input.mousePosition.x - getMousePos.x > 40 && !pressArea.isPressing)
            {
                indexSelect--;
                if (indexSelect <= 0)
                {
                    indexSelect = 0;
                }
                waitInput = false;
                input = true;
            }
            //点击
            if (Input.GetMouseButtonUp(0) && !pressArea.isPressing)
            {
                //判断是否是点击
                waitInput = false;
                input = true;
            }
            yield return 0;
        }
        StartCoroutine(MoveToPoint());
    }

    //轮盘移动
    private IEnumerator MoveToPoint()
    {
        // Each frame covers 10*deltaTime of the remaining gap. The loop stops once within 3 units,
        // and the position is then snapped exactly.
        while (Vector3.Distance(characterAnchor.localPosition, points[indexSelect]) > 3)
        {
            characterAnchor.localPosition = Vector3.Lerp(characterAnchor.localPosition, points[indexSelect], 10 * Time.deltaTime);
            //缩放
            listItems[latestIndexSelect].gameObject.transform.localScale = Vector3.Lerp(listItems[latestIndexSelect].gameObject.transform.localScale, Vector3.one * 1f, 10 * Time.deltaTime);
            listItems[indexSelect].gameObject.transform.localScale = Vector3.Lerp(listItems[indexSelect].gameObject.transform.localScale, Vector3.one * 1f, 10 * Time.deltaTime);
            yield return 0;
        }
        characterAnchor.localPosition = points[indexSelect];
        // Records the page that is now shown, updates the dots and button, and reopens input for
        // the next gesture.
        latestIndexSelect = indexSelect;
        //状态同步
        ChangeUIState();
        waitInput = true;

        StartCoroutine(WaitInput());
    }
}
