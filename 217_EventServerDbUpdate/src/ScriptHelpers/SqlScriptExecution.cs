/*
 * Runs SQL script files from a folder tree against an open connection through an
 * ISqlExecuteHelper, taking each folder's file list and its order from an ISqlScriptFinder.
 * Procedures and functions run the "Common" folder first, then the folder picked by the SKU (XPE
 * or XPCO); procedures then also run "Migration". CreateTables applies only the scripts whose
 * file-name version is above the version the database reports, passing each one's version on so
 * the helper can record it. Within each folder, files run in the ascending version order the
 * finder returns.
 */
using EventServerDbUpdate.UpdateActions;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Data.SqlClient;

namespace EventServerDbUpdate.ScriptHelpers
{
    public class SqlScriptExecution : ISqlScriptExecution
    {
        /// <summary>
        /// Yields file paths relative to the folder passed in, with each file's version, sorted by
        /// version; callers combine each path back with that folder.
        /// </summary>
        private ISqlScriptFinder _finder;
        
        public SqlScriptExecution(ISqlScriptFinder finder)
        {
            _finder = finder;
        }

        /// <summary>
        /// Runs one fixed file name without a version, through the helper's ExecuteSQLScript.
        /// </summary>
        public void CreateVersion(string dir, SqlConnection sqlConnection, SqlHelpers.ISqlExecuteHelper helper)
        {
            var file = Path.Combine(dir, "0.0.1.Version.sql");
            ExecuteSQLScriptFromFile(file, sqlConnection, helper);
        }
        
        /// <summary>
        /// Order is Common, then the SKU folder, then Migration. Any SKU other than XPE or XPCO
        /// throws only after the Common scripts have already run.
        /// </summary>
        public void CreateProcedures(string dir, SKU sku, SqlConnection sqlConnection, SqlHelpers.ISqlExecuteHelper helper)
        {
            var commonDir = Path.Combine(dir, "Common");
            IEnumerable<Tuple<string, System.Version>> sqlResources = _finder.FindSQLResources(commonDir);
            // ToList lists the whole folder before the first script runs.
            sqlResources.ToList().ForEach(x => ExecuteSQLScriptFromFile(Path.Combine(commonDir, x.Item1), sqlConnection, helper));

            if (sku == SKU.XPE)
            {
                var xpeDir = Path.Combine(dir, "XPE");
                sqlResources = _finder.FindSQLResources(xpeDir);

                sqlResources.ToList().ForEach(x => ExecuteSQLScriptFromFile(Path.Combine(xpeDir, x.Item1), sqlConnection, helper));
            }
            else if (sku == SKU.XPCO)
            {
                var xpcoDir = Path.Combine(dir, "XPCO");
                sqlResources = _finder.FindSQLResources(xpcoDir);

                sqlResources.ToList().ForEach(x => ExecuteSQLScriptFromFile(Path.Combine(xpcoDir, x.Item1), sqlConnection, helper));
            }
            else
            {
                throw new ArgumentException("DatabaseUpdateAction, Error calling server specific functions, unknown server type");
            }

            // Only procedures run this folder; CreateFunctions stops after the SKU folder.
            var migrationDir = Path.Combine(dir, "Migration");
            sqlResources = _finder.FindSQLResources(migrationDir);
            sqlResources.ToList().ForEach(x => ExecuteSQLScriptFromFile(Path.Combine(migrationDir, x.Item1), sqlConnection, helper));
        }

        /// <summary>
        /// Same Common-then-SKU order as CreateProcedures, with no Migration step; an unknown SKU
        /// still throws after Common has run.
        /// </summary>
        public void CreateFunctions(string dir, SKU sku, SqlConnection sqlConnection, SqlHelpers.ISqlExecuteHelper helper)
        {
            var commonDir = Path.Combine(dir, "Common");
            IEnumerable<Tuple<string, System.Version>> sqlResources = _finder.FindSQLResources(commonDir);
            sqlResources.ToList().ForEach(x => ExecuteSQLScriptFromFile(Path.Combine(commonDir, x.Item1), sqlConnection, helper));
            
            if (sku == SKU.XPE)
            {
                var xpeDir = Path.Combine(dir, "XPE");
                sqlResources = _finder.FindSQLResources(xpeDir);

                sqlResources.ToList().ForEach(x => ExecuteSQLScriptFromFile(Path.Combine(xpeDir, x.Item1), sqlConnection, helper));
            }
            else if (sku == SKU.XPCO)
            {
                var xpcoDir = Path.Combine(dir, "XPCO");
                sqlResources = _finder.FindSQLResources(xpcoDir);

                sqlResources.ToList().ForEach(x => ExecuteSQLScriptFromFile(Path.Combine(xpcoDir, x.Item1), sqlConnection, helper));
            }
            else 
            {
                throw new ArgumentException("DatabaseUpdateAction, Error calling server specific functions, unknown server type");
            }
        }

        /// <summary>
        /// Example: the database reports 1.2.0, so files 1.2.0.* are skipped and 1.2.1.* then
        /// 1.3.0.* run in that order. If no version comes back, 0.0.1 is assumed. Names with no
        /// version prefix get 0.0.1 from the finder, so they are never above it and never run here.
        /// </summary>
        public void CreateTables(string dir, SqlConnection sqlConnection, SqlHelpers.ISqlExecuteHelper helper)
        {
            var currentVersion = helper.GetVersion(sqlConnection);

            if (currentVersion == null)
            {
                currentVersion = new System.Version(0, 0, 1);
            }

            var sqlResources = _finder.FindSQLResources(dir).Where(v => (v.Item2 > currentVersion));
            // Each file carries its version so the helper can store that version along with the
            // script.
            sqlResources.ToList().ForEach(x => ExecuteSQLScriptFromFileWithVersion(x.Item2, Path.Combine(dir, x.Item1), sqlConnection, helper));
        }

        /// <summary>
        /// Runs a single fixed file with no version recorded.
        /// </summary>
        public void CreateInitialSchema(string dir, SqlConnection sqlConnection, SqlHelpers.ISqlExecuteHelper helper)
        {
            var file = Path.Combine(dir, "CreateInitialSchema.sql");
            ExecuteSQLScriptFromFile(file, sqlConnection, helper);
        }

        /// <summary>
        /// Reads the whole file into memory and hands it to the helper, which splits it into
        /// batches; a missing file throws before anything runs.
        /// </summary>
        private void ExecuteSQLScriptFromFile(string filePath, SqlConnection sqlConnection, SqlHelpers.ISqlExecuteHelper helper)
        {
            using (StreamReader reader = new StreamReader(filePath))
            {
                helper.ExecuteSQLScript(reader.ReadToEnd(), sqlConnection);
            }
        }

        /// <summary>
        /// The same as ExecuteSQLScriptFromFile, except that the version is passed on with the
        /// script text.
        /// </summary>
        private void ExecuteSQLScriptFromFileWithVersion(System.Version version, string filePath, SqlConnection sqlConnection, SqlHelpers.ISqlExecuteHelper helper)
        {
            using (StreamReader reader = new StreamReader(filePath))
            {
                helper.ExecuteSQLScriptWithVersion(version, reader.ReadToEnd(), sqlConnection);
            }
        }
    }
}
