/// <summary>
/// Horizontal handle choices; the example scene sets Center on each HUDPosition.
/// </summary>
public enum HorizontalHandle
{
    Left,
    Center,
    Right
}
