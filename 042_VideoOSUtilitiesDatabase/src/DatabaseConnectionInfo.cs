/*
 * Wraps one SqlConnectionStringBuilder that every property reads from, so the server, database,
 * authentication and full string always agree. It is built either by parsing a string or from
 * parts plus an authentication choice. Validate is a separate call that a caller must make to
 * require a server and a database. Clones reparse the string, so a copy never shares the builder.
 */
using System;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;

namespace VideoOS.Utilities.Database;

/// <summary>
/// Connection information read from a connection string, or built from a server name, a database
/// name and an <see cref="AuthenticationType"/>.
/// </summary>
public class DatabaseConnectionInfo : IDatabaseConnectionInfo
{
    public const string InvalidDatabaseConnectionMessage = "The database connection information is not valid.";

    private const string MasterDatabaseName = "master";

    private readonly SqlConnectionStringBuilder _builder;

    /// <exception cref="InvalidConnectionStringException">The connection string cannot be parsed.</exception>
    public DatabaseConnectionInfo(string connectionString)
    {
        try
        {
            _builder = new SqlConnectionStringBuilder(connectionString);
        }
        catch (Exception ex) when (ex is ArgumentException || ex is FormatException || ex is KeyNotFoundException)
        {
            // Only these three exception types are rethrown under one type, with the original as
            // the inner exception. Any other exception passes through unchanged.
            throw new InvalidConnectionStringException(InvalidDatabaseConnectionMessage, ex);
        }
    }

    public DatabaseConnectionInfo(string serverName, string databaseName, AuthenticationType authenticationType)
    {
        _builder = new SqlConnectionStringBuilder { DataSource = serverName, InitialCatalog = databaseName };
        // There is no default arm, so an AuthenticationType that is not listed leaves only the
        // server and database set, with no credentials added.
        switch (authenticationType)
        {
            case AuthenticationType.IntegratedSecurity:
                _builder.IntegratedSecurity = true;
                break;
            case AuthenticationType.IntegratedSecurityTrusted:
                _builder.IntegratedSecurity = true;
                // IntegratedSecurityTrusted differs from IntegratedSecurity only by trusting the
                // server certificate. The getter below relies on that pair of settings to tell
                // them apart.
                _builder.TrustServerCertificate = true;
                break;
            case AuthenticationType.MicrosoftEntraIntegrated:
                _builder.Authentication = SqlAuthenticationMethod.ActiveDirectoryIntegrated;
                break;
            case AuthenticationType.MicrosoftEntraManagedIdentity:
                _builder.Authentication = SqlAuthenticationMethod.ActiveDirectoryManagedIdentity;
                break;
        }
    }

    /// <summary>
    /// Takes a builder that is already built, so it skips the parse and its exception wrapping.
    /// Only the clone uses it.
    /// </summary>
    private DatabaseConnectionInfo(SqlConnectionStringBuilder builder)
    {
        _builder = builder;
    }

    public string ServerName => _builder.DataSource;

    public string DatabaseName => _builder.InitialCatalog;

    public string ConnectionString => _builder.ConnectionString;

    public string ApplicationName => _builder.ApplicationName;

    public AuthenticationType AuthenticationType
    {
        get
        {
            // Entra methods are checked first. ActiveDirectoryInteractive also reports
            // MicrosoftEntraIntegrated, so reading a parsed string may not give back the method
            // that was written into it.
            switch (_builder.Authentication)
            {
                // With a user name Microsoft Entra signs in interactively, without one it does not.
                case SqlAuthenticationMethod.ActiveDirectoryIntegrated:
                case SqlAuthenticationMethod.ActiveDirectoryInteractive:
                    return AuthenticationType.MicrosoftEntraIntegrated;
                case SqlAuthenticationMethod.ActiveDirectoryManagedIdentity:
                    return AuthenticationType.MicrosoftEntraManagedIdentity;
            }
            // Every other method lands here. For example, Integrated
            // Security=True;TrustServerCertificate=True gives IntegratedSecurityTrusted, while
            // Integrated Security=True alone, or neither setting, gives IntegratedSecurity.
            return _builder.IntegratedSecurity && _builder.TrustServerCertificate
                ? AuthenticationType.IntegratedSecurityTrusted
                : AuthenticationType.IntegratedSecurity;
        }
    }

    /// <exception cref="InvalidConnectionStringException">The server or the database name is missing.</exception>
    public void Validate()
    {
        // Whitespace-only names fail too. Neither constructor checks this, so missing parts first
        // surface here.
        if (string.IsNullOrWhiteSpace(ServerName) || string.IsNullOrWhiteSpace(DatabaseName))
        {
            throw new InvalidConnectionStringException(InvalidDatabaseConnectionMessage);
        }
    }

    public IDatabaseConnectionInfo CloneWithNewDatabaseName(string newDatabaseName)
    {
        // Reparsing the current string gives the clone its own builder, so changing its catalog
        // leaves this instance untouched.
        var builder = new SqlConnectionStringBuilder(_builder.ConnectionString) { InitialCatalog = newDatabaseName };
        return new DatabaseConnectionInfo(builder);
    }

    public IDatabaseConnectionInfo CloneWithMasterDatabaseName()
    {
        return CloneWithNewDatabaseName(MasterDatabaseName);
    }
}
