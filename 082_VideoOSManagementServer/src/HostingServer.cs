/*
 * Holds one hosting server record and the static operations that read, create, update and delete
 * it through a hosting server database component obtained from the request context. Every
 * operation first checks the RemoteConnectedServices feature license. Reads then require the
 * GENERIC_READ permission and return null or an empty array without it, while writes check
 * GENERIC_WRITE. Create and update validate the name and both web addresses, and re-read the
 * record afterwards so the caller gets stored values. All writes make the database change under a
 * fresh session id and then log that id with the user and remote address. The exception classes
 * that follow each pair a database error code with a resource message carrying the name or primary
 * key involved.
 */
using System;
using VideoOS.Utilities.Database;
using VideoOS.Management.Server.Log;
using static VideoOS.Management.Server.Integration;
using System.Security.Cryptography;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// HostingServer is a server running a hosting service
    /// </summary>
    public sealed class HostingServer
    {
        /// <summary>
        /// Id
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Created
        /// </summary>
        public DateTime CreatedDate { get; set; }
        /// <summary>
        /// LastModified
        /// </summary>
        public DateTime LastModified { get; set; }
        /// <summary>
        /// Type
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Description
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// UserName
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// Password
        /// </summary>
        public string Password { get; set; }
        /// <summary>
        /// InternalAddress
        /// </summary>
        public string InternalAddress { get; set; }
        /// <summary>
        /// ExternalAddress
        /// </summary>
        public string ExternalAddress { get; set; }
        /// <summary>
        /// CustomProperties
        /// </summary>
        internal CustomProperty[] CustomProperties { get; set; }

        /// <summary>
        /// HostingServer contructor
        /// </summary>
        public HostingServer()
        {
        }

        /// <summary>
        /// Returns null both when the id is unknown to the component and when the caller lacks
        /// GENERIC_READ, so the two cases give the same result.
        /// </summary>
        internal static HostingServer QueryHostingServerById(IGeminiRequestContext requestContext, int hostingServerId)
        {
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "RemoteConnectedServices");
            HostingServer hostingServer = null;

            if (requestContext.GetSecurityManagerService().HasApplicationPermission(requestContext, "GENERIC_READ"))
            {
                using (IHostingServerComponent hostingServerComponent = requestContext.CreateHostingServerComponent())
                {
                    hostingServer = hostingServerComponent.QueryHostingServer(hostingServerId);
                }
            }

            return hostingServer;
        }

        internal static HostingServer[] QueryHostingServerByIds(IGeminiRequestContext requestContext, int[] hostingServerIds)
        {
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "RemoteConnectedServices");
            // Starts as an empty array, so a caller without GENERIC_READ receives zero servers
            // rather than null.
            HostingServer[] hostingServers = new HostingServer[0];

            if (requestContext.GetSecurityManagerService().HasApplicationPermission(requestContext, "GENERIC_READ"))
            {
                // Retrieve hostingServers from database
                using (IHostingServerComponent hostingServerComponent = requestContext.CreateHostingServerComponent())
                {
                    hostingServers = hostingServerComponent.QueryHostingServersByIds(hostingServerIds);
                }
            }

            return hostingServers;
        }

        /// <summary>
        /// Lists every hosting server id as strings with no parent filter. HostingServerGeneric
        /// applies its entity-name filtering afterwards.
        /// </summary>
        internal static string[] QueryHostingServerIds(IGeminiRequestContext requestContext)
        {
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "RemoteConnectedServices");
            string[] hostingServerIds = new string[0];

            if (requestContext.GetSecurityManagerService().HasApplicationPermission(requestContext, "GENERIC_READ"))
            {
                // Retrieve hostingServers from database
                using (IHostingServerComponent hostingServerComponent = requestContext.CreateHostingServerComponent())
                {
                    hostingServerIds = hostingServerComponent.QueryHostingServerIds();
                }
            }

            return hostingServerIds;
        }

        /// <summary>
        /// Creates a HostingServer as specified
        /// </summary>
        /// <param name="requestContext">context for this request</param>
        /// <param name="newHostingServer">HostingServer specification</param>
        /// <param name="hostingServerType">Type of hosting server (for example - Axis Tunnel Server)</param>
        internal static HostingServer CreateHostingServer(IGeminiRequestContext requestContext, HostingServer newHostingServer, string hostingServerType)
        {
            // The license and permission calls come before validation and before any database
            // work.
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "RemoteConnectedServices");
            // Performs a global permission check (not instance checks).
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");

            // One session id is generated per write and handed both to the database component and
            // to the log entry, linking the stored change to the logged user and address.
            Guid sessionId = Guid.NewGuid();

            // Check user input validility
            Validation.CheckName(newHostingServer.Name, "Name");
            // Validation runs before the component is created, and the name is checked before
            // either address.
            Validation.CheckWebAddress(newHostingServer.InternalAddress, false, "InternalAddress");
            Validation.CheckWebAddress(newHostingServer.ExternalAddress, false, "ExternalAddress");

            // Insert hostingServer into database
            using (IHostingServerComponent hostingServerComponent = requestContext.CreateHostingServerComponent())
            {
                // The component returns the new id, which is written back onto the request object
                // and then used to read the stored record.
                newHostingServer.Id = hostingServerComponent.CreateHostingServer(newHostingServer, sessionId, hostingServerType);
                // Passing the open component makes FindHostingServer reuse it instead of creating
                // and disposing its own. The stored copy then replaces the caller's object.
                newHostingServer = FindHostingServer(requestContext, hostingServerComponent, newHostingServer.Id);
            }

            // Log success
            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                // Logging comes after the using block, so it runs only once the database work has
                // finished without an exception; an exception earlier skips the log entry.
                logManager.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            return newHostingServer;
        }

        /// <summary>
        /// Updates the HostingServer with specified id.
        /// </summary>
        /// <param name="requestContext">context for this request</param>
        /// <param name="hostingServer">HostingServer new settings</param>
        internal static HostingServer UpdateHostingServer(IGeminiRequestContext requestContext, HostingServer hostingServer)
        {
            // Follows the same order as creation: license, permission, session id, then
            // validation.
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "RemoteConnectedServices");
            // Performs a global permission check (not instance checks).
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");

            Guid sessionId = Guid.NewGuid();

            // Check user input validility
            Validation.CheckName(hostingServer.Name, "Name");
            Validation.CheckWebAddress(hostingServer.InternalAddress, false, "InternalAddress");
            Validation.CheckWebAddress(hostingServer.ExternalAddress, false, "ExternalAddress");

            // Update hostingServer in database
            using (IHostingServerComponent hostingServerComponent = requestContext.CreateHostingServerComponent())
            {
                // The recording server component is opened alongside, so the recording servers
                // that use this hosting server can be found after the update.
                using (IRecordingServerComponent recordingServerComponent = requestContext.CreateRecordingServerComponent())
                {
                    // The update precedes both the re-read and the notifications, so the returned
                    // object and the notified servers follow the new settings.
                    hostingServerComponent.UpdateHostingServer(hostingServer, sessionId);

                    //Update the hostingServer with the computed values.
                    hostingServer = FindHostingServer(requestContext, hostingServerComponent, hostingServer.Id);
                    // Notify the recording servers that use this hosting server about the new settings
                    foreach (Guid recordingServerId in recordingServerComponent.GetIdsFromHostingServerId(hostingServer.Id))
                    {
                        // One notification is started per recording server, and its return value
                        // is not used here.
                        Integration.TryNotifyRecordingServerAsync(recordingServerId);
                    }
                }
            }

            // Log success
            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            return hostingServer;
        }

        /// <summary>
        /// Deletes the hostingServer with specified id.
        /// </summary>
        /// <param name="requestContext">context for this request</param>
        /// <param name="hostingServerId">HostingServer id</param>
        internal static void DeleteHostingServer(IGeminiRequestContext requestContext, int hostingServerId)
        {
            // Deletion checks the license and permission like the other writes, but does no input
            // validation and no re-read.
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "RemoteConnectedServices");
            // Performs a global permission check (not instance checks).
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");

            Guid sessionId = Guid.NewGuid();

            // Delete hostingServer from database
            using (IHostingServerComponent hostingServerComponent = requestContext.CreateHostingServerComponent())
            {
                // The session id passed here is the same one logged below.
                hostingServerComponent.DeleteHostingServer(hostingServerId, sessionId);
            }

            // Log success
            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }
        }

        /// <summary>
        /// Uses the given component when there is one. Otherwise it creates one and disposes it in
        /// the finally block, so a component owned by the caller is never disposed here. A
        /// component created here is disposed even if the query throws.
        /// </summary>
        private static HostingServer FindHostingServer(IGeminiRequestContext requestContext, IHostingServerComponent hostingServerComponent, int hostingServerId)
        {
            bool componentCreated = false;
            try
            {
                if (hostingServerComponent == null)
                {
                    hostingServerComponent = requestContext.CreateHostingServerComponent();
                    componentCreated = true;
                }

                return hostingServerComponent.QueryHostingServer(hostingServerId);
            }
            finally
            {
                if (componentCreated)
                {
                    hostingServerComponent.Dispose();
                }
            }
        }
    }

    /// <summary>
    /// Raised for a failed hosting server creation. ErrorCodeDefault reports the same SqlErrorCode
    /// constant that marks the database-error constructor.
    /// </summary>
    [Serializable]
    class HostingServerCreationException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 60601;
        protected override int ErrorCodeDefault => SqlErrorCode;
        public HostingServerCreationException()
        {
        }

        /// <summary>
        /// Formats the resource message with the name so the base receives a finished message, then
        /// records the name separately as message parameter 0 called Name.
        /// </summary>
        public HostingServerCreationException(string name)
            : base(FormatMessage(name))
        {
            MessageParameters.Add(0, new MessageParameter(0, "Name", name));
        }

        /// <summary>
        /// Marked with this class's SQL error code. It pulls the "name" value out of the database
        /// error and delegates to the name constructor, so both routes produce the same message and
        /// parameter.
        /// </summary>
        [SqlError(SqlErrorCode)]
        public HostingServerCreationException(DatabaseException ex, DatabaseError databaseError)
            : this(databaseError.ExtractString("name"))
        {
        }

        /// <summary>
        /// Passes the message and inner exception straight to the base without adding a message
        /// parameter.
        /// </summary>
        public HostingServerCreationException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Deserialization constructor; the state is restored by the base class.
        /// </summary>
        protected HostingServerCreationException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
        
        private static string FormatMessage(string name)
        {
            // Formats with the invariant culture, so the message does not vary with the server's
            // locale.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, Server.Properties.VmoResources.VMO60601, name);
        }
    }

    /// <summary>
    /// Same pattern as the creation exception, with its own error code and resource string.
    /// HostingServerGeneric raises it with the entity name when an update names an entity other
    /// than AxisTunnelServer.
    /// </summary>
    [Serializable]
    class HostingServerUpdateException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 60602;
        protected override int ErrorCodeDefault => SqlErrorCode;
        public HostingServerUpdateException()
        {
        }

        public HostingServerUpdateException(string name)
            : base(FormatMessage(name))
        {
            MessageParameters.Add(0, new MessageParameter(0, "Name", name));
        }

        [SqlError(SqlErrorCode)]
        public HostingServerUpdateException(DatabaseException ex, DatabaseError databaseError)
            : this(databaseError.ExtractString("name"))
        {
        }

        public HostingServerUpdateException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected HostingServerUpdateException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
        
        private static string FormatMessage(string name)
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, Server.Properties.VmoResources.VMO60602, name);
        }
    }

    /// <summary>
    /// Reports a primary key rather than a name. The database-error constructor extracts "pkid",
    /// and the key becomes message parameter 0 called Pkid.
    /// </summary>
    [Serializable]
    class HostingServerUpdateNotExistException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 60603;
        
        protected override int ErrorCodeDefault => SqlErrorCode;
        
        public HostingServerUpdateNotExistException()
        {
        }

        public HostingServerUpdateNotExistException(string pkid)
            : base(FormatMessage(pkid))
        {
            MessageParameters.Add(0, new MessageParameter(0, "Pkid", pkid));
        }

        [SqlError(SqlErrorCode)]
        public HostingServerUpdateNotExistException(DatabaseException ex, DatabaseError databaseError)
            : this(databaseError.ExtractString("pkid")) // for HostingServer; HostingServer protected column'Pkid'
        {
        }

        public HostingServerUpdateNotExistException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected HostingServerUpdateNotExistException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
        
        private static string FormatMessage(string pkid)
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, Server.Properties.VmoResources.VMO60603, pkid);
        }
    }
    
    /// <summary>
    /// Same structure as the update-not-exist exception, with its own error code and resource
    /// string, for the delete path.
    /// </summary>
    [Serializable]
    class HostingServerDeleteNotExistException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 60604;
        
        protected override int ErrorCodeDefault => SqlErrorCode;
        
        public HostingServerDeleteNotExistException()
        {
        }

        public HostingServerDeleteNotExistException(string pkid)
            : base(FormatMessage(pkid))
        {
            MessageParameters.Add(0, new MessageParameter(0, "Pkid", pkid));
        }

        [SqlError(SqlErrorCode)]
        public HostingServerDeleteNotExistException(DatabaseException ex, DatabaseError databaseError)
            : this(databaseError.ExtractString("pkid")) // for hostingServer; hostingServer protected column'Pkid'
        {
        }

        public HostingServerDeleteNotExistException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected HostingServerDeleteNotExistException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
        
        private static string FormatMessage(string pkid)
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, Server.Properties.VmoResources.VMO60604, pkid);
        }
    }
    
    /// <summary>
    /// Takes a name extracted from the database error under "name". Its parameter is registered as
    /// lowercase "name", where the creation and update exceptions use "Name".
    /// </summary>
    [Serializable]
    class HostingServerDeleteNotEmptyException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 60605;
        
        protected override int ErrorCodeDefault => SqlErrorCode;
        
        public HostingServerDeleteNotEmptyException()
        {
        }

        public HostingServerDeleteNotEmptyException(string name)
            : base(FormatMessage(name))
        {
            MessageParameters.Add(0, new MessageParameter(0, "name", name));
        }

        [SqlError(SqlErrorCode)]
        public HostingServerDeleteNotEmptyException(DatabaseException ex, DatabaseError databaseError)
            : this(databaseError.ExtractString("name")) // for hostingServer; hostingServer protected column'Name'
        {
        }

        public HostingServerDeleteNotEmptyException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected HostingServerDeleteNotEmptyException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
        
        private static string FormatMessage(string name)
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, Server.Properties.VmoResources.VMO60605, name);
        }
    }
}
