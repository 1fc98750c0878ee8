/*
 * Base for panels: Show activates the panel's object and Hide deactivates it, ignoring direct.
 */
using UnityEngine;

/// <summary>
/// 界面基类
/// </summary>
public class BasePanel : MonoBehaviour
{
    //面板展示
    public virtual void Show(bool direct = false)
    {
        gameObject.SetActive(true);
    }

    //面板隐藏
    public virtual void Hide(bool direct = false)
    {
        gameObject.SetActive(false);
    }
}
