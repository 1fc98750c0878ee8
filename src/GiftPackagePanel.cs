/*
 * Shows and hides its own GameObject, with a close button that hides it and a coroutine that runs
 * a callback after a delay.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 礼包界面类
/// </summary>
public class GiftPackagePanel : MonoBehaviour
{
    //进游戏Awake前
    private void Start()
    {
    }

    /**
     * 礼包面板展示
     */
    public void Show()
    {
        gameObject.SetActive(true);
    }

    /**
     * 礼包面板隐藏
     */
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /**
     * 礼包面板关闭按钮点击
     * */
    public void ButtonClose()
    {
        Hide();
        
    }

    /**
     * 延迟执行
     * */
    public IEnumerator DelayAction(float dtime, System.Action callback)
    {
        // The callback runs only if the object stays active for the whole wait.
        yield return new WaitForSeconds(dtime);
        callback();
    }
}
