/*
 * Builds one WPF menu item per non-primary screen, numbered from 1 in Screen.AllScreens order,
 * with the screen's device name as Tag, its number as CommandParameter and a matching automation
 * id.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Automation;
using System.Windows.Controls;
using Screen = System.Windows.Forms.Screen;
using VideoOS.RemoteClient.UI.Common.WPF.Properties;

namespace VideoOS.RemoteClient.GisMapData.resources.ContextMenu
{
    /// <summary>
    /// Used to build a dynamic context menu whose menu items are added dynamically.
    /// </summary>
    public class DynamicContextMenuBuilder
    {
        /// <summary>
        /// Iterated lazily, so each enumeration reads the current screens again and creates new
        /// MenuItem objects.
        /// </summary>
        internal static IEnumerable<MenuItem> ActiveSecondaryDisplays
        {
            get
            {
                // Only secondary screens are counted, so for screens [primary, A, B], A gets 1 and
                // B gets 2.
                int displayNumber = 1;
                foreach (var screen in Screen.AllScreens)
                {
                    if (!screen.Primary)
                    {
                        MenuItem subItem = new MenuItem
                        {
                            Header = string.Format(CultureInfo.CurrentCulture, Strings.ContextMenu_SecondaryDisplayX, displayNumber),
                            Tag = screen.DeviceName,
                            CommandParameter = displayNumber,
                        };
                        AutomationProperties.SetAutomationId(subItem, $"ContextMenu_CameraSendTo_Screen{displayNumber}");
                        displayNumber++;
                        yield return subItem;
                    }
                }
            }
        }
    }
}
