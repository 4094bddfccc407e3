/*
 * Declares a disposable report store keyed by integer id, with reports listed per server group and
 * ids looked up by parent and name.
 */
using System;
using System.Xml.XPath;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    interface IReportComponent:IDisposable
    {
        void CreateReport(string serverGroupId, Report newReport);
        Report QueryReport(int reportId);
        Report[] QueryReports(string serverGroupId);
        void UpdateReport(Report report);
        void DeleteReport(int reportId);
        int GetIdFromName(string parentId, string name);
    }
}
