namespace VideoOS.Server
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Linq;
    using VideoOS.Utilities.Database;
    using VideoOS.Server.Properties;

    [GeneratedCode("GenerateSqlErrorExtensions", "0.0.0.0")]
    internal static class DatabaseErrorExtensions
    {
        public static string FormatMessage(this DatabaseError databaseError)
        {
           return FormatMessage(databaseError, out _);
        }

        /// <summary>
        /// Given the input databaseError object will return a translated string.
        /// The output parameters may contain useful values.
        /// </summary>
        /// <param name="databaseError">Input database error.</param>
        /// <param name="parameters">Output parameters. The out parameter will always be set to
        /// something, but it may be an empty list.
        /// This is a tuple of position/name/value. The position is 0, 1 or 2. The value is the value indexed by position in the original message.
        /// Name gives the name for the value. This is useful
        /// for error messages such as check constraint violations where it is useful to present the name of the constraint being broken.
        /// Values are substitution variables such as '%aaa%'.</param>
        /// <returns>The extracted string.</returns>
        public static string FormatMessage(this DatabaseError databaseError, out IEnumerable<(int, string, string)> parameters)
        {
            if (databaseError == null)
            {
                throw new ArgumentNullException(nameof(databaseError));
            }

            parameters = Enumerable.Empty<(int, string, string)>();

            switch (databaseError.Number)
            {
                case 60000: // VMO60000_SECURITY_CONTEXT_FAILED
                    return VmoResources.VMO60000;

                case 60001: // VMO60001_USERROLE_INSERT_FAILED_DUPLICATED_ROLE_NAME
                    {
                        var p_name = databaseError.ExtractString("Name");
                        parameters = new[] { (0, "Name", p_name) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60001,
                            p_name);
                    }

                case 60002: // VMO60002_USERROLE_INSERT_FAILED_INTERNAL_DATABASE_ERROR
                    {
                        var p_idRole = databaseError.ExtractString("IDRole");
                        parameters = new[] { (0, "IDRole", p_idRole) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60002,
                            p_idRole);
                    }

                case 60003: // VMO60003_USERROLE_DELETE_FAILED_PROTECTED_ROLE
                    {
                        var p_name = databaseError.ExtractString("Name");
                        parameters = new[] { (0, "Name", p_name) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60003,
                            p_name);
                    }

                case 60004: // VMO60004_USERROLE_DELETE_FAILED_INTERNAL_DATABASE_ERROR
                    {
                        var p_idRole = databaseError.ExtractString("IDRole");
                        parameters = new[] { (0, "IDRole", p_idRole) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60004,
                            p_idRole);
                    }

                case 60005: // VMO60005_USERROLE_INSERT_FAILED_INVALID_NAME
                    return VmoResources.VMO60005;

                case 60006: // VMO60006_USERROLE_DELETE_FAILED_NO_ROLE_WITH_THIS_ID
                    {
                        var p_idRole = databaseError.ExtractString("IDRole");
                        parameters = new[] { (0, "IDRole", p_idRole) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60006,
                            p_idRole);
                    }

                case 60007: // VMO60007_USERROLE_LINK_MEMBER_FAILED_INTERNAL_DATABASE_ERROR
                    {
                        var p_RoleName = databaseError.ExtractString("RoleName");
                        var p_MemberName = databaseError.ExtractString("MemberName");
                        parameters = new[] { (0, "RoleName", p_RoleName), (1, "MemberName", p_MemberName) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60007,
                            p_RoleName,
                            p_MemberName);
                    }

                case 60008: // VMO60008_USERROLE_UNLINK_MEMBER_FAILED_INTERNAL_DATABASE_ERROR
                    return VmoResources.VMO60008;

                case 60009: // VMO60009_USERGROUP_INSERT_FAILED_DUPLICATED_GROUP_NAME
                    {
                        var p_name = databaseError.ExtractString("Name");
                        parameters = new[] { (0, "Name", p_name) };
                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60009,
                            p_name);
                    }

                case 60010: // VMO60010_USERGROUP_INSERT_FAILED_INVALID_NAME
                    return VmoResources.VMO60010;

                case 60011: // VMO60011_USERACCESS_INSERT_FAILED_
                    {
                        var p_MemberSid = databaseError.ExtractString("MemberSid");
                        parameters = new[] { (0, "MemberSid", p_MemberSid) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60011,
                            p_MemberSid);
                    }

                case 60012: // VMO60012_USERACCESS_INSERT_FAILED_UNKNOWN_OBJECT
                    {
                        var p_IDObject = databaseError.ExtractString("IDObject");
                        parameters = new[] { (0, "IDObject", p_IDObject) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60012,
                            p_IDObject);
                    }

                case 60013: // VMO60013_USERACCESS_INSERT_FAILED_INVALID_ACTION
                    {
                        var p_IDAction = databaseError.ExtractString("IDAction");
                        parameters = new[] { (0, "IDAction", p_IDAction) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60013,
                            p_IDAction);
                    }

                case 60014: // VMO60014_USERACCESS_INSERT_FAILED_UNKNOWN_ROLE
                    {
                        var p_Name = databaseError.ExtractString("Name");
                        parameters = new[] { (0, "Name", p_Name) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60014,
                            p_Name);
                    }

                case 60015: // VMO60015_USERACCESS_INSERT_FAILED_UNKNOWN_MEMBER
                    {
                        var p_Name = databaseError.ExtractString("Name");
                        parameters = new[] { (0, "Name", p_Name) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60015,
                            p_Name);
                    }

                case 60016: // VMO60016_USERACCESS_DELETE_FAILED_UNKNOWN_OBJECT
                    {
                        var p_IDObject = databaseError.ExtractString("IDObject");
                        parameters = new[] { (0, "IDObject", p_IDObject) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60016,
                            p_IDObject);
                    }

                case 60017: // VMO60017_USERACCESS_UPDATE_FAILED_UNKNOWN_CLASS
                    {
                        var p_IDClass = databaseError.ExtractString("IDClass");
                        parameters = new[] { (0, "IDClass", p_IDClass) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60017,
                            p_IDClass);
                    }

                case 60018: // VMO60018_USERACCESS_UPDATE_FAILED_UNKNOWN_PARENT
                    {
                        var p_IDParentObject = databaseError.ExtractString("IDParentObject");
                        parameters = new[] { (0, "IDParentObject", p_IDParentObject) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60018,
                            p_IDParentObject);
                    }

                case 60019: // VMO60019_USERACCESS_UPDATE_FAILED_CIRCULAR_PARENT
                    {
                        var p_IDParentObject = databaseError.ExtractString("IDParentObject");
                        var p_IDObject = databaseError.ExtractString("IDObject");
                        parameters = new[]
                            { (0, "IDParentObject", p_IDParentObject), (1, "IDObject", p_IDObject) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60019,
                            p_IDParentObject,
                            p_IDObject);
                    }

                case 60020: // VMO60020_USERPROFILE_INSERT_FAILED_DUPLICATED_NAME
                    {
                        var p_Name = databaseError.ExtractString("Name");
                        parameters = new[] { (0, "Name", p_Name) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60020,
                            p_Name);
                    }

                case 60021: // VMO60021_USERPROFILE_INSERT_FAILED_DATABASE_ERROR
                    {
                        var p_IDObject = databaseError.ExtractString("IDObject");
                        parameters = new[] { (0, "IDObject", p_IDObject) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60021,
                            p_IDObject);
                    }

                case 60022: // VMO60022_USERPROFILE_DELETE_FAILED_PROTECTED_PROFILE
                    return VmoResources.VMO60022;

                case 60023: // VMO60023_USERPROFILE_UPDATE_FAILED_UNKNOWN_CLASS
                    {
                        var p_IDClass = databaseError.ExtractString("IDClass");
                        parameters = new[] { (0, "IDClass", p_IDClass) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60023,
                            p_IDClass);
                    }

                case 60024: // VMO60024_USERAUTHORIZED_INSERT_FAILED_CIRCULAR_LINK
                    {
                        var p_IDObject = databaseError.ExtractString("IDObject");
                        var p_IDAction = databaseError.ExtractString("IDAction");
                        var p_IDUser = databaseError.ExtractString("IDUser");
                        parameters = new[] { (0, "IDObject", p_IDObject), (1, "IDAction", p_IDAction), (2, "IDUser", p_IDUser) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60024,
                            p_IDObject,
                            p_IDAction,
                            p_IDUser);
                    }

                case 60025: // VMO60025_EventTrigger_INSERT_FAILED_DUPLICATED_NAME
                    {
                        var p_name = databaseError.ExtractString("name");
                        var p_recordingServerName = databaseError.ExtractString("recordingServerName");
                        parameters = new[] { (0, "name", p_name), (1, "recordingServerName", p_recordingServerName) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60025,
                            p_name,
                            p_recordingServerName);
                    }

                case 60026: // VMO60026_EventTrigger_INSERT_FAILED_INVALID_NAME
                    {
                        var p_name = databaseError.ExtractString("Name");
                        var p_recordingServerName = databaseError.ExtractString("recordingServerName");
                        parameters = new[] { (0, "Name", p_name), (1, "recordingServerName", p_recordingServerName) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60026,
                            p_name,
                            p_recordingServerName);
                    }

                case 60027: // VMO60027_EventTrigger_INSERT_FAILED_DUPLICATED_RELAY_EXTERNAL_EVENT
                    return VmoResources.VMO60027;

                case 60028: // VMO60028_UserGroup_INSERT_FAILED_CIRCULAR_GROUP_LINK
                    return VmoResources.VMO60028;

                case 60029: // VMO60029_UserGroup_INSERT_FAILED_LOCAL_GROUP_MEMBER
                    return VmoResources.VMO60029;

                case 60030: // VMO60030_USERGROUP_INSERT_FAILED_DATABASE_ERROR
                    {
                        var p_IDParentGroup = databaseError.ExtractString("IDParentGroup");
                        parameters = new[] { (0, "IDParentGroup", p_IDParentGroup) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60030,
                            p_IDParentGroup);
                    }

                case 60031: // VMO60031_USERGROUP_DELETE_FAILED_PROTECTED_GROUP
                    {
                        var p_name = databaseError.ExtractString("Name");
                        parameters = new[] { (0, "Name", p_name) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60031,
                            p_name);
                    }

                case 60032: // VMO60032_UserGroup_DELETE_FAILED_UNKNOWN_FAILOVER_GROUP
                    {
                        var p_IDFailoverGroup = databaseError.ExtractString("IDFailoverGroup");
                        parameters = new[] { (0, "IDFailoverGroup", p_IDFailoverGroup) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60032,
                            p_IDFailoverGroup);
                    }

                case 60033: // VMO60033_UserGroup_LINK_MEMBER_FAILED_CIRCULAR_LINK
                    {
                        var p_name = databaseError.ExtractString("Name");
                        parameters = new[] { (0, "Name", p_name) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60033,
                            p_name);
                    }

                case 60034: // VMO60034_UserGroup_UNLINK_MEMBER_FAILED_UNKNOWN_FAILOVER_GROUP
                    {
                        var p_IDFailoverGroup = databaseError.ExtractString("IDFailoverGroup");
                        parameters = new[] { (0, "IDFailoverGroup", p_IDFailoverGroup) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60034,
                            p_IDFailoverGroup);
                    }

                case 60035: // VMO60035_UserGroup_UPDATE_FAILED_UNKNOWN_FAILOVER_GROUP
                    return VmoResources.VMO60035;

                case 60036: // VMO60036_UserGroup_SetDefaultMonitorSettings_FAILED_UNKNOWN_FAILOVER_GROUP
                    return VmoResources.VMO60036;

                case 60037: // VMO60037_FailoverBehaviourInsert_FAILED_CHILD_FAILOVER_GROUP_NOT_FOUND
                    {
                        var p_name = databaseError.ExtractString("Name");
                        var p_groupName = databaseError.ExtractString("groupName");
                        parameters = new[]
                            { (0, "Name", p_name), (1, "groupName", p_groupName) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60037,
                            p_name,
                            p_groupName);
                    }

                case 60038: // VMO60038_FailoverBehaviourInsert_FAILED_FAILOVER_GROUP_NOT_FOUND
                    {
                        var p_IDFailoverGroup = databaseError.ExtractString("IDFailoverGroup");
                        parameters = new[] { (0, "IDFailoverGroup", p_IDFailoverGroup) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60038,
                            p_IDFailoverGroup);
                    }

                case 60039: // VMO60039_FailoverBehaviourInsert_FAILED_FAILOVER_SERVER_NOT_FOUND
                    {
                        var p_IDFailoverServer = databaseError.ExtractString("IDFailoverServer");
                        parameters = new[] { (0, "IDFailoverServer", p_IDFailoverServer) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60039,
                            p_IDFailoverServer);
                    }

                case 60040: // VMO60040_FailoverBehaviourInsert_FAILED_DUPLICATED_SERVER
                    {
                        var p_name = databaseError.ExtractString("Name");
                        var p_groupName = databaseError.ExtractString("groupName");
                        parameters = new[]
                            { (0, "Name", p_name), (1, "groupName", p_groupName) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60040,
                            p_name,
                            p_groupName);
                    }

                case 60041: // VMO60041_FailoverBehaviourInsert_FAILED_TARGET_GROUP_NOT_FOUND
                    {
                        var p_IDTargetGroup = databaseError.ExtractString("IDTargetGroup");
                        parameters = new[] { (0, "IDTargetGroup", p_IDTargetGroup) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60041,
                            p_IDTargetGroup);
                    }

                case 60042: // VMO60042_FailoverBehaviourInsert_FAILED_TARGET_GROUP_NOT_FOUND
                    {
                        var p_targetGroupName = databaseError.ExtractString("targetGroupName");
                        var p_failoverServerName = databaseError.ExtractString("failoverServerName");
                        parameters = new[]
                            { (0, "targetGroupName", p_targetGroupName), (1, "failoverServerName", p_failoverServerName) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60042,
                            p_targetGroupName,
                            p_failoverServerName);
                    }

                case 60043: // VMO60043_FailoverBehaviourInsert_FAILED_FAILOVER_GROUP_NOT_FOUND
                    return VmoResources.VMO60043;

                case 60044: // VMO60044_EventTrigger_INSERT_FAILED_UNKNOWN_SOURCE_TYPE
                    {
                        var p_IDEventType = databaseError.ExtractString("IDEventType");
                        parameters = new[] { (0, "IDEventType", p_IDEventType) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60044,
                            p_IDEventType);
                    }

                case 60045: // VMO60045_EventTrigger_SQL_ERROR_VALIDATING_SettingsTrigger
                    return VmoResources.VMO60045;

                case 60046: // VMO60046_EventTrigger_INSERT_FAILED_INVALID_AUTOMATICACTION
                    return VmoResources.VMO60046;

                case 60047: // VMO60047_EventTrigger_INSERT_FAILED_AUTOMATICACTION_DISABLED
                    return VmoResources.VMO60047;

                case 60048: // VMO60048_FailoverBehaviourDelete_FAILED_FAILOVER_SERVER_NOT_FOUND
                    {
                        var p_IDFailoverServer = databaseError.ExtractString("IDFailoverServer");
                        parameters = new[] { (0, "IDFailoverServer", p_IDFailoverServer) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60048,
                            p_IDFailoverServer);
                    }

                case 60049: // VMO60049_EventTrigger_UPDATE_FAILED_DUPLICATED_NAME
                    {
                        var p_name = databaseError.ExtractString("Name");
                        var p_recordingServerName = databaseError.ExtractString("recordingServerName");
                        parameters = new[] { (0, "Name", p_name), (1, "recordingServerName", p_recordingServerName) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60049,
                            p_name,
                            p_recordingServerName);
                    }

                case 60050: // VMO60050_EventTrigger_UPDATE_FAILED_INVALID_NAME
                    {
                        var p_name = databaseError.ExtractString("Name");
                        var p_recordingServerName = databaseError.ExtractString("recordingServerName");
                        parameters = new[] { (0, "Name", p_name), (1, "recordingServerName", p_recordingServerName) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60050,
                            p_name,
                            p_recordingServerName);
                    }

                case 60051: // VMO60051_EventTrigger_INSERT_FAILED_INVALID_CONTROLSYSTEM_REFERENCE
                    return VmoResources.VMO60051;

                case 60052: // VMO60052_EventTrigger_UPDATE_FAILED_DUPLICATED_RELAY_EXTERNAL_EVENT
                    return VmoResources.VMO60052;

                case 60053: // VMO60053_EventTrigger_INSERT_FAILED_INVALID_COM_REFERENCE
                    return VmoResources.VMO60053;

                case 60054: // VMO60054_EventTrigger_SQL_ERROR_VALIDATING_SettingsTrigger
                    return VmoResources.VMO60054;

                case 60055: // VMO60055_HardwareDatabase_FAILED_CHILD_FAILOVER_GROUP_NOT_FOUND
                    {
                        var p_name = databaseError.ExtractString("Name");
                        var p_groupName = databaseError.ExtractString("groupName");
                        parameters = new[]
                            { (0, "Name", p_name), (1, "groupName", p_groupName) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60055,
                            p_name,
                            p_groupName);
                    }

                case 60056: // VMO60056_EventTrigger_INSERT_FAILED_INVALID_MANUALLOG_REFERENCE
                    return VmoResources.VMO60056;

                case 60057: // VMO60057_CameraDatabaseInsert_FAILED_INVALID_SOURCE_TYPE
                    return VmoResources.VMO60057;

                case 60058: // VMO60058_CameraDatabaseInsert_FAILED_NEVER_RECORD_CAMERA_HAS_RECORDINGSETTINGS_RECORD
                    return VmoResources.VMO60058;

                case 60059: // VMO60059_EventTrigger_UPDATE_FAILED_INVALID_CONTROLSYSTEM_REFERENCE
                    return VmoResources.VMO60059;

                case 60060: // VMO60060_EventTrigger_UPDATE_FAILED_INVALID_COM_REFERENCE
                    return VmoResources.VMO60060;

                case 60061: // VMO60061_HardwareDatabaseInsert_FAILED_INVALID_NAME
                    {
                        var p_name = databaseError.ExtractString("Name");
                        parameters = new[] { (0, "Name", p_name) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60061,
                            p_name);
                    }

                case 60062: // VMO60062_EventTrigger_INSERT_FAILED_DUPLICATED_RELAY_EXTERNAL_EVENT
                    return VmoResources.VMO60062;

                case 60063: // VMO60063_EventTrigger_UPDATE_FAILED_INVALID_MANUALLOG_REFERENCE
                    return VmoResources.VMO60063;

                case 60064: // VMO60064_EventTrigger_INSERT_FAILED_DEVICE_STATE
                    return VmoResources.VMO60064;

                case 60065: // VMO60065_EventTrigger_UPDATE_FAILED_DEVICE_STATE
                    return VmoResources.VMO60065;

                case 60066: // VMO60066_EventTrigger_INSERT_FAILED_DEVICE_STATE_NOTSUPPORTED
                    return VmoResources.VMO60066;

                case 60067: // VMO60067_EventTrigger_UPDATE_FAILED_DEVICE_STATE_NOTSUPPORTED
                    return VmoResources.VMO60067;

                case 60068: // VMO60068_EventTrigger_SQL_ERROR_VALIDATING_SettingsTrigger
                    return VmoResources.VMO60068;

                case 60069: // VMO60069_RecorderPlugin_FAILED_UNKNOWN_DEVICE
                    {
                        var p_IDRecorderPlugin = databaseError.ExtractString("IDRecorderPlugin");
                        var p_IDDevice = databaseError.ExtractString("IDDevice");
                        parameters = new[] { (0, "IDRecorderPlugin", p_IDRecorderPlugin), (1, "IDDevice", p_IDDevice) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60069,
                            p_IDRecorderPlugin,
                            p_IDDevice);
                    }

                case 60070: // VMO60070_RecorderPlugin_FAILED_UNKNOWN_DEVICE_TEMPLATE
                    {
                        var p_IDRecorderPlugin = databaseError.ExtractString("IDRecorderPlugin");
                        var p_IDDeviceTemplate = databaseError.ExtractString("IDDeviceTemplate");
                        parameters = new[] { (0, "IDRecorderPlugin", p_IDRecorderPlugin), (1, "IDDeviceTemplate", p_IDDeviceTemplate) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60070,
                            p_IDRecorderPlugin,
                            p_IDDeviceTemplate);
                    }

                case 60071: // VMO60071_UserPasswordUpdate_FAILED_INCORRECT_OLD_PASSWORD
                    return VmoResources.VMO60071;

                case 60072: // VMO60072_UserUpdate_FAILED_MUST_BE_FINAL_ADMIN
                    return VmoResources.VMO60072;

                case 60073: // VMO60073_UpdateVideoOSServer_FAILED_ServiceAccountIsPipeOnly
                    return VmoResources.VMO60073;

                case 60074: // VMO60074_UpdateVideoOSServer_FAILED_ServiceAccountDoesNotExist
                    return VmoResources.VMO60074;

                case 60075: // VMO60075_UpdateVideoOSServer_FAILED_LogServerNotInstalledOnManagementServer
                    return VmoResources.VMO60075;

                case 60076: // VMO60076_UpdateVideoOSServer_FAILED_LogServerBackupSettingsNotValid
                    return VmoResources.VMO60076;

                case 60077: // VMO60077_UpdateVideoOSServer_FAILED_WatchdogSettingsNotValid
                    return VmoResources.VMO60077;

                case 60078: // VMO60078_UpdateVideoOSServer_FAILED_WatchdogAccountDoesNotHaveRequiredViewPermission
                    return VmoResources.VMO60078;

                case 60079: // VMO60079_UpdateVideoOSServer_FAILED_WatchdogAccountDoesNotHaveRequiredChangePermission
                    return VmoResources.VMO60079;

                case 60080: // VMO60080_EventTrigger_FAILED_UNKNOWN_ACCESSCONTROL_SOURCE
                    return VmoResources.VMO60080;

                case 60081: // VMO60081_EventTrigger_FAILED_INVALID_NUMBEREXECUTE_EVENT
                    return VmoResources.VMO60081;

                case 60082: // VMO60082_RecorderPlugin_FAILED_UPDATE_UNKNOWN_DEVICE
                    return VmoResources.VMO60082;

                case 60083: // VMO60083_RecorderPlugin_FAILED_UPDATE_UNKNOWN_DEVICE_TEMPLATE
                    return VmoResources.VMO60083;

                case 60084: // VMO60084_RecorderPlugin_FAILED_UPDATE_UNKNOWN_HARDWARE
                    return VmoResources.VMO60084;

                case 60085: // VMO60085_EventTrigger_FAILED_INVALID_MOTION
                    return VmoResources.VMO60085;

                case 60086: // VMO60086_EventTrigger_FAILED_DATABASE_ERROR_CREATING_PARAMETER_SET
                    return VmoResources.VMO60086;

                case 60087: // VMO60087_UserGroup_CreateProtectedGroup_FAILED_LOCAL_GROUP_MEMBER
                    {
                        var p_name = databaseError.ExtractString("Name");
                        var p_groupName = databaseError.ExtractString("groupName");
                        parameters = new[]
                            { (0, "Name", p_name), (1, "groupName", p_groupName) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60087,
                            p_name,
                            p_groupName);
                    }

                case 60088: // VMO60088_VMO_ValidateVideoOSInstallationEngine_FAILED_ERROR_WHEN_CREATING_CONNECTION_STRING
                    return VmoResources.VMO60088;

                case 60089: // VMO60089_UpdateVideoOSServer_FAILED_ServiceAccountMissingRequiredPipeSecurity
                    return VmoResources.VMO60089;

                case 60090: // VMO60090_UpdateVideoOSServer_FAILED_EventServerInstalledOnRecordingServer
                    return VmoResources.VMO60090;

                case 60091: // VMO60091_EventTrigger_FAILED_TimeProfileTriggersBeingChanged
                    return VmoResources.VMO60091;

                case 60092: // VMO60092_SubSiteDatabase_FAILED_CeClientVersionNotSupported
                    return VmoResources.VMO60092;

                case 60093: // VMO60093_EventTrigger_FAILED_UdmId_Must_Be_Set_For_UdmClick
                    return VmoResources.VMO60093;

                case 60094: // VMO60094_EventTrigger_FAILED_UdmMessageTypeDoesNotMatchPropertyType
                    return VmoResources.VMO60094;

                case 60095: // VMO60095_EventTrigger_FAILED_BehaviorMessageTypeDoesNotMatchPropertyType
                    return VmoResources.VMO60095;

                case 60096: // VMO60096_EventTrigger_FAILED_NoBehaviorPropertyTypeFound
                    return VmoResources.VMO60096;

                case 60097: // VMO60097_EventTrigger_FAILED_InvalidMessageResponsePropertyType
                    return VmoResources.VMO60097;

                case 60098: // VMO60098_EventTrigger_FAILED_PropertyTypeWithValuesAreNotValid
                    return VmoResources.VMO60098;

                case 60099: // VMO60099_EventTrigger_FAILED_TimeProfileRepeatNotValid
                    return VmoResources.VMO60099;

                case 60100: // VMO60100_StoredProcedure_FAILED_TimeProfileRepeatNotValid
                    return VmoResources.VMO60100;

                case 60101: // VMO60101_EventTrigger_FAILED_MeltaLioDeviceIdRequired
                    return VmoResources.VMO60101;

                case 60102: // VMO60102_HardwareDatabaseDelete_FAILED_Cannot_Delete_Maintenance_Server
                    {
                        var p_name = databaseError.ExtractString("Name");
                        parameters = new[] { (0, "Name", p_name) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60102,
                            p_name);
                    }

                case 60103: // VMO60103_HardwareDatabaseSetHardwareState_FAILED_Cannot_Disable_Maintenance_Server
                    {
                        var p_name = databaseError.ExtractString("Name");
                        parameters = new[] { (0, "Name", p_name) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60103,
                            p_name);
                    }

                case 60104: // VMO60104_HardwareDatabaseUpdateAddress_FAILED_Cannot_Change_Address_Of_Maintenance_Server
                    {
                        var p_name = databaseError.ExtractString("Name");
                        parameters = new[] { (0, "Name", p_name) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60104,
                            p_name);
                    }

                case 60105: // VMO60105_EventTrigger_FAILED_Cannot_Change_Usage_For_System_TimeProfiles
                    return VmoResources.VMO60105;

                case 60106: // VMO60106_EventTrigger_FAILED_Cannot_Change_Usage_For_System_Recurring_TimeProfiles
                    return VmoResources.VMO60106;

                case 60107: // VMO60107_EventTrigger_FAILED_Cannot_Change_Usage_Of_Recurring_TimeProfiles
                    return VmoResources.VMO60107;

                case 60108: // VMO60108_UserGroup_CreateBuiltInGroup_FAILED_NOT_LOCAL_GROUP_MEMBER
                    {
                        var p_name = databaseError.ExtractString("Name");
                        var p_groupName = databaseError.ExtractString("GroupName");
                        parameters = new[]
                            { (0, "Name", p_name), (1, "GroupName", p_groupName) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60108,
                            p_name,
                            p_groupName);
                    }

                case 60109: // VMO60109_UserGroupUpdate_FAILED_MISSING_BUILTIN_GROUPS
                    return VmoResources.VMO60109;

                case 60110: // VMO60110_UserGroupDelete_FAILED_MISSING_BUILTIN_GROUPS
                    return VmoResources.VMO60110;

                case 60111: // VMO60111_UserGroup_CreateBuiltInGroup_FAILED_NOT_SYSTEM_OBJECT
                    {
                        var p_name = databaseError.ExtractString("Name");
                        var p_groupName = databaseError.ExtractString("GroupName");
                        parameters = new[]
                            { (0, "Name", p_name), (1, "GroupName", p_groupName) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60111,
                            p_name,
                            p_groupName);
                    }

                case 60112: // VMO60112_MasterSiteDatabase_FAILED_DuplicateCentralNonNodeGroup
                    return VmoResources.VMO60112;

                case 60113: // VMO60113_MasterSiteDatabase_FAILED_NonNodeGroupNotUnderCentralNonNodeGroup
                    return VmoResources.VMO60113;

                case 60114: // VMO60114_MasterSiteDatabase_FAILED_CentralNonNodeGroupNode
                    return VmoResources.VMO60114;

                case 60115: // VMO60115_UserGroup_FAILED_CENTRAL_NONODE_GROUP_MEMBER
                    return VmoResources.VMO60115;

                case 60116: // VMO60116_UserGroup_CreateBuiltInGroup_CollateFAILED_ADMINISTRATOR_GROUP_LINK
                    {
                        var p_name = databaseError.ExtractString("Name");
                        var p_groupName = databaseError.ExtractString("GroupName");
                        parameters = new[]
                            { (0, "Name", p_name), (1, "GroupName", p_groupName) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60116,
                            p_name,
                            p_groupName);
                    }

                case 60117: // VMO60117_UserGroup_FAILEDMISSING_ADMINISTRATOR_GROUP_LINK
                    return VmoResources.VMO60117;

                case 60118:
                    return VmoResources.VMO60118;

                case 60119:
                    return VmoResources.VMO60119;

                case 60120:
                    return VmoResources.VMO60120;

                case 60121:
                    return VmoResources.VMO60121;

                case 60122:
                    return VmoResources.VMO60122;

                case 60123: // VMO60123_UserGroup_CreateBuiltInGroup_FAILED_IPROLE_DEPLOYMENT_NOT_SUPPORTED
                    {
                        var p_name = databaseError.ExtractString("Name");
                        var p_groupName = databaseError.ExtractString("GroupName");
                        parameters = new[]
                            { (0, "Name", p_name), (1, "GroupName", p_groupName) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60123,
                            p_name,
                            p_groupName);
                    }

                case 60124: // VMO60124_EventTrigger_MetadataRecordingDevice_DOES_NOT_SUPPORT_DEVICE_TYPE
                    return VmoResources.VMO60124;

                case 60125: // VMO60125_EventTrigger_CameraCapabilityRecordVideo_NOT_SUPPORTED
                    return VmoResources.VMO60125;

                case 60126: // VMO60126_EventTrigger_CameraCapabilityStorage_NOT_SUPPORTED
                    return VmoResources.VMO60126;

                case 60127: // VMO60127_EventTrigger_DeviceDependentCapability_NOT_SUPPORTED
                    return VmoResources.VMO60127;

                case 60128: // VMO60128_EventTrigger_MetadataFeatureFlagForDevicesX_NOT_SUPPORTED
                    return VmoResources.VMO60128;

                case 60129: // VMO60129_EventTrigger_CameraCapabilityReportOutputFeatureSupport_NOT_SUPPORTED
                    return VmoResources.VMO60129;

                case 60130: // VMO60130_EventTrigger_MetadataRecorderDeviceType_NOT_SUPPORTED
                    return VmoResources.VMO60130;

                case 60131: // VMO60131_EventTrigger_FAILED_TimeProfileSpecialRecurringTimeProfileHasNoCanonicalTime
                    return VmoResources.VMO60131;

                case 60132: // VMO60132_EventTrigger_CameraCapabilityDedicatedMotion_NOT_SUPPORTED
                    return VmoResources.VMO60132;

                case 60133: // VMO60133_EventTrigger_MetadataFeatureFlagForDeviceDrivenEvents_NOT_SUPPORTED
                    return VmoResources.VMO60133;

                case 60134: // VMO60134_EventTrigger_MetadataDriverSupportsRules_NOT_SUPPORTED
                    return VmoResources.VMO60134;

                case 60135: // VMO60135_OnvifDeviceDiscoveryTask_UnsupportedIntentDriver
                    return VmoResources.VMO60135;

                case 60136: // VMO60136_EventTrigger_FAILED_TimeProfileOptOuts_MUST_BE_ON_DAY_BOUNDARY
                    return VmoResources.VMO60136;

                case 60137: // VMO60137_EventTrigger_MetadataRecorderComponents_NOT_SUPPORTED
                    return VmoResources.VMO60137;

                case 60138: // VMO60138_EventTrigger_MetadataRecordingServerDriver_NOT_SUPPORTED
                    return VmoResources.VMO60138;

                case 60139: // VMO60139_EventTrigger_MetadataRecordingServerDriverDeviceType_NOT_SUPPORTED
                    return VmoResources.VMO60139;

                case 60140: // VMO60140_EventTrigger_MetadataFeatureFlagComponents_NOT_SUPPORTED
                    return VmoResources.VMO60140;

                case 60141: // VMO60141_MasterSiteDatabase_FAILED_MasterSiteRestoreNotAllowedUsingAppServer
                    return VmoResources.VMO60141;

                case 60142: // VMO60142_EventTrigger_MetadataDDESource_NOT_SUPPORTED
                    return VmoResources.VMO60142;

                case 60143: // VMO60143_DeviceCommon_UnsupportedDriver
                    return VmoResources.VMO60143;

                case 60144: // VMO60144_EventTrigger_FAILED_Cannot_Change_Usage_For_Core_TimeProfiles
                    return VmoResources.VMO60144;

                case 60145: // VMO60145_EventTrigger_MetadataAccessControlSource_NOT_SUPPORTED
                    return VmoResources.VMO60145;

                case 60146: // VMO60146_EventTrigger_MetadataSystemMonitorReportSource_NOT_SUPPORTED
                    return VmoResources.VMO60146;

                case 60147: // VMO60147_EventTrigger_MetadataDdeSource_NOT_SUPPORTED
                    return VmoResources.VMO60147;

                case 60148: // VMO60148_EventTrigger_MetadataControlSystemSource_NOT_SUPPORTED
                    return VmoResources.VMO60148;

                case 60149: // VMO60149_EventTrigger_MetadataTimeProfileSource_NOT_SUPPORTED
                    return VmoResources.VMO60149;

                case 60150: // VMO60150_EventTrigger_InternalMaskingRule
                    return VmoResources.VMO60150;

                case 60151: // VMO60151_EventTrigger_MetadataComSource_NOT_SUPPORTED
                    return VmoResources.VMO60151;

                case 60152: // VMO60152_EventTrigger_MetadataManualLogSource_NOT_SUPPORTED
                    return VmoResources.VMO60152;

                case 60153: // VMO60153_EventTrigger_MetadataSystemMonitorSource_NOT_SUPPORTED
                    return VmoResources.VMO60153;

                case 60154: // VMO60154_EventTrigger_MetadataSettingSource_NOT_SUPPORTED
                    return VmoResources.VMO60154;

                case 60155: // VMO60155_HardwareDatabaseInsert_FAILED_HardwareAddressNotSpecified
                    {
                        var p_name = databaseError.ExtractString("Name");
                        parameters = new[] { (0, "Name", p_name) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60155,
                            p_name);
                    }

                case 60156: // VMO60156_HardwareDatabaseInsert_FAILED_HardwareAddressSpecifiedForStubServer
                    {
                        var p_name = databaseError.ExtractString("Name");
                        parameters = new[] { (0, "Name", p_name) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60156,
                            p_name);
                    }

                case 60157: // VMO60157_HardwareDatabaseInsert_FAILED_MobileServerAddressNotSpecified
                    return VmoResources.VMO60157;

                case 60158: // VMO60158_StoredProcedure_FAILED_ServerContentChangeCredentialsMissingRequiredLogOwnership
                    return VmoResources.VMO60158;

                case 60159: // VMO60159_StoredProcedure_FAILED_ServerContentChangeCredentialsMissingRequiredLogAttachment
                    return VmoResources.VMO60159;

                case 60160: // VMO60160_EventTrigger_FAILED_RepeatingTimeProfileMustBePeriodic
                    {
                        var p_name = databaseError.ExtractString("Name");
                        parameters = new[] { (0, "Name", p_name) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60160,
                            p_name);
                    }

                case 60161: // VMO60161_StoredProcedure_FAILED_EventTriggerExceededMaxDeviceGroupCount
                    return VmoResources.VMO60161;

                case 60162: // VMO60162_VMO_EventTriggerPropertyConflictsWithFeatureFlags_FAILED_EventTriggerExceededMaxItemsLicensingInLicense
                    {
                        var p_maxItems = databaseError.ExtractString("maxItems");
                        parameters = new[] { (0, "maxItems", p_maxItems) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60162,
                            p_maxItems);
                    }

                case 60163: // VMO60163_VMO_EventTriggerPropertyConflictsWithFeatureFlags_FAILED_EventTriggerExceededMaxItemsLicensingMaxCameras
                    return VmoResources.VMO60163;

                case 60164: // VMO60164_EventTrigger_MetadataFeatureFlagClient_NOT_SUPPORTED
                    return VmoResources.VMO60164;

                case 60165: // VMO60165_VMO_UpdateVideoOSServer_FAILED_ServiceAccountIsServiceUserAndDomainNotInstalled
                    return VmoResources.VMO60165;

                case 60166: // VMO60166_VMO_UpdateVideoOSServer_FAILED_VideoOSManagementService_MissingPasswordSetting
                    return VmoResources.VMO60166;

                case 60167: // VMO60167_VMO_UpdateVideoOSServer_FAILED_VideoOSEvent_MissingPasswordSetting
                    return VmoResources.VMO60167;

                case 60168: // VMO60168_VMO_UpdateVideoOSServer_FAILED_VideoOSManagementService_MissingUsernameSetting
                    return VmoResources.VMO60168;

                case 60169: // VMO60169_VMO_UpdateVideoOSServer_FAILED_VideoOSEvent_MissingUsernameSetting
                    return VmoResources.VMO60169;

                case 60174: // VMO60174_EventTriggerUpdate_FAILED_EventTriggerMaximumForDevice
                    return VmoResources.VMO60174;

                case 60175: // VMO60175_EventTrigger_MetadataChangedProperty_NOT_SUPPORTED
                    return VmoResources.VMO60175;

                case 60176: // VMO60176_EventTrigger_MetadataContainerProperty_NOT_SUPPORTED
                    return VmoResources.VMO60176;

                case 60177: // VMO60177_EventTrigger_MetadataCategoryProperty_NOT_SUPPORTED
                    return VmoResources.VMO60177;

                case 60178: // VMO60178_EventTrigger_MetadataCriteriaProperty_NOT_SUPPORTED
                    return VmoResources.VMO60178;

                case 60179: // VMO60179_EventTrigger_MetadataDeviceProperty_NOT_SUPPORTED
                    return VmoResources.VMO60179;

                case 60180: // VMO60180_EventTrigger_MetadataFieldSelectorProperty_NOT_SUPPORTED
                    return VmoResources.VMO60180;

                case 60181: // VMO60181_EventTrigger_MetadataItemProperty_NOT_SUPPORTED
                    return VmoResources.VMO60181;

                case 60182: // VMO60182_EventTrigger_MetadataOperatorProperty_NOT_SUPPORTED
                    return VmoResources.VMO60182;

                case 60183: // VMO60183_EventTrigger_MetadataReasonProperty_NOT_SUPPORTED
                    return VmoResources.VMO60183;

                case 60184: // VMO60184_EventTrigger_MetadataRecordingDevice_NOT_SUPPORTED
                    return VmoResources.VMO60184;

                case 60185: // VMO60185_EventTrigger_MetadataRelay_NOT_SUPPORTED
                    return VmoResources.VMO60185;

                case 60186: // VMO60186_EventTrigger_MetadataUserExperience_NOT_SUPPORTED
                    return VmoResources.VMO60186;

                case 60187: // VMO60187_EventTrigger_MetadataUserMessageProperty_NOT_SUPPORTED
                    return VmoResources.VMO60187;

                case 60188: // VMO60188_EventTrigger_MetadataNotificationMessageCriteriaProperty_NOT_SUPPORTED
                    return VmoResources.VMO60188;

                case 60189: // VMO60189_EventTrigger_MetadataNotificationMessageDeviceProperty_NOT_SUPPORTED
                    return VmoResources.VMO60189;

                case 60190: // VMO60190_EventTrigger_Action_Property_NOT_SUPPORTED
                    return VmoResources.VMO60190;

                case 60191: // VMO60191_EventTrigger_NotificationMessageMetadataUserExperience_NOT_SUPPORTED
                    return VmoResources.VMO60191;

                case 60192: // VMO60192_EventTrigger_UnreferencedSettingCausesActionPrerequisites_NOT_SUPPORTED
                    return VmoResources.VMO60192;

                case 60193: // VMO60193_HardwareDatabaseInsert_FAILED_HardwareAddressLoopback
                    {
                        var p_name = databaseError.ExtractString("Name");
                        parameters = new[] { (0, "Name", p_name) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60193,
                            p_name);
                    }

                case 60194: // VMO60194_HardwareDatabaseInsert_FAILED_MobileServerAddressLoopback
                    {
                        var p_name = databaseError.ExtractString("Name");
                        parameters = new[] { (0, "Name", p_name) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60194,
                            p_name);
                    }

                case 60195: // VMO60195_HardwareDatabaseInsert_FAILED_InvalidHardwareAddressForFailoverServer
                    {
                        var p_name = databaseError.ExtractString("Name");
                        parameters = new[] { (0, "Name", p_name) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60195,
                            p_name);
                    }

                case 60196: // VMO60196_HardwareDatabaseInsert_FAILED_InvalidHardwareAddressSchemeHttps
                    {
                        var p_name = databaseError.ExtractString("Name");
                        parameters = new[] { (0, "Name", p_name) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60196,
                            p_name);
                    }

                case 60197: // VMO60197_HardwareDatabaseInsert_FAILED_InvalidMobileServerHardwareAddressSchemeHttps
                    return VmoResources.VMO60197;

                case 60198: // VMO60198_HardwareDatabaseUpdate_FAILED_HardwareAddressNotSpecified
                    return VmoResources.VMO60198;

                case 60199: // VMO60199_HardwareDatabaseUpdate_FAILED_MobileServerAddressNotSpecified
                    return VmoResources.VMO60199;

                case 60200: // VMO60200_ExportConfiguration_FAILED_TargetDirectoryAccessError
                    {
                        var p_name = databaseError.ExtractString("name");
                        parameters = new[] { (0, "name", p_name) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60200,
                            p_name);
                    }

                case 60201: // VMO60201_HardwareDatabaseUpdateHardwareDriverSettings_FAILED_Cannot_Change_Driver_In_Use
                    return VmoResources.VMO60201;

                case 60202: // VMO60202_HardwareDatabaseUpdateHardwareDriverSettings_FAILED_Cannot_Change_Stream_Port_In_Use
                    {
                        var p_name = databaseError.ExtractString("name");
                        parameters = new[] { (0, "name", p_name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO60202,
                            p_name);
                    }

                case 60203: // VMO60203_VideoWallItemImport_FAILED_Illegal_PreConfiguredCameraIndex
                    return VmoResources.VMO60203;

                case 60204: // VMO60204_VideoWallItemImport_FAILED_PreConfiguredCameraIndex_NotFound
                    {
                        var p_name = databaseError.ExtractString("name");
                        var p_videoWallName = databaseError.ExtractString("videoWallName");
                        parameters = new[]
                            { (0, "name", p_name), (1, "videoWallName", p_videoWallName) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO60204,
                            p_name,
                            p_videoWallName);
                    }

                case 60205: // VMO60205_VideoWallItemImport_FAILED_PreConfiguredCameraIndex_NotHardwareBasedCamera
                    return VmoResources.VMO60205;

                case 60206: // VMO60206_VideoWallItemImport_FAILED_PreConfiguredCameraIndex_NotFound
                    {
                        var p_name = databaseError.ExtractString("name");
                        var p_videoWallName = databaseError.ExtractString("videoWallName");
                        parameters = new[]
                            { (0, "name", p_name), (1, "videoWallName", p_videoWallName) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO60206,
                            p_name,
                            p_videoWallName);
                    }

                case 60207: // VMO60207_VideoWallItemImport_FAILED_AlreadyAssignedCamera
                    return VmoResources.VMO60207;

                case 60208: // VMO60208_VideoWallItemImport_FAILED_ViewItemId_NotFound
                    return VmoResources.VMO60208;

                case 60209: // VMO60209_VideoWallItemImport_FAILED_ViewItemId_NotFound
                    return VmoResources.VMO60209;

                case 60210: // VMO60210_VideoWallItemImport_FAILED_ViewItemId_NotFound
                    {
                        var p_name = databaseError.ExtractString("name");
                        var p_videoWallName = databaseError.ExtractString("videoWallName");
                        parameters = new[]
                            { (0, "name", p_name), (1, "videoWallName", p_videoWallName) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO60210,
                            p_name,
                            p_videoWallName);
                    }

                case 60211: // VMO60211_VideoWallItemImport_FAILED_ClearCamera
                    return VmoResources.VMO60211;

                case 60212: // VMO60212_VideoWallItemImport_FAILED_AssignCamera
                    {
                        var p_name = databaseError.ExtractString("name");
                        var p_videoWallName = databaseError.ExtractString("videoWallName");
                        parameters = new[]
                            { (0, "name", p_name), (1, "videoWallName", p_videoWallName) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO60212,
                            p_name,
                            p_videoWallName);
                    }

                case 60213: // VMO60213_UpdateVideoOSServer_FAILED_ForceBackupPasswordIsEnabledAfterUpgrade
                    return VmoResources.VMO60213;

                case 60214: // VMO60214_StoredProcedure_FAILED_ValidateEventTriggerBeforeUpdatingUserDefinedEvents
                    {
                        var p_name = databaseError.ExtractString("Name");
                        parameters = new[] { (0, "Name", p_name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO60214,
                            p_name);
                    }

                case 60215: // VMO60215_VMO_UpdateVideoOSServer_FAILED_InMemoryCommandHandlerHasActiveCommands
                    return VmoResources.VMO60215;

                case 60216: // VMO60216_EventTriggerDelete_FAILED_EventTriggerReferencedByTrigger
                    {
                        var p_Name = databaseError.ExtractString("Name");
                        parameters = new[] { (0, "Name", p_Name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO60216,
                            p_Name);
                    }

                case 60217: // VMO60217_EventTriggerUpdate_FAILED_EventTriggerNotSupportedInSelectedScenario
                    return VmoResources.VMO60217;

                case 60218: // VMO60218_UserGroup_CreateBuiltInGroup_FAILED_NOT_UNIQUE_SID
                    {
                        var p_Id = databaseError.ExtractString("Id");
                        parameters = new[] { (0, "Id", p_Id) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO60218,
                            p_Id);
                    }

                case 60219: // VMO60219_UserGroup_CreateBuiltInGroup_FAILED_NOT_UNIQUE_GROUP_NAME
                    {
                        var p_Id = databaseError.ExtractString("Id");
                        parameters = new[] { (0, "Id", p_Id) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO60219,
                            p_Id);
                    }

                case 60220: // VMO60220_HardwareDatabaseInsert_FAILED_BridgeTypeNotSpecified
                    return VmoResources.VMO60220;

                case 60221: // VMO60221_HardwareDatabaseUpdate_FAILED_BridgeTypeNotSpecified
                    return VmoResources.VMO60221;

                case 60222: // VMO60222_HardwareDatabaseDelete_FAILED_ItWouldLeaveARecordingServerWithoutHardware
                    {
                        var p_Name = databaseError.ExtractString("Name");
                        parameters = new[] { (0, "Name", p_Name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO60222,
                            p_Name);
                    }

                case 60223: // VMO60223_VMO_Patch_FAILED_ServiceAccountCannotReadCertificateFile
                    return VmoResources.VMO60223;

                case 60224: // VMO60224_StoredProcedure_FAILED_MaintenanceActionMustContainChildren
                    {
                        var p_Name = databaseError.ExtractString("Name");
                        parameters = new[] { (0, "Name", p_Name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO60224,
                            p_Name);
                    }

                case 60225: // VMO60225_VideoOSServices_FAILED_MigrateFileLocations
                    return VmoResources.VMO60225;

                case 60226: // VMO60226_UpdateVideoOSServer_FAILED_ConfigurationIsNotBackedUp
                    return VmoResources.VMO60226;

                case 60227: // VMO60227_UpdateVideoOSServer_FAILED_ConfigurationIsAlreadyBackedUp
                    return VmoResources.VMO60227;

                case 60228: // VMO60228_Modify_FAILED_CorruptedUserSetting
                    return VmoResources.VMO60228;

                case 60229: // VMO60229_Modify_FAILED_CorruptedLogSetting
                    return VmoResources.VMO60229;

                case 60230: // VMO60230_Backup_FAILED_CorruptedLogSetting
                    return VmoResources.VMO60230;

                case 60231: // VMO60231_StaleConfigOps
                    return VmoResources.VMO60231;

                case 60232: // VMO60232_LogServerSynch_DeltaMode
                    return VmoResources.VMO60232;

                case 60233: // VMO60233_Modify_FAILED_UserMemberOfGroup
                    return VmoResources.VMO60233;

                case 60234: // VMO60234_DbInstallV4AllowedUpgradeTypeFailure
                    return VmoResources.VMO60234;

                case 60235: // VMO60235_DbInstall_WarnSqlCmdabilityError
                    return VmoResources.VMO60235;

                case 60236: // VMO60236_DbInstall_GetBlob
                    return VmoResources.VMO60236;

                case 60237: // VMO60237_DbInstall_LoginQueryFailed
                    return VmoResources.VMO60237;

                case 60238: // VMO60238_DbInstall_DbChangeTest
                    return VmoResources.VMO60238;

                case 60239: // VMO60239_Insert_FAILED_MaxNumberOfSpecifiedDeviceTypesReached
                    return VmoResources.VMO60239;

                case 60240: // VMO60240_Modify_FAILED_MaxNumberOfSpecifiedDeviceTypesReached
                    return VmoResources.VMO60240;

                case 60241: // VMO60241_Delete_FAILED_MediaDatabaseLocated
                    return VmoResources.VMO60241;

                case 60242: // VMO60242_Delete_FAILED_MediaDatabaseLocationDoesNotExist
                    return VmoResources.VMO60242;

                case 60243: // VMO60243_Delete_FAILED_MediaDatabaseLocationCouldNotBeDeleted
                    return VmoResources.VMO60243;

                case 60244: // VMO60244_Move_FAILED_MediaDatabaseCouldNotBeCreatedInLocation
                    return VmoResources.VMO60244;

                case 60245: // VMO60245_DbInstall
                    return VmoResources.VMO60245;

                case 60246: // VMO60246_Move_FAILED_SourceAndDestinationIdenticalMainStorage
                    return VmoResources.VMO60246;

                case 60247: // VMO60247_Move_FAILED_DestinationDirIsInNonRemovableReservedPath
                    return VmoResources.VMO60247;

                case 60248: // VMO60248_Move_FAILED_DestinationDirIsInRemovableReservedPath
                    return VmoResources.VMO60248;

                case 60249: // VMO60249_Move_FAILED_DestinationPathIsTooLongMainStorage
                    return VmoResources.VMO60249;

                case 60250: // VMO60250_Modify_FAILED_SourceAndDestinationIdenticalMainStorage
                    return VmoResources.VMO60250;

                case 60251: // VMO60251_Modify_FAILED_SourcePathStillInUseByArchive
                    return VmoResources.VMO60251;

                case 60252: // VMO60252_Modify_FAILED_SourceOrDestinationPathIsInWrongStorage
                    return VmoResources.VMO60252;

                case 60253: // VMO60253_Move_FAILED_MediaDatabaseWasNotFoundInLocation
                    {
                        var p_Name = databaseError.ExtractString("Name");
                        parameters = new[] { (0, "Name", p_Name) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60253,
                            p_Name);
                    }

                case 60254: // VMO60254_Modify_FAILED_MoveMainStorageFailed
                    return VmoResources.VMO60254;

                case 60255: // VMO60255_DbInstall_FailoverAllServersAwayFrom23Server
                    return VmoResources.VMO60255;

                case 60256: // VMO60256_StoredProcedure_FAILED_NotEnoughDiskSpaceAtMigrationDestination
                    return VmoResources.VMO60256;

                case 60257: // VMO60257_VideoOS_Install_FAILED_STOP_SERVICE
                    return VmoResources.VMO60257;

                case 60258: // VMO60258_FailoverBehaviourUpdate_FAILED_GROUP_NOT_FOUND
                    return VmoResources.VMO60258;

                case 60259: // VMO60259_VideoOS_Install_FAILED_ReferencedLogAttachmentProfileMissing
                    return VmoResources.VMO60259;

                case 60260: // VMO60260_VideoOS_Install_FAILED_ReferencedLogServerMissing
                    return VmoResources.VMO60260;

                case 60261: // VMO60261_VideoOS_Install_FAILED_ReferencedLogQueryProfileMissing
                    return VmoResources.VMO60261;

                case 60262: // VMO60262_VideoOS_Install_FAILED_ReferencedReportProfileMissing
                    return VmoResources.VMO60262;

                case 60263: // VMO60263_VideoOS_Install_FAILED_Automatic_Upgrade_Not_Allowed
                    return VmoResources.VMO60263;

                case 60264: // VMO60264_VideoOS_Install_FAILED_Upgrade_Not_Allowed_Server_Newer
                    return VmoResources.VMO60264;

                case 60265: // VMO60265_VideoOS_Install_FAILED_This_Is_Not_Fallback_Type_Upgrade
                    return VmoResources.VMO60265;

                case 60266: // VMO60266_VideoOS_Install_FAILED_Cannot_Use_Fallback_Type_Upgrade
                    return VmoResources.VMO60266;

                case 60267: // VMO60267_VideoOS_Install_FAILED_Cannot_Use_Fallback_Type_Upgrade_Version_Mismatch
                    return VmoResources.VMO60267;

                case 60268: // VMO60268_VideoOS_Install_FAILED_By_Policy_Data_Not_Restored
                    return VmoResources.VMO60268;

                case 60269: // VMO60269_VideoOS_Install_FAILED_By_Policy_Data_Not_Restored_Uninstall_Older_VMRec
                    return VmoResources.VMO60269;

                case 60270: // VMO60270_VideoOS_Install_Failed_Restore_But_No_AutoBackUppedMaster
                    return VmoResources.VMO60270;

                case 60271: // VMO60271_VideoOS_Install_Failed_Restore_But_Found_Incomplete_AutoBackUppedMaster
                    return VmoResources.VMO60271;

                case 60272: // VMO60272_VideoOS_Install_Failed_Restore_But_Found_BackUpped_MasterDB_From_Slave
                    return VmoResources.VMO60272;

                case 60273: // VMO60273_VideoOS_Install_Fallback_Not_Support_For_CascadeFailover
                    return VmoResources.VMO60273;

                case 60274: // VMO60274_VideoOS_Install_Fallback_Not_Support_For_UltimateFailover
                    return VmoResources.VMO60274;

                case 60275: // VMO60275_VideoOS_Install_Application_Version_Mismatch
                    return VmoResources.VMO60275;

                case 60276: // VMO60276_VideoOS_Install_Fallback_MasterDatabase_Not_Compatible
                    return VmoResources.VMO60276;

                case 60277: // VMO60277_VideoOS_Install_Fallback_LogDatabase_Not_Compatible
                    return VmoResources.VMO60277;

                case 60278: // VMO60278_VideoOS_Install_FAILED_UNPUBLISH_DATABASE
                    return VmoResources.VMO60278;

                case 60279: // VMO60279_VideoOS_Install_Fallback_Upgrade_Not_Allowed_Server_Newer
                    return VmoResources.VMO60279;

                case 60280: // VMO60280_EventServer_Install_FAILED_STOP_RECORDING_SERVER
                    return VmoResources.VMO60280;

                case 60281: // VMO60281_Snmp_Install_FAILED_STOP_RECORDING_SERVER
                    return VmoResources.VMO60281;

                case 60282: // VMO60282_DeviceService_Install_FAILED_STOP_RECORDING_SERVER
                    return VmoResources.VMO60282;

                case 60283: // VMO60283_Update_FAILED_InvalidAuthenticationIdentityProvider
                    return VmoResources.VMO60283;

                case 60284: // VMO60284_RequestSelfSignedCertificate_FAILED_SubjectNameIsNotSpecified
                    {
                        var p_Message = databaseError.ExtractString("Message");
                        parameters = new[] { (0, "Message", p_Message) };
                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60284, p_Message);
                    }

                case 60285: // VMO60285_RequestSelfSignedCertificate_FAILED_NoServerCertificates
                    return VmoResources.VMO60285;

                case 60286: // VMO60286_LogServerInstall_FAILED_STOP_LOG_SERVER
                    {
                        var p_ProductName = databaseError.ExtractString("ProductName");
                        var p_ProductVersion = databaseError.ExtractString("ProductVersion");
                        parameters = new[] { (0, "ProductName", p_ProductName),
                            (1, "ProductVersion", p_ProductVersion) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO60286,
                            p_ProductName,
                            p_ProductVersion);
                    }

                case 60287: // VMO60287_RequestCertificates_FAILED_NoCertificateRequestedByMobileServer
                    return VmoResources.VMO60287;

                case 60288: // VMO60288_VideoOS_Install_FAILED_MINIMUM_REQUIRED_PRODUCT_MISSING
                    {
                        var p_ProductName = databaseError.ExtractString("ProductName");
                        var p_ProductVersion = databaseError.ExtractString("ProductVersion");
                        parameters = new[] { (0, "ProductName", p_ProductName),
                            (1, "ProductVersion", p_ProductVersion) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO60288,
                            p_ProductName,
                            p_ProductVersion);
                    }

                case 60289: // VMO60289_RequestCertificates_FAILED_NoKeyUsageSpecifiedInCertificateRequest
                    return VmoResources.VMO60289;

                case 60290: // VMO60290_VideoOS_Install_FAILED_SUGGESTED_PRODUCT_NOT_INSTALLED
                    {
                        var p_ProductName = databaseError.ExtractString("ProductName");
                        var p_ProductVersion = databaseError.ExtractString("ProductVersion");
                        parameters = new[] { (0, "ProductName", p_ProductName),
                            (1, "ProductVersion", p_ProductVersion) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO60290,
                            p_ProductName,
                            p_ProductVersion);
                    }

                case 60291: // VMO60291_Modify_FAILED_Credentials_Permission_Missing
                    return VmoResources.VMO60291;

                case 60292: // VMO60292_VideoOS_Install_FAILED_PRODUCT_BLOCKED_BY_SYSTEM
                    {
                        var p_ProductName = databaseError.ExtractString("ProductName");
                        var p_ProductVersion = databaseError.ExtractString("ProductVersion");
                        parameters = new[] { (0, "ProductName", p_ProductName),
                            (1, "ProductVersion", p_ProductVersion) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO60292,
                            p_ProductName,
                            p_ProductVersion);
                    }

                case 60293: // VMO60293_Insert_FAILED_Credentials_Permission_Missing
                    return VmoResources.VMO60293;

                case 60294: // VMO60294_AddFailoverInfo: Failed to add failover info
                    return VmoResources.VMO60294;

                case 60295: // VMO60295_VideoOS_Install_FAILED_AutoBackupFileMissing
                    return VmoResources.VMO60295;

                case 60296: // VMO60296_VideoOS_Install_FAILED_AutoBackupFile_DeleteFailed.
                    return VmoResources.VMO60296;

                case 60297: // VMO60297_VideoOS_Install_FAILED_Version_AutoBackupFile_NotOk.
                    return VmoResources.VMO60297;

                case 60298: // VMO60298_VideoOS_Install_FAILED_Version_AutoBackupFile_NoVersion.
                    return VmoResources.VMO60298;

                case 60299: // VMO60299_VideoOS_Install_FAILED_Version_AutoBackupFile_VersionMissMatch.
                    return VmoResources.VMO60299;

                case 60300: // VMO60300_VideoOS_Install_FAILED_AutoBackupFile_DeleteFailed.
                    return VmoResources.VMO60300;

                case 60301: // VMO60301_VideoOS_Install_FAILED_RecordingServer_Version_Mismatch.
                    return VmoResources.VMO60301;

                case 60302: // VMO60302_VideoOS_Install_FAILED_ManagementServer_Version_Mismatch
                    return VmoResources.VMO60302;

                case 60303: // VMO60303_VideoOS_Install_FAILED_WhileRefreshData_File_Missing
                    return VmoResources.VMO60303;

                case 60304: // VMO60304_VideoOS_Install_FAILED_RefreshDataFile_NotOk
                    return VmoResources.VMO60304;

                case 60305: // VMO60305_VideoOS_Install_FAILED_RefreshDataFile_VersionMissMatch
                    return VmoResources.VMO60305;

                case 60306: // VMO60306_VideoOS_Install_FAILED_RecordingServer_Version_Mismatch
                    return VmoResources.VMO60306;

                case 60307: // VMO60307_VideoOS_Install_FAILED_StreamDBInstallationFailure
                    return VmoResources.VMO60307;

                case 60308: // VMO60308_VideoOS_Install_FAILED_MasterDB_Restore
                    return VmoResources.VMO60308;

                case 60309: // VMO60309_Upgrade_FAILED_CascadeFailoverLowestVersion
                    return VmoResources.VMO60309;

                case 60310: // VMO60310_Insert_FAILED_ReachedLimitOfPolicies
                    return VmoResources.VMO60310;

                case 60311: // VMO60311_VideoOS_Install_FAILED_CREATE_FUNCTION
                    {
                        var p_FunctionName = databaseError.ExtractString("FunctionName");
                        parameters = new[] { (0, "FunctionName", p_FunctionName) };
                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60311, p_FunctionName);
                    }

                case 60312: // VMO60312_RequestSelfSignedCertificate_FAILED_CertificateIsNotSpecified
                    return VmoResources.VMO60312;

                case 60313: // VMO60313_IdentityProviderDeleted_FAILED_ComponentUsesIdentityProvider
                    return VmoResources.VMO60313;

                case 60314: // VMO60314_IdentityProviderDeleted_FAILED_ServiceAccountUsesIdentityProvider
                    return VmoResources.VMO60314;

                case 60315: // VMO60315_UserDeleted_FAILED_ComponentUsesUser
                    return VmoResources.VMO60315;

                case 60316: // VMO60316_LocalComponentMoved_FAILED_ComponentIsTheLocalComponentOnADifferentRecordingServer
                    return VmoResources.VMO60316;

                case 60317: // VMO60317_LocalComponentDeleted_FAILED_ComponentIsTheLocalComponentOnARecordingServer
                    return VmoResources.VMO60317;

                case 60318: // VMO60318_LocalComponentAdded_FAILED_ComponentAlreadyHasALocalComponentOnTheRecordingServer
                    return VmoResources.VMO60318;

                case 60319: // VMO60319_Backup_FAILED_SslCertificateUsesCertificateGenerator
                    return VmoResources.VMO60319;

                case 60320: // VMO60320_VideoOS_Install_FAILED_UPSERT_TABLEDEFAULT
                    {
                        var p_name = databaseError.ExtractString("Name");
                        parameters = new[] { (0, "Name", p_name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO60320,
                            p_name);
                    }

                case 60321: // VMO60321_SecondsOfAvailableDiskSpaceNotSet
                    return VmoResources.VMO60321;

                case 60322: // VMO60322_NotableEvent_Insertion_failed
                    return VmoResources.VMO60322;

                case 60323: // VMO60323_SecondsRequiredMagneticAboveSecondsRequiredDisk
                    return VmoResources.VMO60323;

                case 60324: // VMO60324_GrowableLogicalDisk_UnsupportedType
                    return VmoResources.VMO60324;

                case 60325: // VMO60325_TransientMetadataSearchIndex_StoragePathIsNotDefined
                    return VmoResources.VMO60325;

                case 60326: // VMO60326_VideoOS_Install_FAILED_CreateDatabase_WhileRestore_RecordingServer_NotValid.
                    {
                        var p_HardwareName = databaseError.ExtractString("HardwareName");
                        parameters = new[] { (0, "HardwareName", p_HardwareName) };
                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60326, p_HardwareName);
                    }

                case 60327: // VMO60327_VideoOS_Install_FAILED_CreateDatabase_WhileRestore_Policy_NotValid.
                    return VmoResources.VMO60327;

                case 60328: // VMO60328_VideoOS_Install_FAILED_CreateDatabase_WhileRestore_PolicyPackage_NotValid.
                    return VmoResources.VMO60328;

                case 60329: // VMO60329_VideoOS_Install_FAILED_CreateDatabase_WhileRestore_FromDataFile_NotValid
                    return VmoResources.VMO60329;

                case 60330: // VMO60330_VideoOS_Install_FAILED_CreateDatabase_WhileRestore_FromUncFile_NotValid.
                    return VmoResources.VMO60330;

                case 60331: // VMO60331_VideoOS_Install_FAILED_CreateDatabase_WhileRestore_ReadIpFile_NotValid.
                    return VmoResources.VMO60331;

                case 60332: // VMO60332_VideoOS_Install_FAILED_ManagementServer_MinVersionNotOk.
                    return VmoResources.VMO60332;

                case 60333: // VMO60333_VideoOS_Install_FAILED_RecordingServer_MinVersionNotOk.
                    return VmoResources.VMO60333;

                case 60334: // VMO60334_VideoOS_Install_FAILED_WhileRestore_Version_MinVersionNotOk
                    return VmoResources.VMO60334;

                case 60335: // VMO60335_CreateProtectedRole_Failed_ExternalAdminGroup
                    {
                        var p_Name = databaseError.ExtractString("Name");
                        parameters = new[] { (0, "Name", p_Name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO60335,
                            p_Name);
                    }

                case 60336: // VMO60336_VMO_Patch_FAILED_configurationFileIsCorrupt
                    return VmoResources.VMO60336;

                case 60337: // VMO60337_CreateProtectedRole_InvalidSqlSecurityContext
                    return VmoResources.VMO60337;

                case 60338: // VMO60338_VMO_Auto_Remove_EncryptFields_Failed
                    return VmoResources.VMO60338;

                case 60339: // VMO60339_Duplicate_Index
                    {
                        var p_IDHardware = databaseError.ExtractString("IDHardware");
                        var p_DeviceType = databaseError.ExtractString("DeviceType");
                        var p_DeviceIndex = databaseError.ExtractString("DeviceIndex");
                        parameters = new[]
                            { (0, "IDHardware", p_IDHardware), (1, "DeviceType", p_DeviceType), (2, "DeviceIndex", p_DeviceIndex) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60339,
                            p_IDHardware,
                            p_DeviceType,
                            p_DeviceIndex);
                    }

                case 60340: // VMO60340_RegisteredClaimDatabase_FAILED_DUPLICATED_CLAIM_NAME
                    {
                        var p_LoginProviderId = databaseError.ExtractString("LoginProviderId");
                        var p_ClaimName = databaseError.ExtractString("ClaimName");
                        parameters = new[]
                            { (0, "LoginProviderId", p_LoginProviderId), (1, "ClaimName", p_ClaimName) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60340,
                            p_LoginProviderId,
                            p_ClaimName);
                    }

                case 60341: // VMO60341_RegisteredClaimDatabase_FAILED_DUPLICATED_CLAIM_OID
                    {
                        var p_LoginProviderId = databaseError.ExtractString("LoginProviderId");
                        var p_ClaimName = databaseError.ExtractString("ClaimName");
                        parameters = new[]
                            { (0, "LoginProviderId", p_LoginProviderId), (1, "ClaimName", p_ClaimName) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60341,
                            p_LoginProviderId,
                            p_ClaimName);
                    }

                case 60342: // VMO60342_VMO_Install_FAILED_VideoOS_Installation_Engine failed to execute database script
                    return VmoResources.VMO60342;

                case 60343: // VMO60343_OverlayButtonIndexIsOutOfRange
                    return VmoResources.VMO60343;

                case 60344: // VMO60344_OverlayButtonRecordingServerAndDeviceAreInconsistent
                    return VmoResources.VMO60344;

                case 60345: // VMO60345_VideoOS_Install_It_is_not_allowed_to_have_StorageQuotas_on_child_and_parent_sites_at_the_same_time.
                    return VmoResources.VMO60345;

                case 60346: // VMO60346_ArchiveStorageWithDiskQuotaInvalidMaxSpaceConsumed
                    return VmoResources.VMO60346;

                case 60347: // VMO60347_StaleConfigOps_StoredProcedure_Failed
                    return VmoResources.VMO60347;

                case 60348: // VMO60348_AlarmServerInstall_FAILED_STOP_ALARM_SERVER
                    {
                        var p_Name = databaseError.ExtractString("Name");
                        parameters = new[] { (0, "Name", p_Name) };
                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60348, p_Name);
                    }

                case 60349: // VMO60349_VideoOS_Uninstall_Modify_FAILED_DB_Stopping
                    {
                        var p_DisplayName = databaseError.ExtractString("DisplayName");
                        parameters = new[] { (0, "DisplayName", p_DisplayName) };

                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60349,
                            p_DisplayName);
                    }

                case 60350: // VMO60350_PasswordSettings_FAILED_OverridableLockdownEnabled
                    return VmoResources.VMO60350;

                case 60351: // VMO60351_Install_FAILED_InsufficientPermission
                    {
                        var p_Name = databaseError.ExtractString("Name");
                        parameters = new[] { (0, "Name", p_Name) };
                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60351, p_Name);
                    }

                case 60352: // VMO60352_RecordingServerCluster_FAILED_MixedEditionServersNotAllowed
                    return VmoResources.VMO60352;

                case 60353: // VMO60353_SystemSettings_FAILED_UnusedDatabaseTableFound
                    {
                        var p_Name = databaseError.ExtractString("Name");
                        parameters = new[] { (0, "Name", p_Name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO60353,
                            p_Name);
                    }

                case 60354: // VMO60354_RecordingServerCluster_FAILED_InvalidDiscoveryRange
                    return VmoResources.VMO60354;

                case 60355: // VMO60355_ValidateSettingsTriggers_FAILED_ActionConfigurationIsInvalid
                    return VmoResources.VMO60355;

                case 60356: // VMO60356_ValidateSettingsTriggers_FAILED_ActionDoesNotAllowTriggers
                    return VmoResources.VMO60356;

                case 60357: // VMO60357_VideoOS_Install_FAILED_ASSIGN_ROLE_MEMBERSHIP_PERMISSIONS_EXTERNAL
                    return VmoResources.VMO60357;

                case 60358: // VMO60358_VideoOS_Install_FAILED_ValidateDatabaseFilegroups
                    return VmoResources.VMO60358;

                case 60359: // VMO60359_VideoOS_Install_WARNING_OfflineDatabaseFound
                    return VmoResources.VMO60359;

                case 60360: // VMO60360_VideoOS_Install_FAILED_OFFLINE_DATABASE_FOUND
                    return VmoResources.VMO60360;

                case 60361: // VMO60361_VideoOS_Install_FAILED_MULTI_USER_MODE_DETECTED
                    return VmoResources.VMO60361;

                case 60362: // VMO60362_VideoOS_Install_FAILED_EMERGENCY_MODE_DETECTED
                    return VmoResources.VMO60362;

                case 60363: // VMO60363_VideoOS_Install_FAILED_INSUFFICIENT_PERMISSION_TO_UPDATE_TABLE
                    return VmoResources.VMO60363;

                case 60364: // VMO60364_VideoOS_Install_FAILED_INVALID_CONNECTION_STRING
                    return VmoResources.VMO60364;

                case 60365: // VMO60365_VideoOS_Install_FAILED_EMERGENCY_MODE_FORBIDDEN
                    return VmoResources.VMO60365;

                case 60366: // VMO60366_VideoOS_Uninstall_FAILED_InstanceStillInUse
                    {
                        var p_DisplayName = databaseError.ExtractString("DisplayName");
                        parameters = new[] { (0, "DisplayName", p_DisplayName) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO60366,
                            p_DisplayName);
                    }

                case 60367: // VMO60367_VideoOS_Install_WARNING_UpdateDMRegistrationInfoInDatabase
                    return VmoResources.VMO60367;

                case 60368: // VMO60368_VideoOS_Install_FAILED_InstallSlaveDB_While_MasterCanNotConnect
                    return VmoResources.VMO60368;

                case 60369: // VMO60369_VideoOS_Install_FAILED_InstallMasterDB_Without_RecSvr
                    return VmoResources.VMO60369;

                case 60370: // VMO60370_VideoOS_Install_FAILED_OMS_Can_Install_Only_Once_On_System
                    return VmoResources.VMO60370;

                case 60371: // VMO60371_VideoOS_Install_FAILED_SlaveDB_Restore_Not_Allowed
                    return VmoResources.VMO60371;

                case 60372: // VMO60372_VideoOS_Install_FAILED_Restore_Not_Find_SlaveDbData_WithCleanSlaveSite
                    return VmoResources.VMO60372;

                case 60373: // VMO60373_Insert_FAILED_StorageBoundToRecorderNotSupported
                    {
                        var p_Name = databaseError.ExtractString("Name");
                        parameters = new[] { (0, "Name", p_Name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO60373,
                            p_Name);
                    }

                case 60374: // VMO60374_Insert_FAILED_DeleteOnBootNotSupported
                    return VmoResources.VMO60374;

                case 60375: // VMO60375_VideoOS_Patch_FAILED_ME2018_R1_MSDE_Schema_Changed
                    return VmoResources.VMO60375;

                case 60376: // VMO60376_VideoOS_Install_FAILED_Restore_Not_Find_SQLInstance
                    return VmoResources.VMO60376;

                case 60377: // VMO60377_SnmpDatabase_FAILED_Delete_Maintenance_Server
                    return VmoResources.VMO60377;

                case 60378: // VMO60378_VideoOS_Install_FAILED_Restore_Command_With_Different_Version_Db_By_Policy
                    return VmoResources.VMO60378;

                case 60379: // VMO60379_VideoOS_FallbackDataCollection_FAILED_Database_Is_In_Use
                    return VmoResources.VMO60379;

                case 60380: // VMO60380_VideoOS_Repair_Datafiles_FAILED_Database_Is_In_Use
                    return VmoResources.VMO60380;

                case 60381: // VMO60381_VideoOS_Repair_Datafiles_FAILED
                    return VmoResources.VMO60381;

                case 60382: // VMO60382_VideoOS_Repair_Datafile_Missing
                    return VmoResources.VMO60382;

                case 60383: // VMO60383_VideoOS_Repair_Sharebackup_Config_File_Missing
                    return VmoResources.VMO60383;

                case 60384: // VMO60384_VideoOS_Repair_Sharebackup_File_Restore_Failed
                    return VmoResources.VMO60384;

                case 60385: // VMO60385_VideoOS_Repair_SQLInstance_Corrupted_BootState
                    return VmoResources.VMO60385;

                case 60386: // VMO60386_VideoOS_Install_FAILED_SqlServerNotSupported
                    return VmoResources.VMO60386;

                case 60387: // VMO60387_VideoOS_RebuildAutoBackupDatabase_FAILED_Database_Is_In_Use
                    return VmoResources.VMO60387;

                case 60388: // VMO60388_VideoOS_Repair_RestoreDatabase_FAILED_Database_Is_In_Use
                    return VmoResources.VMO60388;

                case 60389: // VMO60389_VideoOS_Install_FAILED_Migration_SameSlaveSite
                    return VmoResources.VMO60389;

                case 60390: // VMO60390_VideoOS_Install_FAILED_DB_Migrated_FromPG
                    return VmoResources.VMO60390;

                case 60391: // VMO60391_VideoOS_Install_FAILED_NORMAL_VM_INACCESSIBLE
                    return VmoResources.VMO60391;

                case 60392: // VMO60392_VideoOS_Install_FAILED_TABLE_REPAIR_VM_INACCESSIBLE
                    return VmoResources.VMO60392;

                case 60393: // VMO60393_VideoOS_Install_FAILED_NORMAL_VM_INCONSISTENT
                    return VmoResources.VMO60393;

                case 60394: // VMO60394_VideoOS_Install_FIXED_TABLE_REPAIR_VM_INCONSISTENCY
                    return VmoResources.VMO60394;

                case 60395: // VMO60395_VideoOS_Repair_Database_FAILED_DB_IN_USE
                    return VmoResources.VMO60395;

                case 60396: // VMO60396_VideoOS_Repair_Database_FAILED_DB_IN_INCONSISTENCY
                    return VmoResources.VMO60396;

                case 60397: // VMO60397_VideoOS_Repair_Database_FAILED_DB_IN_INACCESSIBLE
                    return VmoResources.VMO60397;

                case 60398: // VMO60398_VideoOS_Repair_Database_FAILED_DB_IN_SUSPECT
                    return VmoResources.VMO60398;

                case 60399: // VMO60399_VideoOS_Repair_Database_FAILED_DB_IN_EMERGENCY
                    return VmoResources.VMO60399;

                case 60400: // VMO60400_VideoOS_Repair_Database_FAILED_File_Error
                    return VmoResources.VMO60400;

                case 60401: // VMO60401_VideoOS_Repair_Database_FAILED_DBBackup_Not_Found
                    return VmoResources.VMO60401;

                case 60402: // VMO60402_VideoOS_Repair_Database_FAILED_DBBackup_RestoreOS_Not_Found
                    return VmoResources.VMO60402;

                case 60403: // VMO60403_VideoOS_Repair_Database_FAILED_Windows_Service_Stil_Running
                    return VmoResources.VMO60403;

                case 60404: // VMO60404_VideoOS_Install_FAILED_ShowPlan_Not_Available
                    return VmoResources.VMO60404;

                case 60405: // VMO60405_Move_FAILED_MigrationToExternalDatabaseNotSupported
                    return VmoResources.VMO60405;

                case 60406: // VMO60406_SiteDatabase_FAILED_MoveSiteNotAllowed
                    {
                        var p_FromSite = databaseError.ExtractString("FromSite");
                        var p_ToSite = databaseError.ExtractString("ToSite");
                        parameters = new[] { (0, "FromSite", p_FromSite),
                            (1, "ToSite", p_ToSite) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO60406,
                            p_FromSite,
                            p_ToSite);
                    }

                case 60407: // VMO60407_VideoOS_Install_FAILED_SqlClientNotSupported
                    return VmoResources.VMO60407;

                case 60408: // VMO60408_VideoOS_Install_FAILED_PostgreSQL_Is_Not_Supported
                    return VmoResources.VMO60408;

                case 60409: // VMO60409_VMO_Install_FAILED_ME_AggregatedStatus_Server_Wrong_Version
                    return VmoResources.VMO60409;

                case 60410: // VMO60410_VideoOS_Install_FAILED_DatabaseIsNotBackupCopy
                    return VmoResources.VMO60410;

                case 60411: // VMO60411_VideoOS_Install_FAILED_Cannot_Find_Required_SQL_Build_Number
                    return VmoResources.VMO60411;

                case 60412: // VMO60412_VMO_Install_FAILED_MOBILE_AggregatedServer_Wrong_Version
                    return VmoResources.VMO60412;

                case 60413: // VMO60413_VMO_Install_FAILED_OMS_install_by_attached_command_needs_MSSQL2012
                    return VmoResources.VMO60413;

                case 60414: // VMO60414_VideoOS_Install_FAILED_Auto_Restore_Parent_Slave_AutoBackupProperities_Not_Match
                    return VmoResources.VMO60414;

                case 60415: // VMO60415_StoredProcedure_FAILED_RestoreArchiveStorage
                    return VmoResources.VMO60415;

                case 60416: // VMO60416_StoredProcedure_FAILED_RestoreFailoverGroup
                    return VmoResources.VMO60416;

                case 60417: // VMO60417_VideoOS_Install_FAILED_Autobackup_Restore_BothWebClientOSData_NotFound
                    return VmoResources.VMO60417;
                case 60451: // VMO60451_RecordingServerDelete_FAILED_RecorderReferencedByTrigger
                    {
                        var p_Id = databaseError.ExtractString("Id");
                        parameters = new[] { (0, "Id", p_Id) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO60451,
                            p_Id);
                    }

                case 60452: // VMO60452_RecordingServerUpdate_FAILED_DeviceGroupExceedsLicensing
                    return VmoResources.VMO60452;

                case 60453: // VMO60453_RecorderUpdate_FAILED_DeviceGroupExceedsLicensing
                    return VmoResources.VMO60453;

                case 60454: // VMO60454_RecordingServerUpdate_FAILED_ConfigDistributionInProgress
                    return VmoResources.VMO60454;

                case 60455: // VMO60455_RecorderUpdate_FAILED_ConfigDistributionInProgress
                    return VmoResources.VMO60455;

                case 60456: // VMO60456_RecorderConfigDistribution_FAILED_OnlyOnCapableVersions
                    return VmoResources.VMO60456;

                case 60460: // VMO60460_RecordingServerDelete_FAILED_ExceedsEdgeStorageCount
                    return VmoResources.VMO60460;

                case 60461: // VMO60461_RecorderDelete_FAILED_ExceedsEdgeStorageCount
                    return VmoResources.VMO60461;

                case 60464: // VMO60464_RecordingServerDelete_FAILED_ExceedsEdgeStorageStreamCap
                    return VmoResources.VMO60464;

                case 60465: // VMO60465_RecorderDelete_FAILED_ExceedsEdgeStorageStreamCap
                    return VmoResources.VMO60465;

                case 60470: // VMO60470_InvalidMotionRegion
                    return VmoResources.VMO60470;

                case 60471: // VMO60471_InvalidMotionSensitivity
                    return VmoResources.VMO60471;

                case 60472: // VMO60472_InvalidMotionDataLossTime
                    return VmoResources.VMO60472;

                case 60473: // VMO60473_InvalidMotionMergeTime
                    return VmoResources.VMO60473;

                case 60474: // VMO60474_InvalidMotionTriggerTimeSettings
                    return VmoResources.VMO60474;

                case 60475: // VMO60475_CircularMotionTriggerTimeSettings
                    return VmoResources.VMO60475;

                case 60476: // VMO60476_SelfTriggerMotionTriggerTimeSettings
                    return VmoResources.VMO60476;

                case 60477: // VMO60477_PrimarySelfTriggerMotionTriggerTimeSettings
                    return VmoResources.VMO60477;

                case 60480: // VMO60480_EventTrigger_UnknownEventRuleStrategyValue
                    return VmoResources.VMO60480;

                case 60481: // VMO60481_EventTrigger_FAILED_ObjectReferencedByTrigger
                    {
                        var p_Id = databaseError.ExtractString("Id");

                        var p_Name = databaseError.ExtractString("Name");
                        parameters = new[] { (0, "Id", p_Id), (1, "Name", p_Name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO60481,
                            p_Id,
                            p_Name);
                    }

                case 60482: // VMO60482_EventTriggerDelete_FAILED_EventTriggerReferencedByQueryProfile
                    {
                        var p_Name = databaseError.ExtractString("Name");
                        parameters = new[] { (0, "Name", p_Name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO60482,
                            p_Name);
                    }

                case 60483: // VMO60483_GenericEventTriggerConfigurationIsTooLarge
                    return VmoResources.VMO60483;

                case 60484: // VMO60484_EventTrigger_Obsolete_ManagementServer
                    {
                        var p_IDEventType = databaseError.ExtractString("IDEventType");
                        parameters = new[] { (0, "IDEventType", p_IDEventType) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO60484,
                            p_IDEventType);
                    }

                case 60501: // VMO60501_EventTrigger_ObsoletePropertyRemoved
                    return VmoResources.VMO60501;

                case 60502: // VMO60502_EventTrigger_ObsoletePropertyConvertedToDefault
                    return VmoResources.VMO60502;

                case 60510: // VMO60510_SMTPCommunicationException_FailedToConnectToSMTPServer
                    {
                        var p_address = databaseError.ExtractString("address");
                        var p_name = databaseError.ExtractString("name");
                        var p_exceptionMessage = databaseError.ExtractString("exceptionMessage");
                        parameters = new[]
                            { (0, "address", p_address), (1, "name", p_name), (2, "exceptionMessage", p_exceptionMessage) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO60510,
                            p_address,
                            p_name,
                            p_exceptionMessage);
                    }

                case 60511: // VMO60511_SMTPCommunicationException_FailedToAuthenticateWithSMTPServer
                    {
                        var p_address = databaseError.ExtractString("address");
                        var p_name = databaseError.ExtractString("name");
                        parameters = new[] { (0, "address", p_address), (1, "name", p_name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO60511,
                            p_address,
                            p_name);
                    }

                case 60512: // VMO60512_EventTrigger_ActionPropertyIsNotValidForSubject
                    return VmoResources.VMO60512;

                case 60513: // VMO60513_EventTrigger_ActionPropertyContainsInvalidCID
                    return VmoResources.VMO60513;

                case 60514: // VMO60514_EventTrigger_ActionSetShortTimeProfileUsedAsTrigger
                    return VmoResources.VMO60514;

                case 60515: // VMO60515_EventTrigger_ActionSetShortTimeProfileWithConflictingEndTimes
                    return VmoResources.VMO60515;

                case 60516: // VMO60516_EventTrigger_ActionSetShortTimeProfileIsReferencedInMultiplePropertiesOfType
                    return VmoResources.VMO60516;

                case 60517: // VMO60517_EventTrigger_TimeProfileIsNotAsymmetricAndDoesNotHaveAnEndTime
                    return VmoResources.VMO60517;

                case 60518: // VMO60518_PropertiesDoNotMatchTheNumberOfElements
                    return VmoResources.VMO60518;

                case 60519: // VMO60519_EventTrigger_UnknownObjectType
                    return VmoResources.VMO60519;

                case 60520: // VMO60520_EventTrigger_Exception
                    {
                        var p_error = databaseError.ExtractString("error");
                        parameters = new[] { (0, "error", p_error) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO60520,
                            p_error);
                    }

                case 60521: // VMO60521_EventTriggerActionTypeCustomEventReferencesAnIllegalCustomEventByName
                    return VmoResources.VMO60521;

                case 60530: // VMO60530_EventTriggerActionTypeCustomEventReferencesDeletedCustomEvent
                    return VmoResources.VMO60530;

                case 60531: // VMO60531_EventTriggerActionTypeCustomEventReferencesACustomEventMarkedForDeletionByName
                    return VmoResources.VMO60531;

                case 60601: // VMO60601_GenericEvent_EventNameHasBeenDeleted
                    {
                        var p_name = databaseError.ExtractString("name");
                        parameters = new[] { (0, "name", p_name) };
                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60601, p_name);
                    }

                case 60602: // VMO60602_GenericEvent_EventNameIsInUse
                    {
                        var p_name = databaseError.ExtractString("name");
                        parameters = new[] { (0, "name", p_name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO60602,
                            p_name);
                    }

                case 60603: // VMO60603_GenericEvent_PrimaryKeyMissing
                    {
                        var p_pkid = databaseError.ExtractString("pkid");
                        parameters = new[] { (0, "pkid", p_pkid) };
                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60603, p_pkid);
                    }

                case 60604: // VMO60604_GenericEvent_PrimaryKeyAlreadyExists
                    {
                        var p_pkid = databaseError.ExtractString("pkid");
                        parameters = new[] { (0, "pkid", p_pkid) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO60604,
                            p_pkid);
                    }

                case 60605: // VMO60605_GenericEvent_EventIsCurrentlyInUse
                    {
                        var p_name = databaseError.ExtractString("name");
                        parameters = new[] { (0, "name", p_name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO60605,
                            p_name);
                    }

                case 60611: // VMO60611_GenericEvent_IncorrectName
                    {
                        var p_name = databaseError.ExtractString("name");
                        parameters = new[] { (0, "name", p_name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO60611,
                            p_name);
                    }

                case 60612: // VMO60612_GenericEvent_IllegalName
                    {
                        var p_name = databaseError.ExtractString("name");
                        parameters = new[] { (0, "name", p_name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO60612,
                            p_name);
                    }

                case 60613: // VMO60613_GenericEvent_IntegrityViolationPrimaryKey
                    {
                        var p_pkid = databaseError.ExtractString("pkid");
                        parameters = new[] { (0, "pkid", p_pkid) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO60613,
                            p_pkid);
                    }

                case 60614: // VMO60614_GenericEvent_IntegrityViolationPrimaryKeyAlreadyExists
                    {
                        var p_pkid = databaseError.ExtractString("pkid");
                        parameters = new[] { (0, "pkid", p_pkid) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO60614,
                            p_pkid);
                    }

                case 60615: // VMO60615_GenericEvent_NotFound
                    {
                        var p_Id = databaseError.ExtractString("Id");
                        parameters = new[] { (0, "Id", p_Id) };
                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60615, p_Id);
                    }

                case 60616: // VMO60616_GenericEvent_EmptyName
                    return VmoResources.VMO60616;

                case 60630: // VMO60630_GenericEventDataSource_EventNameHasBeenDeleted
                    return VmoResources.VMO60630;

                case 60631: // VMO60631_GenericEventDataSource_EventNameIsInUse
                    return VmoResources.VMO60631;

                case 60632: // VMO60632_GenericEventDataSource_PrimaryKeyMissing
                    return VmoResources.VMO60632;

                case 60633: // VMO60633_GenericEventDataSource_PrimaryKeyAlreadyExists
                    return VmoResources.VMO60633;

                case 60634: // VMO60634_GenericEventDataSource_EventIsCurrentlyInUse
                    return VmoResources.VMO60634;

                case 60635: // VMO60635_GenericEventDataSource_IncorrectName
                    return VmoResources.VMO60635;

                case 60636: // VMO60636_GenericEventDataSource_IllegalName
                    return VmoResources.VMO60636;

                case 60637: // VMO60637_GenericEventDataSource_IntegrityViolationPrimaryKey
                    return VmoResources.VMO60637;

                case 60638: // VMO60638_GenericEventDataSource_IntegrityViolationPrimaryKeyAlreadyExists
                    return VmoResources.VMO60638;

                case 60650: // VMO60650_GenericEventDataSource_NotFound
                    return VmoResources.VMO60650;

                case 60651: // VMO60651_GenericEventDataSource_EmptyName
                    return VmoResources.VMO60651;

                case 60660: // VMO60660_GenericEventDataSource_DataSourceNotFound
                    return VmoResources.VMO60660;

                case 60661: // VMO60661_GenericEventDataSource_DataSourceNameIsInUse
                    return VmoResources.VMO60661;

                case 60701: // VMO60701_VMO_NewEventDataLossError
                    {
                        var p_name = databaseError.ExtractString("name");
                        parameters = new[] { (0, "name", p_name) };
                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60701, p_name);
                    }

                case 60702: // VMO60702_VMO_OldEventDataLossError
                    return VmoResources.VMO60702;

                case 60703: // VMO60703_VMO_FixedInternalErrorToBeReleased
                    {
                        var p_name = databaseError.ExtractString("name");
                        parameters = new[] { (0, "name", p_name) };
                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60703, p_name);
                    }

                case 60704: // VMO60704_VMO_DeletedEvent
                    return VmoResources.VMO60704;

                case 60705: // VMO60705_VMO_PropertyRemovedFromNewEvent
                    return VmoResources.VMO60705;

                case 61000: // VMO61000_SoftwareLicense_ALREADY_EXISTS
                    return VmoResources.VMO61000;

                case 61001: // VMO61001_SoftwareLicense_ACTIVATION_FAILED
                    return VmoResources.VMO61001;

                case 61002: // VMO61002_SoftwareLicense_INSTALL_FAILED
                    return VmoResources.VMO61002;

                case 61003: // VMO61003_SoftwareLicense_GET_REQUEST_FAILED
                    return VmoResources.VMO61003;

                case 61004: // VMO61004_SoftwareLicense_GET_KEY_FAILED
                    return VmoResources.VMO61004;

                case 61005: // VMO61005_SOFTWARE_LICENSE_DEPLOYMENT_NOT_SUPPORTED
                    return VmoResources.VMO61005;

                case 61006: // VMO61006_SoftwareLicense__FAILED_DELETE_LAST_SYSTEM_SOFTWARE_LICENSE
                    {
                        var p_Name = databaseError.ExtractString("Name");
                        parameters = new[] { (0, "Name", p_Name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO61006,
                            p_Name);
                    }

                case 61007: // VMO61007_SoftwareLicense__FAILED_GET_ACTIVATION_FILE_NAME_NOT_SYSTEM
                    {
                        var p_Name = databaseError.ExtractString("Name");
                        parameters = new[] { (0, "Name", p_Name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO61007,
                            p_Name);
                    }

                case 61008: // VMO61008_SoftwareLicense__FAILED_INSERT_LICENSE_NOT_SYSTEM
                    return VmoResources.VMO61008;

                case 61009: // VMO61009_SoftwareLicense_DEACTIVATION_FAILED
                    {
                        var p_Name = databaseError.ExtractString("Name");
                        parameters = new[] { (0, "Name", p_Name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO61009,
                            p_Name);
                    }

                case 61010: // VMO61010_SoftwareLicense_INVALID_DOMAIN
                    {
                        var p_domain = databaseError.ExtractString("domain");
                        parameters = new[] { (0, "domain", p_domain) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO61010,
                            p_domain);
                    }

                case 61011: // VMO61011_SoftwareLicense_NOT_YOURS
                    return VmoResources.VMO61011;

                case 61012: // VMO61012_SoftwareLicense_FAILED_LOCKDOWN
                    return VmoResources.VMO61012;

                case 61013: // VMO61013_SoftwareLicense_LICENSE_ID_NOT_FOUND
                    return VmoResources.VMO61013;

                case 61015: // VMO61015_SoftwareLicense__FILL_SLC_FAILED
                    return VmoResources.VMO61015;

                case 61021: // VMO61021_SoftwareLicense_FAILED_APPLICATION_NOT_DEPLOYED
                    return VmoResources.VMO61021;

                case 61022: // VMO61022_SoftwareLicense_COMPLETE_COMMAND_FAILED
                    {
                        var p_command = databaseError.ExtractString("command");
                        var p_status = databaseError.ExtractString("status");
                        parameters = new[] { (0, "command", p_command), (1, "status", p_status) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO61022,
                            p_command,
                            p_status);
                    }

                case 61023: // VMO61023_SoftwareLicense_FAILED_UNINSTALL_LAST_SYSTEM_LICENSE
                    return VmoResources.VMO61023;

                case 61024: // VMO61024_SoftwareLicense_ACTIVATION_SERVER_NOT_REACHABLE
                    return VmoResources.VMO61024;

                case 61025: // VMO61025_SoftwareLicense_ACTIVATION_SERVER_NOT_FOUND
                    return VmoResources.VMO61025;

                case 61026: // VMO61026_SoftwareLicense_ACTIVATION_SERVER_NOT_FOUND_PROXY
                    return VmoResources.VMO61026;

                case 61027: // VMO61027_SoftwareLicense_ACTIVATION_SERVER_NOT_FOUND_NETWORK
                    return VmoResources.VMO61027;

                case 61028: // VMO61028_SoftwareLicense_ACTIVATION_KEY_LOOKUP_FAILED
                    return VmoResources.VMO61028;

                case 61029: // VMO61029_SoftwareLicense_ACTIVATION_KEY_NOT_FOUND
                    return VmoResources.VMO61029;

                case 61030: // VMO61030_SoftwareLicense_ACTIVATION_LIMIT_REACHED_EXCEPTION
                    return VmoResources.VMO61030;

                case 61031: // VMO61031_SoftwareLicense_ACTIVATION_CONNECTION_FAILED
                    return VmoResources.VMO61031;

                case 61032: // VMO61032_SoftwareLicense_ACTIVATION_DEACTIVATION_ERROR
                    return VmoResources.VMO61032;

                case 61033: // VMO61033_SoftwareLicense_FAILED_LOCKDOWN_MASTER_SITE
                    return VmoResources.VMO61033;

                case 61034: // VMO61034_SoftwareLicense_FAILED_NOT_SYSTEM_LICENSE
                    return VmoResources.VMO61034;

                case 61035: // VMO61035_SoftwareLicense_FAILED_NO_CHANGE_NOT_SYSTEM_LICENSE
                    return VmoResources.VMO61035;

                case 61100: // VMO61100_SoftwareLicense_FAILED_CertificationApp_License_NotInstalled
                    return VmoResources.VMO61100;

                case 61103: // VMO61103_SoftwareLicense_FAILED_ValidateLicenseEdition_LicenseExpired
                    return VmoResources.VMO61103;

                case 61104: // VMO61104_SoftwareLicense_FAILED_ValidateLicenseEdition_LicenseMaybeChanged
                    return VmoResources.VMO61104;

                case 61105: // VMO61105_SoftwareLicense_FAILED_ValidateLicenseEdition_LicenseEditionMismatch
                    return VmoResources.VMO61105;

                case 61106: // VMO61106_SoftwareLicense_FAILED_ValidateLicenseEdition_LicenseMissing
                    return VmoResources.VMO61106;

                case 61107: // VMO61107_SoftwareLicense_FAILED_ValidateLicenseEdition_InvalidLicenseType
                    return VmoResources.VMO61107;

                case 61108: // VMO61108_SoftwareLicense_FAILED_ValidateLicenseEdition_InvalidProductVersion
                    {
                        var p_Name = databaseError.ExtractString("Name");
                        parameters = new[] { (0, "Name", p_Name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO61108,
                            p_Name);
                    }

                case 61109: // VMO61109_SoftwareLicense_FAILED_ValidateLicenseEdition_InvalidCertificationMetricsVersion
                    return VmoResources.VMO61109;

                case 61110: // VMO61110_SoftwareLicense_FAILED_ValidateLicenseEdition_InvalidComplianceMetricsVersion
                    return VmoResources.VMO61110;

                case 62001: // VMO62001_VideoOS_Install_FAILED_CAST_DB_VERSION
                    return VmoResources.VMO62001;

                case 62002: // VMO62002_VideoOS_Install_FAILED_NOT_FOUND_MASTERDB_SET
                    return VmoResources.VMO62002;

                case 62003: // VMO62003_VideoOS_Install_FAILED_LinkedSiteCAType_Set
                    return VmoResources.VMO62003;

                case 62004: // VMO62004_VideoOS_Install_FAILED_Database_Not_Found
                    return VmoResources.VMO62004;

                case 62005: // VMO62005_LoginDatabaseDelete_FAILED_DELETE_CURRENT_USER
                    return VmoResources.VMO62005;

                case 62006: // VMO62006_LoginDatabaseDelete_FAILED_DOMAIN_ADMIN
                    return VmoResources.VMO62006;

                case 62007: // VMO62007_LoginDatabase_FAILED_CA_WINDOWS_USER
                    return VmoResources.VMO62007;

                case 62008: // VMO62008_LoginDatabase_FAILED_LoginProviderId_Not_Found
                    return VmoResources.VMO62008;

                case 62010: // VMO62010_LoginDatabase_FAILED_SID_IN_USE
                    {
                        var p_argumentName = databaseError.ExtractString("argumentName");
                        var p_sid = databaseError.ExtractString("sid");
                        parameters = new[] { (0, "argumentName", p_argumentName), (1, "sid", p_sid) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO62010,
                            p_argumentName,
                            p_sid);
                    }

                case 62011: // VMO62011_LoginDatabase_FAILED_UNKNOWN_ACTION
                    {
                        var p_argumentName = databaseError.ExtractString("argumentName");
                        var p_action = databaseError.ExtractString("action");
                        parameters = new[] { (0, "argumentName", p_argumentName),
                            (1, "action", p_action) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO62011,
                            p_argumentName,
                            p_action);
                    }

                case 62012: // VMO62012_LoginDatabase_FAILED_UNKNOWN_CLASSID
                    {
                        var p_argumentName = databaseError.ExtractString("argumentName");
                        var p_classId = databaseError.ExtractString("classId");
                        parameters = new[] { (0, "argumentName", p_argumentName), (1, "classId", p_classId) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO62012,
                            p_argumentName,
                            p_classId);
                    }

                case 62013: // VMO62013_LoginDatabase_FAILED_CIRCULAR_DEPENDENCY
                    {
                        var p_argumentName = databaseError.ExtractString("argumentName");
                        var p_sid = databaseError.ExtractString("sid");
                        parameters = new[] { (0, "argumentName", p_argumentName), (1, "sid", p_sid) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO62013,
                            p_argumentName,
                            p_sid);
                    }

                case 62014: // VMO62014_LoginDatabase_FAILED_BUILTIN_CLAIM_IN_USE
                    {
                        var p_name = databaseError.ExtractString("name");
                        parameters = new[] { (0, "name", p_name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO62014,
                            p_name);
                    }

                case 62015: // VMO62015_LoginDatabase_FAILED_USERGROUP_NOT_FOUND
                    {
                        var p_name = databaseError.ExtractString("name");
                        parameters = new[] { (0, "name", p_name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO62015,
                            p_name);
                    }

                case 62016: // VMO62016_LoginDatabase_FAILED_SID_NOT_FOUND
                    {
                        var p_sid = databaseError.ExtractString("sid");
                        parameters = new[] { (0, "sid", p_sid) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO62016,
                            p_sid);
                    }

                case 62017: // VMO62017_LoginDatabase_FAILED_USER_NOT_MEMBER_OF_GROUP
                    return VmoResources.VMO62017;

                case 62018: // VMO62018_LoginDatabase_FAILED_INVALID_DOMAIN
                    {
                        var p_domain = databaseError.ExtractString("domain");
                        parameters = new[] { (0, "domain", p_domain) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO62018,
                            p_domain);
                    }

                case 62019: // VMO62019_LoginDatabase_FAILED_INVALID_SQL_NAME
                    {
                        var p_argumentName = databaseError.ExtractString("argumentName");
                        parameters = new[] { (0, "argumentName", p_argumentName) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO62019,
                            p_argumentName);
                    }

                case 62020: // VMO62020_LoginDatabase_FAILED_ARGUMENT_NAME_REQUIRED
                    {
                        var p_argumentName = databaseError.ExtractString("argumentName");
                        parameters = new[] { (0, "argumentName", p_argumentName) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO62020,
                            p_argumentName);
                    }

                case 62021: // VMO62021_LoginDatabase_FAILED_INVALID_CLAIM_VALUE
                    {
                        var p_argumentName = databaseError.ExtractString("argumentName");
                        parameters = new[] { (0, "argumentName", p_argumentName) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO62021,
                            p_argumentName);
                    }

                case 62022: // VMO62022_LoginDatabase_FAILED_INVALID_CLAIM_OID
                    {
                        var p_argumentName = databaseError.ExtractString("argumentName");
                        parameters = new[] { (0, "argumentName", p_argumentName) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO62022,
                            p_argumentName);
                    }

                case 62023: // VMO62023_LoginDatabase_FAILED_CLAIM_IS_BUILDIN
                    {
                        var p_argumentName = databaseError.ExtractString("argumentName");
                        var p_name = databaseError.ExtractString("name");
                        parameters = new[] { (0, "argumentName", p_argumentName), (1, "name", p_name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO62023,
                            p_argumentName,
                            p_name);
                    }

                case 62024: // VMO62024_LoginDatabase_FAILED_USERGROUP_NOT_CHANGEABLE
                    {
                        var p_argumentName = databaseError.ExtractString("argumentName");
                        parameters = new[] { (0, "argumentName", p_argumentName) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO62024,
                            p_argumentName);
                    }

                case 62025: // VMO62025_LoginDatabase_FAILED_GROUPS_NOT_CHANGEABLE
                    {
                        var p_argumentName = databaseError.ExtractString("argumentName");
                        parameters = new[] { (0, "argumentName", p_argumentName) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO62025,
                            p_argumentName);
                    }

                case 62026: // VMO62026_LoginDatabase_FAILED_CLAIMS_NOT_CHANGEABLE
                    {
                        var p_argumentName = databaseError.ExtractString("argumentName");
                        parameters = new[] { (0, "argumentName", p_argumentName) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO62026,
                            p_argumentName);
                    }

                case 62027: // VMO62027_LoginDatabase_FAILED_CLAIM_VALUE_DELIMITER_ERROR
                    return VmoResources.VMO62027;

                case 62500: // VMO62500_LoginDatabase_FAILED_INVALID_ARGUMENT_TYPE
                    return VmoResources.VMO62500;

                case 63007: // VMO63007_VMO_InvalidAlarmConfigFile
                    {
                        var p_Name = databaseError.ExtractString("Name");
                        parameters = new[] { (0, "Name", p_Name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO63007,
                            p_Name);
                    }

                case 63008: // VMO63008_VMO_LoadAlarmConfigFileFailed
                    {
                        var p_file = databaseError.ExtractString("file");
                        var p_error = databaseError.ExtractString("error");
                        parameters = new[] { (0, "file", p_file), (1, "error", p_error) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO63008,
                            p_file,
                            p_error);
                    }

                case 63009: // VMO63009_InvalidCustomEventDataSourceType
                    return VmoResources.VMO63009;

                case 63010: // VMO63010_UnknownEventNotificationType
                    return VmoResources.VMO63010;

                case 63011: // VMO63011_InvalidEventNotificationDataType
                    return VmoResources.VMO63011;

                case 63012: // VMO63012_UnknownEventNotificationValueType
                    return VmoResources.VMO63012;

                case 63013: // VMO63013_EventNotificationValueRequired
                    return VmoResources.VMO63013;

                case 63014: // VMO63014_DuplicateKeyGenericEventDataSourceProperty
                    return VmoResources.VMO63014;

                case 63015: // VMO63015_InvalidAlarmConfigFile
                    {
                        var p_eventTypeName = databaseError.ExtractString("eventTypeName");
                        parameters = new[] { (0, "eventTypeName", p_eventTypeName) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO63015,
                            p_eventTypeName);
                    }

                case 63016: // VMO63016_LicenseError
                    {
                        var p_FeatureName = databaseError.ExtractString("FeatureName");
                        parameters = new[] { (0, "FeatureName", p_FeatureName) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO63016,
                            p_FeatureName);
                    }

                case 64000: // VMO64000_VideoOSClientEdition_FAILED_LOGS_REQUIRED
                    return VmoResources.VMO64000;

                case 64001: // VMO64001_VideoOSClientEdition_FAILED_AUDIO_REQUIRED
                    return VmoResources.VMO64001;

                case 64002: // VMO64002_VideoOSClientEdition_FAILED_AUDIO_SERVER_REQUIRED
                    return VmoResources.VMO64002;

                case 64003: // VMO64003_VideoOSClientEdition_FAILED_SPEAKER_CHANNEL_REQUIRED
                    return VmoResources.VMO64003;

                case 64004: // VMO64004_VideoOSClientEdition_FAILED_SPEAKER_REQUIRED
                    return VmoResources.VMO64004;

                case 64005: // VMO64005_VideoOSClientEdition_FAILED_MICROPHONE_CHANNEL_REQUIRED
                    return VmoResources.VMO64005;

                case 64006: // VMO64006_VideoOSClientEdition_FAILED_MICROPHONE_REQUIRED
                    return VmoResources.VMO64006;

                case 64007: // VMO64007_VideoOSClientEdition_FAILED_EVENTS_REQUIRED
                    return VmoResources.VMO64007;

                case 64008: // VMO64008_VideoOSClientEdition_FAILED_METADATA_REQUIRED
                    return VmoResources.VMO64008;

                case 64009: // VMO64009_VideoOSClientEdition_FAILED_DIRECTX_REQUIRED
                    return VmoResources.VMO64009;

                case 64010: // VMO64010_VideoOSClientEdition_FAILED_LPR_REQUIRED
                    return VmoResources.VMO64010;

                case 64011: // VMO64011_VideoOSClientEdition_FAILED_BALLOON_TO_PIN_REQUIRED
                    return VmoResources.VMO64011;

                case 64012: // VMO64012_VideoOSClientEdition_FAILED_AUDIO_SOURCE_REQUIRED
                    return VmoResources.VMO64012;

                case 64013: // VMO64013_VideoOSClientEdition_FAILED_SERIAL_SOURCE_REQUIRED
                    return VmoResources.VMO64013;

                case 64014: // VMO64014_VideoOSClientEdition_FAILED_DATAPROTECTION_REQUIRED
                    return VmoResources.VMO64014;

                case 64015: // VMO64015_VideoOSClientEdition_FAILED_REMOTE_CONTROL_REQUIRED
                    return VmoResources.VMO64015;

                case 64016: // VMO64016_VideoOSClientEdition_FAILED_MOBILE_REQUIRED
                    return VmoResources.VMO64016;

                case 64017: // VMO64017_VideoOSClientEdition_FAILED_NEW_APPEARANCE_REQUIRED
                    return VmoResources.VMO64017;

                case 64018: // VMO64018_VideoOSClientEdition_FAILED_IV_IMPORT_REQUIRED
                    return VmoResources.VMO64018;

                case 64019: // VMO64019_VideoOSClientEdition_FAILED_IV_IMPORT_LEVEL_REQUIRED
                    return VmoResources.VMO64019;

                case 64020: // VMO64020_VideoOSClientEdition_FAILED_SEQUENCING_REQUIRED
                    return VmoResources.VMO64020;

                case 64021: // VMO64021_VideoOSClientEdition_FAILED_TIMEINDEPENDENTPLAYBACK_REQUIRED
                    return VmoResources.VMO64021;

                case 64022: // VMO64022_VideoOSClientEdition_FAILED_EXPORT_REQUIRED
                    return VmoResources.VMO64022;

                case 64023: // VMO64023_VideoOSClientEdition_FAILED_PLAYER_ADDON_REQUIRED
                    {
                        var p_SmartClientOEMName = databaseError.ExtractString("SmartClientOEMName");
                        parameters = new[] { (0, "SmartClientOEMName", p_SmartClientOEMName) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO64023,
                            p_SmartClientOEMName);
                    }

                case 64024: // VMO64024_VideoOSClientEdition_FAILED_NOT_UPGRADEABLE_REQUIRED
                    return VmoResources.VMO64024;

                case 64025: // VMO64025_VideoOSClientEdition_FAILED_EDIT_SYNC_REQUIRED
                    return VmoResources.VMO64025;

                case 64026: // VMO64026_VideoOSClientEdition_FAILED_DYNAMIC_TIMELINE_SYNC_REQUIRED
                    return VmoResources.VMO64026;

                case 64027: // VMO64027_VideoOSClientEdition_FAILED_DRAG_DROP_SEQUENCING_REQUIRED
                    return VmoResources.VMO64027;

                case 64028: // VMO64028_VideoOSClientEdition_FAILED_REMOVE_VIEW_ITEM_REQUIRED
                    return VmoResources.VMO64028;

                case 64029: // VMO64029_VideoOSClientEdition_FAILED_IV_RESTRICTION_REQUIRED
                    return VmoResources.VMO64029;

                case 64030: // VMO64030_VideoOSClientEdition_FAILED_FORCE_DISCONNECT_REQUIRED
                    return VmoResources.VMO64030;

                case 64031: // VMO64031_VideoOSClientEdition_FAILED_AUTO_CLOSE_REQUIRED
                    return VmoResources.VMO64031;

                case 64032: // VMO64032_VideoOSClientEdition_FAILED_DETACHED_PLAYBACK_REQUIRED
                    return VmoResources.VMO64032;

                case 64033: // VMO64033_VideoOSClientEdition_FAILED_VIDEO_WALL_REQUIRED
                    return VmoResources.VMO64033;

                case 64034: // VMO64034_VideoOSClientEdition_FAILED_CUSTOM_PLAYER_ADDON_REQUIRED
                    {
                        var p_SmartClientOEMName = databaseError.ExtractString("SmartClientOEMName");
                        parameters = new[] { (0, "SmartClientOEMName", p_SmartClientOEMName) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO64034,
                            p_SmartClientOEMName);
                    }

                case 64035: // VMO64035_VideoOSClientEdition_FAILED_PART_VIEW_REQUIRED
                    return VmoResources.VMO64035;

                case 64036: // VMO64036_VideoOSClientEdition_FAILED_FULL_SCREEN_MULTI_SCREEN_QUERY_REQUIRED
                    return VmoResources.VMO64036;

                case 64037: // VMO64037_VideoOSClientEdition_FAILED_REORDERING_PLAYBACK_SPEED_REQUIRED
                    return VmoResources.VMO64037;

                case 64038: // VMO64038_VideoOSClientEdition_FAILED_TILE_MODE_WITH_FIXED_ASPECT_RATIO_REQUIRED
                    return VmoResources.VMO64038;

                case 64039: // VMO64039_VideoOSClientEdition_FAILED_IMAGE_QUALITY_REQUIRED
                    return VmoResources.VMO64039;

                case 64040: // VMO64040_VideoOSClientEdition_FAILED_FRAME_RATE_REQUIRED
                    return VmoResources.VMO64040;

                case 64041: // VMO64041_VideoOSClientEdition_FAILED_REPLICATION_OF_SETTINGS_REQUIRED
                    return VmoResources.VMO64041;

                case 64042: // VMO64042_VideoOSClientEdition_FAILED_DT_TRANSCODING_REQUIRED
                    return VmoResources.VMO64042;

                case 64043: // VMO64043_VideoOSClientEdition_FAILED_DT_ZOOMING_REQUIRED
                    return VmoResources.VMO64043;

                case 64050: // VMO64050_VideoOSClientEdition_FAILED_MOTIONSEARCH_INVALID_AREA_SELECTION_REQUIRED
                    return VmoResources.VMO64050;

                case 64051: // VMO64051_VideoOSClientEdition_FAILED_MOTIONSEARCH_LICENSE_REQUIRED
                    return VmoResources.VMO64051;

                case 64052: // VMO64052_VideoOSClientEdition_FAILED_ALARM_INDICATION_ON_MAPS_REQUIRED
                    return VmoResources.VMO64052;

                case 64053: // VMO64053_VideoOSClientEdition_FAILED_OEM_ICP_REQUIRED
                    {
                        var p_OemIcpName = databaseError.ExtractString("OemIcpName");
                        parameters = new[] { (0, "OemIcpName", p_OemIcpName) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO64053,
                            p_OemIcpName);
                    }

                case 64054: // VMO64054_VideoOSClientEdition_FAILED_INTELLOK_EDITION_REQUIRED
                    return VmoResources.VMO64054;

                case 64055: // VMO64055_VideoOSClientEdition_FAILED_WORKSPACE_REQUIRED
                    return VmoResources.VMO64055;

                case 64056: // VMO64056_VideoOSClientEdition_FAILED_SEND_TO_OTHER_WORKSPACES_REQUIRED
                    return VmoResources.VMO64056;

                case 64057: // VMO64057_VideoOSClientEdition_FAILED_LPR_TEXTONVIDEO_REQUIRED
                    return VmoResources.VMO64057;

                case 64058: // VMO64058_VideoOSClientEdition_FAILED_LPR_TEXTONVIDEO_AND_BALLOON_REQUIRED
                    return VmoResources.VMO64058;

                case 64059: // VMO64059_VideoOSClientEdition_FAILED_METADATA_ON_PIN_OVERLAY_REQUIRED
                    return VmoResources.VMO64059;

                case 64060: // VMO64060_VideoOS_Client_FAILED_EDITION_HOTSPOTS_REQUIRED
                    return VmoResources.VMO64060;

                case 64100: // VMO64100_VideoOS_XPCA_FAILED_DeviceAlreadyListedWith3rdPartyDevice
                    {
                        var p_name = databaseError.ExtractString("name");
                        parameters = new[] { (0, "name", p_name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO64100,
                            p_name);
                    }

                case 64101: // VMO64101_VideoOS_XPCA_FAILED_InformationEntered_IsNotValid
                    return VmoResources.VMO64101;

                case 64102: // VMO64102_VideoOS_XPCA_FAILED_TimeOutForConfigurationCollectorHasBeenReached
                    return VmoResources.VMO64102;

                case 64103: // VMO64103_VideoOS_XPCA_FAILED_Pkid_IsNotInDevicesList
                    {
                        var p_name = databaseError.ExtractString("name");
                        parameters = new[] { (0, "name", p_name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO64103,
                            p_name);
                    }

                case 64104: // VMO64104_VideoOS_XPCA_FAILED_SomeCommandInProgressCanNotStartListing
                    return VmoResources.VMO64104;

                case 64105: // VMO64105_VMO_XPCA_FAILED_ConfigurationTaskElementsExceededCollectorLimit
                    return VmoResources.VMO64105;

                case 65000: // VMO65000_Role_FAILED_CONSISTENCY_ERROR
                    {
                        var p_Status = databaseError.ExtractString("Status");
                        var p_Namespace = databaseError.ExtractString("Namespace");
                        var p_ID = databaseError.ExtractString("ID");
                        parameters = new[] { (0, "Status", p_Status), (1, "Namespace", p_Namespace),
                            (2, "ID", p_ID) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO65000,
                            p_Status,
                            p_Namespace,
                            p_ID);
                    }

                case 65001: // VMO65001_Role_FAILED_RESOURCE_ERROR
                    {
                        var p_Status = databaseError.ExtractString("Status");
                        var p_Namespace = databaseError.ExtractString("Namespace");
                        var p_ID = databaseError.ExtractString("ID");
                        parameters = new[] { (0, "Status", p_Status), (1, "Namespace", p_Namespace),
                            (2, "ID", p_ID) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO65001,
                            p_Status,
                            p_Namespace,
                            p_ID);
                    }

                case 65002: // VMO65002_Role_FAILED_NAME_ERROR
                    return VmoResources.VMO65002;

                case 65003: // VMO65003_Role_FAILED_INVALID_ARGUMENT_ERROR
                    return VmoResources.VMO65003;

                case 65004: // VMO65004_Role_FAILED_NO_DB_CHANGE_ERROR
                    return VmoResources.VMO65004;

                case 65005: // VMO65005_Role_FAILED_DUPLICATED_ROLE_NAME
                    {
                        var p_Name = databaseError.ExtractString("Name");
                        parameters = new[] { (0, "Name", p_Name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO65005,
                            p_Name);
                    }

                case 65006: // VMO65006_Role_FAILED_DUPLICATED_ROLE_ID
                    {
                        var p_Value = databaseError.ExtractString("Value");
                        var p_Name = databaseError.ExtractString("Name");
                        parameters = new[] { (0, "Value", p_Value), (1, "Name", p_Name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO65006,
                            p_Value,
                            p_Name);
                    }

                case 65007: // VMO65007_EventTrigger_FAILED_IDPu_TOKENID_BADPARAM
                    {
                        var p_Message = databaseError.ExtractString("Message");
                        parameters = new[] { (0, "Message", p_Message) };
                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO65007, p_Message);
                    }

                case 65008: // VMO65008_Role_FAILED_UPGRADE_DEFAULT_ROLES_MISSING
                    {
                        var p_Name = databaseError.ExtractString("Name");
                        parameters = new[] { (0, "Name", p_Name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO65008,
                            p_Name);
                    }

                case 65009: // VMO65009_Role_FAILED_UPGRADE_WRONG_UPGRADE_SEQUENCE
                    return VmoResources.VMO65009;

                case 65010: // VMO65010_Role_FAILED_UPGRADE_INVALID_RESOURCE_ERROR
                    return VmoResources.VMO65010;

                case 65011: // VMO65011_Role_FAILED_TIME_PROFILE_NOT_OFFSPRING
                    {
                        var p_IDTimeProfile = databaseError.ExtractString("IDTimeProfile");
                        parameters = new[] { (0, "IDTimeProfile", p_IDTimeProfile) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO65011,
                            p_IDTimeProfile);
                    }

                case 65012: // VMO65012_Role_FAILED_SERVICE_ACCOUNT_NO_MAC_ADDRESS
                    {
                        var p_macaddress = databaseError.ExtractString("macaddress");
                        parameters = new[] { (0, "macaddress", p_macaddress) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO65012,
                            p_macaddress);
                    }

                case 65013: // VMO65013_Role_FAILED_SERVICE_ACCOUNT_NOT_UNIQUE
                    {
                        var p_id = databaseError.ExtractString("id");
                        parameters = new[] { (0, "id", p_id) };
                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO65013, p_id);
                    }

                case 65014: // VMO65014_Role_FAILED_DEVICE_AUTO_RESOLVE_NOT_ALLOWED
                    {
                        var p_id = databaseError.ExtractString("id");
                        parameters = new[] { (0, "id", p_id) };
                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO65014, p_id);
                    }

                case 65015: // VMO65015_Role_FAILED_HARDWARE_AUTO_RESOLVE_NOT_ALLOWED
                    {
                        var p_id = databaseError.ExtractString("id");
                        parameters = new[] { (0, "id", p_id) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO65015,
                            p_id);
                    }

                case 65016: // VMO65016_Role_FAILED_OBJECTTYPE_NOT_SUPPORTED
                    return VmoResources.VMO65016;

                case 65017: // VMO65017_Role_FAILED_DRIVERNUMBER_NOT_UNIQUE
                    {
                        var p_drivernumber = databaseError.ExtractString("drivernumber");
                        parameters = new[] { (0, "drivernumber", p_drivernumber) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO65017,
                            p_drivernumber);
                    }

                case 65018: // VMO65018_Role_FAILED_INVALID_RESOURCE_ERROR_REMOVE_FROM_DB
                    {
                        var p_id = databaseError.ExtractString("id");
                        parameters = new[] { (0, "id", p_id) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO65018,
                            p_id);
                    }

                case 65019: // VMO65019_Role_FAILED_BUILTIN_ROLE_ID_NOT_EXISTS
                    {
                        var p_id = databaseError.ExtractString("id");
                        parameters = new[] { (0, "id", p_id) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO65019,
                            p_id);
                    }

                case 65020: // VMO65020_Role_FAILED_BUILTIN_ROLE_NOT_UNIQUE
                    {
                        var p_id = databaseError.ExtractString("id");
                        parameters = new[] { (0, "id", p_id) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO65020,
                            p_id);
                    }

                case 65021: // VMO65021_OperationalPolicy_INSERT_FAILED_DUPLICATED_NAME
                    return VmoResources.VMO65021;

                case 65022: // VMO65022_OperationalPolicy_DELETE_FAILED_UNKNOWN_POLICY
                    return VmoResources.VMO65022;

                case 66000: // VMO66000_PrivacyMask_FAILED_PRIVACY_MASKS_NOT_SUPPORTED
                    {
                        var p_name = databaseError.ExtractString("name");
                        parameters = new[] { (0, "name", p_name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO66000,
                            p_name);
                    }

                case 66001: // VMO66001_PrivacyMask_FAILED_INVALID_ITEM_COUNT
                    {
                        var p_name = databaseError.ExtractString("name");
                        parameters = new[] { (0, "name", p_name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO66001,
                            p_name);
                    }

                case 66002: // VMO66002_PrivacyMask_FAILED_INVALID_ITEM_X
                    {
                        var p_name = databaseError.ExtractString("name");
                        parameters = new[] { (0, "name", p_name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO66002,
                            p_name);
                    }

                case 66003: // VMO66003_PrivacyMask_FAILED_INVALID_ITEM_Y
                    {
                        var p_name = databaseError.ExtractString("name");
                        parameters = new[] { (0, "name", p_name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO66003,
                            p_name);
                    }

                case 66004: // VMO66004_PrivacyMask_FAILED_INVALID_ITEM_WIDTH
                    {
                        var p_name = databaseError.ExtractString("name");
                        parameters = new[] { (0, "name", p_name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO66004,
                            p_name);
                    }

                case 66005: // VMO66005_PrivacyMask_FAILED_INVALID_ITEM_HEIGHT
                    {
                        var p_name = databaseError.ExtractString("name");
                        parameters = new[] { (0, "name", p_name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO66005,
                            p_name);
                    }

                case 66006: // VMO66006_PrivacyMask_FAILED_TOO_MANY_ITEMS
                    {
                        var p_name = databaseError.ExtractString("name");
                        parameters = new[] { (0, "name", p_name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO66006,
                            p_name);
                    }

                case 66007: // VMO66007_PrivacyMask_FAILED_UNSUPPORTED_ASPECT_RATIO
                    {
                        var p_name = databaseError.ExtractString("name");
                        parameters = new[] { (0, "name", p_name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO66007,
                            p_name);
                    }

                case 66008: // VMO66008_PrivacyMask_FAILED_DEVICE_OFFLINE
                    {
                        var p_name = databaseError.ExtractString("name");
                        parameters = new[] { (0, "name", p_name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO66008,
                            p_name);
                    }

                case 66009: // VMO66009_PrivacyMask_FAILED_INVALID_ITEM_TRUE_WIDTH
                    {
                        var p_name = databaseError.ExtractString("name");
                        parameters = new[] { (0, "name", p_name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO66009,
                            p_name);
                    }

                case 66010: // VMO66010_PrivacyMask_FAILED_INVALID_ITEM_TRUE_HEIGHT
                    {
                        var p_name = databaseError.ExtractString("name");
                        parameters = new[] { (0, "name", p_name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO66010,
                            p_name);
                    }

                case 66011: // VMO66011_EventTrigger_PrivacyMaskListIsEmpty
                    {
                        var p_name = databaseError.ExtractString("name");
                        parameters = new[] { (0, "name", p_name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO66011,
                            p_name);
                    }

                case 66012: // VMO66012_PrivacyMask_FAILED_NOT_READY
                    {
                        var p_name = databaseError.ExtractString("name");
                        parameters = new[] { (0, "name", p_name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO66012,
                            p_name);
                    }

                case 66013: // VMO66013_PrivacyMask_FAILED_INVALID_ITEM_TRUE_X
                    {
                        var p_name = databaseError.ExtractString("name");
                        parameters = new[] { (0, "name", p_name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO66013,
                            p_name);
                    }

                case 66014: // VMO66014_PrivacyMask_FAILED_INVALID_ITEM_TRUE_Y
                    {
                        var p_name = databaseError.ExtractString("name");
                        parameters = new[] { (0, "name", p_name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO66014,
                            p_name);
                    }

                case 66015: // VMO66015_PrivacyMask_FAILED_DEVICE_OFFLINE
                    {
                        var p_name = databaseError.ExtractString("name");
                        parameters = new[] { (0, "name", p_name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO66015,
                            p_name);
                    }

                case 66016: // VMO66016_PrivacyMask_FAILED_UPDATE_UNKNOWN_DEVICE
                    {
                        var p_name = databaseError.ExtractString("name");
                        parameters = new[] { (0, "name", p_name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO66016,
                            p_name);
                    }

                case 66017: // VMO66017_PrivacyMask_FAILED_DELETE_UNKNOWN_DEVICE
                    {
                        var p_name = databaseError.ExtractString("name");
                        parameters = new[] { (0, "name", p_name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO66017,
                            p_name);
                    }

                case 66018: // VMO66018_PrivacyMask_FAILED_READ_UNKNOWN_DEVICE
                    {
                        var p_name = databaseError.ExtractString("name");
                        parameters = new[] { (0, "name", p_name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO66018,
                            p_name);
                    }

                case 66019: // VMO66019_PrivacyMask_FAILED_NO_CHANGE_UNKNOWN_DEVICE
                    {
                        var p_name = databaseError.ExtractString("name");
                        parameters = new[] { (0, "name", p_name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO66019,
                            p_name);
                    }

                case 66020: // VMO66020_PrivacyMask_FAILED_INVALID_ITEM_EXTRAPOLATED_X
                    {
                        var p_name = databaseError.ExtractString("name");
                        parameters = new[] { (0, "name", p_name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO66020,
                            p_name);
                    }

                case 66030: // VMO66030_PrivacyMask_FAILED_NON_PRIVACY_MASK_CAHCED_KEY_VALUE
                    return VmoResources.VMO66030;

                case 66031: // VMO66031_PrivacyMask_FAILED_INVALID_CACHED_KEY_VALUE
                    return VmoResources.VMO66031;

                case 66032: // VMO66032_PrivacyMask_FAILED_INVALID_CACHED_RANDOM_ID
                    return VmoResources.VMO66032;

                case 66033: // VMO66033_PrivacyMask_FAILED_UNSUPPORTED_POSITIONS
                    return VmoResources.VMO66033;

                case 66034: // VMO66034_PrivacyMask_FAILED_DRIVER_PRIVACY_MASK
                    return VmoResources.VMO66034;

                case 66035: // VMO66035_PrivacyMask_InvalidCodewordCode
                    {
                        var p_minHardwarePasswordLength = databaseError.ExtractString("minHardwarePasswordLength");
                        var p_maxHardwarePasswordLength = databaseError.ExtractString("maxHardwarePasswordLength");
                        parameters = new[]
                            { (0, "minHardwarePasswordLength", p_minHardwarePasswordLength),
                            (1, "maxHardwarePasswordLength", p_maxHardwarePasswordLength) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO66035,
                            p_minHardwarePasswordLength,
                            p_maxHardwarePasswordLength);
                    }

                case 66040: // VMO66040_PrivacyMask_FAILED_UNSUPPORTED_SIZE
                    return VmoResources.VMO66040;

                case 66050: // VMO66050_PrivacyMask_FAILED_INVALID_CODEWORD_HASH
                    return VmoResources.VMO66050;

                case 66051: // VMO66051_PrivacyMask_FAILED_INVALID_RELOCKER_CUSTODIAN
                    return VmoResources.VMO66051;

                case 66052: // VMO66052_PrivacyMask_FAILED_INVALID_CHARACTERISTICS_BIN
                    return VmoResources.VMO66052;

                case 66101: // VMO66101_Archive_FAILED_SRF_TIMEOUT_ERROR
                    return VmoResources.VMO66101;

                case 66102: // VMO66102_Archive_FAILED_DELETE_HARDWARE
                    return VmoResources.VMO66102;

                case 66103: // VMO66103_Archive_FAILED_STORAGE_PATH
                    return VmoResources.VMO66103;

                case 66104: // VMO66104_Archive_FAILED_STORAGE_INVALID_PATH
                    return VmoResources.VMO66104;

                case 66105: // VMO66105_Archive_FAILED_STORAGE_RETENTION_NO_LESS_THAN_SOURCE
                    return VmoResources.VMO66105;

                case 66106: // VMO66106_Archive_FAILED_STORAGE_PATH_USED_CONCURRENTLY
                    return VmoResources.VMO66106;

                case 66107: // VMO66107_Archive_FAILED_STORAGE_PATH_USED_BY_DATABASE
                    return VmoResources.VMO66107;

                case 66108: // VMO66108_Archive_FAILED_STORAGE_PATH_USED_IN_DATABASE
                    return VmoResources.VMO66108;

                case 66109: // VMO66109_Archive_FAILED_STORAGE_PATH_USED_CONCURRENTLY
                    return VmoResources.VMO66109;

                case 66110: // VMO66110_Archive_FAILED_STORAGE_INVALID_STORAGE_COLLECTION

                    return VmoResources.VMO66110;

                case 66111: // VMO66111_Archive_FAILED_STORAGE_STORAGE_LOCKED_DOWN
                    return VmoResources.VMO66111;

                case 66112: // VMO66112_Archive_FAILED_STORAGE_STORAGE_RETENTION_TIME_VIOLATION
                    return VmoResources.VMO66112;

                case 66113: // VMO66113_VMO_Install_WARNING_FAILED_NO_MBR_CONFIGURED_FOR_STORAGE
                    return VmoResources.VMO66113;

                case 66114: // VMO66114_VideoOS_Uninstall_FAILED_InstanceStillUsedByStreamClient
                    return VmoResources.VMO66114;

                case 66115: // VMO66115_RecordingServer_FAILED_LowerVersionRecordingServer

                    return VmoResources.VMO66115;

                case 67001: // VMO67001_Database_IsRunningAtStartup
                    return VmoResources.VMO67001;

                case 67002: // VMO67002_FailedToDeleteDatabase
                    {
                        var p_name = databaseError.ExtractString("name");
                        parameters = new[] { (0, "name", p_name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO67002,
                            p_name);
                    }

                case 67003: // VMO67003_FailedToCreateDatabase
                    {
                        var p_name = databaseError.ExtractString("name");
                        parameters = new[] { (0, "name", p_name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO67003,
                            p_name);
                    }

                case 67004: // VMO67004_CommunicationException_FailedToConnectToBackupClient
                    {
                        var p_address = databaseError.ExtractString("address");
                        var p_name = databaseError.ExtractString("name");
                        var p_exceptionMessage = databaseError.ExtractString("exceptionMessage");
                        parameters = new[]
                            { (0, "address", p_address), (1, "name", p_name), (2, "exceptionMessage", p_exceptionMessage) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO67004,
                            p_address,
                            p_name,
                            p_exceptionMessage);
                    }

                case 67005: // VMO67005_CommunicationException_FailedToAuthenticateWithBackupServer
                    {
                        var p_address = databaseError.ExtractString("address");
                        var p_name = databaseError.ExtractString("name");
                        parameters = new[] { (0, "address", p_address), (1, "name", p_name) };

                        return string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            VmoResources.VMO67005,
                            p_address,
                            p_name);
                    }

                case 67006: // VMO67006_CommunicationException_FailedToOpenConfiguration
                    return VmoResources.VMO67006;

                case 67007: // VMO67007_CommunicationException_FailedToSaveActionConfiguration
                    return VmoResources.VMO67007;

                case 67008: // VMO67008_CommunicationException_FailedToSaveConfiguration
                    return VmoResources.VMO67008;

                case 67009: // VMO67009_CommunicationException_FailedToGetFolderSize
                    return VmoResources.VMO67009;

                case 67010: // VMO67010_ExportConfiguration_NoDatabaseTablePresent
                    {
                        var p_message = databaseError.ExtractString("message");
                        parameters = new[] { (0, "message", p_message) };
                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO67010, p_message);
                    }

                case 67011: // VMO67011_CommunicationException_FailedToConnectToSubSite
                    return VmoResources.VMO67011;

                case 67012: // VMO67012_CommunicationException_FailedToConnectToSubSiteServicePort
                    return VmoResources.VMO67012;

                case 67013: // VMO67013_CommunicationException_FailedToConnectToSubSiteMetadataPort
                    return VmoResources.VMO67013;

                case 67014: // VMO67014_CommunicationException_FailedToAuthenticateWithSubSiteBackupServer
                    return VmoResources.VMO67014;

                case 67015: // VMO67015_CommunicationException_FailedToGetMasterSiteConfiguration
                    return VmoResources.VMO67015;

                case 67016: // VMO67016_CommunicationException_SubSiteAccessUnauthorized
                    return VmoResources.VMO67016;

                case 67017: // VMO67017_CommunicationException_SubSiteMigrationPermissionError
                    return VmoResources.VMO67017;

                case 68000: // VMO68000_Device_FAILED_DATA_PROTECTION
                    return VmoResources.VMO68000;

                case 69000: // VMO69000_TimeProfiles_HasRecordingSchedule
                    return VmoResources.VMO69000;

                default:
                    var message =
                        string.Format(System.Globalization.CultureInfo.InvariantCulture, "SQL error code not supported. Error: {0}, Message: {1}",
                            databaseError.Number, databaseError.Message);

                    throw new InvalidOperationException(message);
            }
        }

        /// <summary>
        /// This method extracts a string from a dirty deep SQL error.
        /// </summary>
        /// <remarks>The passed "insert string" is value which is embedded into the VMO error message replacing the element in the SQL message contained between two '%' symbols.
        /// This means that the parameter must be passed without any leading or trailing '%' symbols.
        /// </remarks>
        /// <param name="databaseError">The database error object.</param>
        /// <param name="key">The name of the embedded value being extracted.</param>
        /// <returns>The extracted string.</returns>
        public static string ExtractString(this DatabaseError databaseError, string key)
        {
            // ok first delimit the string, we are looking for the pattern
            // "xxxxxx%KEY=value%yyyyyyyy" and we are extracting 'value'.

            var delimiter = "%" + key + "=";
            var indexOfBeginString = databaseError.Message.IndexOf(delimiter, StringComparison.CurrentCultureIgnoreCase);

            if (indexOfBeginString == -1)
            {
                return string.Empty;
            }

            var indexOfEndString = databaseError.Message.IndexOf("%", indexOfBeginString + 1, StringComparison.CurrentCultureIgnoreCase);

            if (indexOfEndString == -1)
            {
                return string.Empty;
            }

            // ok, we have found what we need.
            return databaseError.Message.Substring(indexOfBeginString + delimiter.Length, indexOfEndString - (indexOfBeginString + delimiter.Length));
        }
    }
}
