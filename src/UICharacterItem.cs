/*
 * One car in the garage. InitItem hides both locks when the car is owned but never shows them, so
 * they keep their current state otherwise. Clicking an owned car selects it and refreshes the
 * centre model. Clicking an unowned ad car asks the garage for an ad, whose reward comes back
 * through CharItemPlayAdsSuccess to unlock and re-init the item. An unowned coin car ignores the
 * click. InitItem must run first, since every other method reads the stored car.
 */
using UnityEngine;

/// <summary>
/// 车库里的一辆车
/// </summary>
public class UICharacterItem : MonoBehaviour
{
    public GameObject lockIcon;//金币锁
    public GameObject lockAds;//广告锁
    private Character character;

    //已拥有则隐藏锁
    public void InitItem(Character character)
    {
        this.character = character;
        if (DataManager.Instance.IsUnlock(character.id))
        {
            lockIcon.SetActive(false);
            lockAds.SetActive(false);
        }
    }

    //随机时选中的放大
    public void RandSelectItem(bool select = false)
    {
        transform.localScale = select ? Vector3.one * 1.2f : Vector3.one;
    }

    public void UnLockItem()
    {
        DataManager.Instance.Unlock(character.id);
        InitItem(character);
    }

    //看完广告解锁
    public void CharItemPlayAdsSuccess()
    {
        UnLockItem();
        GameManager.Instance.characterPanel.UnlockCarSuccess();
    }

    //NGUI的点击事件 未拥有的广告车看广告 已拥有的选中
    private void OnClick()
    {
        if (!DataManager.Instance.IsUnlock(character.id))
        {
            if (character.IsAdsSell)
            {
                GameManager.Instance.characterPanel.ButtonCharItemAds(this);
            }
            return;
        }
        GameManager.mCurrentCharId = character.id;
        GameManager.Instance.characterPanel.SetCenterCharMesh();
    }
}
