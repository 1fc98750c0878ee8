/// <summary>
/// 播放视频广告的界面 决定看完后的奖励
/// </summary>
public enum VideoAdPanelType
{
    Default,
    DailyLoginPanel,
    EndPanel,
    CarPanelView
}
