/*
 * Builds a fixed, two-way lookup between legacy permission strings such as DEVICERECORDEDEXPORT
 * and the newer pairing of a namespace GUID with an action name. The constructor fills two
 * dictionaries through AddEntry. One is keyed by the legacy string; the other is keyed by a
 * composite made from the namespace GUID's text followed by the action name. Each
 * GetSecurityActionInformation overload reads one of these dictionaries and returns null when
 * nothing matches. AddEntry is private and only the constructor calls it, so the table is not
 * changed after construction, and the static Instance property exposes one shared, ready-filled
 * copy. LegacySecurityActionInformation holds a single mapping and produces the composite key that
 * the reverse lookup depends on.
 */
using System;
using System.Collections.Generic;
using VideoOS.Management.Common;

namespace VideoOS.Common.Integration.Security
{
    /// <summary>
    /// Mapps the legacy security id for each entry the new security action object (namespace id and security action name).
    /// The entries are defined in the constructor.
    /// </summary>
    public class LegacySecurityAttributeMapper : ILegacySecurityAttributeMapper
    {

        /// <summary>
        /// Gets the shared instance.
        /// </summary>
        /// <value>The instance.</value>
        public static LegacySecurityAttributeMapper Instance { get; } = new LegacySecurityAttributeMapper();

        /// <summary>
        /// Forward lookup keyed by the legacy permission string exactly as passed to AddEntry; the
        /// default string comparer is ordinal and case-sensitive, so "devicevisible" would not find
        /// the DEVICEVISIBLE entry.
        /// </summary>
        private Dictionary<string, LegacySecurityActionInformation> entries = new Dictionary<string, LegacySecurityActionInformation>();
        /// <summary>
        /// Reverse lookup keyed by SecurityActionKey, the namespace GUID text followed by the
        /// action name; each namespace/action pair can be stored only once, because a second Add
        /// with the same key throws.
        /// </summary>
        private Dictionary<string, LegacySecurityActionInformation> entries2 = new Dictionary<string, LegacySecurityActionInformation>();

