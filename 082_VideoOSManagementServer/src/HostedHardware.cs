/*
 * Holds a hosted hardware record and the request-level operations that read, create, update and
 * delete it. Every operation first checks the "RemoteConnectedServices" feature license. Reads
 * then test GENERIC_READ and fall back to null or an empty array when it is missing. Writes call
 * CheckApplicationPermission for GENERIC_WRITE, so a denial is not turned into an empty result.
 * Each write creates a fresh log session Guid and hands it to the data component with the change.
 * After the component is disposed, it records that session against the caller's account and IP
 * address through VmoLogManager. The exception classes at the end map database error codes 60611
 * to 60616 onto messages.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Log;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    public sealed class HostedHardware
    {
        /// <summary>
        /// Internal, unlike the other properties, so it is set only by code inside this assembly.
        /// </summary>
        internal CustomProperty[] CustomProperties { get; set; }

        /// <summary>
        /// Assigned from the component's return value in CreateHostedHardware; any Id set by the
        /// caller before creation is overwritten.
        /// </summary>
        public int Id { get; set; }

        public DateTime CreatedDate { get; set; }

        public DateTime LastModified { get; set; }

        public string Type { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string HostingInfo { get; set; }

        public string ManufacturerId { get; set; }

        public string CustomData { get; set; }

        /// <summary>
        /// Id of the hosting server. QueryHostedHardwareIds filters by this value.
        /// </summary>
        public int HostingServerId { get; set; }

        /// <summary>
        /// Returns null both when the caller lacks GENERIC_READ and when the component finds
        /// nothing, so callers cannot tell the two apart from the result.
        /// </summary>
        internal static HostedHardware QueryHostedHardwareById(IGeminiRequestContext requestContext, int hostedHardwareId)
        {
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "RemoteConnectedServices");

            HostedHardware hostedHardware = null;

            if (requestContext.GetSecurityManagerService().HasApplicationPermission(requestContext, "GENERIC_READ"))
            {
                using (var component = requestContext.CreateHostedHardwareComponent())
                {
                    hostedHardware = component.QueryHostedHardware(hostedHardwareId);
                }
            }
            return hostedHardware;
        }

        /// <summary>
        /// Without GENERIC_READ this returns an empty array, not null. Otherwise it returns
        /// whatever the component yields for the given ids.
        /// </summary>
        internal static HostedHardware[] QueryHostedHardwareByIds(IGeminiRequestContext requestContext, int[] hostedHardwareIds)
        {
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "RemoteConnectedServices");

            var hostedHardware = new HostedHardware[0];

            if (requestContext.GetSecurityManagerService().HasApplicationPermission(requestContext, "GENERIC_READ"))
            {
                using (var component = requestContext.CreateHostedHardwareComponent())
                {
                    hostedHardware = component.QueryHostedHardwaresByIds(hostedHardwareIds);
                }
            }
            return hostedHardware;
        }
        /// <summary>
        /// Returns the ids stored for one hosting server as strings. Without GENERIC_READ the
        /// result is an empty array.
        /// </summary>
        internal static String[] QueryHostedHardwareIds(IGeminiRequestContext requestContext, int hostingServerId)
        {
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "RemoteConnectedServices");

            String[] fileNames = new String[0];

            if (requestContext.GetSecurityManagerService().HasApplicationPermission(requestContext, "GENERIC_READ"))
            {
                using (var component = requestContext.CreateHostedHardwareComponent())
                {
                    fileNames = component.QueryHostedHardwareIds(hostingServerId);
                }
            }
            return fileNames;
        }

        /// <summary>
        /// Creates the record and returns it as re-read from the component, not the passed-in
        /// object. The license, permission and name checks all run before any component is created,
        /// so a failure there writes nothing. If creation throws, LogSession is skipped.
        /// </summary>
        internal static HostedHardware CreateHostedHardware(IGeminiRequestContext requestContext, HostedHardware newHostedHardware, string hostedHardwareType)
        {
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "RemoteConnectedServices");

            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");

            var logSessionID = Guid.NewGuid();
            // The second argument is the field label "Name", passed alongside the value being
            // validated.
            Validation.CheckName(newHostedHardware.Name, "Name");

            using (var component = requestContext.CreateHostedHardwareComponent())
            {
                newHostedHardware.Id = component.CreateHostedHardware(newHostedHardware, logSessionID, hostedHardwareType);

                // The open component is reused for the read-back, so FindHostedHardware neither
                // creates nor disposes one. The returned object then carries database-assigned
                // values such as the dates.
                newHostedHardware = FindHostedHardware(requestContext, component, newHostedHardware.Id);
            }

            // Runs after the component's using block ends, so the session is logged only once the
            // write has completed without throwing.
            using (var logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(logSessionID, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            return newHostedHardware;
        }

        /// <summary>
        /// Updates the record, re-reads it, and then looks up a recording server id linked to this
        /// hosted hardware. When that lookup has a value, the matching recording server is notified
        /// asynchronously.
        /// </summary>
        internal static HostedHardware UpdateHostedHardware(IGeminiRequestContext requestContext, HostedHardware hostedHardware)
        {
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "RemoteConnectedServices");

            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");

            var logSessionID = Guid.NewGuid();
            Validation.CheckName(hostedHardware.Name, "Name");

            using (var hostedHardwareComponent = requestContext.CreateHostedHardwareComponent())
            {
                // Both components stay open together, because the recording server lookup needs
                // the Id of the re-read record.
                using (var recordingServerComponent = requestContext.CreateRecordingServerComponent())
                {
                    hostedHardwareComponent.UpdateHostedHardware(hostedHardware, logSessionID);

                    hostedHardware = FindHostedHardware(requestContext, hostedHardwareComponent, hostedHardware.Id);

                    // Returns a nullable id; no notification is sent when no linked recording
                    // server is found.
                    var pkid = recordingServerComponent.GetIdFromhostedHardwareId(hostedHardware.Id);

                    if (pkid.HasValue)
                    {
                        Integration.TryNotifyRecordingServerAsync(pkid.Value);
                    }
                }
            }

            using (var logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(logSessionID, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            return hostedHardware;
        }

        /// <summary>
        /// Deletes by id without name validation and without reading the record first. Errors such
        /// as a missing record come from the component.
        /// </summary>
        internal static void DeleteHostedHardware(IGeminiRequestContext requestContext, int hostedHardwareId)
        {
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "RemoteConnectedServices");

            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");

            var logSessionID = Guid.NewGuid();

            using (var component = requestContext.CreateHostedHardwareComponent())
            {
                component.DeleteHostedHardware(hostedHardwareId, logSessionID);
            }

            using (var logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(logSessionID, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }
        }

        /// <summary>
        /// Queries one record. It creates and disposes its own component only when given null; a
        /// component passed in by the caller is left open for the caller to dispose.
        /// </summary>
        private static HostedHardware FindHostedHardware(IGeminiRequestContext requestContext, IHostedHardwareComponent hostedHardwareComponent, int hostedHardwareId)
        {
            var createNewComponent = false;

            try
            {
                if (hostedHardwareComponent == null)
                {
                    hostedHardwareComponent = requestContext.CreateHostedHardwareComponent();
                    createNewComponent = true;
                }

                return hostedHardwareComponent.QueryHostedHardware(hostedHardwareId);
            }
            finally
            {
                if (createNewComponent)
                {
                    // The createNewComponent flag ensures that only a component created here is
                    // disposed, even when the query throws.
                    hostedHardwareComponent.Dispose();
                }
            }
        }
    }

    /// <summary>
    /// The four classes from here through HostedHardwareDeleteNotExistException follow one pattern.
    /// The SqlError constructor pulls a single value out of the DatabaseError ("name" or "pkid")
    /// and formats it into the resource message with the invariant culture. It also stores that
    /// value as message parameter 0. The parameterless constructor supplies no message.
    /// </summary>
    [Serializable]
    class HostedHardwareCreationException : AdministrationSubsystemException
    {
        public new const int SqlErrorCode = 60611;

        protected override int ErrorCodeDefault => SqlErrorCode;
        public HostedHardwareCreationException()
        {
        }

        public HostedHardwareCreationException(string name) : base(FormatMessage(name))
        {
            // Parameter index 0 matches the {0} placeholder the value was formatted into.
            MessageParameters.Add(0, new MessageParameter(0, "Name", name));
        }

        [SqlError(SqlErrorCode)]
        public HostedHardwareCreationException(DatabaseException ex, DatabaseError databaseError) : this(databaseError.ExtractString("name"))
        {
        }

        public HostedHardwareCreationException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected HostedHardwareCreationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        private static string FormatMessage(string name)
        {
            return string.Format(CultureInfo.InvariantCulture, Properties.VmoResources.VMO60611, name);
        }
    }

    [Serializable]
    class HostedHardwareUpdateException : AdministrationSubsystemException
    {
        public new const int SqlErrorCode = 60612;

        protected override int ErrorCodeDefault => SqlErrorCode;

        public HostedHardwareUpdateException()
        {
        }

        public HostedHardwareUpdateException(string name) : base(FormatMessage(name))
        {
            MessageParameters.Add(0, new MessageParameter(0, "Name", name));
        }

        [SqlError(SqlErrorCode)]
        public HostedHardwareUpdateException(DatabaseException ex, DatabaseError databaseError) : this(databaseError.ExtractString("name"))
        {
        }

        public HostedHardwareUpdateException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected HostedHardwareUpdateException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        private static string FormatMessage(string name)
        {
            return string.Format(CultureInfo.InvariantCulture, Properties.VmoResources.VMO60612, name);
        }
    }

    [Serializable]
    class HostedHardwareUpdateNotExistException : AdministrationSubsystemException
    {
        public new const int SqlErrorCode = 60613;

        protected override int ErrorCodeDefault => SqlErrorCode;
        public HostedHardwareUpdateNotExistException()
        {
        }

        /// <summary>
        /// The argument is the pkid text taken from the database error, not a message. The
        /// two-argument constructor is the one that takes a message.
        /// </summary>
        public HostedHardwareUpdateNotExistException(string pkid) : base(FormatMessage(pkid))
        {
            MessageParameters.Add(0, new MessageParameter(0, "Pkid", pkid));
        }

        [SqlError(SqlErrorCode)]
        public HostedHardwareUpdateNotExistException(DatabaseException ex, DatabaseError databaseError) : this(databaseError.ExtractString("pkid"))
        {
        }

        public HostedHardwareUpdateNotExistException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected HostedHardwareUpdateNotExistException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        private static string FormatMessage(string pkid)
        {
            return string.Format(CultureInfo.InvariantCulture, Properties.VmoResources.VMO60613, pkid);
        }
    }

    [Serializable]
    class HostedHardwareDeleteNotExistException : AdministrationSubsystemException
    {
        public new const int SqlErrorCode = 60614;

        protected override int ErrorCodeDefault => SqlErrorCode;
        public HostedHardwareDeleteNotExistException()
        {
        }

        public HostedHardwareDeleteNotExistException(string pkid) : base(FormatMessage(pkid))
        {
            MessageParameters.Add(0, new MessageParameter(0, "Pkid", pkid));
        }

        [SqlError(SqlErrorCode)]
        public HostedHardwareDeleteNotExistException(DatabaseException ex, DatabaseError databaseError) : this(databaseError.ExtractString("pkid"))
        {
        }

        public HostedHardwareDeleteNotExistException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected HostedHardwareDeleteNotExistException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        private static string FormatMessage(string pkid)
        {
            return string.Format(CultureInfo.InvariantCulture, Properties.VmoResources.VMO60614, pkid);
        }
    }
    /// <summary>
    /// Unlike the four classes above, this one has a fixed resource message with no parameters, and
    /// the SqlError constructor discards the database details.
    /// </summary>
    [Serializable]
    class HostedHardwareAlreadyAddedException : AdministrationSubsystemException
    {
        public new const int SqlErrorCode = 60616;

        protected override int ErrorCodeDefault => SqlErrorCode;
        public HostedHardwareAlreadyAddedException() : base(Properties.VmoResources.VMO60616)
        {
        }

        [SqlError(SqlErrorCode)]
        public HostedHardwareAlreadyAddedException(DatabaseException ex, DatabaseError databaseError) : this()
        {
        }
        public HostedHardwareAlreadyAddedException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected HostedHardwareAlreadyAddedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
