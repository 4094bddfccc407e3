/*
 * Builds the readable license information report as an HTML page encoded in UTF-8. GenerateReport
 * checks its arguments and passes the work to GenerateInformationReport. That method builds the
 * page from the fragments and helpers inherited from BaseHtmlLicenseReport plus the embedded style
 * block. Results are sorted by channel license count, highest first. Hardware needing more than
 * one license gets its own table row, while the rest are only added to one count shown below the
 * table. An optional OemLink report property adds a link paragraph under the title.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using VideoOS.Common.Integration.Properties;
using VideoOS.Common.Interfaces.Licensing;

namespace VideoOS.Common.Integration.LicenseInfo
{
    internal class LicenseInformationReportGenerator : BaseHtmlLicenseReport, ILicenseReportGenerator
    {
        /// <summary>
        /// Fixed style sheet written into every report right after the body start. It has no format
        /// placeholders, so it is appended directly instead of going through string.Format.
        /// </summary>
        private const string WarningReportStyles = @"<style>
body {width:944px;margin:80px auto 160px auto;}
h1 {font-family: ""Open Sans"",Sans-Serif;font-size: 32px;font-weight: 600;font-stretch: normal;font-style: normal;line-height: normal;letter-spacing: normal;color: #000000;margin: 0;}
h2 {font-family: ""Open Sans"",Sans-Serif;font-size: 20px;font-weight: 600;font-stretch: normal;font-style: normal;line-height: normal;letter-spacing: normal;color: #000000;margin: 40px 0 0 0;max-width: 787px;}
h3 {font-family: ""Open Sans"",Sans-Serif;font-size: 14px;font-weight: 600;font-stretch: normal;font-style: normal;line-height: normal;letter-spacing: normal;color: #000000;margin: 32px 0 0 0;}
.hint {font-family: ""Open Sans"",Sans-Serif;font-size: 11px;font-weight: normal;font-stretch: normal;font-style: normal;line-height: normal;letter-spacing: normal;color: #7f7f7f;margin: 8px 0 24px 0;}
.headerText {font-family: ""Open Sans"",Sans-Serif;font-size: 24px;margin: 0 0 5px 0;}
table {border-collapse: collapse;border-spacing: 0;width: 100%;}
th {text-align: left;padding: 16px;background-color: #023852;font-family: ""Open Sans"",Sans-Serif;font-size: 14px;font-weight: 600;font-stretch: normal;font-style: normal;line-height: normal;letter-spacing: normal;color: #ffffff;}
td {text-align: left;padding: 16px;font-family: ""Open Sans"",Sans-Serif;font-size: 14px;font-weight:normal;font-stretch: normal;font-style: normal;line-height: normal;letter-spacing: normal;color: #000000;}
tr {text-align: left;padding: 16px;background-color: #ffffff;font-family: ""Open Sans"",Sans-Serif;font-size: 12px;font-weight: normal;font-stretch: normal;font-style: normal;line-height: normal;letter-spacing: normal;color: #000000;}
tr:nth-child(even) {padding: 16px;background-color: #f3f3f3;}
@media print and (color) {* {-webkit-print-color-adjust: exact;print-color-adjust: exact;}}
</style>
";

        #region ILicenseReportGenerator Members

        /// <summary>
        /// All three arguments must be non-null. The returned bytes are the page text from
        /// Encoding.UTF8.GetBytes, which adds no byte-order mark.
        /// </summary>
        public byte[] GenerateReport(IEnumerable<ILicenseCalculationResult> calculationResults, ILicenseDocument licenseDocument, Dictionary<string, string> reportProperties)
        {
            if (calculationResults == null)
            {
                throw new ArgumentNullException(nameof(calculationResults));
            }
            if (licenseDocument == null)
            {
                throw new ArgumentNullException(nameof(licenseDocument));
            }
            if (reportProperties == null)
            {
                throw new ArgumentNullException(nameof(reportProperties));
            }

            return Encoding.UTF8.GetBytes(GenerateInformationReport(calculationResults, reportProperties));
        }

        #endregion ILicenseReportGenerator Members


        private static string GenerateInformationReport(IEnumerable<ILicenseCalculationResult> calculationResults, Dictionary<string, string> reportProperties)
        {
            string oemLink = string.Empty;
            // The link is used only when the key exists and its value is a well-formed absolute
            // URI. Otherwise oemLink falls back to empty and the link paragraph is left out.
            if (reportProperties.ContainsKey("OemLink"))
            {
                oemLink = reportProperties["OemLink"];
                if (!Uri.IsWellFormedUriString(oemLink, UriKind.Absolute))
                {
                    oemLink = string.Empty;
                }
            }

            // Adds up ChannelLicenses for results with at most one license. Values are never
            // negative and zero adds nothing, so this ends up counting the results that need
            // exactly one license.
            int knownTypeCounter = 0;
            // ToList enumerates the input a single time. OrderByDescending is stable, so results
            // with equal counts keep their input order in the table.
            var list = calculationResults.OrderByDescending(o => o.ChannelLicenses).ToList();

            // Starts from the inherited HtmlDocType with room for 4096 characters reserved. The
            // builder grows past that as needed.
            var sb = new StringBuilder(HtmlDocType, 4096);
            sb.Append(CreateHtmlHeader(ReportResources.InformationTitle));
            sb.Append(BodyStart);

            sb.Append(WarningReportStyles);
            sb.Append(string.Format(CultureInfo.CurrentCulture, NodeH1, ReportResources.HeaderInformationLicenses));

            if (!string.IsNullOrEmpty(oemLink))
            {
                // The link is formatted into SupportedDeviceListLink, and the reseller sentence is
                // then added after a single space.
                sb.Append(CreatePNode("headerText", string.Format(CultureInfo.CurrentCulture, ReportResources.SupportedDeviceListLink, oemLink) + " " + ReportResources.ContactResellerAdditionalLicenses));
            }

            sb.Append(string.Format(CultureInfo.CurrentCulture, NodeH2, ReportResources.DeviceListHeader));
            sb.Append(CreatePNode("hint", ReportResources.PrintHint));
            sb.Append(TableStart);

            sb.Append(CreateTableHeaderRow(ReportResources.HeaderDriverName, ReportResources.HeaderDeviceModelName, ReportResources.UserAssignedName, ReportResources.DeviceLicensesRequired));

            foreach (var hardwareResult in list)
            {
                // Example: results with 4, 1, 1 and 0 licenses produce one row for the 4 and leave
                // knownTypeCounter at 2.
                if (hardwareResult.ChannelLicenses > 1)
                {
                    sb.Append(CreateTableRow(hardwareResult.DriverName, hardwareResult.ModelName, hardwareResult.HardwareName, hardwareResult.ChannelLicenses.ToString(CultureInfo.CurrentCulture)));
                }
                else
                {
                    knownTypeCounter += hardwareResult.ChannelLicenses;
                }
            }
            sb.Append(TableEnd);
            // The summary heading appears only when some single-license hardware exists. In the
            // example above it reports 2.
            if (knownTypeCounter > 0)
            {
                sb.Append(string.Format(CultureInfo.CurrentCulture, NodeH3, string.Format(CultureInfo.CurrentCulture, ReportResources.SingleLicensableDeviceCount, knownTypeCounter)));
            }

            sb.Append(BodyEnd);
            sb.Append(HtmlEnd);
            return sb.ToString();
        }
    }
}
