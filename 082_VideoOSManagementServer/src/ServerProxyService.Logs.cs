/*
 * Forwards log writing, log queries and export, security-configuration reads and mail sending to
 * the server web service client, each behind an application permission check. Every public method
 * hands a method name, a permission and a lambda to CallWithApplicationPermission. That helper
 * checks the connection, opens the web-method scope, checks the permission on the request context,
 * runs the lambda through the retry handling and closes the scope. Calls with no result share the
 * same generic path by returning null from their lambda.
 */
using System;
using System.Globalization;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Security;
using VideoOS.Management.Common;
using VideoOS.WebService.Common.ServerCommandService;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The source does not name the permissions of these calls: a call that only queries checks the
    /// application's GENERIC_READ, one that changes something (writes a log, sends mail) GENERIC_WRITE.
    /// </summary>
    internal partial class ServerProxyService
    {
        public SecurityManagerDataTransferObject GetSecurityConfigurationDtoByRole(Guid roleId)
        {
            return CallWithApplicationPermission("GetSecurityConfigurationDtoByRole", SecurityApplications.GENERIC_READ, client => client.GetSecurityConfigurationDtoByRole(roleId));
        }

        public SecurityManagerDataTransferObject GetSecurityConfigurationDtoByTables(string[] tableNames)
        {
            return CallWithApplicationPermission("GetSecurityConfigurationDtoByTables", SecurityApplications.GENERIC_READ, client => client.GetSecurityConfigurationDtoByTables(tableNames));
        }

        public void Log(LogEntry logEntry)
        {
            // Log returns nothing, so the lambda returns null and object is named as TResult,
            // since the compiler cannot infer a type from a lambda whose only result is null.
            CallWithApplicationPermission<object>("Log", SecurityApplications.GENERIC_WRITE, client => { client.Log(logEntry); return null; });
        }

        public void LogLogs(LogEntry[] logEntries)
        {
            CallWithApplicationPermission<object>("LogLogs", SecurityApplications.GENERIC_WRITE, client => { client.LogLogs(logEntries); return null; });
        }

        public LogQueryResult QueryLog(LogQuery logQuery)
        {
            return CallWithApplicationPermission("QueryLog", SecurityApplications.GENERIC_READ, client => client.QueryLog(logQuery));
        }

        public byte[] QueryLogExport(LogQuery logQuery, int codePage, CultureInfo culture)
        {
            return CallWithApplicationPermission("QueryLogExport", SecurityApplications.GENERIC_READ, client => client.QueryLogExport(logQuery, codePage, culture));
        }

        public LogEntryField[] QueryLogFilter(LogFilter logFilter)
        {
            return CallWithApplicationPermission("QueryLogFilter", SecurityApplications.GENERIC_READ, client => client.QueryLogFilter(logFilter));
        }

        public string SendMail(MailGeneratorData mailGeneratorData)
        {
            return CallWithApplicationPermission("SendMail", SecurityApplications.GENERIC_WRITE, client => client.SendMail(mailGeneratorData));
        }

        private TResult CallWithApplicationPermission<TResult>(string methodName, string permission, Func<VideoOS.Server.Webservice.Shared.ServerWebServiceClient, TResult> call)
        {
            // CheckConnect runs before the try, so if it throws, EnterWebMethod and LeaveWebMethod
            // are both skipped; everything after EnterWebMethod is paired with LeaveWebMethod in
            // the finally, even when the permission check throws.
            CheckConnect();
            try
            {
                EnterWebMethod(new MethodInformation(methodName));
                ((IGeminiRequestContext)RequestContext).GetSecurityManagerService().CheckApplicationPermission(RequestContext, permission);
                // The client is reached only after the permission check returns; on a failed call
                // the error delegate traces the method name, e.g. "Recording Server communication
                // failed: QueryLog".
                return CallWithRetryExceptionHandling(call, () => GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: {0}", methodName));
            }
            finally
            {
                LeaveWebMethod();
            }
        }
    }
}
