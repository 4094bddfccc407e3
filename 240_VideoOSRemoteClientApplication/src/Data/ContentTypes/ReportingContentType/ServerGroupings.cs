/*
 * Holds the fixed Guid identifier for the all-servers grouping, exposed through the dashboard
 * extensions wrapper.
 */
using System;
using VideoOS.UI.Common.WPF.Dashboard.Types;


namespace VideoOS.RemoteClient.Application.Data.ContentTypes.ReportingContentType
{
    public static class ServerGroupings
    {
        public static readonly Guid AllServers = new Guid("4D14ADA2-BCC3-4EBA-B04A-DCA8D2FDDE98");
    }
}
