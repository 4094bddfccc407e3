using System;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Data.SqlClient;
using Microsoft.Win32;
using VideoOS.Utilities.Diagnostics.Logging;

namespace VideoOS.Utilities.Database;

/// <summary>
/// Base of a plug-in's database manager: it reads the connection string from the registry value
/// that the derived class names, opens the database once and runs the SQL scripts embedded in the
/// derived class's assembly, and runs each database call with retry and exception handling.
/// </summary>
public abstract class DatabaseManager : IDatabaseManager
{
    /// <summary>A failing call runs at most this many times more, RetryAttemptDelay milliseconds apart.</summary>
    public static int MaxRetryAttempts = 3;
    public static int RetryAttemptDelay = 1000;

    private readonly ILogger _logger;
    private readonly string _registrySubkey;
    private readonly string _registryName;
    private readonly Assembly _scriptAssembly;

    protected DatabaseManager(ILogger logger, string registrySubkey, string registryName, Assembly scriptAssembly)
    {
        _logger = logger;
        _registrySubkey = registrySubkey;
        _registryName = registryName;
        _scriptAssembly = scriptAssembly;
    }

    /// <summary>Starts each error logged after the last attempt of a call.</summary>
    public abstract string ExceptionPrefix { get; }

    protected string ConnectionString { get; set; }

    public Task InitAsync(CancellationToken cancellationToken) => InitAsync(cancellationToken, null);

    /// <summary>
    /// Waits for the connection string to be registered, then opens the database and runs the
    /// embedded scripts, in the order of their names; ends with OperationCanceledException when
    /// cancelled first.
    /// </summary>
    public async Task InitAsync(CancellationToken cancellationToken, Task customInit)
    {
        if (customInit != null)
        {
            await customInit.ConfigureAwait(false);
        }

        while (string.IsNullOrEmpty(ConnectionString = ReadConnectionString()))
        {
            _logger.Log(false, $"No database connection string in {_registrySubkey}\\{_registryName} yet");
            await Task.Delay(RetryAttemptDelay, cancellationToken).ConfigureAwait(false);
        }

        await ExecuteWithRetryAndExceptionHandling(
            async delegate
            {
                using (var connection = new SqlConnection(ConnectionString))
                {
                    await connection.OpenAsync(cancellationToken).ConfigureAwait(false);
                    foreach (string name in _scriptAssembly.GetManifestResourceNames().Where(n => n.EndsWith(".sql", StringComparison.OrdinalIgnoreCase)).OrderBy(n => n, StringComparer.Ordinal))
                    {
                        string script;
                        using (var reader = new StreamReader(_scriptAssembly.GetManifestResourceStream(name)))
                        {
                            script = reader.ReadToEnd();
                        }

                        // A script's batches are separated by GO lines, as in the SQL tools.
                        foreach (string batch in Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase).Where(b => b.Trim().Length > 0))
                        {
                            using (var command = new SqlCommand(batch, connection))
                            {
                                await command.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);
                            }
                        }
                    }
                }
            },
            cancellationToken).ConfigureAwait(false);
    }

    protected async Task ExecuteWithRetryAndExceptionHandling(Func<Task> call, CancellationToken cancellationToken)
    {
        await ExecuteWithRetryAndExceptionHandling(async () => { await call().ConfigureAwait(false); return true; }, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Runs the call again after a database error, up to MaxRetryAttempts times; any other error,
    /// or the last database error, is logged and gives the default value. Cancellation is passed on.
    /// </summary>
    protected async Task<T> ExecuteWithRetryAndExceptionHandling<T>(Func<Task<T>> call, CancellationToken cancellationToken)
    {
        for (int attempt = 0; ; attempt++)
        {
            try
            {
                return await call().ConfigureAwait(false);
            }
            catch (DbException e) when (attempt < MaxRetryAttempts && !cancellationToken.IsCancellationRequested)
            {
                _logger.Log(false, $"{ExceptionPrefix}, retrying: {e.Message}");
            }
            catch (Exception e) when (!(e is OperationCanceledException))
            {
                _logger.Log(true, $"{ExceptionPrefix}: {e.Message}");
                return default(T);
            }

            await Task.Delay(RetryAttemptDelay, cancellationToken).ConfigureAwait(false);
        }
    }

    private string ReadConnectionString()
    {
        using (RegistryKey key = Registry.LocalMachine.OpenSubKey(_registrySubkey))
        {
            return key?.GetValue(_registryName) as string;
        }
    }
}
