/*
 * Builds parameterized INSERT, UPDATE, DELETE and SELECT text for one table and runs it through
 * the shared SqlConnection and SqlTransaction properties. Update(dataSet, transaction) stores the
 * transaction and gathers changed rows. Update(DataRow[]) routes each row by RowState to an
 * Execute helper and accepts it once written. SqlConnection must be set before any call. The
 * protected Force methods reach the same helpers from subclasses without a DataRow.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;

namespace VideoOS.Common.Integration.Database
{
    /// <summary>
    /// Reads one table of a typed dataset from the database table of the same name and writes its
    /// changes back, on the connection (and transaction) that the data layer hands in. Inserts,
    /// updates and deletes take every value as a parameter; an update or delete matches the row's
    /// original key (and its original LastModified, where the table has one), so a row that changed
    /// or went away meanwhile ends in a <see cref="DBConcurrencyException"/>. The forced variants
    /// match the key only.
    /// </summary>
    public abstract class TableAdapterBase<TDataSet> where TDataSet : DataSet
    {
        private readonly string _tableName;
        /// <summary>
        /// Set by subclasses at construction; OriginalMatch reads these columns' Original values to
        /// build each WHERE clause.
        /// </summary>
        private readonly string[] _keyColumns;

        protected TableAdapterBase(string tableName, params string[] keyColumns)
        {
            _tableName = tableName;
            _keyColumns = keyColumns;
        }

        /// <summary>
        /// CreateCommand throws InvalidOperationException while this is null, opens the connection
        /// if it is not open, and never closes it.
        /// </summary>
        public SqlConnection SqlConnection { get; set; }

        /// <summary>
        /// Attached to every command built; it stays set after Update(dataSet, transaction) and
        /// applies to later calls too.
        /// </summary>
        public SqlTransaction SqlTransaction { get; set; }

        /// <summary>
        /// The table of the dataset that this adapter reads and writes.
        /// </summary>
        protected abstract DataTable GetTable(TDataSet dataSet);

        public void Fill(TDataSet dataSet)
        {
            DataTable table = GetTable(dataSet);
            using (SqlCommand command = CreateCommand("SELECT * FROM " + Quote(_tableName)))
            using (SqlDataAdapter adapter = new SqlDataAdapter(command))
            {
                // Ignore drops database columns that the typed table lacks, so the table's schema
                // is left unchanged.
                adapter.MissingSchemaAction = MissingSchemaAction.Ignore;
                adapter.Fill(table);
            }
        }

        public void Update(TDataSet dataSet, SqlTransaction transaction)
        {
            SqlTransaction = transaction;
            // Copied to an array first, because AcceptChanges in the loop removes deleted rows
            // from Rows and would break a live enumeration.
            DataRow[] changed = GetTable(dataSet).Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Unchanged).ToArray();
            Update(changed);
        }

        public int Update(DataRow dataRow)
        {
            return Update(new[] { dataRow });
        }

        /// <summary>
        /// Returns the sum of affected rows: two modified rows that each match once give 2. A null
        /// array returns 0.
        /// </summary>
        public virtual int Update(DataRow[] dataRows)
        {
            int result = 0;
            if (dataRows == null)
                return result;
            foreach (DataRow row in dataRows)
            {
                int rowsAffected;
                switch (row.RowState)
                {
                    case DataRowState.Added:
                        rowsAffected = Insert(row);
                        break;
                    case DataRowState.Modified:
                        // SET takes every column's current value, key columns included; WHERE
                        // takes the original key and, where the table has one, the original
                        // LastModified.
                        rowsAffected = ExecuteUpdate(row.Table.Columns.Cast<DataColumn>().ToDictionary(c => c.ColumnName, c => row[c]), OriginalMatch(row, true));
                        break;
                    case DataRowState.Deleted:
                        // A deleted row can only be read in its Original version, which is all
                        // OriginalMatch uses.
                        rowsAffected = ExecuteDelete(OriginalMatch(row, true));
                        break;
                    default:
                        // Unchanged rows are skipped without AcceptChanges.
                        continue;
                }
                // Zero rows means nothing matched. Rows earlier in the array are already written
                // and accepted, and later rows are not processed.
                if (rowsAffected == 0)
                    throw new DBConcurrencyException(string.Format(CultureInfo.InvariantCulture,
                        "Concurrency violation: the {0} affected 0 of the expected 1 records.", row.RowState == DataRowState.Deleted ? "DeleteCommand" : "UpdateCommand"),
                        null, new[] { row });
                result += rowsAffected;
                // Accepting only after a successful write leaves the failed row and the rows after
                // it pending, so a second call sends only those.
                row.AcceptChanges();
            }
            return result;
        }

        /// <summary>
        /// Inserts a row with the given column values.
        /// </summary>
        protected int ForceInsertValues(IDictionary<string, object> values)
        {
            return ExecuteInsert(values);
        }

        /// <summary>
        /// Writes the given column values to the row with the given key, whatever it holds now.
        /// </summary>
        protected int ForceUpdateValues(IDictionary<string, object> values, IDictionary<string, object> key)
        {
            return ExecuteUpdate(values, key);
        }

        /// <summary>
        /// Deletes the row with the given key, whatever it holds now.
        /// </summary>
        protected int ForceDeleteValues(IDictionary<string, object> key)
        {
            return ExecuteDelete(key);
        }

        private int Insert(DataRow row)
        {
            return ExecuteInsert(row.Table.Columns.Cast<DataColumn>().ToDictionary(c => c.ColumnName, c => row[c]));
        }

        private Dictionary<string, object> OriginalMatch(DataRow row, bool withLastModified)
        {
            // With keys {Id} and a LastModified column, the match is {Id: original, LastModified:
            // original}; LastModified is never added twice.
            Dictionary<string, object> match = _keyColumns.ToDictionary(k => k, k => row[k, DataRowVersion.Original]);
            if (withLastModified && row.Table.Columns.Contains("LastModified") && !_keyColumns.Contains("LastModified"))
                match["LastModified"] = row["LastModified", DataRowVersion.Original];
            return match;
        }

        private int ExecuteInsert(IDictionary<string, object> values)
        {
            string[] names = values.Keys.ToArray();
            // Names and parameters come from the same array, so for [Id, Name] this gives INSERT
            // INTO [T] ([Id], [Name]) VALUES (@p0, @p1).
            string sql = string.Format(CultureInfo.InvariantCulture, "INSERT INTO {0} ({1}) VALUES ({2})", Quote(_tableName),
                string.Join(", ", names.Select(Quote)), string.Join(", ", names.Select((n, i) => "@p" + i)));
            using (SqlCommand command = CreateCommand(sql))
            {
                AddParameters(command, "@p", names.Select(n => values[n]));
                return command.ExecuteNonQuery();
            }
        }

        private int ExecuteUpdate(IDictionary<string, object> values, IDictionary<string, object> match)
        {
            string[] names = values.Keys.ToArray();
            string[] matchNames = match.Keys.ToArray();
            // Separate @p and @k prefixes let a key column appear in both SET and WHERE, e.g. SET
            // [Id] = @p0 ... WHERE [Id] = @k0.
            string sql = string.Format(CultureInfo.InvariantCulture, "UPDATE {0} SET {1} WHERE {2}", Quote(_tableName),
                string.Join(", ", names.Select((n, i) => Quote(n) + " = @p" + i)), Where(matchNames));
            using (SqlCommand command = CreateCommand(sql))
            {
                AddParameters(command, "@p", names.Select(n => values[n]));
                AddParameters(command, "@k", matchNames.Select(n => match[n]));
                return command.ExecuteNonQuery();
            }
        }

        private int ExecuteDelete(IDictionary<string, object> match)
        {
            string[] matchNames = match.Keys.ToArray();
            using (SqlCommand command = CreateCommand("DELETE FROM " + Quote(_tableName) + " WHERE " + Where(matchNames)))
            {
                AddParameters(command, "@k", matchNames.Select(n => match[n]));
                return command.ExecuteNonQuery();
            }
        }

        private static string Where(string[] matchNames)
        {
            // The @k numbering follows matchNames order, the same order AddParameters uses.
            return string.Join(" AND ", matchNames.Select((n, i) => Quote(n) + " = @k" + i));
        }

        private static void AddParameters(SqlCommand command, string prefix, IEnumerable<object> values)
        {
            int i = 0;
            foreach (object value in values)
                command.Parameters.AddWithValue(prefix + (i++).ToString(CultureInfo.InvariantCulture), value ?? DBNull.Value);
        }

        private static string Quote(string name)
        {
            // Brackets the name and doubles any closing bracket: a]b becomes [a]]b].
            return "[" + name.Replace("]", "]]") + "]";
        }

        private SqlCommand CreateCommand(string sql)
        {
            if (SqlConnection == null)
                throw new InvalidOperationException("The table adapter has no connection.");
            if (SqlConnection.State != ConnectionState.Open)
                SqlConnection.Open();
            return new SqlCommand(sql, SqlConnection, SqlTransaction);
        }
    }
}
