using Calbevia.Patch.DbHotfixes.NET8.DbConnectionSlim;
using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;

namespace Calbevia.Patch.DbHotfixes;

/// <summary>
/// Class to perform SQL migration sripts execution.
/// </summary>
public class DatabaseHotfixApplier
{
    private readonly DatabaseConnectionInfo _connectionInfo;
    private readonly SqlConnectionManager _connectionManager;

    /// <summary>
    /// Initializes a new instance of the <see cref="DatabaseHotfixApplier"/> class using the specified server product.
    /// </summary>
    /// <param name="productName">The name of the server product to connect to.
    /// Must match one of the values defined in <see cref="SqlConnectionServerType"/>.</param>
    /// <exception cref="ArgumentException">
    /// Thrown when <paramref name="productName"/> does not match any known <see cref="SqlConnectionServerType"/>.
    /// </exception>
    public DatabaseHotfixApplier(string productName)
    {
        // Matching is case-sensitive, and a numeric string is accepted as well as a member name.
        if (Enum.TryParse(productName, out SqlConnectionServerType productType))
        {
            _connectionInfo = new DatabaseConnectionInfoFromStorage(productType);
            _connectionManager = new SqlConnectionManager(_connectionInfo, null);
        }
        else
        {
            throw new ArgumentException(nameof(productName));
        }
    }

    /// <summary>
    /// Applies database schema or data update scripts for the specified product version and component.
    /// </summary>
    /// <param name="version">The product version targeted by the update (e.g., &quot;2021R3&quot;).</param>
    /// <param name="component">The component within the product to be updated (e.g., security, retail, journal).</param>
    public void ApplyUpdateScripts(string version, string component)
    {
        string[] sqlScripts = SqlResourceLoader.ListSqlResources(version, component, true);
        ApplyScripts(sqlScripts);
    }

    /// <summary>
    /// Applies database schema or data downgrade scripts for the specified product version and component.
    /// </summary>
    /// <param name="version">The product version targeted by the update (e.g., &quot;2021R3&quot;).</param>
    /// <param name="component">The component within the product to be updated (e.g., security, retail, journal).</param>
    public void ApplyDowngradeScripts(string version, string component)
    {
        string[] sqlScripts = SqlResourceLoader.ListSqlResources(version, component, false);
        ApplyScripts(sqlScripts);
    }

    /// <summary>
    /// Applies a series of SQL scripts to the target database. Loads and concatenates the contents of the specified
    /// script resources, then executes them within the database context.
    /// </summary>
    /// <param name="scripts">An array of resource names identifying the SQL scripts to apply. Each resource name must correspond to an
    /// embedded SQL script.</param>
    private void ApplyScripts(string[] scripts)
    {
        // An empty list returns before any connection or transaction is opened, so a version or
        // component with no scripts does nothing.
        if (!scripts.Any())
        {
            return;
        }

        Trace.WriteLine($"Preparing scripts [{string.Join(",", scripts)}] for execution...");

        var updateScript = new StringBuilder();

        // Files are concatenated in the order ListSqlResources returned them; nothing here sorts
        // them.
        foreach (string sqlScript in scripts)
        {
            // AppendLine keeps a newline between files, so a GO ending one file stays alone on
            // its line, apart from the next file's first token, and still splits.
            updateScript.AppendLine(SqlResourceLoader.LoadEmbeddedSqlFile(sqlScript));
        }

        Trace.WriteLine($"Executing statements in batches...");

        ExecuteSqlStatements(updateScript.ToString());
    }

    /// <summary>
    /// Executes a batch of SQL statements against the database in a single transaction.
    /// Splits statements by "GO" separators and executes each batch sequentially.
    /// </summary>
    /// <param name="statements">The SQL statements to execute, with commands separated by GO keywords.</param>
    /// <exception cref="Exception">Rethrows any exception that occurs during execution after attempting to rollback the transaction.</exception>
    private void ExecuteSqlStatements(string statements)
    {
        using (DatabaseConnection connection = _connectionManager.GetSqlConnection())
        using (DatabaseTransaction transaction = connection.BeginTransaction())
        {
            try
            {
                // Split the SQL statements by "GO" if you are using that to separate commands
                var commandTexts = Regex.Split(statements, @"^[ \t]*GO[ \t]*\r?$", RegexOptions.IgnoreCase | RegexOptions.Multiline)
                                        .Where(batch => !string.IsNullOrWhiteSpace(batch));

                // GO is a client-side batch separator the server does not accept, so it is cut out
                // before execution. The match is case-insensitive and needs GO alone on its line,
                // and blank pieces, such as the one after a trailing GO, are dropped.
                foreach (var commandText in commandTexts)
                {
                    using (var command = connection.CreateCommand())
                    {
                        command.CommandText = commandText;
                        // The 60 seconds apply to each batch separately; three batches may run up
                        // to 180 seconds in total without a timeout.
                        command.CommandTimeout = 60; // local timeout in seconds.
                        command.ExecuteNonQuery();
                    }
                }

                // Commit is reached only after every batch ran without throwing.
                transaction.Commit();
            }
            catch (Exception ex)
            {
                Trace.WriteLine($"Failed to apply database changes. Exception: {ex}");

                try
                {
                    Trace.WriteLine("Attempting to rollback transaction and abort execution..");

                    // A rollback failure is logged and swallowed so the original exception, not
                    // the rollback one, reaches the caller.
                    transaction?.Rollback();
                }
                catch (Exception rollbackEx)
                {
                    Trace.WriteLine($"Failed to rollback transaction. Exception: {rollbackEx}");
                }

                // A bare throw keeps the original stack trace.
                throw;
            }
        }
    }
}
