/*
 * Builds a PDF report of finished firmware update operations and lets the user save it through a
 * file dialog. GenerateReport is the entry point: it runs GenerateReportInternal and turns only an
 * IOException into a generic message box over the given window. The internal method picks fonts
 * from the language of the localized title and adds a front page, header and footer. It then
 * splits the operations into succeeded and failed lists, sorts each and writes one table per list.
 * An asterisk on a new firmware version marks an update done with warnings, and a footnote
 * explains it only when such an operation exists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using Microsoft.Win32;
using VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.View;
using VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.ViewModel;
using VideoOS.Administration.WpfControls.Wizards.Common.Utils;
using VideoOS.Common.Controls.Reporting;
using VideoOS.Common.Integration;

namespace VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate
{
    public static class FirmwareUpdateReport
    {

        /// <summary>
        /// Generates a report and lets the user save it.
        /// </summary>
        public static void GenerateReport(FirmwareUpdateReportData reportData, Window parentWindow)
        {
            // Only IOException is caught here; any other exception from building or saving the
            // report reaches the caller.
            try
            {
                GenerateReportInternal(reportData);
            }
            catch (IOException)
            {
                MessageBox.Show(parentWindow, WizardFirmwareUpdateResource.Generic_error_message, OemResources.Instance.Manager.ApplicationName);
            }
        }

        private static void GenerateReportInternal(FirmwareUpdateReportData reportData)
        {
            var operations = reportData.Operations;
            // Decides whether the footer needs the warnings footnote that explains the asterisk
            // added to versions in the succeeded table.
            var isAnyOperationWithWarnings = operations.Any(x => x.Status == FirmwareUpdateTaskStatus.DoneWithWarnings);

            var footNote = string.Empty;

            // The check runs on the localized title text, so a CJK translation switches to the CJK
            // font type and a CJK font family for the current UI culture; otherwise Helvetica is
            // used.
            var isReportLanguageCjk = FontsHelper.IsCjkLanguage(WizardFirmwareUpdateResource.Report_Title);
            var settings = new PageSettings() { PageSize = PageSize.A4, MarginSize = MarginSize.Normal };
            settings.FontType = isReportLanguageCjk ? FontType.CjkFont : FontType.StandardFont;
            settings.FontFamily = isReportLanguageCjk ? FontsHelper.GetCjkFontFamily(CultureInfo.CurrentUICulture) : StandardFontFamily.Helvetica.ToString();
            

            if (isAnyOperationWithWarnings)
            {
                footNote = "* " + WizardFirmwareUpdateResource.Report_Warnings_Footnote;
            }

            // The report is disposed when this block ends, whether or not the user saves it.
            using (var report = new ConfigurationReport(settings))
            {
                report.AddFrontPage(WizardFirmwareUpdateResource.Report_Title, OemResources.Instance.Manager.ConfigReportTopBanner);

                report.AddText($"{WizardFirmwareUpdateResource.Report_Firmware_File}: {reportData.FilePath}");

                // Add Default header on all pages
                report.AddDefaultHeader(OemResources.Instance.Manager.ConfigReportTopBanner);

                // Add Default footer on all pages
                report.AddDefaultFooter("\n" + DateTime.Now.ToString(CultureInfo.CurrentCulture), footNote + "\n" + OemResources.Instance.App.CompanyName, "\n" + WizardFirmwareUpdateResource.Report_Footer_Page_Count_Localized_String);

                var succeeded = new List<FirmwareUpdateOperationViewModel>();
                var failed = new List<FirmwareUpdateOperationViewModel>();

                foreach (var operation in operations)
                {
                    // Pending and UpdatingFirmware operations match neither test, so they appear
                    // in neither table and in neither count.
                    if (operation.Status == FirmwareUpdateTaskStatus.DoneOk || operation.Status == FirmwareUpdateTaskStatus.DoneWithWarnings)
                    {
                        succeeded.Add(operation);
                    }

                    if (operation.Status == FirmwareUpdateTaskStatus.DoneFailed)
                    {
                        failed.Add(operation);
                    }
                }

                // Both lists are ordered by recording server name and then hardware name, so rows
                // from one server stay together.
                succeeded = succeeded
                    .OrderBy(s => s.RecorderName)
                    .ThenBy(s => s.Name)
                    .ToList();

                failed = failed
                    .OrderBy(s => s.RecorderName)
                    .ThenBy(s => s.Name)
                    .ToList();

                // succeeded
                var okTable = new StandardTable();

                // Five relative widths, one for each of the five headers below; the name column
                // gets the widest share, 3 of 11.
                okTable.SetColumnWidths(3,2,2,2,2);

                okTable.SetHeaders(
                    WizardFirmwareUpdateResource.Report_Name_Header,
                    WizardFirmwareUpdateResource.Report_Model_Header,
                    WizardFirmwareUpdateResource.Report_New_Firmware_Version,
                    WizardFirmwareUpdateResource.Report_Address_Header,
                    WizardFirmwareUpdateResource.Report_Recording_Server_Header);


                foreach (var hardware in succeeded)
                {
                    string newFirmwareVersion = hardware.NewFirmwareVersion;
                    if (hardware.Status == FirmwareUpdateTaskStatus.DoneWithWarnings)
                    {
                        // Marks an update done with warnings, e.g. version 2.1 becomes 2.1*,
                        // matching the footnote set earlier.
                        newFirmwareVersion += "*";
                    }
                    okTable.AddRow(hardware.Name, hardware.ModelName, newFirmwareVersion, hardware.HardwareAddress, hardware.RecorderName);
                }

                // The heading carries the row count, e.g. three succeeded operations give the
                // localized title followed by (3).
                report.AddSection($"{WizardFirmwareUpdateResource.Report_Successfully_Updated_Firmware} ({succeeded.Count.ToString(CultureInfo.CurrentCulture)})");
                report.AddTable(okTable);

                // failed
                var failedTable = new StandardTable();

                failedTable.SetColumnWidths(3,2,2,2,2);

                // Unlike the succeeded table, this one has no version column and ends with a
                // reason column filled from each operation's error message.
                failedTable.SetHeaders(
                    WizardFirmwareUpdateResource.Report_Name_Header,
                    WizardFirmwareUpdateResource.Report_Model_Header,
                    WizardFirmwareUpdateResource.Report_Address_Header,
                    WizardFirmwareUpdateResource.Report_Recording_Server_Header,
                    WizardFirmwareUpdateResource.Report_Reason_Header);


                foreach (var hardware in failed)
                {
                    failedTable.AddRow(hardware.Name, hardware.ModelName,
                        hardware.HardwareAddress, hardware.RecorderName, hardware.ErrorMessage);
                }

                report.AddSection($"{WizardFirmwareUpdateResource.Report_Failed_Attempts} ({failed.Count.ToString(CultureInfo.CurrentCulture)})");
                report.AddTable(failedTable);

                // save
                var dialog = new SaveFileDialog();
                // Standard file dialog filter syntax: display text, a bar, then the pattern, so
                // only .pdf files are listed.
                var filter = WizardFirmwareUpdateResource.Report_Format_PDF_Files_Filter + " (*.pdf)|*.pdf";
                dialog.DefaultExt = "pdf";
                dialog.FileName = WizardFirmwareUpdateResource.Report_Title + ".pdf";
                dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal).ToString();
                dialog.Title = WizardFirmwareUpdateResource.Report_Save_Dialog_Title;
                dialog.Filter = filter;
                dialog.FilterIndex = 0;

                bool? saveResult = dialog.ShowDialog();
                // ShowDialog returns false or null when the dialog is cancelled, so nothing is
                // written and the report is only disposed.
                if (saveResult is true)
                {
                    report.Save(dialog.FileName);
                }
            }
        }
    }

    /// <summary>
    /// Input for GenerateReport: the operations to report and the firmware file path printed as
    /// text near the start of the report.
    /// </summary>
    public class FirmwareUpdateReportData
    {
        public IEnumerable<FirmwareUpdateOperationViewModel> Operations { get; set; }
        public string FilePath { get; set; }
    }
}
