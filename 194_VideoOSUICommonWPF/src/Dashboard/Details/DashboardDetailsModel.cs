using System;
using System.Web;

namespace VideoOS.UI.Common.WPF.Dashboard.Details
{
    /// <summary>
    /// Model for DashboardDetails
    /// </summary>
    public class DashboardDetailsModel
    {
        /// <summary>
        /// Report server URL - not complete URL just server path
        /// </summary>
        public string ReportServerBaseUrl { get; set; }

        /// <summary>
        /// Url of report page. Includes parameters
        /// </summary>
        public Uri Url { 
            get
            {
                // The legacy format carries the report name and the server or camera id inside the
                // rdReport part. For example, camera details add
                // "&rdReport=CameraOverview&CameraId=<id>".
                if (LegacyReportServer)
                {
                    return new Uri(string.Format("{0}?UserToken={1}&ThemeType={2}{3}&Culture={4}&TimeZone={5}", ReportServerBaseUrl, HttpUtility.UrlEncode(SecurityToken), ThemeType, GetLegacyReportString(ReportType, Id, ReportString), CultureName, HttpUtility.UrlEncode(TimeZoneInfo.Local.Id)));
                }

                // The placeholders are out of order on purpose to put the token last: {3} is
                // ThemeType, {6} is Id, {2} is the encoded token. The base URL must end with a
                // separator because the page name is appended directly.
                return new Uri(string.Format("{0}{1}?ThemeType={3}&Id={6}&Culture={4}&TimeZone={5}&UserToken={2}", ReportServerBaseUrl, GetDetailPage(ReportType), HttpUtility.UrlEncode(SecurityToken), ThemeType, CultureName, HttpUtility.UrlEncode(TimeZoneInfo.Local.Id), Id));
            }
        }

        /// <summary>
        /// Security token
        /// </summary>
        public string SecurityToken { get; set; }

        /// <summary>
        /// Report string - for backward compatibility only
        /// </summary>
        public string ReportString { get; set; }

        /// <summary>
        /// Culture name - culture details for localized report presentation
        /// </summary>
        public string CultureName { get; set; }

        /// <summary>
        /// Dark or Light.
        /// </summary>
        public string ThemeType { get; set; }

        /// <summary>
        /// ID of the resource, could be server or recorder.
        /// </summary>
        public Guid Id { get; set; }

        public ReportType ReportType { get; set; }

        public bool LegacyReportServer { get; set; }

        public bool IsFailoverServerReportAvailable { get; set; }

        private string GetDetailPage(ReportType reportType)
        {
            switch (reportType)
            {
                case ReportType.RecordingServerDetails:
                    return "RecordingServerReport.aspx";
                case ReportType.CameraDetails:
                    return "CameraReport.aspx";
                case ReportType.FailoverServerDetails:
                    // The failover report page is used only when that report is available.
                    // Otherwise the generic server report is used.
                    return IsFailoverServerReportAvailable ? "FailoverServerReport.aspx" : "ServerReport.aspx";
                default:
                    return "ServerReport.aspx";
            }
        }

        private string GetLegacyReportString(ReportType reportType, Guid id, string reportString)
        {
            switch (reportType)
            {
                case ReportType.RecordingServerDetails:
                    // An empty report string adds nothing, so the URL carries no report or server
                    // id.
                    return string.IsNullOrEmpty(reportString) ? null : "&rdReport=" + reportString + "&ServerId=" + id;
                case ReportType.CameraDetails:
                    return "&rdReport=CameraOverview&CameraId=" + id;
                default:
                    return string.IsNullOrEmpty(reportString) ? null : "&rdReport=" + reportString + "&ServerId=" + id; ;
            }
        }
    }
}
