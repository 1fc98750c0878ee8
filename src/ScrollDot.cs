/*
 * One garage page dot, whose tag shows while its page is current.
 */
using UnityEngine;

/// <summary>
/// 车库底部的页面点
/// </summary>
public class ScrollDot : MonoBehaviour
{
    public GameObject dotTag;//当前页的标记

    public void ShowDotTag(bool show)
    {
        dotTag.SetActive(show);
    }
}
