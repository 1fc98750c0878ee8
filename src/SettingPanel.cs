/// <summary>
/// 设置界面类
/// </summary>
public class SettingPanel : BasePanel
{
}
