/*
 * Tracks owned cars as PlayerPrefs flags keyed "Unlock_" plus the car id, with the garage's first
 * car always owned. Needs GameManager.Instance and its garage.
 */
using UnityEngine;

/// <summary>
/// 数据管理类 已解锁的车辆
/// </summary>
public class DataManager
{
    public static readonly DataManager Instance = new DataManager();

    //第一辆车一开始就有
    public bool IsUnlock(string id)
    {
        return id == GameManager.Instance.characterPanel.playerPrefabs[0].id || PlayerPrefs.GetInt("Unlock_" + id, 0) > 0;
    }

    public void Unlock(string id)
    {
        PlayerPrefs.SetInt("Unlock_" + id, 1);
    }

    //已解锁的车辆数
    public int GetUnlockCharacterNum()
    {
        return GameManager.Instance.characterPanel.playerPrefabs.FindAll(c => IsUnlock(c.id)).Count;
    }
}
