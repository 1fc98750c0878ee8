/// <summary>
/// 音效类型
/// </summary>
public enum GameSoundType
{
    /// <summary>
    /// Order matters, because SoundManager indexes its clips by (int)type.
    /// </summary>
    ButtonWrong,
    CollectCoin,
    GachaReward,
    NewPassenger,
    PurchaseOk,
    ScreenFail,
    ScreenWin
}
