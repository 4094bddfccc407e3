// VideoOS.Diagnostics.Tools.Core stands in no part of the tree: what the diagnostics tool calls of
// it is written here, in its namespaces, from the tool's callers.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.Diagnostics.Tools.Core.MVVM.Database;

namespace VideoOS.Diagnostics.Tools.Core.MVVM.Database
{
    /// <summary>A table of the system's database, checked when it is to be exported.</summary>
    public class Table : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field of IsChecked; the setter compares against it so that only real changes are
        /// reported.
        /// </summary>
        bool _isChecked;

        public string Schema { get; set; }
        public string Name { get; set; }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                // Setting the same value again returns at once, so it raises no PropertyChanged
                // and does not call the manager, which would otherwise re-run the selection sync
                // for nothing.
                if (_isChecked == value) return;
                _isChecked = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsChecked)));
                // Keeps DatabaseManager.Instance.SelectedItems in step with the check box: every
                // table whose IsChecked really changes is added there or removed there, so the
                // export list follows from these setters alone.
                Core.Database.DatabaseManager.Instance.OnTableCheckedChanged(this);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Also names the export file, e.g. schema dbo and name Camera give "dbo.Camera" and so the
        /// file dbo.Camera.txt.
        /// </summary>
        public override string ToString() { return Schema + "." + Name; }
    }
}

namespace VideoOS.Diagnostics.Tools.Core.Database
{
    /// <summary>The tables of the system's database (connection string setting SurveillanceDatabase).</summary>
    public class DatabaseManager
    {
        /// <summary>
        /// One shared instance, because Table setters report to it directly rather than to an
        /// instance they were given.
        /// </summary>
        public static DatabaseManager Instance { get; } = new DatabaseManager();

        /// <summary>
        /// Taken from the SurveillanceDatabase entry of the application configuration; when that
        /// entry is absent, a local Surveillance catalogue with Windows authentication is used.
        /// </summary>
        public string ConnectionString { get; set; } = ConfigurationManager.ConnectionStrings["SurveillanceDatabase"]?.ConnectionString
            ?? "Data Source=localhost;Initial Catalog=Surveillance;Integrated Security=True";

        public ObservableCollection<string> Schemas { get; } = new ObservableCollection<string>();
        public ObservableCollection<Table> Tables { get; } = new ObservableCollection<Table>();
        public ObservableCollection<Table> SelectedItems { get; } = new ObservableCollection<Table>();

        public async Task GetDatabaseTableInformation()
        {
            // Rows are read into this local list first and the collections are cleared only after
            // the query finished, so a failed connection or query leaves the previously loaded
            // lists as they were.
            var tables = new List<Table>();
            using (var connection = new SqlConnection(ConnectionString))
            {
                await connection.OpenAsync();
                using (var command = new SqlCommand("SELECT TABLE_SCHEMA, TABLE_NAME FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_TYPE = 'BASE TABLE'", connection))
                using (var reader = await command.ExecuteReaderAsync())
                    while (await reader.ReadAsync())
                        tables.Add(new Table { Schema = reader.GetString(0), Name = reader.GetString(1) });
            }
            // Clear also empties SelectedItems, so a reload drops the earlier selection together
            // with the old Table objects.
            Clear();
            foreach (var table in tables) Tables.Add(table);
            // Schemas follow from the loaded tables: one entry per distinct schema name, in order
            // of first appearance.
            foreach (var schema in tables.Select(t => t.Schema).Distinct()) Schemas.Add(schema);
        }

        /// <summary>Checks every table of the schema.</summary>
        public void UpdateSelectedFromSchema(string schemaName)
        {
            // Only ever checks: tables already checked and tables of other schemas are left alone;
            // each set goes through the Table setter, which adds the table to SelectedItems.
            foreach (var table in Tables.Where(t => t.Schema == schemaName).ToList())
                table.IsChecked = true;
        }

        internal void OnTableCheckedChanged(Table table)
        {
            // The Contains check keeps a table from being listed twice; unchecking removes it, and
            // Remove does nothing when it is not listed.
            if (table.IsChecked && !SelectedItems.Contains(table)) SelectedItems.Add(table);
            else if (!table.IsChecked) SelectedItems.Remove(table);
        }

        /// <summary>Backs up the database, or writes each selected table as tab-separated text.</summary>
        public void Export(string folder, bool backup)
        {
            // CreateDirectory does nothing when the folder already exists, so exporting into the
            // same folder again is allowed.
            Directory.CreateDirectory(folder);
            using (var connection = new SqlConnection(ConnectionString))
            {
                connection.Open();
                if (backup)
                {
                    // BACKUP cannot take the database name as a parameter, so the current database
                    // name is quoted with QUOTENAME into dynamic SQL, while the path goes in as a
                    // parameter through sp_executesql; the SQL Server instance writes the file, so
                    // the path is resolved on its machine.
                    using (var command = new SqlCommand("DECLARE @sql nvarchar(max) = N'BACKUP DATABASE ' + QUOTENAME(DB_NAME()) + N' TO DISK = @path'; EXEC sp_executesql @sql, N'@path nvarchar(4000)', @path", connection))
                    {
                        // E.g. folder C:\Out and database Surveillance give
                        // C:\Out\Surveillance.bak.
                        command.Parameters.AddWithValue("@path", Path.Combine(folder, connection.Database + ".bak"));
                        command.ExecuteNonQuery();
                    }
                    // A backup skips the per-table export entirely.
                    return;
                }
                // Loops over a copy, so a change to the selection while exporting does not break
                // the enumeration.
                foreach (var table in SelectedItems.ToList())
                {
                    // QUOTENAME brackets the schema and table names, so names with spaces or dots
                    // still address the one table.
                    using (var command = new SqlCommand("DECLARE @sql nvarchar(max) = N'SELECT * FROM ' + QUOTENAME(@schema) + N'.' + QUOTENAME(@table); EXEC sp_executesql @sql", connection))
                    {
                        command.Parameters.AddWithValue("@schema", table.Schema);
                        command.Parameters.AddWithValue("@table", table.Name);
                        using (var reader = command.ExecuteReader())
                        using (var writer = new StreamWriter(Path.Combine(folder, table + ".txt")))
                        {
                            // The first line holds the column names, tab-separated, in reader
                            // order.
                            writer.WriteLine(string.Join("\t", Enumerable.Range(0, reader.FieldCount).Select(reader.GetName)));
                            while (reader.Read())
                                writer.WriteLine(string.Join("\t", Enumerable.Range(0, reader.FieldCount).Select(i => Convert.ToString(reader.GetValue(i)))));
                        }
                    }
                }
            }
        }

        public void Clear()
        {
            Schemas.Clear();
            Tables.Clear();
            SelectedItems.Clear();
        }
    }
}
