/*
 * Declares an empty WPF Page subclass that adds no members.
 */
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.View
{
    public class PageFirmwareUpdateHardwareSelectionResources : Page
    {
    }
}
