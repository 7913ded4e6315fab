/// <summary>
/// Vertical handle choices; the example scene sets Center on each HUDPosition.
/// </summary>
public enum VerticalHandle
{
    Top,
    Center,
    Bottom
}
