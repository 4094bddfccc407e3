/*
 * Supplies WPF Image controls for menu entries, by id and bytes or by checked state.
 */
using System.Windows.Controls;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.ContextMenuUtils
{
    public interface IContextMenuIcons
    {
        Image GetIcon(string menuId, byte[] data);
        Image GetCheckableIcon(bool isChecked);
    }
}
