/*
 * Translates between security-namespace permission bits and legacy action ids, checks priority
 * values, and builds masks of grantable and time-profile-capable bits. Bit-to-id conversion
 * resolves an action name through SecurityNamespaceActionConverter and then looks it up in the
 * legacy mapper. ConvertPriorityActionId builds on that conversion. Per-resource static tables,
 * keyed by resource names such as "cameras" or "speakers", list the bits that accept a time
 * profile, and GetPossibleTimeprofileMask combines them. No method here changes the tables.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using VideoOS.Management.Server.ConfigurationApi;
using VideoOS.Management.Server.RestApi.DataAccess;
using VideoOS.Management.Server.RestApi.Utils;

namespace VideoOS.Management.Server.SecurityModel;

internal static class SecurityPermissionDataTranslater
{
    /// <summary>
    /// String forms of the role time profile ids, so they can be compared with string values.
    /// </summary>
    internal static string DefaultTimeProfileId = RolesConfigurationApi.DefaultTimeProfileId.ToString();
    internal static string AlwaysTimeProfileId = RolesConfigurationApi.AlwaysTimeProfileId.ToString();
    /// <summary>
    /// Three days in seconds: 3 × 24 × 3600 = 259200.
    /// </summary>
    internal static int MaxTimeBackwards = 3 * 24 * 3600;
    /// <summary>
    /// Inclusive upper bounds that IsPriorityValid enforces for cameras and speakers.
    /// </summary>
    internal static int MaxPtzPriority = 32000;
    internal static int MaxSpeakPriority = 5000;

    /// <summary>
    /// The PTZ and speak control bits; IsPriorityValid compares a mask with them for exact
    /// equality.
    /// </summary>
    internal static ulong CAMERA_DEVICEPTZCONTROL = 0x800000;
    internal static ulong SPEAKER_DEVICESPEAKCONTROL = 0x20;

    /// <summary>
    /// Tests only the lowest bit, so mask 0x5 gives true and 0x4 gives false.
    /// </summary>
    internal static bool ShouldBeIgnored(ulong mask) { return (mask & 1) == 1; }

    /// <summary>
    /// Turns a control bit into its priority action id through the legacy id of the bit. An
    /// ArgumentException comes either from the lookup in GetActionIdFromMask or from any action
    /// that is neither PTZ nor speak control.
    /// </summary>
    internal static string ConvertPriorityActionId(IGeminiSecurityNamespace securityNamespace, ulong mask)
    {
        string actionId = GetActionIdFromMask(securityNamespace, mask);
        if (actionId == "DEVICEPTZCONTROL")
        {
            return "DEVICEPTZPRIORITY";
        }
        else if (actionId == "DEVICESPEAKCONTROL")
        {
            return "DEVICESPEAKPRIORITY";
        }
        else
        {
            throw new ArgumentException("Unknown priority actionId: " + actionId);
        }
    }

    /// <summary>
    /// The mask must equal the control bit exactly, so cameras with 0x800004 give false. Cameras
    /// accept 0 to 32000, and speakers 0 to 5000, both ends included. Any other resource name gives
    /// false.
    /// </summary>
    internal static bool IsPriorityValid(string resourceName, ulong mask, int priority)
    {
        if (resourceName == "cameras" && mask == CAMERA_DEVICEPTZCONTROL)
        {
            return priority >= 0 && priority <= MaxPtzPriority;
        }
        else if (resourceName == "speakers" && mask == SPEAKER_DEVICESPEAKCONTROL)
        {
            return priority >= 0 && priority <= MaxSpeakPriority;
        }

        return false;
    }

    /// <summary>
    /// Bits of each resource type that can carry a time profile. In each entry the key and the
    /// constructor argument are the same bit.
    /// </summary>
    private static Dictionary<ulong, PermissionTimeprofile> _cameraTimeProfile = new Dictionary<ulong, PermissionTimeprofile>
    {
        { 0x00000004, new PermissionTimeprofile(0x00000004) },
        { 0x00000010, new PermissionTimeprofile(0x00000010) },
        { 0x00800000, new PermissionTimeprofile(0x00800000) },
        { 0x01000000, new PermissionTimeprofile(0x01000000) }
    };

    private static Dictionary<ulong, PermissionTimeprofile> _speakerTimeProfile = new Dictionary<ulong, PermissionTimeprofile>
    {
        { 0x00000004, new PermissionTimeprofile(0x00000004) },
        { 0x00000010, new PermissionTimeprofile(0x00000010) },
        { 0x00000020, new PermissionTimeprofile(0x00000020) }
    };

    private static Dictionary<ulong, PermissionTimeprofile> _microphoneTimeProfile = new Dictionary<ulong, PermissionTimeprofile>
    {
        { 0x00000004, new PermissionTimeprofile(0x00000004) },
        { 0x00000010, new PermissionTimeprofile(0x00000010) }
    };

    private static Dictionary<ulong, PermissionTimeprofile> _metadataTimeProfile = new Dictionary<ulong, PermissionTimeprofile>
    {
        { 0x00000004, new PermissionTimeprofile(0x00000004) },
        { 0x00000010, new PermissionTimeprofile(0x00000010) }
    };

    private static Dictionary<ulong, PermissionTimeprofile> _outputTimeProfile = new Dictionary<ulong, PermissionTimeprofile>
    {
        { 0x00000004, new PermissionTimeprofile(0x00000004) }
    };

    private static Dictionary<ulong, PermissionTimeprofile> _wallTimeProfile = new Dictionary<ulong, PermissionTimeprofile>
    {
        { 0x00000008, new PermissionTimeprofile(0x00000008) },
        { 0x00000040, new PermissionTimeprofile(0x00000040) }
    };

    private static Dictionary<ulong, PermissionTimeprofile> _userDefinedEventProfile = new Dictionary<ulong, PermissionTimeprofile>
    {
        { 0x00000008, new PermissionTimeprofile(0x00000008) }
    };

    /// <summary>
    /// Maps resource names to their tables. The default string comparer makes lookups
    /// case-sensitive, so "Cameras" finds nothing.
    /// </summary>
    private static readonly Dictionary<string, Dictionary<ulong, PermissionTimeprofile>> _resourceDefaultTimeProfiles =
        new Dictionary<string, Dictionary<ulong, PermissionTimeprofile>>
        {
            { "cameras", _cameraTimeProfile },
            { "speakers", _speakerTimeProfile },
            { "microphones", _microphoneTimeProfile },
            { "metadata", _metadataTimeProfile },
            { "outputs", _outputTimeProfile },
            { "videoWalls", _wallTimeProfile },
            { "userDefinedEvents", _userDefinedEventProfile }
        };

    /// <summary>
    /// ORs the permission bits of every action in the namespace. A namespace with no actions gives
    /// 0.
    /// </summary>
    internal static ulong GetPossiblePermissionsMask(IGeminiSecurityNamespace securityNamespace)
    {
        ulong value = 0;

        foreach (var actionDefinition in securityNamespace.NamespaceInfo.Actions)
        {
            value |= actionDefinition.PermissionBit;
        }
        return value;
    }

    /// <summary>
    /// Goes from bit to action name, then from action name to legacy id. It throws
    /// ArgumentException when the converter returns null or empty, or when the legacy table has no
    /// entry for the name.
    /// </summary>
    internal static string GetActionIdFromMask(IGeminiSecurityNamespace securityNamespace, ulong mask)
    {
        var converter = new SecurityNamespaceActionConverter(securityNamespace.NamespaceInfo);
        var actionName = converter.GetActionNameFromBit(mask);
        if (string.IsNullOrEmpty(actionName)) 
        {
            throw new ArgumentException("SecurityPermissionDataTranslater: Cannot find action name for bit: " + mask.ToString());
        }

        var legacyActionInformation = VideoOS.Common.Integration.Security.LegacySecurityAttributeMapper.Instance.GetSecurityActionInformation(
            securityNamespace.NamespaceInfo.NamespaceGuid, actionName);

        if (legacyActionInformation == null)
        {
            throw new ArgumentException("SecurityPermissionDataTranslater: missing ActionName in legacy table: " + actionName);
        }

        return legacyActionInformation.LegacySecurityAttribute;
    }
    
    /// <summary>
    /// Works in the opposite direction to GetActionIdFromMask and fails softly. An id missing from
    /// the legacy table is traced and returned unchanged instead of throwing.
    /// </summary>
    internal static string ConvertLegacyDeviceActionIdToActionName(string actionId)
    {
        var legacyActionInformation = VideoOS.Common.Integration.Security.LegacySecurityAttributeMapper.Instance.GetSecurityActionInformation(actionId);

        if (legacyActionInformation == null)
        {
            Trace.WriteLine("RolePermission: missing ActionId in legacy table: " + actionId);
            return actionId;
        }

        return legacyActionInformation.SecurityAction;
    }

    /// <summary>
    /// Picks out priority entries that arrive as time profile values. ("DEVICEPTZPRIORITY", "250")
    /// gives true with PTZ_CONTROL and 250. A value that is not a number still gives true, with
    /// priority 0. Any other id ending in PRIORITY gives false, but keeps its parsed number.
    /// </summary>
    internal static bool IsTimeProfileInFactAPriority(string actionId, string value, out string actionName, out int priorityValue)
    {
        priorityValue = 0;
        actionName = null;
        if (actionId.EndsWith("PRIORITY", StringComparison.InvariantCulture))
        {
            if (int.TryParse(value, out var priority))
            {
                priorityValue = priority;
            }

            if (actionId == "DEVICEPTZPRIORITY")
            {
                actionName = "PTZ_CONTROL";
                return true;
            }
            else if (actionId == "DEVICESPEAKPRIORITY")
            {
                actionName = "SPEAK";
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// ORs RelatedToMask over the resource's table entries. An unknown resource name gives 0.
    /// </summary>
    internal static ulong GetPossibleTimeprofileMask(string resourceName)
    {
        ulong value = 0;

        if (_resourceDefaultTimeProfiles.TryGetValue(resourceName, out var set))
        {
            foreach (var pair in set)
            {
                value |= pair.Value.RelatedToMask;
            }
        }
        return value;
    }
}
