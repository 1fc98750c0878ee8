/*
 * Holds a level's passengers and makes the level's changes on the shared GameManager. UpdatePlayer
 * puts the chosen car's mesh and material on the player's car, falling back to the first car when
 * no id matches. Pickups and drop-offs go to the game panel's counters. A drop-off that fills the
 * drop-off slider ends the level as won.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 关卡类 乘客和玩家的车
/// </summary>
public class Level : MonoBehaviour
{
    public int passengerNum;//乘客数
    public List<Passenger> passengers = new List<Passenger>();

    //玩家的车换成当前车辆
    public void UpdatePlayer()
    {
        List<Character> cars = GameManager.Instance.characterPanel.playerPrefabs;
        Character car = cars.Find(c => c.id == GameManager.mCurrentCharId) ?? cars[0];
        GameManager.Instance.mPlayer.GetComponent<MeshFilter>().mesh = car.charMesh;
        GameManager.Instance.mPlayer.GetComponent<MeshRenderer>().material = car.charMeshShader;
    }

    //到站接上乘客
    public void PassengerGetOn()
    {
        GameManager.Instance.gamePanel.AddPassengerGet();
    }

    //到站放下乘客 送完最后一个过关
    public void PassengerGetOff()
    {
        GameManager.Instance.gamePanel.AddPassengerOff();
        if (GameManager.Instance.gamePanel.levelProgressOff.value >= 1)
        {
            GameManager.Instance.GameOver(true);
        }
    }
}
