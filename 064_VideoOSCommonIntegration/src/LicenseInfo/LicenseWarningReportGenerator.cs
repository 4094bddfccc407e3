/*
 * Builds an HTML page listing the devices whose required channel licenses exceed what the license
 * document provides, and returns it as UTF-8 bytes. GenerateReport checks its arguments and hands
 * off to GenerateWarningReport. That method computes the shortfall, sorts results by license count
 * and appends markup from the base class in a fixed order: header, styles, icon, totals, optional
 * reseller text, device table, then a summary line. Everything goes into one StringBuilder, so the
 * append order is the document order.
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
    /// <summary>
    /// Contains the functionality for generating a license warning report.
    /// </summary>
    internal class LicenseWarningReportGenerator : BaseHtmlLicenseReport, ILicenseReportGenerator
    {
        /// <summary>
        /// Embedded CSS placed at the start of the body; its warning, hint and headerText classes
        /// match the class names passed to CreateSvgImageInSpan and CreatePNode below, and the
        /// even-row rule stripes the device table.
        /// </summary>
        private const string WarningReportStyles = @"<style>
body {width:960px;margin:80px auto 160px auto;}
h1 {font-family: ""Open Sans"",Sans-Serif;font-size: 32px;font-weight: 600;font-stretch: normal;font-style: normal;line-height: normal;letter-spacing: normal;color: #000000;margin: 0;}
h2 {font-family: ""Open Sans"",Sans-Serif;font-size: 20px;font-weight: 600;font-stretch: normal;font-style: normal;line-height: normal;letter-spacing: normal;color: #000000;margin: 24px 0 2px 75px;}
h3 {font-family: ""Open Sans"",Sans-Serif;font-size: 20px;font-weight: 600;font-stretch: normal;font-style: normal;line-height: normal;letter-spacing: normal;color: #000000;margin: 60px 0 0 0;max-width: 787px;}
h6 {font-family: ""Open Sans"",Sans-Serif;font-size: 14px;font-weight: 600;font-stretch: normal;font-style: normal;line-height: normal;letter-spacing: normal;color: #000000;margin: 32px 0 0 0;}
.warning {float:left;display: block;margin: 42px 30px 30px 0; }
.hint {font-family: ""Open Sans"",Sans-Serif;font-size: 11px;font-weight: normal;font-stretch: normal;font-style: normal;line-height: normal;letter-spacing: normal;color: #7f7f7f;}
.headerText {font-family: ""Open Sans"",Sans-Serif;font-size: 16px;margin: 0 0 5px 87px;}
table {border-collapse: collapse;border-spacing: 0;width: 100%;}
th {text-align: left;padding: 16px;background-color: #023852;font-family: ""Open Sans"",Sans-Serif;font-size: 14px;font-weight: 600;font-stretch: normal;font-style: normal;line-height: normal;letter-spacing: normal;color: #ffffff;}
td {text-align: left;padding: 16px;font-family: ""Open Sans"",Sans-Serif;font-size: 14px;font-weight:normal;font-stretch: normal;font-style: normal;line-height: normal;letter-spacing: normal;color: #000000;}
tr {text-align: left;padding: 16px;background-color: #ffffff;font-family: ""Open Sans"",Sans-Serif;font-size: 12px;font-weight: normal;font-stretch: normal;font-style: normal;line-height: normal;letter-spacing: normal;color: #000000;}
tr:nth-child(even) {padding: 16px;background-color: #f3f3f3;}
@media print and (color) {* {-webkit-print-color-adjust: exact;print-color-adjust: exact;}}
</style>
";

        /// <summary>
        /// Generates and exports the license report.
        /// </summary>
        /// <param name="calculationResults">The calculation results.</param>
        /// <param name="licenseDocument">The license document.</param>
        /// <param name="reportProperties">The report properties.</param>
        /// <exclude/>
        public byte[] GenerateReport(IEnumerable<ILicenseCalculationResult> calculationResults, ILicenseDocument licenseDocument, Dictionary<string, string> reportProperties)
        {
            // Every argument is dereferenced in GenerateWarningReport, so nulls are rejected here
            // with the parameter name instead of failing later.
            if (calculationResults == null)
            {
                throw new ArgumentNullException("calculationResults");
            }
            if (licenseDocument == null)
            {
                throw new ArgumentNullException("licenseDocument");
            }
            if (reportProperties == null)
            {
                throw new ArgumentNullException("reportProperties");
            }
            
            // The finished HTML string is encoded as UTF-8, and the byte array is the method's
            // only output.
            return Encoding.UTF8.GetBytes(GenerateWarningReport(calculationResults, licenseDocument, reportProperties));
        }

        private static string GenerateWarningReport(IEnumerable<ILicenseCalculationResult> calculationResults, ILicenseDocument licenseDocument, Dictionary<string, string> reportProperties)
        {
            // The link is optional. If the key is absent, or its value is not a well-formed
            // absolute URI such as a bare host name, it stays empty and the link paragraphs
            // further down are left out.
            var oemLink = string.Empty;
            if (reportProperties.ContainsKey("OemLink"))
            {
                oemLink = reportProperties["OemLink"];
                
                if (!Uri.IsWellFormedUriString(oemLink, UriKind.Absolute))
                {
                    oemLink = string.Empty;
                }
            }

            var singleLicences = 0;
            // Shortfall is total required channel licenses minus those purchased; for results
            // needing 4, 1 and 1 against a document with 5, it is 6 - 5 = 1. With enough licenses
            // the value is zero or negative and is printed as it stands.
            var totalMissingLicenses = calculationResults.Sum(cr => cr.ChannelLicenses) - licenseDocument.ChannelLicenseCount;
            // Sorted largest first so the table starts with the devices needing the most licenses;
            // ToList fixes that order once, while Sum above enumerates calculationResults
            // separately.
            var orderedByLicenseCount = calculationResults.OrderByDescending(o => o.ChannelLicenses).ToList();

            // The builder starts with the doctype, and the 4096-character capacity only avoids
            // early regrowth; longer reports still fit.
            var builder = new StringBuilder(HtmlDocType, 4096);

            builder.Append(CreateHtmlHeader(ReportResources.WarningTitle));

            builder.Append(BodyStart);
            builder.Append(WarningReportStyles);

            builder.Append(CreateSvgImageInSpan("warning", WarningIconSVG));

            builder.Append(string.Format(CultureInfo.CurrentCulture, NodeH1, ReportResources.HeaderMissingLicenses));

            builder.Append(string.Format(CultureInfo.CurrentCulture, NodeH2, string.Format(CultureInfo.CurrentCulture, ReportResources.TotalPurchasedLicenses, licenseDocument.ChannelLicenseCount)));
            builder.Append(string.Format(CultureInfo.CurrentCulture, NodeH2, string.Format(CultureInfo.CurrentCulture, ReportResources.TotalMissingLicenses, totalMissingLicenses)));

            // Both header paragraphs, including the reseller contact text, appear only when a
            // valid link is present.
            if (!string.IsNullOrEmpty(oemLink))
            {
                builder.Append(CreatePNode("headerText", string.Format(CultureInfo.CurrentCulture, ReportResources.SupportedDeviceListLink, oemLink)));
                builder.Append(CreatePNode("headerText", ReportResources.ContactResellerAdditionalLicenses));
            }

            builder.Append(string.Format(CultureInfo.CurrentCulture, NodeH3, ReportResources.DeviceListHeader));
            builder.Append(CreatePNode("hint", ReportResources.PrintHint));
            builder.Append(TableStart);
            
            builder.Append(CreateTableHeaderRow(new[] {
                ReportResources.HeaderDriverName,
                ReportResources.HeaderDeviceModelName,
                ReportResources.UserAssignedName,
                ReportResources.DeviceLicensesRequired
            }));

            // Only devices needing more than one license get a table row; the rest are summed
            // instead. For counts 4, 1, 1 and 0, one row shows 4 and singleLicences ends at 2.
            foreach (var cr in orderedByLicenseCount)
            {
                if (cr.ChannelLicenses > 1)
                {
                    builder.Append(CreateTableRow(new[] { cr.DriverName, cr.ModelName, cr.HardwareName, cr.ChannelLicenses.ToString(CultureInfo.CurrentCulture) }));
                }
                else
                {
                    singleLicences += cr.ChannelLicenses;
                }
            }

            builder.Append(TableEnd);

            // The summary heading appears only when at least one single license was counted, so
            // results with only zero counts produce none.
            if (singleLicences > 0)
            {
                builder.Append(string.Format(CultureInfo.CurrentCulture, NodeH6, string.Format(CultureInfo.CurrentCulture, ReportResources.SingleLicensableDeviceCount, singleLicences)));
            }

            builder.Append(BodyEnd);
            builder.Append(HtmlEnd);

            return builder.ToString();
        }
    }
}
