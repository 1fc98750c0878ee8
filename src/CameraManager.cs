/*
 * Keeps the camera's singleton, set in Awake, and moves the camera to one of two stored view
 * positions. direct is unused, so every switch is immediate.
 */
using UnityEngine;

/// <summary>
/// 摄像机管理类
/// </summary>
public class CameraManager : MonoBehaviour
{
    public static CameraManager instance;

    public Transform carportView;//车库机位
    public Transform gameView;//道路机位

    private void Awake()
    {
        instance = this;
    }

    //切到车库
    public void SwitchToCarport(bool direct)
    {
        transform.position = carportView.position;
    }

    //切回道路
    public void SwitchToGame(bool direct)
    {
        transform.position = gameView.position;
    }
}
