/*
 * Builds rule log lines from a stored procedure result in which each row carries one message
 * parameter, and consecutive rows with the same Id make up one line. The first row of an Id sets
 * the fixed fields, including event type, rule name and service name. Every row of that Id then
 * applies its Name and Value to the message text. A line is added when the Id changes, and once
 * more at the end.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.LogServer.Extensions;
using VideoOS.LogServer.Readers.Data;
using VideoOS.LogServer.WebService.DataContracts;
using RuleLogline = VideoOS.LogServer.Readers.Data.RuleLogline;

namespace VideoOS.LogServer.DB.ColumnParsers
{
    internal class RuleLogColumnParser : IColumnParser<RuleLogline>
    {        
        public async Task<IEnumerable<RuleLogline>> ExtractAsync(ISqlDataReaderWrapper sqlDataReaderWrapper)
        {
            var loglines = new List<RuleLogline>();

            // Zero means no line has been started, so the placeholder created next is never added.
            var currentId = 0L;
            RuleLogline currentRuleLogline = new RuleLogline();

            while (await sqlDataReaderWrapper.ReadAsync())
            {
                var id = (long)sqlDataReaderWrapper["Id"];
                var parameterName = sqlDataReaderWrapper["Name"] as string;
                var parameterValue = sqlDataReaderWrapper["Value"] as string;
                
                // Rows must arrive grouped by Id; an Id that returns after another one produces a
                // separate line.
                if (id != currentId)
                {
                    if (currentId > 0)
                    {
                        loglines.Add(currentRuleLogline);
                    }

                    currentId = id;

                    currentRuleLogline = new RuleLogline()
                    {
                        ClientTimestampUtc = (DateTime)sqlDataReaderWrapper["ClientTimeStampUtc"],
                        MessageText = sqlDataReaderWrapper["Text"] as string,
                        SourceName = sqlDataReaderWrapper["SourceName"] as string,
                        SourceType = sqlDataReaderWrapper["STText"] as string,
                        Category = sqlDataReaderWrapper["CTText"] as string,
                        EventType = sqlDataReaderWrapper["EventType"] as string,
                        RuleName = sqlDataReaderWrapper["RuleName"] as string,
                        ServiceName = sqlDataReaderWrapper["ServiceName"] as string
                    };
                }

                // Substitutions stack in row order on the current text, and a null text stays
                // null.
                currentRuleLogline.MessageText = currentRuleLogline.MessageText?.ReplaceParameter(parameterName, parameterValue);
            }

            // Adds the last group; an empty result leaves currentId at zero and returns an empty
            // list.
            if (currentId > 0L)
            {
                loglines.Add(currentRuleLogline);
            }

            return loglines;
        }
    }
}
