/*
 * Tests database utilities without a reachable SQL Server. A create-or-upgrade against a closed
 * port must fail inside its first version read. Connection string generation must choose a SQL
 * login or integrated security depending on the arguments. A rule source-id rewrite must touch
 * only event rules whose event is the failover-node-started event on the server source.
 */
using System;
using Microsoft.Extensions.Logging.Abstractions;
using VideoOS.Rules.Interfaces;
using VideoOS.SqlUpdate.Core.Configuration;
using VideoOS.Utilities.Database;
using VideoOS.Utilities.Database.KeyManagement;
using Xunit;

namespace VideoOS.Tests.Database
{
    public class DatabaseTests
    {
        // A port of this machine that nothing listens on.
        private const string ClosedServer = "Data Source=tcp:127.0.0.1,1;Initial Catalog=Surveillance;User ID=sa;Password=x;Connect Timeout=2";

        [Fact]
        public void CreateOrUpgradeEndsAtTheManagementServerDatabaseConnection()
        {
            // The key creator is built over the same unreachable connection. The test only needs
            // CreateOrUpgradeDatabase to get as far as its first step.
            var keyCreator = KeyManagerFactory.GetEncryptionKeyCreator("VideoOS", new SqlConnectionManager(new DatabaseConnectionInfo(ClosedServer)), NullLogger.Instance);

            // The IDP and IM connection strings differ from the main one only in their catalog
            // name. Record.Exception returns the thrown exception, or null if nothing was thrown.
            var error = Record.Exception(() => VideoOS.Corporate.Database.Database.CreateOrUpgradeDatabase(
                ClosedServer, ClosedServer.Replace("Surveillance", "Surveillance_IDP"), ClosedServer.Replace("Surveillance", "Surveillance_IM"),
                NullLogger.Instance, "XPCO", keyCreator, SqlUpdateAction.CreateOrUpgrade));

            // The first step reads the management server database's version: it opens that
            // connection, where SqlClient stops (under Mono its native SNI library is missing too).
            Assert.NotNull(error);
            // Matching stack-frame names lets any exception type pass, as long as it is thrown
            // while the version provider opens the connection.
            Assert.Contains("DatabaseConnection.Open", error.StackTrace);
            Assert.Contains("DatabaseVersionProvider.GetVersion", error.StackTrace);
        }

        [Fact]
        public void AGivenSqlLoginIsUsedInsteadOfTheWindowsLogin()
        {
            var sqlLogin = SqlConnectionUtilities.GenerateConnectionString("localhost", "Surveillance", "sa", "x");

            Assert.False(sqlLogin.IntegratedSecurity);
            Assert.Equal("sa", sqlLogin.UserID);
            // The host-only overload gives integrated security.
            Assert.True(SqlConnectionUtilities.GenerateConnectionString("localhost").IntegratedSecurity);
        }

        private static readonly string Server = SourceGuid.Server.ToString();
        /// <summary>
        /// Upper-case invariant text is the event type form that the test puts in its rule XML.
        /// </summary>
        private static readonly string FailoverStarted = VideoOS.Common.Integration.Definition.BuiltInEventTypes.EventIDs.ManagementServerFailoverNodeStarted.ToString().ToUpperInvariant();

        /// <summary>
        /// Builds a minimal rule whose RuleType kind attribute is ruleType, with the server as its
        /// only source and eventType as its trigger.
        /// </summary>
        private static string Rule(string ruleType, string eventType) =>
            "<Rule><RuleType kind=\"" + ruleType + "\"><Trigger><Sources><SourceId>" + Server + "</SourceId></Sources>" +
            "<EventType>" + eventType + "</EventType></Trigger></RuleType></Rule>";

        [Fact]
        public void FailoverStartedEventRulesOnTheServerGetAnySourceAndOthersStay()
        {
            string failoverRule = Rule("Event", FailoverStarted);

            Assert.True(RuleSourceIdSubstitutor25R1.AnySourceIdsToSubstitute(failoverRule));
            // The expected result is the same rule with only the server GUID replaced by
            // AnySource.
            Assert.Equal(Rule("Event", FailoverStarted).Replace(Server, SourceGuid.AnySource.ToString()),
                RuleSourceIdSubstitutor25R1.SubstituteSourceIds(failoverRule));

            string otherEvent = Rule("Event", Guid.NewGuid().ToString());
            // The event type matches the failover event, but the Time kind keeps this rule out of
            // the substitution.
            string timeRule = Rule("Time", FailoverStarted);
            Assert.False(RuleSourceIdSubstitutor25R1.AnySourceIdsToSubstitute(otherEvent));
            Assert.False(RuleSourceIdSubstitutor25R1.AnySourceIdsToSubstitute(timeRule));
            // A rule that needs no substitution comes back unchanged.
            Assert.Equal(otherEvent, RuleSourceIdSubstitutor25R1.SubstituteSourceIds(otherEvent));
        }
    }
}
