/*
 * Code-behind for the progress page resources: a button click passes the report data and the
 * owning window to FirmwareUpdateReport.
 */
using System.Windows;
using System.Windows.Controls;
using VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate;

namespace VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.View
{
    public partial class PageFirmwareUpdateProgressResources : ResourceDictionary
    {
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            // The report data travels in the button's CommandParameter; the window becomes the
            // owner of any error message box.
            var reportData = button.CommandParameter as FirmwareUpdateReportData;
            var window = Window.GetWindow(button);

            FirmwareUpdateReport.GenerateReport(reportData, window);
        }
    }
}