        /// <summary>
        /// Any duplicate key in either dictionary makes construction throw ArgumentException;
        /// because Instance is created by a static initializer, such a failure would surface as a
        /// TypeInitializationException the first time the class is touched.
        /// </summary>
        public LegacySecurityAttributeMapper()
        {
            // Camera entries: every legacy DEVICE* string here gets the area "Device" and the
            // Camera namespace. The area is stored for callers but is part of neither dictionary
            // key.
            AddEntry("DEVICEVISIBLE", "Device", SecurityNamespaceIdentifier.Camera, "GENERIC_READ");
            AddEntry("DEVICELIVEVIEW", "Device", SecurityNamespaceIdentifier.Camera, "VIEW_LIVE");
            AddEntry("DEVICELIVEVIEWRESTRICTED", "Device", SecurityNamespaceIdentifier.Camera, "VIEW_RESTRICTED_LIVE");
            AddEntry("DEVICERECORDEDBROWSE", "Device", SecurityNamespaceIdentifier.Camera, "PLAYBACK");
            AddEntry("DEVICERECORDEDBROWSERESTRICTED", "Device", SecurityNamespaceIdentifier.Camera, "PLAYBACK_RESTRICTED_RECORDINGS");
            AddEntry("DEVICEREADRESTRICTIONS", "Device", SecurityNamespaceIdentifier.Camera, "READ_RESTRICTIONS");
            AddEntry("DEVICERESTRICTIONCREATE", "Device", SecurityNamespaceIdentifier.Camera, "CREATE_RESTRICTIONS");
            AddEntry("DEVICERESTRICTIONREMOVE", "Device", SecurityNamespaceIdentifier.Camera, "DELETE_RESTRICTIONS");
            AddEntry("DEVICERECORDEDEXPORT", "Device", SecurityNamespaceIdentifier.Camera, "EXPORT");
            AddEntry("DEVICERECORDEDSMARTSEARCH", "Device", SecurityNamespaceIdentifier.Camera, "SMARTSEARCH");
            AddEntry("DEVICERECORDEDGETSEQUENCES", "Device", SecurityNamespaceIdentifier.Camera, "READ_SEQUENCES");
            AddEntry("DEVICEBOOKMARKVIEW", "Device", SecurityNamespaceIdentifier.Camera, "READ_BOOKMARKS");
            AddEntry("DEVICEBOOKMARKADD", "Device", SecurityNamespaceIdentifier.Camera, "CREATE_BOOKMARKS");
            AddEntry("DEVICEBOOKMARKEDIT", "Device", SecurityNamespaceIdentifier.Camera, "EDIT_BOOKMARKS");
            AddEntry("DEVICEBOOKMARKDELETE", "Device", SecurityNamespaceIdentifier.Camera, "DELETE_BOOKMARKS");
            AddEntry("DEVICEMARKEDDATAVIEW", "Device", SecurityNamespaceIdentifier.Camera, "READ_EVIDENCE_LOCK");
            AddEntry("DEVICEMARKEDDATACREATE", "Device", SecurityNamespaceIdentifier.Camera, "CREATE_EVIDENCE_LOCK");
            AddEntry("DEVICEMARKEDDATAREMOVE", "Device", SecurityNamespaceIdentifier.Camera, "DELETE_EVIDENCE_LOCK");
            AddEntry("DEVICEPTZAUX", "Device", SecurityNamespaceIdentifier.Camera, "AUX_COMMANDS");
            AddEntry("DEVICERETRIEVEEDGERECORDINGS", "Device", SecurityNamespaceIdentifier.Camera, "READ_REMOTE_RECORDINGS");
            AddEntry("DEVICEMANUALRECORDINGSTART", "Device", SecurityNamespaceIdentifier.Camera, "START_MANUAL_RECORDING");
            AddEntry("DEVICEMANUALRECORDINGSTOP", "Device", SecurityNamespaceIdentifier.Camera, "STOP_MANUAL_RECORDING");
            // GENERIC_READ appears again here, for Input and Output, after Camera already used it;
            // this is allowed because the reverse key includes the namespace GUID, so
            // Camera+GENERIC_READ and Input+GENERIC_READ give different keys.
            AddEntry("DEVICEINPUTVISIBLE", "Device", SecurityNamespaceIdentifier.Input, "GENERIC_READ");
            AddEntry("DEVICEOUTPUTVISIBLE", "Device", SecurityNamespaceIdentifier.Output, "GENERIC_READ");
            AddEntry("DEVICEACTIVEOUTPUT", "Device", SecurityNamespaceIdentifier.Output, "ACTIVATE");
            // Microphone entries follow the camera pattern with a DEVICEMIC prefix, but live
            // access is named LISTEN and LISTEN_RESTRICTED_LIVE rather than VIEW_LIVE, and there
            // is no SMARTSEARCH or PTZ counterpart.
            AddEntry("DEVICEMICVISIBLE", "Device", SecurityNamespaceIdentifier.Microphone, "GENERIC_READ");
            AddEntry("DEVICEMICLIVEVIEW", "Device", SecurityNamespaceIdentifier.Microphone, "LISTEN");
            AddEntry("DEVICEMICLIVEVIEWRESTRICTED", "Device", SecurityNamespaceIdentifier.Microphone, "LISTEN_RESTRICTED_LIVE");
            AddEntry("DEVICEMICRECORDEDBROWSE", "Device", SecurityNamespaceIdentifier.Microphone, "PLAYBACK");
            AddEntry("DEVICEMICRECORDEDBROWSERESTRICTED", "Device", SecurityNamespaceIdentifier.Microphone, "PLAYBACK_RESTRICTED_RECORDINGS");
            AddEntry("DEVICEMICREADRESTRICTIONS", "Device", SecurityNamespaceIdentifier.Microphone, "READ_RESTRICTIONS");
            AddEntry("DEVICEMICRESTRICTIONCREATE", "Device", SecurityNamespaceIdentifier.Microphone, "CREATE_RESTRICTIONS");
            AddEntry("DEVICEMICRESTRICTIONREMOVE", "Device", SecurityNamespaceIdentifier.Microphone, "DELETE_RESTRICTIONS");
            AddEntry("DEVICEMICRECORDEDEXPORT", "Device", SecurityNamespaceIdentifier.Microphone, "EXPORT");
            AddEntry("DEVICEMICRECORDEDGETSEQUENCES", "Device", SecurityNamespaceIdentifier.Microphone, "READ_SEQUENCES");
            AddEntry("DEVICEMICBOOKMARKVIEW", "Device", SecurityNamespaceIdentifier.Microphone, "READ_BOOKMARKS");
            AddEntry("DEVICEMICBOOKMARKADD", "Device", SecurityNamespaceIdentifier.Microphone, "CREATE_BOOKMARKS");
            AddEntry("DEVICEMICBOOKMARKEDIT", "Device", SecurityNamespaceIdentifier.Microphone, "EDIT_BOOKMARKS");
            AddEntry("DEVICEMICBOOKMARKDELETE", "Device", SecurityNamespaceIdentifier.Microphone, "DELETE_BOOKMARKS");
            AddEntry("DEVICEMICMARKEDDATAVIEW", "Device", SecurityNamespaceIdentifier.Microphone, "READ_EVIDENCE_LOCK");
            AddEntry("DEVICEMICMARKEDDATACREATE", "Device", SecurityNamespaceIdentifier.Microphone, "CREATE_EVIDENCE_LOCK");
            AddEntry("DEVICEMICMARKEDDATAREMOVE", "Device", SecurityNamespaceIdentifier.Microphone, "DELETE_EVIDENCE_LOCK");
            AddEntry("DEVICEMICRETRIEVEEDGERECORDINGS", "Device", SecurityNamespaceIdentifier.Microphone, "READ_REMOTE_RECORDINGS");
            AddEntry("DEVICEMICMANUALRECORDINGSTART", "Device", SecurityNamespaceIdentifier.Microphone, "START_MANUAL_RECORDING");
            AddEntry("DEVICEMICMANUALRECORDINGSTOP", "Device", SecurityNamespaceIdentifier.Microphone, "STOP_MANUAL_RECORDING");
            // Speaker entries repeat the microphone set under a DEVICESPEAKER prefix; the one
            // extra speaker action, SPEAK, is added further down.
            AddEntry("DEVICESPEAKERVISIBLE", "Device", SecurityNamespaceIdentifier.Speaker, "GENERIC_READ");
            AddEntry("DEVICESPEAKERLIVEVIEW", "Device", SecurityNamespaceIdentifier.Speaker, "LISTEN");
            AddEntry("DEVICESPEAKERLIVEVIEWRESTRICTED", "Device", SecurityNamespaceIdentifier.Speaker, "LISTEN_RESTRICTED_LIVE");
            AddEntry("DEVICESPEAKERRECORDEDBROWSE", "Device", SecurityNamespaceIdentifier.Speaker, "PLAYBACK");
            AddEntry("DEVICESPEAKERRECORDEDBROWSERESTRICTED", "Device", SecurityNamespaceIdentifier.Speaker, "PLAYBACK_RESTRICTED_RECORDINGS");
            AddEntry("DEVICESPEAKERREADRESTRICTIONS", "Device", SecurityNamespaceIdentifier.Speaker, "READ_RESTRICTIONS");
            AddEntry("DEVICESPEAKERRESTRICTIONCREATE", "Device", SecurityNamespaceIdentifier.Speaker, "CREATE_RESTRICTIONS");
            AddEntry("DEVICESPEAKERRESTRICTIONREMOVE", "Device", SecurityNamespaceIdentifier.Speaker, "DELETE_RESTRICTIONS");
            AddEntry("DEVICESPEAKERRECORDEDEXPORT", "Device", SecurityNamespaceIdentifier.Speaker, "EXPORT");
            AddEntry("DEVICESPEAKERRECORDEDGETSEQUENCES", "Device", SecurityNamespaceIdentifier.Speaker, "READ_SEQUENCES");
            AddEntry("DEVICESPEAKERBOOKMARKVIEW", "Device", SecurityNamespaceIdentifier.Speaker, "READ_BOOKMARKS");
            AddEntry("DEVICESPEAKERBOOKMARKADD", "Device", SecurityNamespaceIdentifier.Speaker, "CREATE_BOOKMARKS");
            AddEntry("DEVICESPEAKERBOOKMARKEDIT", "Device", SecurityNamespaceIdentifier.Speaker, "EDIT_BOOKMARKS");
            AddEntry("DEVICESPEAKERBOOKMARKDELETE", "Device", SecurityNamespaceIdentifier.Speaker, "DELETE_BOOKMARKS");
            AddEntry("DEVICESPEAKERMARKEDDATAVIEW", "Device", SecurityNamespaceIdentifier.Speaker, "READ_EVIDENCE_LOCK");
            AddEntry("DEVICESPEAKERMARKEDDATACREATE", "Device", SecurityNamespaceIdentifier.Speaker, "CREATE_EVIDENCE_LOCK");
            AddEntry("DEVICESPEAKERMARKEDDATAREMOVE", "Device", SecurityNamespaceIdentifier.Speaker, "DELETE_EVIDENCE_LOCK");
            AddEntry("DEVICESPEAKERRETRIEVEEDGERECORDINGS", "Device", SecurityNamespaceIdentifier.Speaker, "READ_REMOTE_RECORDINGS");
            AddEntry("DEVICESPEAKERMANUALRECORDINGSTART", "Device", SecurityNamespaceIdentifier.Speaker, "START_MANUAL_RECORDING");
            AddEntry("DEVICESPEAKERMANUALRECORDINGSTOP", "Device", SecurityNamespaceIdentifier.Speaker, "STOP_MANUAL_RECORDING");
            // Metadata entries use LIVE as the live action name, while the restricted live action
            // keeps the camera spelling VIEW_RESTRICTED_LIVE; there are no bookmark actions for
            // metadata.
            AddEntry("DEVICEMETADATAVISIBLE", "Device", SecurityNamespaceIdentifier.Metadata, "GENERIC_READ");
            AddEntry("DEVICEMETADATALIVEVIEW", "Device", SecurityNamespaceIdentifier.Metadata, "LIVE");
            AddEntry("DEVICEMETADATALIVEVIEWRESTRICTED", "Device", SecurityNamespaceIdentifier.Metadata, "VIEW_RESTRICTED_LIVE");
            AddEntry("DEVICEMETADATARECORDEDBROWSE", "Device", SecurityNamespaceIdentifier.Metadata, "PLAYBACK");
            AddEntry("DEVICEMETADATARECORDEDBROWSERESTRICTED", "Device", SecurityNamespaceIdentifier.Metadata, "PLAYBACK_RESTRICTED_RECORDINGS");
            AddEntry("DEVICEMETADATAREADRESTRICTIONS", "Device", SecurityNamespaceIdentifier.Metadata, "READ_RESTRICTIONS");
            AddEntry("DEVICEMETADATARESTRICTIONCREATE", "Device", SecurityNamespaceIdentifier.Metadata, "CREATE_RESTRICTIONS");
            AddEntry("DEVICEMETADATARESTRICTIONREMOVE", "Device", SecurityNamespaceIdentifier.Metadata, "DELETE_RESTRICTIONS");
            AddEntry("DEVICEMETADATARECORDEDEXPORT", "Device", SecurityNamespaceIdentifier.Metadata, "EXPORT");
            AddEntry("DEVICEMETADATARECORDEDGETSEQUENCES", "Device", SecurityNamespaceIdentifier.Metadata, "READ_SEQUENCES");
            AddEntry("DEVICEMETADATARETRIEVEEDGERECORDINGS", "Device", SecurityNamespaceIdentifier.Metadata, "READ_REMOTE_RECORDINGS");
            AddEntry("DEVICEMETADATAMANUALRECORDINGSTART", "Device", SecurityNamespaceIdentifier.Metadata, "START_MANUAL_RECORDING");
            AddEntry("DEVICEMETADATAMANUALRECORDINGSTOP", "Device", SecurityNamespaceIdentifier.Metadata, "STOP_MANUAL_RECORDING");
            AddEntry("DEVICEMETADATAMARKEDDATAVIEW", "Device", SecurityNamespaceIdentifier.Metadata, "READ_EVIDENCE_LOCK");
            AddEntry("DEVICEMETADATAMARKEDDATACREATE", "Device", SecurityNamespaceIdentifier.Metadata, "CREATE_EVIDENCE_LOCK");
            AddEntry("DEVICEMETADATAMARKEDDATAREMOVE", "Device", SecurityNamespaceIdentifier.Metadata, "DELETE_EVIDENCE_LOCK");
            // Although it sits after the metadata block, this entry belongs to the Speaker
            // namespace; insertion order does not affect lookups, only key uniqueness matters.
            AddEntry("DEVICESPEAKCONTROL", "Device", SecurityNamespaceIdentifier.Speaker, "SPEAK");
            // PTZ permissions are Camera-namespace actions, distinct from AUX_COMMANDS, which
            // covers DEVICEPTZAUX above.
            AddEntry("DEVICEPTZCONTROL", "Device", SecurityNamespaceIdentifier.Camera, "PTZ_CONTROL");
            AddEntry("DEVICEPTZPRESETS", "Device", SecurityNamespaceIdentifier.Camera, "ACTIVATE_PTZ_PRESET");
            AddEntry("DEVICEPTZMANAGE", "Device", SecurityNamespaceIdentifier.Camera, "MANAGE_PTZ_PRESET");
            AddEntry("DEVICEPTZMANAGELOCK", "Device", SecurityNamespaceIdentifier.Camera, "MANAGE_LOCK_PTZ_PRESET");
            AddEntry("DEVICEPTZRESERVESESSION", "Device", SecurityNamespaceIdentifier.Camera, "RESERVE_PTZ_SESSION");
            AddEntry("DEVICEPTZRELEASESESSION", "Device", SecurityNamespaceIdentifier.Camera, "RELEASE_PTZ_SESSION");
            // Non-device areas start here; each of Matrix and ViewGroup maps only its visibility
            // string to GENERIC_READ in its own namespace.
            AddEntry("MATRIXVISIBLE", "Matrix", SecurityNamespaceIdentifier.Matrix, "GENERIC_READ");
            AddEntry("VIEWGROUPVISIBLE", "ViewGroup", SecurityNamespaceIdentifier.ViewGroup, "GENERIC_READ");
            // Both Application entries target the ManagementServer namespace and differ only by
            // action name, which keeps their reverse keys distinct.
            AddEntry("APPLICATIONACCESSSTATUSAPI", "Application", SecurityNamespaceIdentifier.ManagementServer, "STATUS_API");
            AddEntry("APPLICATIONACCESSREPORTS", "Application", SecurityNamespaceIdentifier.ManagementServer, "EXEC_CONFIG_REPORT");
            AddEntry("HARDWAREEDIT", "Group", SecurityNamespaceIdentifier.Hardware, "GENERIC_WRITE"); // The action alias HARDWAREEDIT translates to "Hardware" securityobjecttype with "Hardware/GENERIC_WRITE".
            // HARDWARECOMMAND keeps the area "Group" like HARDWAREEDIT, and its new action name is
            // the same text as the legacy string.
            AddEntry("HARDWARECOMMAND", "Group", SecurityNamespaceIdentifier.Hardware, "HARDWARECOMMAND");
        }


