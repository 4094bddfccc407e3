using System;
using System.Diagnostics.CodeAnalysis;
using System.Security;

namespace VideoOS.ServerConfigurator.CertificateRegistration
{
    /// <summary>
    /// Modify Service Registration
    /// </summary>
    public interface IRegisterService : IServerCleanup
    {

        /// <summary>
        /// Check everything that might be needed when modifying service registration
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly",
            MessageId = "PreRegister", Justification = "PreRegister to be consisten with any other Pre<Something> and PostRegister")]
        Status PreRegisterService();


        /// <summary>
        /// Change service registration
        /// </summary>
        /// <returns></returns>
        Status RegisterThisService(Uri serverToRegisterTo, bool isSecure, Credential credentials);


        /// <summary>
        /// If needed, restart service.
        /// </summary>
        /// <returns></returns>
        Status PostRegisterService();
    }

    /// <summary>
    /// Modify service registration, support for hostname
    /// </summary>
    public interface IRegisterServiceV2 : IServerCleanup
    {

        /// <summary>
        /// Check everything that might be needed when changing service registration
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly",
            MessageId = "PreRegister", Justification = "PreRegister to be consisten with any other Pre<Something> and PostRegister")]
        Status PreRegisterService();


        /// <summary>
        /// Change service registration
        /// </summary>
        /// <param name="serverToRegisterTo">Server to register to</param>
        /// <param name="hostToRegister">Host to use for own registration.
        /// Might be IP address, network name or http://domain-name</param>
        /// <param name="isSecure"></param>
        /// <param name="credentials"></param>
        /// <returns></returns>
        Status RegisterThisService(Uri serverToRegisterTo, string hostToRegister, bool isSecure, Credential credentials);

        /// <summary>
        /// If needed, restart service.
        /// </summary>
        /// <returns></returns>
        Status PostRegisterService();
    }

    /// <summary>
    /// Modify service registration, support for hostname and unsecure replacement uri
    /// </summary>
    public interface IRegisterServiceV3 : IServerCleanup
    {

        /// <summary>
        /// Check everything that might be needed when changing service registration
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly",
            MessageId = "PreRegister", Justification = "PreRegister to be consisten with any other Pre<Something> and PostRegister")]
        Status PreRegisterService();


        /// <summary>
        /// Change service registration
        /// </summary>
        /// <param name="serverToRegisterTo">Server to register to</param>
        /// <param name="unsecureServerToRegisterTo">This could be a uri used for unsecire registration.
        /// If this is null, it will use https to communicate with the ManagementServer.
        /// Note, this communication will fail if an incorrect uri is provided, thus possible that
        /// we still have to use the secure https connection. This means: if null, we will
        /// make two attempts at communication (if one fails).
        /// The first attempt is https and second is the unsecure address.</param>
        /// <param name="identityProvider">Not used by VmsClient configurator.
        /// The address to http://localhost/IDP/ in case time synchronization is needed to be performed.
        /// This will null be usually, or when the IDP site is not up and running:
        /// Server might not be synchronized ;-(</param>
        /// <param name="hostToRegister">Host to use for own registration.
        /// Might be IP address, network name or http://domain-name</param>
        /// <param name="isSecure"></param>
        /// <param name="credentials"></param>
        /// <returns></returns>
        Status RegisterThisService(Uri serverToRegisterTo, Uri unsecureServerToRegisterTo, Uri identityProvider, string hostToRegister, bool isSecure, Credential credentials);

        /// <summary>
        /// If needed, restart service.
        /// </summary>
        /// <returns></returns>
        Status PostRegisterService();
    }

    /// <summary>
    /// Register SqLServer - used if the VmsClient product is using SqlServer on this machine
    /// An exception will be thrown if this one is used on an machine without Sql Server
    /// </summary>
    public interface IRegisterSqlServer : IServerCleanup
    {

        /// <summary>
        /// Check anything that might be needed when changing SqlServer registration
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly",
            MessageId = "PreRegister", Justification = "PreRegister to be consisten with any other Pre<Something> and PostRegister")]
        Status PreRegisterSqlServer();

        /// <summary>
        /// Provide sql server parameters on "SetSqlServerParameters()" (and other information)
        /// </summary>
        /// <param name="connectionStringParameters">Extra parameters for connection string to sql server.
        /// Note, port number is not used by the SqlServer registration process
        /// </param>
        /// <returns></returns>
        [Obsolete("Do not use, for future use")]
        Status SetSqlServerParameters(ConnectionStringParameters connectionStringParameters);

        /// <summary>
        /// If needed, restart service.
        /// </summary>
        /// <returns></returns>
        Status PostRegisterSqlServer();
    }

    /// <summary>
    /// Registration action for changing ManagementServer Address in a given application
    /// </summary>
    public interface ISetServerAddress : IClientCleanup
    {
        /// <summary>
        /// Check that everything is in place before changing management server address
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly",
            MessageId = "PreSet", Justification = "PreSet refers to before set, not 'preset'")]
        Status PreSetServerAddress();

        /// <summary>
        /// Change ManagementServer address for a given client
        /// </summary>
        /// <param name="newManagementServerAddress"></param>
        /// <returns></returns>
        Status SetServerAddress(Uri newManagementServerAddress);

        /// <summary>
        /// Restart service if required.
        /// </summary>
        /// <returns></returns>
        Status PostSetServerAddress();
    }

    /// <summary>
    /// Actions to configure a server or client host-name.
    /// </summary>
    public interface ISystemConfiguration : ISystemConfigurationCleanUp
    {
        /// <summary>
        /// Do anything that is needed before checking and configuring this system configuration feature.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly",
            MessageId = "PreConfigure", Justification = "PreSet refers to before set, not 'preset'")]
        Status PreConfigureSystem();

        /// <summary>
        /// Change host name (ip-address name).
        /// </summary>
        /// <param name="oldHostName">If not null, this will replace any references from this name with the new name in url.
        /// No replacement of host will happen if this is null.</param>
        /// <param name="configurationAddress"></param>
        /// <param name="communicationAddress"></param>
        /// <param name="authorizationServer"></param>
        /// <param name="credentials">Credentials for basic authorization on this machine.</param>
        /// <returns></returns>
        Status ConfigureSystem(string oldHostName, Uri configurationAddress, Uri communicationAddress, Uri authorizationServer, Credential credentials);

        /// <summary>
        /// Restart service or anything else needed after changing host name.
        /// </summary>
        /// <returns></returns>
        Status PostConfigureSystem();
    }

    /// <summary>
    /// Cleanup anything that Initialize might allocate
    /// </summary>
    public interface ISystemConfigurationCleanUp
    {
        /// <summary>
        /// This method might create allocate resources.
        /// Always call after this method is complete (called from other methods in this interface).
        /// </summary>
        /// <returns></returns>
        Status Initialize(ILogger logger);

        /// <summary>
        /// Free anything initialized by the 'Initialize()'
        /// This will not restart any service that this interface stopped.
        /// </summary>
        /// <returns></returns>
        Status CleanUp();
    }





    /// <summary>
    /// Parameters used by SqlServer registration 'SetSqlServerParameters()'
    /// </summary>
    [Serializable]
    public class ConnectionStringParameters
    {
        /// <summary>
        /// 127.0.0.1 or some other valid IP, name of machine (network name) or valid network name.
        /// </summary>
        public string Host { get; set; }
        /// <summary>
        /// Null if not provided or unused
        /// </summary>
        public int? Port { get; set; }
        /// <summary>
        /// Null if not provided or unused
        /// </summary>
        public string InstanceName { get; set; }
        /// <summary>
        /// Null if not provided or unused
        /// </summary>
        public string InitialCatalog { get; set; }
    }
}
