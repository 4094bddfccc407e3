namespace VideoOS.RemoteClient.Application.Data.ToolbarItem;

/// <summary>
/// Where a toolbar item stands when the toolbar overflows (read from its overflow number: int.MinValue always in the
/// overflow menu, int.MaxValue never, any other as needed).
/// </summary>
public enum OverflowModeType
{
    AlwaysInOverflow,
    NeverInOverflow,
    AsNeeded
}