        /// <summary>
        /// Gets the security object information for a legacy securityid.
        /// </summary>
        /// <param name="legacySecurityAttributeId">Legacy SecurityId.</param>
        /// <returns></returns>
        public LegacySecurityActionInformation GetSecurityActionInformation(string legacySecurityAttributeId)
        {
            LegacySecurityActionInformation info;
            // Unknown ids give null rather than an exception, so callers must check the result; a
            // null id, however, makes Dictionary.TryGetValue throw ArgumentNullException.
            if (entries.TryGetValue(legacySecurityAttributeId, out info))
                return info;
            return null;
        }

        /// <summary>
        /// Reverse lookup: it builds the same composite key that AddEntry stored, so for example
        /// the Microphone namespace with "LISTEN" finds the DEVICEMICLIVEVIEW entry.
        /// </summary>
        public LegacySecurityActionInformation GetSecurityActionInformation(Guid namespaceId, string securityAction)
        {
            LegacySecurityActionInformation info;
            // A null securityAction is concatenated as an empty string, leaving only the
            // 36-character GUID text; every stored key is longer than that because every action
            // above is non-empty, so the result is null.
            if (entries2.TryGetValue(LegacySecurityActionInformation.GenerateSecurityActionKey(namespaceId, securityAction), out info))
                return info;
            return null;
        }

