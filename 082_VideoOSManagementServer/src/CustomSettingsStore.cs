using System;
using System.Collections.Generic;
using System.Security.Principal;
using VideoOS.Management.Server.Protected;
using VideoOS.Utilities.Database;
using VideoOS.WebService.Common.ServerCommandService;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Custom settings data object.
    /// </summary>
    public class CustomSetting
    {
        /// <summary>CustomSetting Unique ID</summary>
        internal Guid Id { get; set; }
        /// <summary>CustomSetting Revision LastModifiedUser.</summary>
        internal string LastModifiedUser { get; set; }
        /// <summary>CustomSetting Revision LastModifiedTime.</summary>
        internal DateTime LastModifiedTime { get; set; }
        /// <summary>CustomSetting: DataVersion, used for Optimistic locking.</summary>
        internal int DataVersion { get; set; }
        /// <summary>CustomSetting: XML based Custom Setting Data.</summary>
        internal string CustomSettingDataXml { get; set; }

        // Global custom settings that only administrators may change
        private static HashSet<Guid> _customSettingIdProtected = new HashSet<Guid>()
            {
                // HideCertainHardwareAndGadgets
                new Guid(@"2DCC9D9D-688E-468D-AF6F-C2A9ACD623FE"), 

                // AlarmApplicationManager
                new Guid(@"4d2859d2-90d9-4192-afc3-3c435241af0e")
            };
    
        /// <summary>
        /// Get Custom Setting for Global usage.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="customSettingId">Custom Setting Id.</param>
        /// <returns>CustomSetting.</returns>
        internal static CustomSetting GetCustomSettingDataGlobal(IGeminiRequestContext requestContext, Guid customSettingId)
        {
            using (ICustomSettingComponent customSettingComponent = requestContext.CreateCustomSettingComponent())
            {
                // Global settings are stored under the Everyone (World) SID, so they share one
                // store with per-user rows keyed by user SID.
                return customSettingComponent.GetCustomSetting(GetGlobalSid(), customSettingId);
            }
        }

        /// <summary>
        /// Get Custom Setting for personal User usage.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="customSettingId">Custom Setting Id.</param>
        /// <returns>CustomSetting.</returns>
        internal static CustomSetting GetCustomSettingDataUser(IGeminiRequestContext requestContext, Guid customSettingId)
        {
            using (ICustomSettingComponent customSettingComponent = requestContext.CreateCustomSettingComponent())
            {
                return customSettingComponent.GetCustomSetting(requestContext.AuthenticatedUserSid, customSettingId);
            }
        }

        /// <summary>
        /// Update Custom Setting for Global usage.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="customSettingId">Custom Setting Id.</param>
        /// <param name="customSettingInternalData"></param>
        /// <param name="forceOverride"></param>
        internal static void SetCustomSettingDataGlobal(IGeminiRequestContext requestContext, Guid customSettingId,
                                                        CustomSettingInternalData customSettingInternalData, bool forceOverride)
        {
            // The administrator check guards only global writes; per-user writes go to the
            // caller's own SID.
            if (_customSettingIdProtected.Contains(customSettingId)
                && !requestContext.GetSecurityManagerService().IsAdministrator(requestContext))
                throw new UnauthorizedAccessException();

            using (ICustomSettingComponent customSettingComponent = requestContext.CreateCustomSettingComponent())
            {
                // DataVersion drives optimistic locking: a stale version raises SQL error 61033,
                // mapped to CustomSettingOutOfSyncException, unless forceOverride is set.
                customSettingComponent.UpdateCustomSetting(GetGlobalSid(), customSettingId, 
                    customSettingInternalData.DataVersion,
                    customSettingInternalData.CustomSettingDataXml, 
                    requestContext.UserDomainAccountName, forceOverride);
            }
        }

        /// <summary>
        /// Update Custom Setting for personal User usage.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="customSettingId">Custom Setting Id.</param>
        /// <param name="customSettingInternalData"></param>
        /// <param name="forceOverride"></param>
        internal static void SetCustomSettingDataUser(IGeminiRequestContext requestContext, Guid customSettingId,
                                                      CustomSettingInternalData customSettingInternalData, bool forceOverride)
        {
            using (ICustomSettingComponent customSettingComponent = requestContext.CreateCustomSettingComponent())
            {
                customSettingComponent.UpdateCustomSetting(requestContext.AuthenticatedUserSid, customSettingId, 
                    customSettingInternalData.DataVersion,
                    customSettingInternalData.CustomSettingDataXml, 
                    requestContext.UserDomainAccountName, forceOverride);
            }
        }

        /// <summary>
        /// Get the World SID (Global SecurityIdentifier) as string.
        /// </summary>
        /// <returns></returns>
        private static string GetGlobalSid()
        {
            // Built each time from the well-known type; its string form is "S-1-1-0".
            return (new SecurityIdentifier(WellKnownSidType.WorldSid, null)).Value;
        }
    }

    /// <summary>
    /// A <see cref="System.Exception" /> when the optimistic locking feature for the CustomSetting detect an update conflict
    /// </summary>
    [Serializable]
    class CustomSettingOutOfSyncException : AdministrationSubsystemException
    {
        /// <summary>
        /// This error code is for SQL Error 61033
        /// </summary>
        public const int SqlErrorCode = 61033;

        /// <summary>
        /// Gets the error code.
        /// </summary>
        /// <value>The error code.</value>
        protected override int ErrorCodeDefault
        {
            get { return SqlErrorCode; }
        }

        /// <summary>
        /// Initializes a new instance of the CustomSettingOutOfSyncException class.
        /// </summary>
        public CustomSettingOutOfSyncException()
            : base(Properties.VmoResources.VMO61033)
        {
        }

        /// <summary>
        /// Initializes a new instance of the CustomSettingOutOfSyncException class with sql error.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <param name="databaseError">The database error.</param>
        [SqlError(61033)]
        public CustomSettingOutOfSyncException(DatabaseException ex, DatabaseError databaseError)
            : this()
        {                     
        }

        /// <summary>
        /// Initializes a new instance of the CustomSettingOutOfSyncException class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="inner">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
        public CustomSettingOutOfSyncException(String message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Initializes a new instance of the CustomSettingOutOfSyncException
        /// class with serialized data.
        /// </summary>
        /// <param name="info">The SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The StreamingContext that contains contextual information about the source or destination.</param>
        protected CustomSettingOutOfSyncException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
