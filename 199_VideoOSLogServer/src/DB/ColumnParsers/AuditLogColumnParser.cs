/*
 * Builds audit log lines from a stored procedure result in which each row carries one message
 * parameter, and consecutive rows with the same Id make up one line. The first row of an Id
 * supplies the line's fixed fields. Every row of that Id, the first included, then applies its
 * Name and Value to the message text. A finished line is added when the Id changes, and once more
 * after the reader runs out.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.LogServer.Extensions;
using VideoOS.LogServer.Readers.Data;
using VideoOS.LogServer.WebService.DataContracts;
using AuditLogline = VideoOS.LogServer.Readers.Data.AuditLogline;

namespace VideoOS.LogServer.DB.ColumnParsers
{
    internal class AuditLogColumnParser : IColumnParser<AuditLogline>
    {
        public async Task<IEnumerable<AuditLogline>> ExtractAsync(ISqlDataReaderWrapper sqlDataReaderWrapper)
        {
            var loglines = new List<AuditLogline>();

            // Zero means no line has been started yet, so the placeholder created on the next line
            // is never added to the result.
            var currentId = 0L;
            AuditLogline currentAuditLogline = new AuditLogline();

            while (await sqlDataReaderWrapper.ReadAsync())
            {
                var id = (long)sqlDataReaderWrapper["Id"];
                var parameterName = sqlDataReaderWrapper["Name"] as string;
                var parameterValue = sqlDataReaderWrapper["Value"] as string;

                // Rows must arrive grouped by Id: an Id that reappears after a different one
                // becomes a second, separate line.
                if (id != currentId)
                {
                    if (currentId > 0L)
                    {
                        loglines.Add(currentAuditLogline);
                    }

                    currentId = id;

                    currentAuditLogline = new AuditLogline()
                    {
                        ClientTimestampUtc = (DateTime)sqlDataReaderWrapper["ClientTimeStampUtc"],
                        MessageText = sqlDataReaderWrapper["Text"] as string,
                        SourceName = sqlDataReaderWrapper["SourceName"] as string,
                        SourceType = sqlDataReaderWrapper["STText"] as string,
                        Category = sqlDataReaderWrapper["CTText"] as string,
                        User = sqlDataReaderWrapper["User"] as string,
                        UserLocation = sqlDataReaderWrapper["UserLocation"] as string,
                        PermissionType = (PermissionType)(short)sqlDataReaderWrapper["Permission"]
                    };
                }

                // Each substitution works on the text left by the earlier rows of the same Id, and
                // a null text stays null.
                currentAuditLogline.MessageText = currentAuditLogline.MessageText?.ReplaceParameter(parameterName, parameterValue);
            }

            // With an empty result currentId is still zero, so an empty list is returned.
            if (currentId > 0L)
            {
                loglines.Add(currentAuditLogline);
            }

            return loglines;
        }        
    }
}
