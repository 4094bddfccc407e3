/*
 * Applies embedded SQL hotfix scripts for one version and component to the database of a product
 * chosen by name. The update and downgrade entry points differ only in which resources
 * SqlResourceLoader lists. Both join those scripts into one text, split it into batches at GO
 * lines and run every batch in a single transaction that is committed only when all batches
 * succeed.
 */
using System;
using System.Data.Common;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using VideoOS.Utilities.Database;

namespace Calbevia.Patch.DbHotfixes
{
    public class DatabaseHotfixApplier
    {
        private readonly DatabaseConnectionInfo _connectionInfo;
        private readonly SqlConnectionManager _connectionManager;

        /// <summary>
        /// productName must match a SqlConnectionServerType member name; otherwise construction
        /// fails with ArgumentException and no connection manager is created.
        /// </summary>
        public DatabaseHotfixApplier(string productName)
        {
            SqlConnectionServerType sqlServerType;
            if (Enum.TryParse(productName, out sqlServerType))
            {
                _connectionInfo = new DatabaseConnectionInfoFromStorage(sqlServerType);
                _connectionManager = new SqlConnectionManager(_connectionInfo, null);
            }
            else
            {
                throw new ArgumentException("productName");
            }
        }

        public void ApplyUpdateScripts(string version, string component)
        { 
            var scripts = SqlResourceLoader.ListSqlResources(version, component, true);
            ApplyScripts(scripts);
        }
        public void ApplyDowngradeScripts(string version, string component)
        { 
            var scripts = SqlResourceLoader.ListSqlResources(version, component, false);
            ApplyScripts(scripts);
        }

        private void ApplyScripts(string[] scripts)
        {
            // An empty list returns before any connection is opened.
            if (!scripts.Any())
                return;

            Trace.WriteLine($"Preparing scripts [{string.Join(",", scripts)}] for execution...");
           
                var stmtBuilder = new StringBuilder();
                foreach (var f in scripts)
                    stmtBuilder.AppendLine(SqlResourceLoader.LoadEmbeddedSqlFile(f));

                Trace.WriteLine("Executing statements in batches...");
                ExecuteSqlStatements(stmtBuilder.ToString());
        }

        private void ExecuteSqlStatements(string statements)
        {
            using (var conn = _connectionManager.GetSqlConnection())
            using (var tran = conn.BeginTransaction())
            {
                try
                {
                    // GO splits only when it is alone on its line, in any case and with
                    // surrounding whitespace allowed; a GO inside other text does not split, and
                    // blank batches are skipped.
                    foreach (var batch in Regex.Split(statements, @"^\s*GO\s*$", RegexOptions.IgnoreCase | RegexOptions.Multiline).Where(batch => !string.IsNullOrWhiteSpace(batch)))
                        using (var cmd = conn.CreateCommand())
                        {
                            cmd.CommandText = batch;
                            cmd.CommandTimeout = 60;
                            cmd.ExecuteNonQuery();
                        }

                    tran.Commit();
                }
                catch (Exception ex)
                {
                    Trace.WriteLine($"Failed to apply database changes. Exception: {ex}");
                    // Rollback failures are only logged, so the rethrow below surfaces the
                    // original exception rather than the rollback error.
                    try
                    {
                        Trace.WriteLine("Attempting to rollback transaction and abort execution..");
                        tran?.Rollback();
                    }
                    catch (Exception rollbackEx)
                    {
                        Trace.WriteLine($"Failed to rollback transaction. Exception: {rollbackEx}");
                    }
                    throw;
                }
            }      
        }
    }
}
