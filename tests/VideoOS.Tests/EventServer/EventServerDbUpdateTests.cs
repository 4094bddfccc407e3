/*
 * Tests the event server database update tool: DatabaseUpdateAction against a server that does not
 * answer, SqlScriptExecution choosing and ordering versioned table scripts, and SqlExecuteHelper
 * splitting a script into batches. DatabaseAtVersion takes the SQL helper's place in the ordering
 * test, reporting a fixed database version and recording each script with its version. Every other
 * member of it throws NotSupportedException, so the test fails if the script runner calls anything
 * beyond reading the version and running versioned scripts.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using EventServerDbUpdate.ScriptHelpers;
using EventServerDbUpdate.SqlHelpers;
using EventServerDbUpdate.UpdateActions;
using Xunit;

namespace VideoOS.Tests.EventServer
{
    public class EventServerDbUpdateTests
    {
        /// <summary>
        /// The SQL helper of a database at a given version: it records the scripts it is asked to
        /// run with their versions.
        /// </summary>
        private sealed class DatabaseAtVersion : ISqlExecuteHelper
        {
            /// <summary>
            /// Returned for every connection, including the null one the test passes.
            /// </summary>
            private readonly Version _version;
            /// <summary>
            /// Each entry is "version: script text", in the order the runner asked for them.
            /// </summary>
            public readonly List<string> Applied = new List<string>();

            public DatabaseAtVersion(Version version)
            {
                _version = version;
            }

            public Version GetVersion(SqlConnection sqlConnection) => _version;
            /// <summary>
            /// Nothing is executed; the call is only recorded.
            /// </summary>
            public void ExecuteSQLScriptWithVersion(Version version, string SQL, SqlConnection sqlConnection) => Applied.Add(version + ": " + SQL);
            public void ExecuteSQLScript(string SQL, SqlConnection sqlConnection) => throw new NotSupportedException();
            public void ExecuteSQL(Version version, List<string> sqlStatements, SqlConnection sqlConnection) => throw new NotSupportedException();
            public string GetSqlConnectionStringSourceOnly(string connectionString, string databaseSource) => throw new NotSupportedException();
            public string GetSqlConnectionString(string connectionString, string databaseSource, string databaseName) => throw new NotSupportedException();
            public string GetDatabaseName(string connectionString) => throw new NotSupportedException();
            public string GetDatabaseEngine(string connectionString) => throw new NotSupportedException();
            public string GetDatabaseServer(string connectionString) => throw new NotSupportedException();
            public List<string> ParseSqlScript(string sql) => throw new NotSupportedException();
            public SqlConnection GetSqlConnection(string connectionString) => throw new NotSupportedException();
            public SqlCommand GetSqlCommand(SqlConnection connection, string sqlCommand) => throw new NotSupportedException();
        }

        [Fact]
        public void DatabaseUpdateRunsToTheServerOfTheConnectionStringAndEndsWithItsConnectionError()
        {
            using (var server = new NotASqlServer())
            {
                var messages = new List<string>();
                // The connection string names the server; the other arguments are an empty value,
                // another server name, the temp path, the SKU and the real SQL helpers.
                var update = new DatabaseUpdateAction("Data Source=" + server.DataSource + ";Initial Catalog=Surveillance;Integrated Security=SSPI", "", "other-server",
                    Path.GetTempPath(), SKU.XPCO, new SqlExecuteHelper(), new SqlScriptExecution(new SqlScriptFinder()));
                update.UpdateNotification += (sender, e) => messages.Add(e.Message);

                // The update runs on a thread of its own, as in its program: a test before this one
                // may have left a completed ambient transaction on the runner's thread, which
                // Mono's SqlClient then refuses before it connects.
                Exception thrown = null;
                // Record.Exception captures the failure inside the thread, and Join makes sure
                // thrown is set before it is read.
                var thread = new System.Threading.Thread(() => thrown = Record.Exception(() => update.Update()));
                thread.Start();
                thread.Join();
                // IsType demands exactly Exception, not a subclass such as SqlException.
                var error = Assert.IsType<Exception>(thrown);

                Assert.StartsWith("DatabaseUpdateAction(): Failed to update database with error message: ", error.Message);
                // The logged connection string keeps the server from the connection string rather
                // than "other-server", drops Initial Catalog and adds encrypt=true and
                // trustServerCertificate=true.
                Assert.Equal(new[] { "DatabaseUpdateAction(): ConnectionString = Data Source=" + server.DataSource + ";Integrated Security=SSPI;encrypt=true;trustServerCertificate=true" }, messages);
            }
        }

        [Fact]
        public void TableScriptsNewerThanTheDatabaseRunInVersionOrderEachWithItsVersion()
        {
            var dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // The Alarms subfolder holds one script, so the test shows that scripts in subfolders
            // are found too.
            Directory.CreateDirectory(Path.Combine(dir, "Alarms"));
            try
            {
                // Files are written out of version order, so the result order has to come from the
                // runner.
                File.WriteAllText(Path.Combine(dir, "2.0.0.AddZones.sql"), "zones");
                File.WriteAllText(Path.Combine(dir, "1.0.0.CreateEvents.sql"), "events");
                File.WriteAllText(Path.Combine(dir, "Alarms", "1.10.0.AlterAlarms.sql"), "alarms");
                File.WriteAllText(Path.Combine(dir, "1.2.0.AddIndex.sql"), "index");
                // A script without a version prefix is never run.
                File.WriteAllText(Path.Combine(dir, "Notes.sql"), "unversioned");
                // Scripts at or below 1.0.0 count as already applied.
                var database = new DatabaseAtVersion(new Version(1, 0, 0));

                new SqlScriptExecution(new SqlScriptFinder()).CreateTables(dir, null, database);

                // 1.0.0 equals the database version and is skipped; 1.2.0 runs before 1.10.0
                // because versions compare by number, whereas a string sort would put "1.10.0"
                // first; 2.0.0 comes last, and each script is passed with its three-part version.
                Assert.Equal(new[] { "1.2.0: index", "1.10.0: alarms", "2.0.0: zones" }, database.Applied);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ScriptsAreSplitIntoBatchesAtGoLinesWithoutTheirBlockComments()
        {
            // Two GO lines split the script into three batches, and the second batch opens with a
            // block comment.
            var batches = new SqlExecuteHelper().ParseSqlScript(
                "CREATE TABLE A (x int)\r\nGO\r\n/* the second table */CREATE TABLE B (y int)\r\nGO\r\nSELECT 1");

            // The batches come back without the GO lines, the comment or the surrounding line
            // breaks.
            Assert.Equal(new[] { "CREATE TABLE A (x int)", "CREATE TABLE B (y int)", "SELECT 1" }, batches);

            // A blank batch between two GO lines has nothing to run.
            Assert.Equal(new[] { "CREATE TABLE A (x int)", "SELECT 1" },
                new SqlExecuteHelper().ParseSqlScript("CREATE TABLE A (x int)\r\nGO\r\n\r\nGO\r\nSELECT 1"));
        }
    }
}
