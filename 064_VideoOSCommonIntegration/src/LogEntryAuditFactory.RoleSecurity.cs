/*
 * Builds audit log entries for management changes to roles, role security options, external
 * identity providers, claims, client redirect URIs, recording servers and device properties. Each
 * static method constructs one LogEntryAudit with a fixed LogEntryId, source type, resource type,
 * audit type and access outcome. It then sets Description by filling an English message template
 * with the caller's values, and sets Arguments to those same values in placeholder order. Every
 * method builds a new entry and keeps no state, so the methods can be called in any order and from
 * any number of callers.
 */
using System;
using System.Linq;
using VideoOS.Common.Integration;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Factory for Common.Integration audit messages
    /// </summary>
    public static partial class LogEntryAuditFactory
    {
        /// <summary>
        /// Generated: 'The restriction is changed for access permission '{0}'-'{1}' from restricted '{2}' minutes to restricted '{3}' minutes on '{4}''
        /// </summary>
        public static LogEntryAudit AuditRoleObjectSecurityRestrictedChangedRestrictionMinutesToMinutes(System.Guid roleId, string roleName, string managementServerName, string accessRight, string securityGroup, string objectName, int oldRestrictedMins, int newRestrictedMins, string userCredentials, string locationIPAddress)
        {
            // The role name goes in both the fourth and seventh constructor positions, the
            // management server name in the eighth, and the role Guid, as text, in the ninth.
            // Every role object-security method from here through the priority revocation passes
            // this same layout with SourceType.IdentityProvider, so a change to the layout here
            // should be matched in those methods.
            var entryAudit = new LogEntryAudit (LogEntryId.AuditRoleObjectSecurityRestrictedChangedRestrictionMinutesToMinutes, locationIPAddress, SourceType.IdentityProvider, roleName, userCredentials, ResourceType.Roles, roleName, managementServerName, roleId.ToString(), AuditType.Management, AccessGranted.Granted);
            // Both integers are turned into invariant-culture text before formatting, so the
            // Description and the Arguments array carry exactly the same digits. For example,
            // accessRight 'View', securityGroup 'Cameras', oldRestrictedMins 30, newRestrictedMins
            // 90 and objectName 'Door' give "The restriction is changed for access permission
            // 'View'-'Cameras' from restricted '30' minutes to restricted '90' minutes on 'Door'".
            // A null string argument is rendered as empty text.
            entryAudit.Description = string.Format(System.Globalization.CultureInfo.CurrentCulture, "The restriction is changed for access permission '{0}'-'{1}' from restricted '{2}' minutes to restricted '{3}' minutes on '{4}'", accessRight, securityGroup, oldRestrictedMins.ToString(System.Globalization.CultureInfo.InvariantCulture), newRestrictedMins.ToString(System.Globalization.CultureInfo.InvariantCulture), objectName);
			// Values are listed in the same order as the template arguments, so Arguments[n] is
			// the value printed for {n}. With the example above the array is View, Cameras, "30",
			// "90", Door. A null string stays null here even though Description shows it as empty.
			entryAudit.Arguments = new string[]{accessRight, securityGroup, oldRestrictedMins.ToString(System.Globalization.CultureInfo.InvariantCulture), newRestrictedMins.ToString(System.Globalization.CultureInfo.InvariantCulture), objectName};

			// The entry is returned to the caller as built. Nothing is cached, so two calls with
			// equal arguments give two separate entries.
			return entryAudit;
        }
        /// <summary>
        /// Generated: 'The restriction is changed for access permission '{0}'-'{1}' from restricted '{2}' minutes to restricted '{3}' days on '{4}''
        /// </summary>
        public static LogEntryAudit AuditRoleObjectSecurityRestrictedChangedRestrictionMinutesToDays(System.Guid roleId, string roleName, string managementServerName, string accessRight, string securityGroup, string objectName, int oldRestrictedMins, int newRestrictedDays, string userCredentials, string locationIPAddress)
        {
            // This uses the same constructor layout as the minutes-to-minutes entry. Only the
            // LogEntryId and the template differ.
            var entryAudit = new LogEntryAudit (LogEntryId.AuditRoleObjectSecurityRestrictedChangedRestrictionMinutesToDays, locationIPAddress, SourceType.IdentityProvider, roleName, userCredentials, ResourceType.Roles, roleName, managementServerName, roleId.ToString(), AuditType.Management, AccessGranted.Granted);
            // The old value is in minutes and the new one in days. The units exist only in the
            // template text, and the integers are not converted between units: 45 minutes to 2
            // days prints '45' and '2'.
            entryAudit.Description = string.Format(System.Globalization.CultureInfo.CurrentCulture, "The restriction is changed for access permission '{0}'-'{1}' from restricted '{2}' minutes to restricted '{3}' days on '{4}'", accessRight, securityGroup, oldRestrictedMins.ToString(System.Globalization.CultureInfo.InvariantCulture), newRestrictedDays.ToString(System.Globalization.CultureInfo.InvariantCulture), objectName);
			// There are five values in template order, with the object name last at index 4, as in
			// the other restriction-change entries.
			entryAudit.Arguments = new string[]{accessRight, securityGroup, oldRestrictedMins.ToString(System.Globalization.CultureInfo.InvariantCulture), newRestrictedDays.ToString(System.Globalization.CultureInfo.InvariantCulture), objectName};

			return entryAudit;
        }
        /// <summary>
        /// Generated: 'The restriction is changed for access permission '{0}'-'{1}' from restricted '{2}' days to be without any restriction on '{3}''
        /// </summary>
        public static LogEntryAudit AuditRoleObjectSecurityRestrictedChangedRestrictionDaysToNoRestriction(System.Guid roleId, string roleName, string managementServerName, string accessRight, string securityGroup, string objectName, int oldRestrictedDays, string userCredentials, string locationIPAddress)
        {
            // This records removal of a restriction, so there is no new value. The template has
            // four placeholders instead of five.
            var entryAudit = new LogEntryAudit (LogEntryId.AuditRoleObjectSecurityRestrictedChangedRestrictionDaysToNoRestriction, locationIPAddress, SourceType.IdentityProvider, roleName, userCredentials, ResourceType.Roles, roleName, managementServerName, roleId.ToString(), AuditType.Management, AccessGranted.Granted);
            // With oldRestrictedDays 7 and objectName 'Lobby', {2} becomes '7' and {3} becomes
            // 'Lobby'.
            entryAudit.Description = string.Format(System.Globalization.CultureInfo.CurrentCulture, "The restriction is changed for access permission '{0}'-'{1}' from restricted '{2}' days to be without any restriction on '{3}'", accessRight, securityGroup, oldRestrictedDays.ToString(System.Globalization.CultureInfo.InvariantCulture), objectName);
			// The array has four values matching {0} to {3}. The object name sits at index 3 here,
			// not at index 4 as in the five-value restriction entries.
			entryAudit.Arguments = new string[]{accessRight, securityGroup, oldRestrictedDays.ToString(System.Globalization.CultureInfo.InvariantCulture), objectName};

			return entryAudit;
        }
        /// <summary>
        /// Generated: 'The restriction is changed for access permission '{0}'-'{1}' from restricted '{2}' days to restricted '{3}' minutes on '{4}''
        /// </summary>
        public static LogEntryAudit AuditRoleObjectSecurityRestrictedChangedRestrictionDaysToMinutes(System.Guid roleId, string roleName, string managementServerName, string accessRight, string securityGroup, string objectName, int oldRestrictedDays, int newRestrictedMins, string userCredentials, string locationIPAddress)
        {
            // This uses the same layout as the other restriction changes. It records a move from a
            // limit in days to one in minutes.
            var entryAudit = new LogEntryAudit (LogEntryId.AuditRoleObjectSecurityRestrictedChangedRestrictionDaysToMinutes, locationIPAddress, SourceType.IdentityProvider, roleName, userCredentials, ResourceType.Roles, roleName, managementServerName, roleId.ToString(), AuditType.Management, AccessGranted.Granted);
            // For example, 3 days to 120 minutes prints '3' at {2} and '120' at {3}. Both integers
            // are converted with the invariant culture, as in the other restriction entries.
            entryAudit.Description = string.Format(System.Globalization.CultureInfo.CurrentCulture, "The restriction is changed for access permission '{0}'-'{1}' from restricted '{2}' days to restricted '{3}' minutes on '{4}'", accessRight, securityGroup, oldRestrictedDays.ToString(System.Globalization.CultureInfo.InvariantCulture), newRestrictedMins.ToString(System.Globalization.CultureInfo.InvariantCulture), objectName);
			// The values are in template order, with the invariant-culture text of both integers
			// at indexes 2 and 3.
			entryAudit.Arguments = new string[]{accessRight, securityGroup, oldRestrictedDays.ToString(System.Globalization.CultureInfo.InvariantCulture), newRestrictedMins.ToString(System.Globalization.CultureInfo.InvariantCulture), objectName};

			return entryAudit;
        }
        /// <summary>
        /// Generated: 'The restriction is changed for access permission '{0}'-'{1}' from restricted '{2}' days to restricted '{3}' days on '{4}''
        /// </summary>
        public static LogEntryAudit AuditRoleObjectSecurityRestrictedChangedRestrictionDaysToDays(System.Guid roleId, string roleName, string managementServerName, string accessRight, string securityGroup, string objectName, int oldRestrictedDays, int newRestrictedDays, string userCredentials, string locationIPAddress)
        {
            // This is the days-to-days variant of the same layout. Only the LogEntryId and the
            // template wording differ.
            var entryAudit = new LogEntryAudit (LogEntryId.AuditRoleObjectSecurityRestrictedChangedRestrictionDaysToDays, locationIPAddress, SourceType.IdentityProvider, roleName, userCredentials, ResourceType.Roles, roleName, managementServerName, roleId.ToString(), AuditType.Management, AccessGranted.Granted);
            // For example, 7 days to 14 days prints '7' and '14'. No check is made that the two
            // values differ.
            entryAudit.Description = string.Format(System.Globalization.CultureInfo.CurrentCulture, "The restriction is changed for access permission '{0}'-'{1}' from restricted '{2}' days to restricted '{3}' days on '{4}'", accessRight, securityGroup, oldRestrictedDays.ToString(System.Globalization.CultureInfo.InvariantCulture), newRestrictedDays.ToString(System.Globalization.CultureInfo.InvariantCulture), objectName);
			// There are five values in template order, with the object name at index 4.
			entryAudit.Arguments = new string[]{accessRight, securityGroup, oldRestrictedDays.ToString(System.Globalization.CultureInfo.InvariantCulture), newRestrictedDays.ToString(System.Globalization.CultureInfo.InvariantCulture), objectName};

			return entryAudit;
        }
        /// <summary>
        /// Generated: 'The priority is changed for access permission '{0}'-'{1}' from '{2}' to '{3}' on '{4}''
        /// </summary>
        public static LogEntryAudit AuditRoleObjectSecurityPriorityChanged(System.Guid roleId, string roleName, string managementServerName, string accessRight, string securityGroup, string oldPriority, string newPriority, string deviceName, string userCredentials, string locationIPAddress)
        {
            // Priorities arrive already as strings, so they need no culture conversion and are
            // inserted unchanged.
            var entryAudit = new LogEntryAudit (LogEntryId.AuditRoleObjectSecurityPriorityChanged, locationIPAddress, SourceType.IdentityProvider, roleName, userCredentials, ResourceType.Roles, roleName, managementServerName, roleId.ToString(), AuditType.Management, AccessGranted.Granted);
            // The device name fills {4}, the same position the object name holds in the
            // restriction entries.
            entryAudit.Description = string.Format(System.Globalization.CultureInfo.CurrentCulture, "The priority is changed for access permission '{0}'-'{1}' from '{2}' to '{3}' on '{4}'", accessRight, securityGroup, oldPriority, newPriority, deviceName);
			entryAudit.Arguments = new string[]{accessRight, securityGroup, oldPriority, newPriority, deviceName};

			return entryAudit;
        }
        /// <summary>
        /// Generated: 'The access permission '{0}'-'{1}' is granted on '{2}' with default priority '{3}''
        /// </summary>
        public static LogEntryAudit AuditRoleObjectSecurityPriorityGranted(System.Guid roleId, string roleName, string managementServerName, string accessRight, string securityGroup, string deviceName, string defaultPriority, string userCredentials, string locationIPAddress)
        {
            // The grant and revoke entries share one template shape and one constructor layout.
            // AccessGranted.Granted is passed for both, and in this file only the two
            // access-denied methods pass Denied.
            var entryAudit = new LogEntryAudit (LogEntryId.AuditRoleObjectSecurityPriorityGranted, locationIPAddress, SourceType.IdentityProvider, roleName, userCredentials, ResourceType.Roles, roleName, managementServerName, roleId.ToString(), AuditType.Management, AccessGranted.Granted);
            // With accessRight 'PTZ', securityGroup 'Cameras', deviceName 'Cam1' and
            // defaultPriority 'Medium', the text ends "is granted on 'Cam1' with default priority
            // 'Medium'".
            entryAudit.Description = string.Format(System.Globalization.CultureInfo.CurrentCulture, "The access permission '{0}'-'{1}' is granted on '{2}' with default priority '{3}'", accessRight, securityGroup, deviceName, defaultPriority);
			// There are four values in template order, with the device at index 2 and the priority
			// at index 3.
			entryAudit.Arguments = new string[]{accessRight, securityGroup, deviceName, defaultPriority};

			return entryAudit;
        }
        /// <summary>
        /// Generated: 'The access permission '{0}'-'{1}' is revoked on '{2}' with default priority '{3}''
        /// </summary>
        public static LogEntryAudit AuditRoleObjectSecurityPriorityRevoked(System.Guid roleId, string roleName, string managementServerName, string accessRight, string securityGroup, string deviceName, string defaultPriority, string userCredentials, string locationIPAddress)
        {
            // This is identical to the grant entry except for the LogEntryId and the word
            // "revoked" in the template.
            var entryAudit = new LogEntryAudit (LogEntryId.AuditRoleObjectSecurityPriorityRevoked, locationIPAddress, SourceType.IdentityProvider, roleName, userCredentials, ResourceType.Roles, roleName, managementServerName, roleId.ToString(), AuditType.Management, AccessGranted.Granted);
            // The priority text is inserted unchanged, as in the grant entry.
            entryAudit.Description = string.Format(System.Globalization.CultureInfo.CurrentCulture, "The access permission '{0}'-'{1}' is revoked on '{2}' with default priority '{3}'", accessRight, securityGroup, deviceName, defaultPriority);
			entryAudit.Arguments = new string[]{accessRight, securityGroup, deviceName, defaultPriority};

			return entryAudit;
        }
        /// <summary>
        /// Generated: 'The {0} profile option is changed from '{1}' to '{2}' for the role '{3}''
        /// </summary>
        public static LogEntryAudit AuditRoleClientProfileChanged(string managementServerName, string oemClientName, string oldClientProfileName, string newClientProfileName, string roleName, string userCredentials, string locationIPAddress)
        {
            // Role option entries take no role Guid, so the role name fills the ninth, identifier
            // position as well as the fourth and seventh. SourceType.Server replaces the
            // IdentityProvider source used by the object-security entries.
            var entryAudit = new LogEntryAudit (LogEntryId.AuditRoleClientProfileChanged, locationIPAddress, SourceType.Server, roleName, userCredentials, ResourceType.Roles, roleName, managementServerName, roleName, AuditType.Management, AccessGranted.Granted);
            // oemClientName fills {0} without quotes, so it reads as part of the sentence. For
            // example, 'Desktop', 'A', 'B' and role 'R' give "The Desktop profile option is
            // changed from 'A' to 'B' for the role 'R'".
            entryAudit.Description = string.Format(System.Globalization.CultureInfo.CurrentCulture, "The {0} profile option is changed from '{1}' to '{2}' for the role '{3}'", oemClientName, oldClientProfileName, newClientProfileName, roleName);
			// The role name appears twice in the entry: once here at index 3 and once in the
			// constructor's name positions.
			entryAudit.Arguments = new string[]{oemClientName, oldClientProfileName, newClientProfileName, roleName};

			return entryAudit;
        }
        /// <summary>
        /// Generated: 'The Default time profile option is changed from '{0}' to '{1}' for the role '{2}''
        /// </summary>
        public static LogEntryAudit AuditRoleDefaultTimeProfileChanged(string managementServerName, string oldTimeProfileName, string newTimeProfileName, string roleName, string userCredentials, string locationIPAddress)
        {
            // This uses the same role-option layout, with the role name in the fourth, seventh and
            // ninth positions.
            var entryAudit = new LogEntryAudit (LogEntryId.AuditRoleDefaultTimeProfileChanged, locationIPAddress, SourceType.Server, roleName, userCredentials, ResourceType.Roles, roleName, managementServerName, roleName, AuditType.Management, AccessGranted.Granted);
            // The old and new time profile names are inserted as given, with no check that they
            // differ.
            entryAudit.Description = string.Format(System.Globalization.CultureInfo.CurrentCulture, "The Default time profile option is changed from '{0}' to '{1}' for the role '{2}'", oldTimeProfileName, newTimeProfileName, roleName);
			// There are three values in template order, with the role name at index 2.
			entryAudit.Arguments = new string[]{oldTimeProfileName, newTimeProfileName, roleName};

			return entryAudit;
        }
        /// <summary>
        /// Generated: 'The Only allow login within time profile option is changed from '{0}' to '{1}' for the role '{2}''
        /// </summary>
        public static LogEntryAudit AuditRoleOnlyAllowLoginWithinTimeProfileChanged(string managementServerName, string oldTimeProfileName, string newTimeProfileName, string roleName, string userCredentials, string locationIPAddress)
        {
            // This has the same layout as the default time profile entry. Only the LogEntryId and
            // the option named in the template differ.
            var entryAudit = new LogEntryAudit (LogEntryId.AuditRoleOnlyAllowLoginWithinTimeProfileChanged, locationIPAddress, SourceType.Server, roleName, userCredentials, ResourceType.Roles, roleName, managementServerName, roleName, AuditType.Management, AccessGranted.Granted);
            // The old and new profile names fill {0} and {1}, and the role fills {2}.
            entryAudit.Description = string.Format(System.Globalization.CultureInfo.CurrentCulture, "The Only allow login within time profile option is changed from '{0}' to '{1}' for the role '{2}'", oldTimeProfileName, newTimeProfileName, roleName);
			entryAudit.Arguments = new string[]{oldTimeProfileName, newTimeProfileName, roleName};

			return entryAudit;
        }
        /// <summary>
        /// Generated: 'The Allow {0} login option is granted for the role '{1}''
        /// </summary>
        public static LogEntryAudit AuditRoleClientLoginGranted(string managementServerName, string oemClientName, string roleName, string userCredentials, string locationIPAddress)
        {
            // Only the role name and client name are needed here, and the management server name
            // goes in the eighth position.
            var entryAudit = new LogEntryAudit (LogEntryId.AuditRoleClientLoginGranted, locationIPAddress, SourceType.Server, roleName, userCredentials, ResourceType.Roles, roleName, managementServerName, roleName, AuditType.Management, AccessGranted.Granted);
            // As in the profile entry, the client name is inserted without quotes: 'Desktop' and
            // role 'R' give "The Allow Desktop login option is granted for the role 'R'".
            entryAudit.Description = string.Format(System.Globalization.CultureInfo.CurrentCulture, "The Allow {0} login option is granted for the role '{1}'", oemClientName, roleName);
			// Two values are stored, client name first, matching {0} and {1}.
			entryAudit.Arguments = new string[]{oemClientName, roleName};

			return entryAudit;
        }
        /// <summary>
        /// Generated: 'The Allow {0} login option is revoked for the role '{1}''
        /// </summary>
        public static LogEntryAudit AuditRoleClientLoginRevoked(string managementServerName, string oemClientName, string roleName, string userCredentials, string locationIPAddress)
        {
            // This mirrors the grant entry. The outcome is still AccessGranted.Granted, and only
            // the LogEntryId and the wording differ.
            var entryAudit = new LogEntryAudit (LogEntryId.AuditRoleClientLoginRevoked, locationIPAddress, SourceType.Server, roleName, userCredentials, ResourceType.Roles, roleName, managementServerName, roleName, AuditType.Management, AccessGranted.Granted);
            // The template is the same as for the grant entry except for the word "revoked".
            entryAudit.Description = string.Format(System.Globalization.CultureInfo.CurrentCulture, "The Allow {0} login option is revoked for the role '{1}'", oemClientName, roleName);
			entryAudit.Arguments = new string[]{oemClientName, roleName};

			return entryAudit;
        }
        /// <summary>
        /// Generated: 'The Login authorization required option is granted for the role '{0}''
        /// </summary>
        public static LogEntryAudit AuditRoleLoginAuthorizationRequiredGranted(string managementServerName, string roleName, string userCredentials, string locationIPAddress)
        {
            // This is a role option with no other value. The role name is the only template
            // argument and also fills three constructor positions.
            var entryAudit = new LogEntryAudit (LogEntryId.AuditRoleLoginAuthorizationRequiredGranted, locationIPAddress, SourceType.Server, roleName, userCredentials, ResourceType.Roles, roleName, managementServerName, roleName, AuditType.Management, AccessGranted.Granted);
            // For role 'Operators' the text is "The Login authorization required option is granted
            // for the role 'Operators'".
            entryAudit.Description = string.Format(System.Globalization.CultureInfo.CurrentCulture, "The Login authorization required option is granted for the role '{0}'", roleName);
			// There is a single value at index 0, matching the only placeholder.
			entryAudit.Arguments = new string[]{roleName};

			return entryAudit;
        }
        /// <summary>
        /// Generated: 'The Login authorization required option is revoked for the role '{0}''
        /// </summary>
        public static LogEntryAudit AuditRoleLoginAuthorizationRequiredRevoked(string managementServerName, string roleName, string userCredentials, string locationIPAddress)
        {
            // This is the revoke counterpart of the login authorization entry, with the same
            // layout.
            var entryAudit = new LogEntryAudit (LogEntryId.AuditRoleLoginAuthorizationRequiredRevoked, locationIPAddress, SourceType.Server, roleName, userCredentials, ResourceType.Roles, roleName, managementServerName, roleName, AuditType.Management, AccessGranted.Granted);
            // The template differs from the grant entry only in the word "revoked".
            entryAudit.Description = string.Format(System.Globalization.CultureInfo.CurrentCulture, "The Login authorization required option is revoked for the role '{0}'", roleName);
			entryAudit.Arguments = new string[]{roleName};

			return entryAudit;
        }
        /// <summary>
        /// Generated: 'The Make users anonymous during PTZ sessions option is granted for the role '{0}''
        /// </summary>
        public static LogEntryAudit AuditRoleAnonymityDuringPtzSessionsGranted(string managementServerName, string roleName, string userCredentials, string locationIPAddress)
        {
            // This uses the same one-value role-option layout for the PTZ anonymity option.
            var entryAudit = new LogEntryAudit (LogEntryId.AuditRoleAnonymityDuringPtzSessionsGranted, locationIPAddress, SourceType.Server, roleName, userCredentials, ResourceType.Roles, roleName, managementServerName, roleName, AuditType.Management, AccessGranted.Granted);
            // The role name fills {0}, and the rest of the text is fixed.
            entryAudit.Description = string.Format(System.Globalization.CultureInfo.CurrentCulture, "The Make users anonymous during PTZ sessions option is granted for the role '{0}'", roleName);
			entryAudit.Arguments = new string[]{roleName};

			return entryAudit;
        }
        /// <summary>
        /// Generated: 'The Make users anonymous during PTZ sessions option is revoked for the role '{0}''
        /// </summary>
        public static LogEntryAudit AuditRoleAnonymityDuringPtzSessionsRevoked(string managementServerName, string roleName, string userCredentials, string locationIPAddress)
        {
            // This is the revoke counterpart, differing only in LogEntryId and wording.
            var entryAudit = new LogEntryAudit (LogEntryId.AuditRoleAnonymityDuringPtzSessionsRevoked, locationIPAddress, SourceType.Server, roleName, userCredentials, ResourceType.Roles, roleName, managementServerName, roleName, AuditType.Management, AccessGranted.Granted);
            entryAudit.Description = string.Format(System.Globalization.CultureInfo.CurrentCulture, "The Make users anonymous during PTZ sessions option is revoked for the role '{0}'", roleName);
			entryAudit.Arguments = new string[]{roleName};

			return entryAudit;
        }
        /// <summary>
        /// Generated: 'The '{0}' access permissions could not be changed due to insufficient user permissions.'
        /// </summary>
        public static LogEntryAudit AuditRoleOverallSecurityChangeAccessDenied(System.Guid roleId, string roleName, string managementServerName, string securityGroup, string userCredentials, string locationIPAddress)
        {
            // AccessGranted.Denied records a change that was refused. The role Guid fills the
            // identifier position, as in the object-security entries.
            var entryAudit = new LogEntryAudit (LogEntryId.AuditRoleOverallSecurityChangeAccessDenied, locationIPAddress, SourceType.IdentityProvider, roleName, userCredentials, ResourceType.Roles, roleName, managementServerName, roleId.ToString(), AuditType.Management, AccessGranted.Denied);
            // Only the security group is named here. The per-object variant below names the object
            // as well.
            entryAudit.Description = string.Format(System.Globalization.CultureInfo.CurrentCulture, "The '{0}' access permissions could not be changed due to insufficient user permissions.", securityGroup);
			entryAudit.Arguments = new string[]{securityGroup};

			return entryAudit;
        }
        /// <summary>
        /// Generated: 'The '{0}' access permissions on '{1}' could not be changed due to insufficient user permissions.'
        /// </summary>
        public static LogEntryAudit AuditRoleObjectSecurityChangeAccessDenied(System.Guid roleId, string roleName, string managementServerName, string securityGroup, string objectName, string userCredentials, string locationIPAddress)
        {
            // This has the same denied layout as the overall entry, with its own LogEntryId.
            var entryAudit = new LogEntryAudit (LogEntryId.AuditRoleObjectSecurityChangeAccessDenied, locationIPAddress, SourceType.IdentityProvider, roleName, userCredentials, ResourceType.Roles, roleName, managementServerName, roleId.ToString(), AuditType.Management, AccessGranted.Denied);
            // With securityGroup 'Cameras' and objectName 'Cam1' the text is "The 'Cameras' access
            // permissions on 'Cam1' could not be changed due to insufficient user permissions."
            entryAudit.Description = string.Format(System.Globalization.CultureInfo.CurrentCulture, "The '{0}' access permissions on '{1}' could not be changed due to insufficient user permissions.", securityGroup, objectName);
			entryAudit.Arguments = new string[]{securityGroup, objectName};

			return entryAudit;
        }
        /// <summary>
        /// Generated: 'Claim '{2}' with value '{3}' from external IDP '{1}' was added to the role '{0}''
        /// </summary>
        public static LogEntryAudit AuditRoleClaimAdded(System.Guid roleId, string roleName, string claimProvider, string claimName, string claimValue, string managementServerName, string userCredentials, string locationIPAddress)
        {
            // Unlike the other role entries, the fourth position carries the management server
            // name rather than the role name. The role still fills the seventh position and its
            // Guid the ninth.
            var entryAudit = new LogEntryAudit (LogEntryId.AuditRoleClaimAdded, locationIPAddress, SourceType.Server, managementServerName, userCredentials, ResourceType.Roles, roleName, managementServerName, roleId.ToString(), AuditType.Management, AccessGranted.Granted);
            // The template uses its placeholders out of order, while the arguments keep parameter
            // order, so roleName at {0} is printed last. For example, role 'Operators', provider
            // 'IdpA', claim 'group' and value 'ops' give "Claim 'group' with value 'ops' from
            // external IDP 'IdpA' was added to the role 'Operators'".
            entryAudit.Description = string.Format(System.Globalization.CultureInfo.CurrentCulture, "Claim '{2}' with value '{3}' from external IDP '{1}' was added to the role '{0}'", roleName, claimProvider, claimName, claimValue);
			// The array follows the placeholder numbers, not the reading order, so Arguments[0] is
			// the role name even though it is printed last.
			entryAudit.Arguments = new string[]{roleName, claimProvider, claimName, claimValue};

			return entryAudit;
        }
        /// <summary>
        /// Generated: 'Claim '{2}' with value '{3}' from external IDP '{1}' was removed from the role '{0}''
        /// </summary>
        public static LogEntryAudit AuditRoleClaimRemoved(System.Guid roleId, string roleName, string claimProvider, string claimName, string claimValue, string managementServerName, string userCredentials, string locationIPAddress)
        {
            // This has the same layout as the claim-added entry, with only the LogEntryId changed.
            var entryAudit = new LogEntryAudit (LogEntryId.AuditRoleClaimRemoved, locationIPAddress, SourceType.Server, managementServerName, userCredentials, ResourceType.Roles, roleName, managementServerName, roleId.ToString(), AuditType.Management, AccessGranted.Granted);
            // The placeholders appear in the same order as in the added entry, with "removed from"
            // replacing "added to".
            entryAudit.Description = string.Format(System.Globalization.CultureInfo.CurrentCulture, "Claim '{2}' with value '{3}' from external IDP '{1}' was removed from the role '{0}'", roleName, claimProvider, claimName, claimValue);
			// Values are stored in placeholder-number order, role name first.
			entryAudit.Arguments = new string[]{roleName, claimProvider, claimName, claimValue};

			return entryAudit;
        }
        /// <summary>
        /// Generated: 'External IDP '{0}' was created.'
        /// </summary>
        public static LogEntryAudit AuditLoginProviderCreated(System.Guid loginProviderId, string loginProviderName, string managementServerName, string userCredentials, string locationIPAddress)
        {
            // Login provider entries are filed under ResourceType.ManagementServer. The provider
            // name fills the seventh position and its Guid, as text, the ninth.
            var entryAudit = new LogEntryAudit (LogEntryId.AuditLoginProviderCreated, locationIPAddress, SourceType.Server, managementServerName, userCredentials, ResourceType.ManagementServer, loginProviderName, managementServerName, loginProviderId.ToString(), AuditType.Management, AccessGranted.Granted);
            // The provider name is the only value inserted into the text.
            entryAudit.Description = string.Format(System.Globalization.CultureInfo.CurrentCulture, "External IDP '{0}' was created.", loginProviderName);
			entryAudit.Arguments = new string[]{loginProviderName};

			return entryAudit;
        }
        /// <summary>
        /// Generated: 'Settings for the external IDP '{0}' were changed.'
        /// </summary>
        public static LogEntryAudit AuditLoginProviderUpdated(System.Guid loginProviderId, string loginProviderName, string managementServerName, string userCredentials, string locationIPAddress)
        {
            // This has the same layout as the creation entry, differing only in LogEntryId and
            // wording.
            var entryAudit = new LogEntryAudit (LogEntryId.AuditLoginProviderUpdated, locationIPAddress, SourceType.Server, managementServerName, userCredentials, ResourceType.ManagementServer, loginProviderName, managementServerName, loginProviderId.ToString(), AuditType.Management, AccessGranted.Granted);
            entryAudit.Description = string.Format(System.Globalization.CultureInfo.CurrentCulture, "Settings for the external IDP '{0}' were changed.", loginProviderName);
			entryAudit.Arguments = new string[]{loginProviderName};

			return entryAudit;
        }
        /// <summary>
        /// Generated: 'External IDP '{0}' was deleted.'
        /// </summary>
        public static LogEntryAudit AuditLoginProviderDeleted(System.Guid loginProviderId, string loginProviderName, string managementServerName, string userCredentials, string locationIPAddress)
        {
            // This has the same layout again, for deletion.
            var entryAudit = new LogEntryAudit (LogEntryId.AuditLoginProviderDeleted, locationIPAddress, SourceType.Server, managementServerName, userCredentials, ResourceType.ManagementServer, loginProviderName, managementServerName, loginProviderId.ToString(), AuditType.Management, AccessGranted.Granted);
            entryAudit.Description = string.Format(System.Globalization.CultureInfo.CurrentCulture, "External IDP '{0}' was deleted.", loginProviderName);
			entryAudit.Arguments = new string[]{loginProviderName};

			return entryAudit;
        }
        /// <summary>
        /// Generated: 'Claim '{0}' was created.'
        /// </summary>
        public static LogEntryAudit AuditClaimCreated(int claimId, string claimName, string managementServerName, string userCredentials, string locationIPAddress)
        {
            // The claim identifier is an int rather than a Guid and is turned into decimal text
            // for the ninth position, so 42 becomes "42".
            var entryAudit = new LogEntryAudit (LogEntryId.AuditClaimCreated, locationIPAddress, SourceType.Server, managementServerName, userCredentials, ResourceType.ManagementServer, claimName, managementServerName, claimId.ToString(), AuditType.Management, AccessGranted.Granted);
            // The claim name is the only value shown in the text.
            entryAudit.Description = string.Format(System.Globalization.CultureInfo.CurrentCulture, "Claim '{0}' was created.", claimName);
			entryAudit.Arguments = new string[]{claimName};

			return entryAudit;
        }
        /// <summary>
        /// Generated: 'Claim '{0}' was changed.'
        /// </summary>
        public static LogEntryAudit AuditClaimUpdated(int claimId, string claimName, string managementServerName, string userCredentials, string locationIPAddress)
        {
            // This has the same layout as claim creation, with its own LogEntryId.
            var entryAudit = new LogEntryAudit (LogEntryId.AuditClaimUpdated, locationIPAddress, SourceType.Server, managementServerName, userCredentials, ResourceType.ManagementServer, claimName, managementServerName, claimId.ToString(), AuditType.Management, AccessGranted.Granted);
            entryAudit.Description = string.Format(System.Globalization.CultureInfo.CurrentCulture, "Claim '{0}' was changed.", claimName);
			entryAudit.Arguments = new string[]{claimName};

			return entryAudit;
        }
        /// <summary>
        /// Generated: 'Claim '{0}' was deleted.'
        /// </summary>
        public static LogEntryAudit AuditClaimDeleted(int claimId, string claimName, string managementServerName, string userCredentials, string locationIPAddress)
        {
            // This has the same layout as claim creation, for deletion.
            var entryAudit = new LogEntryAudit (LogEntryId.AuditClaimDeleted, locationIPAddress, SourceType.Server, managementServerName, userCredentials, ResourceType.ManagementServer, claimName, managementServerName, claimId.ToString(), AuditType.Management, AccessGranted.Granted);
            entryAudit.Description = string.Format(System.Globalization.CultureInfo.CurrentCulture, "Claim '{0}' was deleted.", claimName);
			entryAudit.Arguments = new string[]{claimName};

			return entryAudit;
        }
        /// <summary>
        /// Generated: '''{0}' URIs were set to '{1}'.'
        /// </summary>
        public static LogEntryAudit AuditClientRedirectUrisSet(string clientId, string uriValues, string managementServerName, string userCredentials, string locationIPAddress)
        {
            // The URI list goes into the seventh position, and the client identifier, already a
            // string, fills the ninth position unchanged.
            var entryAudit = new LogEntryAudit (LogEntryId.AuditClientRedirectUrisSet, locationIPAddress, SourceType.Server, managementServerName, userCredentials, ResourceType.ManagementServer, uriValues, managementServerName, clientId, AuditType.Management, AccessGranted.Granted);
            // Both values are inserted as given, with no splitting or joining of URIs here. The
            // template wraps each in quotes, so clientId 'web' gives a text starting "'web' URIs
            // were set to".
            entryAudit.Description = string.Format(System.Globalization.CultureInfo.CurrentCulture, "'{0}' URIs were set to '{1}'.", clientId, uriValues);
			entryAudit.Arguments = new string[]{clientId, uriValues};

			return entryAudit;
        }
        /// <summary>
        /// Generated: 'A user has authorized the recording server: {0}.'
        /// </summary>
        public static LogEntryAudit AuditAuthorizeRecorder(System.Guid recordingServerId, string recordingServerName, string managementServerName, string userCredentials, string locationIPAddress)
        {
            // Recording server entries use ResourceType.RecordingServers. They put the recording
            // server name in both the fourth and seventh positions and the management server name
            // in the eighth.
            var entryAudit = new LogEntryAudit (LogEntryId.AuditAuthorizeRecorder, locationIPAddress, SourceType.Server, recordingServerName, userCredentials, ResourceType.RecordingServers, recordingServerName, managementServerName, recordingServerId.ToString(), AuditType.Management, AccessGranted.Granted);
            // The server name is inserted without quotes and followed by a full stop, for example
            // "A user has authorized the recording server: Rec1."
            entryAudit.Description = string.Format(System.Globalization.CultureInfo.CurrentCulture, "A user has authorized the recording server: {0}.", recordingServerName);
			entryAudit.Arguments = new string[]{recordingServerName};

			return entryAudit;
        }
        /// <summary>
        /// Generated: 'User has created the recording server: {0}.'
        /// </summary>
        public static LogEntryAudit AuditCreateRecordingServer(System.Guid recordingServerId, string recordingServerName, string managementServerName, string userCredentials, string locationIPAddress)
        {
            // This uses the same recording-server layout as the authorization entry, with its own
            // LogEntryId.
            var entryAudit = new LogEntryAudit (LogEntryId.AuditCreateRecordingServer, locationIPAddress, SourceType.Server, recordingServerName, userCredentials, ResourceType.RecordingServers, recordingServerName, managementServerName, recordingServerId.ToString(), AuditType.Management, AccessGranted.Granted);
            // The text has the same shape as the authorization entry: the name after a colon, with
            // no quotes.
            entryAudit.Description = string.Format(System.Globalization.CultureInfo.CurrentCulture, "User has created the recording server: {0}.", recordingServerName);
			entryAudit.Arguments = new string[]{recordingServerName};

			return entryAudit;
        }
        /// <summary>
        /// Generated: 'GPS coordinates of device '{0}' changed to '{1}''
        /// </summary>
        public static LogEntryAudit AuditDeviceGisPointChanged(System.Guid deviceId, string deviceName, string newGisPoint, ResourceType deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // deviceType is passed through as the resource type, so one method serves whatever
            // kind of device the caller names. The recording server name takes the eighth
            // position.
            var entryAudit = new LogEntryAudit (LogEntryId.AuditDeviceGisPointChanged, locationIPAddress, SourceType.Server, deviceName, userCredentials, deviceType, deviceName, recordingServerName, deviceId.ToString(), AuditType.Management, AccessGranted.Granted);
            // newGisPoint is inserted as given text, and no parsing or validation of coordinates
            // happens here.
            entryAudit.Description = string.Format(System.Globalization.CultureInfo.CurrentCulture, "GPS coordinates of device '{0}' changed to '{1}'", deviceName, newGisPoint);
			entryAudit.Arguments = new string[]{deviceName, newGisPoint};

			return entryAudit;
        }
        /// <summary>
        /// Generated: 'Short name of device '{0}' changed to '{1}''
        /// </summary>
        public static LogEntryAudit AuditDeviceShortNameChanged(System.Guid deviceId, string deviceName, string shortName, ResourceType deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // This uses the same device layout as the GPS entry, with the device name in the
            // fourth and seventh positions.
            var entryAudit = new LogEntryAudit (LogEntryId.AuditDeviceShortNameChanged, locationIPAddress, SourceType.Server, deviceName, userCredentials, deviceType, deviceName, recordingServerName, deviceId.ToString(), AuditType.Management, AccessGranted.Granted);
            // The new short name is inserted unchanged at {1}.
            entryAudit.Description = string.Format(System.Globalization.CultureInfo.CurrentCulture, "Short name of device '{0}' changed to '{1}'", deviceName, shortName);
			entryAudit.Arguments = new string[]{deviceName, shortName};

			return entryAudit;
        }
        /// <summary>
        /// Generated: 'Shortcut of device '{0}' changed to '{1}''
        /// </summary>
        public static LogEntryAudit AuditDeviceShortcutChanged(System.Guid deviceId, string deviceName, string shortcut, ResourceType deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // Here the shortcut value, not the device name, is passed in the fourth position. The
            // device name still fills the seventh.
            var entryAudit = new LogEntryAudit (LogEntryId.AuditDeviceShortcutChanged, locationIPAddress, SourceType.Server, shortcut, userCredentials, deviceType, deviceName, recordingServerName, deviceId.ToString(), AuditType.Management, AccessGranted.Granted);
            // The device name fills {0} and the new shortcut {1}.
            entryAudit.Description = string.Format(System.Globalization.CultureInfo.CurrentCulture, "Shortcut of device '{0}' changed to '{1}'", deviceName, shortcut);
			entryAudit.Arguments = new string[]{deviceName, shortcut};

			return entryAudit;
        }
        /// <summary>
        /// Generated: 'Icon identifier for device '{0}' changed to '{1}''
        /// </summary>
        public static LogEntryAudit AuditDeviceIconChanged(System.Guid deviceId, string deviceName, string icon, ResourceType deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // This uses the same device layout, with the device name in the fourth and seventh
            // positions.
            var entryAudit = new LogEntryAudit (LogEntryId.AuditDeviceIconChanged, locationIPAddress, SourceType.Server, deviceName, userCredentials, deviceType, deviceName, recordingServerName, deviceId.ToString(), AuditType.Management, AccessGranted.Granted);
            // The icon identifier is inserted as given text.
            entryAudit.Description = string.Format(System.Globalization.CultureInfo.CurrentCulture, "Icon identifier for device '{0}' changed to '{1}'", deviceName, icon);
			entryAudit.Arguments = new string[]{deviceName, icon};

			return entryAudit;
        }
        /// <summary>
        /// Generated: 'Direction of device '{0}' changed to '{1}' degrees'
        /// </summary>
        public static LogEntryAudit AuditDeviceCoverageDirectionChanged(System.Guid deviceId, string deviceName, string coverageDirection, ResourceType deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // The direction arrives as a string and is inserted unchanged. The word "degrees" in
            // the template is the only unit information.
            var entryAudit = new LogEntryAudit (LogEntryId.AuditDeviceCoverageDirectionChanged, locationIPAddress, SourceType.Server, deviceName, userCredentials, deviceType, deviceName, recordingServerName, deviceId.ToString(), AuditType.Management, AccessGranted.Granted);
            // For example, device 'Cam1' and direction '90' give "Direction of device 'Cam1'
            // changed to '90' degrees".
            entryAudit.Description = string.Format(System.Globalization.CultureInfo.CurrentCulture, "Direction of device '{0}' changed to '{1}' degrees", deviceName, coverageDirection);
			entryAudit.Arguments = new string[]{deviceName, coverageDirection};

			return entryAudit;
        }
        /// <summary>
        /// Generated: 'Depth of device '{0}' changed to '{1}' meters'
        /// </summary>
        public static LogEntryAudit AuditDeviceCoverageDepthChanged(System.Guid deviceId, string deviceName, string coverageDepth, ResourceType deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // Depth also arrives as text, and the template supplies the "meters" unit.
            var entryAudit = new LogEntryAudit (LogEntryId.AuditDeviceCoverageDepthChanged, locationIPAddress, SourceType.Server, deviceName, userCredentials, deviceType, deviceName, recordingServerName, deviceId.ToString(), AuditType.Management, AccessGranted.Granted);
            // For example, device 'Cam1' and depth '25' give "Depth of device 'Cam1' changed to
            // '25' meters".
            entryAudit.Description = string.Format(System.Globalization.CultureInfo.CurrentCulture, "Depth of device '{0}' changed to '{1}' meters", deviceName, coverageDepth);
			entryAudit.Arguments = new string[]{deviceName, coverageDepth};

			return entryAudit;
        }

        /// <summary>
        /// Creates a management server entry (trusted issuer, matrix) filed under the object's id and name.
        /// </summary>
        public static LogEntryAudit AuditManagementObject(LogEntryId id, string objectId, string objectName, string description, string managementServerName, string userCredentials, string locationIPAddress)
        {
            // The caller picks both the LogEntryId and the message template, so one method covers
            // several kinds of management object. objectId is used as given in the ninth position.
            var entryAudit = new LogEntryAudit(id, locationIPAddress, SourceType.Server, managementServerName, userCredentials, ResourceType.ManagementServer, objectName, managementServerName, objectId, AuditType.Management, AccessGranted.Granted);
            // description is the format string and objectName its only argument, so the template
            // may use only {0}. A placeholder such as {1} makes string.Format throw
            // FormatException, a literal brace must be doubled, and a null description throws
            // ArgumentNullException.
            entryAudit.Description = string.Format(System.Globalization.CultureInfo.CurrentCulture, description, objectName);
            // Arguments holds just the object name, matching the single {0}.
            entryAudit.Arguments = new string[] { objectName };
            return entryAudit;
        }

        /// <summary>
        /// Creates the entry for a directory created on a recording server.
        /// </summary>
        public static LogEntryAudit AuditDirectoryCreatedOnRecorder(System.Guid recorderId, string recorderName, string directory, string userCredentials, string locationIPAddress)
        {
            // There is no management server parameter, so the recorder name fills the fourth,
            // seventh and eighth positions. SourceType.Recorder is used instead of Server.
            var entryAudit = new LogEntryAudit(LogEntryId.AuditDirectoryCreatedOnRecorder, locationIPAddress, SourceType.Recorder, recorderName, userCredentials, ResourceType.RecordingServers, recorderName, recorderName, recorderId.ToString(), AuditType.Management, AccessGranted.Granted);
            // The directory fills {0} and the recorder name {1}. For example, directory 'Media2'
            // on 'Rec1' gives "Directory 'Media2' was created on recording server 'Rec1'."
            entryAudit.Description = string.Format(System.Globalization.CultureInfo.CurrentCulture, "Directory '{0}' was created on recording server '{1}'.", directory, recorderName);
            // The two values are stored in placeholder order, directory first.
            entryAudit.Arguments = new string[] { directory, recorderName };
            return entryAudit;
        }
    }
}
