using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using VideoOS.Common.Integration;
using VideoOS.Server;
using VideoOS.Server.RuleActions;
using Xunit;

namespace VideoOS.Tests.ServerEngine
{
    public class ServerLogReceiverTests
    {
        [Fact]
        public void OnlyEntriesOfConfiguredAndEnabledLogsAreLogged()
        {
            var logs = new Dictionary<LogType, LogDefinition>
            {
                [LogType.SystemLog] = new LogDefinition(LogType.SystemLog, "System", null, null, 0, true, true, 60, 5),
                [LogType.AuditLog] = new LogDefinition(LogType.AuditLog, "Audit", null, null, 0, false, true, 60, 5),
            };
            var receiver = new ServerLogReceiver(logs, 100);

            Assert.True(receiver.IsLogged(new LogEntrySystem(LogEntryId.ServerFailed)));
            Assert.False(receiver.IsLogged(new LogEntryAudit(LogEntryId.ServerFailed)));
            Assert.False(receiver.IsLogged(new LogEntryRule(LogEntryId.ServerFailed)));
        }

        [Fact]
        public void ARuleLogTextKeepsItsLiteralBracesBesideAPlaceholder()
        {
            var action = new LogServerEntryRuleAction(null, null, Guid.Empty, "{x} by $RuleName$", null);
            string text = (string)typeof(LogServerEntryRuleAction).GetField("_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(action);
            // Execute formats the stored text with the placeholders' values.
            Assert.Equal("{x} by Rule", string.Format(CultureInfo.InvariantCulture, text, "Rule"));
        }
    }
}