        /// <summary>
        /// Registers one mapping in both dictionaries; an exception from either Add leaves the
        /// constructor unfinished, so no partly filled mapper is ever returned to a caller.
        /// </summary>
        private void AddEntry(string legacySecurityAttribute, string legacySecurityArea, Guid securityNamespaceId, string securityAction)
        {
            // The reverse key is not passed in; it is read back from SecurityActionKey, so both
            // the stored key and the lookup key come from GenerateSecurityActionKey.
            var legacySecurityActionInformation = new LegacySecurityActionInformation(legacySecurityAttribute, legacySecurityArea, securityNamespaceId, securityAction);
            // The forward key is added first; a repeated legacy string fails here before anything
            // is added to the reverse dictionary.
            entries.Add(legacySecurityActionInformation.LegacySecurityAttribute, legacySecurityActionInformation);
            try
            {
                // A repeated namespace/action pair throws ArgumentException here, after the
                // forward entry for the same legacy string has already been added.
                entries2.Add(legacySecurityActionInformation.SecurityActionKey, legacySecurityActionInformation);
            }
            catch (Exception)
            {
                throw;
            }
        }
    }


    /// <summary>
    /// New security action: securityobjecttype and security action name.
    /// </summary>
    public class LegacySecurityActionInformation
    {
        /// <summary>
        /// The legacy permissions string (e.g. DEVICERECORDEDEXPORT) that corresponds to this new entry.
        /// </summary>
        public string LegacySecurityAttribute { get; private set; }
        /// <summary>
        /// The legacy security area that the legacy permissions string was a part of (e.g. Device)
        /// </summary>
        public string LegacySecurityArea { get; private set; }
        /// <summary>
        /// The namespace identifier (object type) that the action should be protected against.
        /// </summary>
        public Guid NamespaceId { get; private set; }
        /// <summary>
        /// The action that should be allowed access for. Previously it had a seperate namespace/'item type'. Now it is mixed into the namespaceid.
        /// </summary>
        public string SecurityAction { get; private set; }

