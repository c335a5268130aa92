/// <summary>
/// Entity UI notification display modes: icon alone, or icon with extra information.
/// </summary>
public enum EnumEntityUINotificationDisplayMode
{
    IconOnly,
    IconPlusCurrentValue,
    IconPlusDetail
}
