using UnityEngine;

/// <summary>
/// 按下区域 按住时车库不滑动
/// </summary>
public class PressBt : MonoBehaviour
{
    public bool isPressing;//是否按住

    //NGUI的按下事件
    private void OnPress(bool isPressed)
    {
        isPressing = isPressed;
    }
}