        /// <summary>
        /// Recomputed on each read rather than stored; because the properties have private setters
        /// and only the constructor assigns them, the value stays the same for the life of the
        /// object.
        /// </summary>
        public string SecurityActionKey { get { return GenerateSecurityActionKey(NamespaceId, SecurityAction); } }

        /// <summary>
        /// Stores the four values as given, with no validation; the mapper supplies only non-null
        /// literal strings and namespace constants.
        /// </summary>
        public LegacySecurityActionInformation(string legacySecurityAttribute, string legacySecurityArea, Guid namespaceId, string securityAction)
        {
            LegacySecurityAttribute = legacySecurityAttribute;
            LegacySecurityArea = legacySecurityArea;
            NamespaceId = namespaceId;
            SecurityAction = securityAction;
        }

        /// <summary>
        /// Builds the composite key for the reverse dictionary; both the stored keys and the lookup
        /// keys pass through here, so any change to the format applies to both sides together.
        /// </summary>
        public static string GenerateSecurityActionKey(Guid namespaceId, string securityAction)
        {
            // Guid.ToString() uses the default hyphenated format, which is always 36 characters,
            // so no separator is needed: a GUID followed by "EXPORT" gives a 42-character key that
            // cannot collide with any other GUID/action pair.
            return namespaceId.ToString() + securityAction;
        }
    }

}
