/*
 * Reads recorder rows from the Recorders table with inline SQL and exposes them as
 * RecorderConfigData objects. The static helpers on RecorderConfigData ask an
 * IDataComponentFactory for an IRecorderConfigDataComponent, make one call and dispose it, so each
 * helper call uses its own component. RecorderConfigDataComponent builds each query as a SQL batch
 * inside a lambda passed to Connection.ExecuteRetryable and maps rows through the nested
 * RecorderConfigDataColumns binder. Its methods have no DatabaseException handler, so database
 * errors reach callers without going through MapException.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using VideoOS.Utilities.Database;

namespace VideoOS.Server.DataComponents.ConfigurationObjects
{
    internal sealed class RecorderConfigData
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public bool Enabled { get; set; }

        public DateTime LastModified { get; set; }

        // Aggregated methods

        public static RecorderConfigData[] QueryRecorders(IDataComponentFactory dataComponentFactory)
        {
            // The using block disposes the component as soon as the query returns, and also when
            // it throws.
            using (var recorderDataComponent = dataComponentFactory.CreateRecorderConfigDataComponent())
                return recorderDataComponent.QueryRecorderData();
        }

        public static bool RecorderExists(IDataComponentFactory dataComponentFactory, Guid id)
        {
            using (var recorderDataComponent = dataComponentFactory.CreateRecorderConfigDataComponent())
                return recorderDataComponent.RecorderExists(id);
        }

        /// <summary>
        /// False both for a recorder that does not exist and for one that exists but is disabled.
        /// </summary>
        public static bool RecorderEnabled(IDataComponentFactory dataComponentFactory, Guid id)
        {
            using (var recorderDataComponent = dataComponentFactory.CreateRecorderConfigDataComponent())
                return recorderDataComponent.RecorderEnabled(id);
        }
    }


    internal sealed class RecorderConfigDataComponent : VmoResourceComponent, IRecorderConfigDataComponent
    {
        internal RecorderConfigDataComponent()
        {
        }

        private static class RecorderConfigDataColumns
        {
            private static DatabaseColumnBinder IDRecorder = new DatabaseColumnBinder("IDRecorder");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            private static DatabaseColumnBinder Enabled = new DatabaseColumnBinder("Enabled");
            private static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("LastModified");

            internal static RecorderConfigData Bind(DatabaseDataReader reader)
            {
                var result = new RecorderConfigData();
                result.Id = IDRecorder.GetStringAsGuid(reader);
                result.Name = Name.GetString(reader);
                result.Enabled = Enabled.GetBoolean(reader);
                result.LastModified = LastModified.GetDateTime(reader);

                return result;
            }
        }

        public RecorderConfigData[] QueryRecorderData()
        {
            // The statement text is fixed and has no parameters, so the batch size passed below is
            // just its length.
            string sql = "SELECT [IDRecorder], [Name], [Enabled], [LastModified] FROM [Recorders]";

            return Connection.ExecuteRetryable(() =>
            {
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);
                var reader = ExecuteReader();
                var result = new List<RecorderConfigData>();

                while (reader.Read())
                    result.Add(RecorderConfigDataColumns.Bind(reader));

                // A second result set from the batch throws DatabaseConfigExtraRowsException; an
                // empty table still returns an empty array.
                if (reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();

                return result.ToArray();
            });
        }

        /// <summary>
        /// Returns null when no row matches the id; unlike the overload above, it does not check
        /// for further result sets.
        /// </summary>
        public RecorderConfigData QueryRecorderData(Guid recorderId)
        {
            string sql = "SELECT [IDRecorder], [Name], [Enabled], [LastModified] FROM [Recorders] WHERE [IDRecorder] = @IDRecorder";

            return Connection.ExecuteRetryable(() =>
            {
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);
                BindGuidType("@IDRecorder", recorderId);
                var reader = ExecuteReader();
                RecorderConfigData result = null;
                if (reader.Read())
                {
                    result = RecorderConfigDataColumns.Bind(reader);
                }

                return result;
            });
        }

        public bool RecorderExists(Guid id)
        {
            string sql = "SELECT COUNT([IDRecorder]) FROM [Recorders] WHERE [IDRecorder] = @IDRecorder";

            return Connection.ExecuteRetryable(() =>
            {
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);
                BindGuidType("@IDRecorder", id);
                // COUNT returns an int in SQL Server, so the unboxing cast to int matches it; any
                // count above zero gives true.
                var existsResult = (int) ExecuteScalar();
                return existsResult != 0;
            });
        }

        public bool RecorderEnabled(Guid id)
        {
            // The Enabled = 1 condition makes a disabled recorder count as 0, the same as a
            // missing one.
            string sql = "SELECT COUNT([IDRecorder]) FROM [Recorders] WHERE [IDRecorder] = @IDRecorder AND [Enabled] = 1";

            return Connection.ExecuteRetryable(() =>
            {
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);
                BindGuidType("@IDRecorder", id);
                var existsResult = (int)ExecuteScalar();
                return existsResult != 0;
            });
        }
    }
}
