/*
 * Declares the client's exception types. Every one derives from VmoException: directly, except
 * InvalidArgumentException and InvalidPropertyValueException, which sit under ConnectionException.
 * The types add no fields or properties, only constructors that hand a message, an inner exception
 * or both to the base, so a handler tells cases apart by type, Message and InnerException alone.
 * Apart from ConnectionException no type is the base of another, so related errors, such as the
 * various not-found or unlicensed cases, share no common catch below VmoException. Three types,
 * for password change, lockout and user name or password errors, take their message from the
 * project's resources rather than from the caller.
 */
using System;
using VideoOS.Management.VmoClient.Properties;

namespace VideoOS.Management.VmoClient
{
    // The client's exceptions: the exception converter turns each fault of the management server
    // into the exception of the same name, with the server's message and the fault as inner
    // exception; the others are thrown by the client itself.
    [Serializable]
    public class AddMemberAlreadyMemberException : VmoException
    {
        /// <summary>
        /// Like most types here it declares only a (message, innerException) constructor; C#
        /// doesn't inherit constructors, so throwing it without an inner exception needs a new
        /// constructor, not just a different call.
        /// </summary>
        public AddMemberAlreadyMemberException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// SerializableAttribute is not inherited, so every type here repeats it; a new exception type
    /// added without it is not marked serializable, whatever VmoException carries.
    /// </summary>
    [Serializable]
    public class AddMemberIdentityMissingException : VmoException
    {
        public AddMemberIdentityMissingException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// ArchiveStorageInformationException and RecordingStorageInformationException further down are
    /// unrelated siblings, so code that handles storage information failures of both kinds must
    /// catch each type or VmoException.
    /// </summary>
    [Serializable]
    public class ArchiveStorageInformationException : VmoException
    {
        public ArchiveStorageInformationException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// ArchiveStorageLimitException shares no base with the archive information error above, so a
    /// catch for one never receives the other.
    /// </summary>
    [Serializable]
    public class ArchiveStorageLimitException : VmoException
    {
        public ArchiveStorageLimitException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// The four BasicOwnerInfo types (creation, delete, not exist, update) are siblings, not a
    /// hierarchy, so catching BasicOwnerInfoNotExistException does not also catch the delete or
    /// update types.
    /// </summary>
    [Serializable]
    public class BasicOwnerInfoCreationException : VmoException
    {
        public BasicOwnerInfoCreationException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class BasicOwnerInfoDeleteException : VmoException
    {
        public BasicOwnerInfoDeleteException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class BasicOwnerInfoNotExistException : VmoException
    {
        public BasicOwnerInfoNotExistException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class BasicOwnerInfoUpdateException : VmoException
    {
        public BasicOwnerInfoUpdateException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// The BasicUser types for creation, delete, not exist, passwords, rename, secure connection
    /// and update are likewise separate siblings, and none derives from another.
    /// </summary>
    [Serializable]
    public class BasicUserCreationException : VmoException
    {
        public BasicUserCreationException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class BasicUserDeleteException : VmoException
    {
        public BasicUserDeleteException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// BasicUserNotExistException is unrelated to UserNotExistsException further down, which takes
    /// no message at all; a handler for a missing user must name the one actually thrown, or both.
    /// </summary>
    [Serializable]
    public class BasicUserNotExistException : VmoException
    {
        public BasicUserNotExistException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// BasicUserOldPasswordException and BasicUserPasswordException are separate types, and
    /// UserChangePasswordException below relates to neither, so treating every password error alike
    /// takes three catch clauses or VmoException.
    /// </summary>
    [Serializable]
    public class BasicUserOldPasswordException : VmoException
    {
        public BasicUserOldPasswordException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class BasicUserPasswordException : VmoException
    {
        public BasicUserPasswordException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class BasicUserRenameException : VmoException
    {
        public BasicUserRenameException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// Despite its name, BasicUserSecureConnectionException has no link to ConnectionException or
    /// UnsecureConnectionNotAllowedException, so a catch for either of those does not receive it.
    /// </summary>
    [Serializable]
    public class BasicUserSecureConnectionException : VmoException
    {
        public BasicUserSecureConnectionException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class BasicUserUpdateException : VmoException
    {
        public BasicUserUpdateException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// The five ClientProfile types cover creation, delete, not exist, rename and update as
    /// independent siblings of VmoException.
    /// </summary>
    [Serializable]
    public class ClientProfileCreationException : VmoException
    {
        public ClientProfileCreationException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class ClientProfileDeleteException : VmoException
    {
        public ClientProfileDeleteException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class ClientProfileNotExistException : VmoException
    {
        public ClientProfileNotExistException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class ClientProfileRenameException : VmoException
    {
        public ClientProfileRenameException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class ClientProfileUpdateException : VmoException
    {
        public ClientProfileUpdateException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// ConnectionException is the only type here that others derive from: InvalidArgumentException
    /// and InvalidPropertyValueException below, so catch (ConnectionException) also receives those
    /// argument and property errors.
    /// </summary>
    [Serializable]
    public class ConnectionException : VmoException
    {
        /// <summary>
        /// This constructor passes no inner exception, so a handler that logs the underlying cause
        /// finds none; the second constructor is the one that can carry it.
        /// </summary>
        public ConnectionException(string message) : base(message) { }
        public ConnectionException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// ConnectionFailureException is a sibling of ConnectionException, not a subclass: catch
    /// (ConnectionException) does not catch it, so handling both connection errors needs two
    /// clauses or a catch of VmoException.
    /// </summary>
    [Serializable]
    public class ConnectionFailureException : VmoException
    {
        public ConnectionFailureException(string message) : base(message) { }
        public ConnectionFailureException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// CustomPropertyNotFoundException does not derive from ObjectNotFoundException, so a catch for
    /// the latter misses a missing custom property.
    /// </summary>
    [Serializable]
    public class CustomPropertyNotFoundException : VmoException
    {
        public CustomPropertyNotFoundException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// The three DRARIVEL types each take a message and an inner exception and share no base but
    /// VmoException, so a catch for one never receives the other two.
    /// </summary>
    [Serializable]
    public class DRARIVELActionDescriptionTextNotValidException : VmoException
    {
        public DRARIVELActionDescriptionTextNotValidException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class DRARIVELActionNotFoundException : VmoException
    {
        public DRARIVELActionNotFoundException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class DRARIVELObjectNotFoundException : VmoException
    {
        public DRARIVELObjectNotFoundException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// DeviceNotFoundException and DevicePtzPresetNotFoundException are not subclasses of
    /// ObjectNotFoundException; every not-found case here is its own branch off VmoException.
    /// </summary>
    [Serializable]
    public class DeviceNotFoundException : VmoException
    {
        public DeviceNotFoundException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class DevicePtzPresetNotFoundException : VmoException
    {
        public DevicePtzPresetNotFoundException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// FeatureNotInstalledException and FeatureNotLicensedException are unrelated to each other and
    /// to the twenty-one UnlicensedFeatureException types further down, so a catch for
    /// FeatureNotLicensedException receives none of those.
    /// </summary>
    [Serializable]
    public class FeatureNotInstalledException : VmoException
    {
        public FeatureNotInstalledException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class FeatureNotLicensedException : VmoException
    {
        public FeatureNotLicensedException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// GroupCreationException, GroupRenameException and RemoveNonExistingGroupException further
    /// down share no base but VmoException, and none of them relates to the ServerGroup types.
    /// </summary>
    [Serializable]
    public class GroupCreationException : VmoException
    {
        public GroupCreationException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class GroupRenameException : VmoException
    {
        public GroupRenameException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// The HostedHardware types split update failures in two: HostedHardwareUpdateException and
    /// HostedHardwareUpdateNotExistException are distinct types, so a handler for every failed
    /// update of hosted hardware must catch both.
    /// </summary>
    [Serializable]
    public class HostedHardwareCreationException : VmoException
    {
        public HostedHardwareCreationException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class HostedHardwareDeleteNotExistException : VmoException
    {
        public HostedHardwareDeleteNotExistException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class HostedHardwareUpdateException : VmoException
    {
        public HostedHardwareUpdateException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class HostedHardwareUpdateNotExistException : VmoException
    {
        public HostedHardwareUpdateNotExistException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// The HostingServer types mirror the hosted hardware ones and add
    /// HostingServerDeleteNotEmptyException, which a catch for HostingServerDeleteNotExistException
    /// does not receive.
    /// </summary>
    [Serializable]
    public class HostingServerCreationException : VmoException
    {
        public HostingServerCreationException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class HostingServerDeleteNotEmptyException : VmoException
    {
        public HostingServerDeleteNotEmptyException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class HostingServerDeleteNotExistException : VmoException
    {
        public HostingServerDeleteNotExistException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class HostingServerUpdateException : VmoException
    {
        public HostingServerUpdateException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class HostingServerUpdateNotExistException : VmoException
    {
        public HostingServerUpdateNotExistException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// Has only a parameterless constructor: it carries no message or inner exception of its own,
    /// so its Message is whatever VmoException's parameterless constructor leaves, and the type is
    /// the only information it gives.
    /// </summary>
    [Serializable]
    public class IdentityNotFoundException : VmoException
    {
        public IdentityNotFoundException() : base() { }
    }

    /// <summary>
    /// Has only a message constructor, so no underlying cause can be attached without adding a
    /// constructor.
    /// </summary>
    [Serializable]
    public class IdpOfflineException : VmoException
    {
        public IdpOfflineException(string message) : base(message) { }
    }

    [Serializable]
    public class InternalVmoException : VmoException
    {
        /// <summary>
        /// InternalVmoException takes a message or nothing, never an inner exception, so a cause
        /// can't travel with it.
        /// </summary>
        public InternalVmoException(string message) : base(message) { }
        public InternalVmoException() : base() { }
    }

    /// <summary>
    /// Derives from ConnectionException, not System.ArgumentException: catch (ArgumentException)
    /// misses it, while catch (ConnectionException) receives it. A catch for it must come before
    /// one for ConnectionException, since the reverse order is compile error CS0160.
    /// </summary>
    [Serializable]
    public class InvalidArgumentException : ConnectionException
    {
        public InvalidArgumentException(string message) : base(message) { }
        public InvalidArgumentException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// InvalidPropertyValueException also sits under ConnectionException and has only a message
    /// constructor, so it reaches any ConnectionException handler with no inner exception passed
    /// in.
    /// </summary>
    [Serializable]
    public class InvalidPropertyValueException : ConnectionException
    {
        public InvalidPropertyValueException(string message) : base(message) { }
    }

    /// <summary>
    /// The Invalid server address, server id, server version and SID types derive straight from
    /// VmoException, not from InvalidArgumentException, so a catch for invalid arguments does not
    /// receive them.
    /// </summary>
    [Serializable]
    public class InvalidServerAddressException : VmoException
    {
        public InvalidServerAddressException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class InvalidServerIdException : VmoException
    {
        /// <summary>
        /// InvalidServerIdException is one of the few types with both constructors: the message
        /// form attaches no cause, and the other passes one on as the inner exception.
        /// </summary>
        public InvalidServerIdException(string message) : base(message) { }
        public InvalidServerIdException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class InvalidServerVersionException : VmoException
    {
        public InvalidServerVersionException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class InvalidSidException : VmoException
    {
        public InvalidSidException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// LicenseExpiredException and LicenseFileInvalidException are separate from each other and
    /// from the unlicensed feature types.
    /// </summary>
    [Serializable]
    public class LicenseExpiredException : VmoException
    {
        public LicenseExpiredException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class LicenseFileInvalidException : VmoException
    {
        public LicenseFileInvalidException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// ManagementServerServiceUnavailableException is unrelated to ConnectionException and
    /// ConnectionFailureException, so handlers for connection errors do not receive it.
    /// </summary>
    [Serializable]
    public class ManagementServerServiceUnavailableException : VmoException
    {
        public ManagementServerServiceUnavailableException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// The five Monitor types and RemoveNonExistingMonitorException further down are all direct
    /// siblings under VmoException.
    /// </summary>
    [Serializable]
    public class MonitorCreationException : VmoException
    {
        public MonitorCreationException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class MonitorNotFoundException : VmoException
    {
        public MonitorNotFoundException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class MonitorPresetUpdateException : VmoException
    {
        public MonitorPresetUpdateException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class MonitorRenameException : VmoException
    {
        public MonitorRenameException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class MonitorUpdateException : VmoException
    {
        public MonitorUpdateException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// NotSupportedVmoException is not a System.NotSupportedException, so catch
    /// (NotSupportedException) does not receive it.
    /// </summary>
    [Serializable]
    public class NotSupportedVmoException : VmoException
    {
        public NotSupportedVmoException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// ObjectNotCreatedException takes no arguments at all, so it never carries a message or a
    /// cause supplied by the thrower.
    /// </summary>
    [Serializable]
    public class ObjectNotCreatedException : VmoException
    {
        public ObjectNotCreatedException() : base() { }
    }

    /// <summary>
    /// ObjectNotFoundException has only a message constructor and is the base of no other not-found
    /// type here, so catching it covers just this one type.
    /// </summary>
    [Serializable]
    public class ObjectNotFoundException : VmoException
    {
        public ObjectNotFoundException(string message) : base(message) { }
    }

    [Serializable]
    public class PatrollingProfileCreationException : VmoException
    {
        public PatrollingProfileCreationException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// The PatrollingProfile types are siblings under VmoException, and
    /// PatrollingProfilePtzNotSupportedException is not derived from NotSupportedVmoException.
    /// </summary>
    [Serializable]
    public class PatrollingProfileNotFoundException : VmoException
    {
        /// <summary>
        /// The parameterless form leaves both message and cause to VmoException's defaults; the
        /// second form passes both.
        /// </summary>
        public PatrollingProfileNotFoundException() : base() { }
        public PatrollingProfileNotFoundException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class PatrollingProfilePtzNotSupportedException : VmoException
    {
        public PatrollingProfilePtzNotSupportedException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class PatrollingProfileRenameException : VmoException
    {
        public PatrollingProfileRenameException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class PatrollingProfileUpdateException : VmoException
    {
        /// <summary>
        /// As with the not-found type above, one constructor takes nothing and the other a message
        /// with its inner exception; there is no message-only form.
        /// </summary>
        public PatrollingProfileUpdateException() : base() { }
        public PatrollingProfileUpdateException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// The four PluginEvent types and RemoveNonExistingPluginEventException further down share no
    /// base but VmoException.
    /// </summary>
    [Serializable]
    public class PluginEventCreationException : VmoException
    {
        public PluginEventCreationException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class PluginEventNotFoundException : VmoException
    {
        public PluginEventNotFoundException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class PluginEventRenameException : VmoException
    {
        public PluginEventRenameException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class PluginEventUpdateException : VmoException
    {
        public PluginEventUpdateException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// PropertyReadOnlyException has only a message constructor and, unlike
    /// InvalidPropertyValueException, does not derive from ConnectionException, so a
    /// ConnectionException handler catches an invalid property value but not a read-only one.
    /// </summary>
    [Serializable]
    public class PropertyReadOnlyException : VmoException
    {
        public PropertyReadOnlyException(string message) : base(message) { }
    }

    /// <summary>
    /// The five RecordingServer types are separate; RecordingServerUnlicensedException is not among
    /// the UnlicensedFeatureException types and does not derive from FeatureNotLicensedException.
    /// </summary>
    [Serializable]
    public class RecordingServerCommunicationException : VmoException
    {
        public RecordingServerCommunicationException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class RecordingServerCreateException : VmoException
    {
        public RecordingServerCreateException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class RecordingServerInformationException : VmoException
    {
        public RecordingServerInformationException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class RecordingServerNotFoundException : VmoException
    {
        public RecordingServerNotFoundException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class RecordingServerUnlicensedException : VmoException
    {
        public RecordingServerUnlicensedException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class RecordingStorageInformationException : VmoException
    {
        public RecordingStorageInformationException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// RemoveBuiltinRoleException and RemoveNonExistingRoleException are separate types, so a
    /// handler for every failed role removal must catch both.
    /// </summary>
    [Serializable]
    public class RemoveBuiltinRoleException : VmoException
    {
        public RemoveBuiltinRoleException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// The eleven RemoveNonExisting types (group, monitor, patrolling profile, plugin event,
    /// report, role, time profile, user defined event, video wall, video wall preset, view) share
    /// no base but VmoException, so handling every removal of a missing item takes eleven catch
    /// clauses or a catch of VmoException.
    /// </summary>
    [Serializable]
    public class RemoveNonExistingGroupException : VmoException
    {
        public RemoveNonExistingGroupException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class RemoveNonExistingMonitorException : VmoException
    {
        public RemoveNonExistingMonitorException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class RemoveNonExistingPatrollingProfileException : VmoException
    {
        public RemoveNonExistingPatrollingProfileException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class RemoveNonExistingPluginEventException : VmoException
    {
        public RemoveNonExistingPluginEventException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class RemoveNonExistingReportException : VmoException
    {
        public RemoveNonExistingReportException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class RemoveNonExistingRoleException : VmoException
    {
        public RemoveNonExistingRoleException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class RemoveNonExistingTimeProfileException : VmoException
    {
        public RemoveNonExistingTimeProfileException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class RemoveNonExistingUserDefinedEventException : VmoException
    {
        public RemoveNonExistingUserDefinedEventException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class RemoveNonExistingVideoWallException : VmoException
    {
        public RemoveNonExistingVideoWallException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class RemoveNonExistingVideoWallPresetException : VmoException
    {
        public RemoveNonExistingVideoWallPresetException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class RemoveNonExistingViewException : VmoException
    {
        public RemoveNonExistingViewException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// RemoveRoleMemberNotMemberException and AddMemberAlreadyMemberException at the top are
    /// unrelated types, so neither catch receives the other.
    /// </summary>
    [Serializable]
    public class RemoveRoleMemberNotMemberException : VmoException
    {
        public RemoveRoleMemberNotMemberException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// ReportCreationException, ReportRenameException and ReportUpdateException are siblings, and
    /// the report removal error is the separate RemoveNonExistingReportException above.
    /// </summary>
    [Serializable]
    public class ReportCreationException : VmoException
    {
        public ReportCreationException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class ReportRenameException : VmoException
    {
        public ReportRenameException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class ReportUpdateException : VmoException
    {
        public ReportUpdateException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// The three RetentionOptionRoleRelation types share no base with the Role types below, so a
    /// role handler does not receive them.
    /// </summary>
    [Serializable]
    public class RetentionOptionRoleRelationCreationException : VmoException
    {
        public RetentionOptionRoleRelationCreationException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class RetentionOptionRoleRelationDeleteException : VmoException
    {
        public RetentionOptionRoleRelationDeleteException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class RetentionOptionRoleRelationNotExistException : VmoException
    {
        public RetentionOptionRoleRelationNotExistException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// RoleCreationException, RoleRenameException and RoleUpdateException are distinct, and none of
    /// them covers the others.
    /// </summary>
    [Serializable]
    public class RoleCreationException : VmoException
    {
        public RoleCreationException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class RoleRenameException : VmoException
    {
        public RoleRenameException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class RoleUpdateException : VmoException
    {
        public RoleUpdateException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// The seven ServerGroup types each stand alone: for example, ServerGroupNotFoundException and
    /// ServerGroupNoGroupException are separate, so a handler for a missing server group must pick
    /// one or catch both.
    /// </summary>
    [Serializable]
    public class ServerGroupDeleteHasMembersException : VmoException
    {
        public ServerGroupDeleteHasMembersException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class ServerGroupDeletePrimaryException : VmoException
    {
        public ServerGroupDeletePrimaryException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class ServerGroupMaxDepthExceededException : VmoException
    {
        public ServerGroupMaxDepthExceededException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class ServerGroupNoGroupException : VmoException
    {
        public ServerGroupNoGroupException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class ServerGroupNotFoundException : VmoException
    {
        public ServerGroupNotFoundException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class ServerGroupRemovePrivateException : VmoException
    {
        public ServerGroupRemovePrivateException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class ServerGroupUpdateException : VmoException
    {
        public ServerGroupUpdateException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// The Site types for attachment, master relations and lookup are siblings, and Site and
    /// ServerGroup errors share no base besides VmoException.
    /// </summary>
    [Serializable]
    public class SiteAlreadyAttachedException : VmoException
    {
        public SiteAlreadyAttachedException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// SiteMasterAlreadyAttachedException is not a subclass of SiteAlreadyAttachedException, so
    /// catching the latter misses it.
    /// </summary>
    [Serializable]
    public class SiteMasterAlreadyAttachedException : VmoException
    {
        public SiteMasterAlreadyAttachedException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class SiteMasterSiteDoesNotHaveHomeSiteAsChildException : VmoException
    {
        public SiteMasterSiteDoesNotHaveHomeSiteAsChildException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class SiteNotFoundException : VmoException
    {
        public SiteNotFoundException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class SiteRemoteSiteHasMasterException : VmoException
    {
        public SiteRemoteSiteHasMasterException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class SiteRemoteSiteHasSiteAsChildException : VmoException
    {
        public SiteRemoteSiteHasSiteAsChildException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// SiteToSiteConnectionFailureException is unrelated to ConnectionFailureException, and
    /// SiteToSiteUnauthorizedAccessException is unrelated to VmoUnauthorizedAccessException, so
    /// generic connection or authorization handlers do not receive the site-to-site cases.
    /// </summary>
    [Serializable]
    public class SiteToSiteConnectionFailureException : VmoException
    {
        public SiteToSiteConnectionFailureException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class SiteToSiteUnauthorizedAccessException : VmoException
    {
        public SiteToSiteUnauthorizedAccessException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class TaskCleanupNotAllowedException : VmoException
    {
        public TaskCleanupNotAllowedException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// The three TimeProfile types and RemoveNonExistingTimeProfileException above share no base
    /// but VmoException.
    /// </summary>
    [Serializable]
    public class TimeProfileCreationException : VmoException
    {
        public TimeProfileCreationException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class TimeProfileRenameException : VmoException
    {
        public TimeProfileRenameException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class TimeProfileUpdateException : VmoException
    {
        public TimeProfileUpdateException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// Each of the twenty-one UnlicensedFeatureException types, from this one down to the time
    /// controlled access rights one, derives directly from VmoException and not from
    /// FeatureNotLicensedException. Catching any unlicensed feature in general therefore needs one
    /// catch per type, or a catch of VmoException with a type test.
    /// </summary>
    [Serializable]
    public class UnlicensedArchiveReducedFramerateFeatureException : VmoException
    {
        public UnlicensedArchiveReducedFramerateFeatureException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class UnlicensedAxisOneClickFeatureException : VmoException
    {
        public UnlicensedAxisOneClickFeatureException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class UnlicensedBookmarkingFeatureException : VmoException
    {
        public UnlicensedBookmarkingFeatureException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class UnlicensedEvidenceLockFeatureException : VmoException
    {
        public UnlicensedEvidenceLockFeatureException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class UnlicensedExtendedPtzAnonymousPtzFeatureException : VmoException
    {
        public UnlicensedExtendedPtzAnonymousPtzFeatureException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// The two ExtendedPtz licensing types, anonymous PTZ and locked preset, are separate, so a
    /// catch for one does not cover the other.
    /// </summary>
    [Serializable]
    public class UnlicensedExtendedPtzLockedPresetFeatureException : VmoException
    {
        public UnlicensedExtendedPtzLockedPresetFeatureException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class UnlicensedFederatedSitesFeatureException : VmoException
    {
        public UnlicensedFederatedSitesFeatureException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class UnlicensedInterconnectedProductsFeatureException : VmoException
    {
        public UnlicensedInterconnectedProductsFeatureException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class UnlicensedLiveMultistreamingFeatureException : VmoException
    {
        public UnlicensedLiveMultistreamingFeatureException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class UnlicensedMarkedDataFeatureException : VmoException
    {
        public UnlicensedMarkedDataFeatureException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class UnlicensedMulticastFeatureException : VmoException
    {
        public UnlicensedMulticastFeatureException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class UnlicensedMultistageVideoStorageFeatureException : VmoException
    {
        public UnlicensedMultistageVideoStorageFeatureException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class UnlicensedRecordingServerFailoverFeatureException : VmoException
    {
        public UnlicensedRecordingServerFailoverFeatureException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class UnlicensedRecordingStorageEncryptionFeatureException : VmoException
    {
        public UnlicensedRecordingStorageEncryptionFeatureException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// UnlicensedRecordingStorageSigningFeatureException and the encryption one above are unrelated
    /// siblings, though both concern recording storage.
    /// </summary>
    [Serializable]
    public class UnlicensedRecordingStorageSigningFeatureException : VmoException
    {
        public UnlicensedRecordingStorageSigningFeatureException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class UnlicensedRemoteConnectedServicesFeatureException : VmoException
    {
        public UnlicensedRemoteConnectedServicesFeatureException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class UnlicensedRuleBasedBookmarkingFeatureException : VmoException
    {
        /// <summary>
        /// UnlicensedRuleBasedBookmarkingFeatureException is not derived from
        /// UnlicensedBookmarkingFeatureException, so a catch for the plain bookmarking type
        /// receives only that one.
        /// </summary>
        public UnlicensedRuleBasedBookmarkingFeatureException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class UnlicensedSmartClientProfilesFeatureException : VmoException
    {
        public UnlicensedSmartClientProfilesFeatureException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class UnlicensedSmartWallFeatureException : VmoException
    {
        public UnlicensedSmartWallFeatureException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class UnlicensedSnmpFeatureException : VmoException
    {
        public UnlicensedSnmpFeatureException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class UnlicensedTimeControlledAccessRightsFeatureException : VmoException
    {
        public UnlicensedTimeControlledAccessRightsFeatureException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// UnsecureConnectionNotAllowedException takes nothing or a message, never an inner exception,
    /// and is not a ConnectionException, so connection handlers do not receive it.
    /// </summary>
    [Serializable]
    public class UnsecureConnectionNotAllowedException : VmoException
    {
        public UnsecureConnectionNotAllowedException() : base() { }
        public UnsecureConnectionNotAllowedException(string message) : base(message) { }
    }

    [Serializable]
    public class UserChangePasswordException : VmoException
    {
        /// <summary>
        /// Takes its message from the UserChangePasswordException resource instead of from the
        /// caller: new UserChangePasswordException(ex) has that resource text as its message and ex
        /// as its inner exception.
        /// </summary>
        public UserChangePasswordException(Exception innerException) : base(Resources.UserChangePasswordException, innerException) { }
    }

    [Serializable]
    public class UserDefinedEventCreationException : VmoException
    {
        public UserDefinedEventCreationException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class UserDefinedEventNotFoundException : VmoException
    {
        public UserDefinedEventNotFoundException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class UserDefinedEventRenameException : VmoException
    {
        public UserDefinedEventRenameException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class UserDefinedEventUpdateException : VmoException
    {
        public UserDefinedEventUpdateException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class UserLockoutException : VmoException
    {
        /// <summary>
        /// Also takes its text from resources, here the UserLockoutException entry, so only the
        /// cause comes from the caller.
        /// </summary>
        public UserLockoutException(Exception innerException) : base(Resources.UserLockoutException, innerException) { }
    }

    [Serializable]
    public class UserNamePasswordException : VmoException
    {
        /// <summary>
        /// The resource key is UsernamePasswordException with a lower-case n, not the class name
        /// UserNamePasswordException; a renamed resource must keep matching this property name or
        /// this line no longer compiles.
        /// </summary>
        public UserNamePasswordException(Exception innerException) : base(Resources.UsernamePasswordException, innerException) { }
    }

    [Serializable]
    public class UserNotExistsException : VmoException
    {
        /// <summary>
        /// UserNotExistsException has only a parameterless constructor and is unrelated to
        /// BasicUserNotExistException above, so a handler for missing users needs both.
        /// </summary>
        public UserNotExistsException() : base() { }
    }

    /// <summary>
    /// The VideoWall and VideoWallPreset types are separate families; the preset types do not
    /// derive from the video wall ones.
    /// </summary>
    [Serializable]
    public class VideoWallCreationException : VmoException
    {
        public VideoWallCreationException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class VideoWallNotFoundException : VmoException
    {
        public VideoWallNotFoundException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class VideoWallPresetCreationException : VmoException
    {
        public VideoWallPresetCreationException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class VideoWallPresetNoVideoWallException : VmoException
    {
        /// <summary>
        /// VideoWallPresetNoVideoWallException differs from VideoWallNotFoundException above, so a
        /// catch for the latter does not receive it.
        /// </summary>
        public VideoWallPresetNoVideoWallException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class VideoWallPresetNotFoundException : VmoException
    {
        public VideoWallPresetNotFoundException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class VideoWallPresetRenameException : VmoException
    {
        public VideoWallPresetRenameException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class VideoWallPresetUpdateException : VmoException
    {
        public VideoWallPresetUpdateException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class VideoWallRenameException : VmoException
    {
        public VideoWallRenameException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class VideoWallUpdateException : VmoException
    {
        public VideoWallUpdateException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// ViewItemCreationException and ViewItemUpdateException share no base with
    /// RemoveNonExistingViewException above.
    /// </summary>
    [Serializable]
    public class ViewItemCreationException : VmoException
    {
        public ViewItemCreationException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class ViewItemUpdateException : VmoException
    {
        /// <summary>
        /// The message-only form passes no inner exception and the second form can pass one, so
        /// ViewItemUpdateException can be thrown with or without a cause.
        /// </summary>
        public ViewItemUpdateException(string message) : base(message) { }
        public ViewItemUpdateException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// VmoInsufficientPermissionsException and VmoUnauthorizedAccessException are separate, and
    /// neither derives from System.UnauthorizedAccessException, so catch
    /// (UnauthorizedAccessException) receives neither.
    /// </summary>
    [Serializable]
    public class VmoInsufficientPermissionsException : VmoException
    {
        public VmoInsufficientPermissionsException(string message, Exception innerException) : base(message, innerException) { }
    }

    [Serializable]
    public class VmoUnauthorizedAccessException : VmoException
    {
        public VmoUnauthorizedAccessException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// A hosted camera that is already added (the administration add-in's hosted hardware dialog, 080,
    /// tells the user so).
    /// </summary>
    [Serializable]
    public class HostedHardwareAlreadyAddedException : VmoException
    {
        /// <summary>
        /// A sibling of HostedHardwareCreationException, not a subclass, so a catch for hosted
        /// hardware creation failures does not receive it.
        /// </summary>
        public HostedHardwareAlreadyAddedException(string message, Exception innerException) : base(message, innerException) { }
    }
}
