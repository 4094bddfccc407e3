namespace VideoOS.UI.Common.WPF.TileLayout;


/// <summary>
/// A TileLayout can have different fill modes. The fill mode controls which items do get a bigger size than just
/// 1 cell, and how the resize are handled.
/// </summary>
public enum ItemSizeMode
{
    /// <summary>
    /// No items will fill more than 1 cell
    /// </summary>
    None,

    /// <summary>
    /// All items will get bigger size as long as there are cells left to fill
    /// </summary>
    Fill,

    /// <summary>
    /// This mode works similar to Fill, but the items are prevented from resizing exact ratio, i.e. square in square cells.
    /// </summary>
    FillUniform
}
