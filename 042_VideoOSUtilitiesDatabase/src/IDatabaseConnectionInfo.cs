namespace VideoOS.Utilities.Database
{
    /// <summary>
    /// The type of authentication that will be used for the connection to Sql server
    /// </summary>
    public enum AuthenticationType
    {
        /// <summary>
        /// IntegratedSecurity using domain or local user.
        /// The .NET Framework Data Provider for SQL Server uses the Windows NT SSPI (Security Support Provider Interface) to connect to an instance of SQL Server.
        /// User ID and Password are excluded from the connection string, and "Integrated Security = SSPI" is added to the connection string.
        /// </summary>
        IntegratedSecurity,

        /// <summary>
        /// IntegratedSecutiry = true 
        /// The .NET Framework Data Provider for SQL Server uses the Windows NT SSPI (Security Support Provider Interface) to connect to an instance of SQL Server
        /// 
        /// IntegratedSecurityTrusted can be used to avoid having to handle domain users, when your server is trusted..
        /// When it is combined with MicrosoftManagementClient and /tenant <your_tenant_guid> in the SecurityTokenService server it can also limit which users that can be used for signing in.
        /// </summary>
        IntegratedSecurityTrusted,
        /// <summary>
        /// MicrosoftEntraIntegrated.
        /// The .NET Framework Data Provider for SQL Server uses the Microsoft Entra interactive or non-interactive method to connect to an instance of SQL Server.
        /// If username is specified, interactive authentication will be used. Otherwise, non-interactive authentication will be used.
        /// </summary>
        MicrosoftEntraIntegrated,
        /// <summary>
        /// ActiveDirectoryManagedIdentity
        /// The .NET Framework Data Provider for SQL Server uses the Microsoft Entra [Managed identity](/Azure/active-directory/managed-identities-azure-resources/) method to connect to an instance of SQL Server.
        /// It is only available for applications running on Azure.
        /// </summary>
        MicrosoftEntraManagedIdentity
    }

    /// <summary>
    /// Represents connection information
    /// </summary>
    public interface IDatabaseConnectionInfo
    {
        /// <summary>
        /// The server name
        /// </summary>
        string ServerName { get; }

        /// <summary>
        /// The database name
        /// </summary>
        string DatabaseName { get; }

        /// <summary>
        /// The connection string
        /// </summary>
        string ConnectionString { get; }

        /// <summary>
        /// The application name
        /// </summary>
        string ApplicationName { get; }

        /// <summary>
        /// The authentication type
        /// </summary>
        AuthenticationType AuthenticationType { get; }

        /// <summary>
        /// Validate the information
        /// </summary>
        void Validate();

        /// <summary>
        /// Clone with changed database name
        /// </summary>
        /// <param name="newDatabaseName">New database name</param>
        /// <returns>New connection info</returns>
        IDatabaseConnectionInfo CloneWithNewDatabaseName(string newDatabaseName);

        /// <summary>
        /// Create a clone with a changed database name to master
        /// </summary>
        /// <returns>Cloned info</returns>
        IDatabaseConnectionInfo CloneWithMasterDatabaseName();
    }
}
