/// <summary>
/// 暂停界面类
/// </summary>
public class PausePanel : BasePanel
{
}
