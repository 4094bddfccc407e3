namespace VideoOS.UI.Common.WPF.TileLayout;

using System.Windows;

/// <summary>
/// Interface that must be provided if using a TileLayout to automatically handle the creation and destruction of UserControls for the data items presented.
/// If no IItemUserControlFactory is provided by the caller, the TileLayout will just create TextBlock controls for each data item.
/// </summary>
public interface IItemUserControlFactory
{
    /// <summary>
    /// This will be called whenever a data item needs a control for presentation.
    /// </summary>
    /// <param name="item">Supplied data item</param>
    /// <returns>The UserControl that represents the data item in the TileLayout</returns>
    UIElement CreateItemUserControl(object item);

    /// <summary>
    /// This will be called whenever a data item has been removed from the display and should deregister events and clean up. 
    /// </summary>
    /// <param name="userControl">The UserControl that was previously created by CreateItemUserControl</param>
    void ItemUserControlDestroyed(UIElement userControl);
}
