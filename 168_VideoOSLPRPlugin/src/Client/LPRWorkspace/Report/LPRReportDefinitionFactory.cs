/*
 * Builds a report definition from the Smart Client's current report settings, which it asks for by
 * message. It falls back to the default page format and default font when the reply is missing,
 * has fewer than two entries, or holds values of other types.
 */
using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.DrarivelComponents.Report;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;

namespace VideoOS.LPR.Plugin.Client.LPRWorkspace.Report
{
    internal static class LPRReportDefinitionFactory
    {
        internal static ReportDefinition Create()
        {
            var pageFormat = default(ReportPageFormat);
            var font = ReportFont.DefaultFont;

            Collection<object> collection = EnvironmentManager.Instance.SendMessage(new Message("SmartClient.Report.GetReportSettings"));
            if (collection?.FirstOrDefault() is object[] settings && settings.Count() >= 2)
            {
                if (settings[0] is ReportPageFormat format)
                    pageFormat = format;
                if (settings[1] is ReportFont objectAsReportFont)
                    font = ReportFont.Fonts.SingleOrDefault(x => x.Id == objectAsReportFont.Id) ?? ReportFont.DefaultFont;
            }
            return new ReportDefinition { PageFormat = pageFormat, DefaultFont = font };
        }
    }
}
