namespace VideoOS.Management.Server
{
    using System;
    using System.CodeDom.Compiler;
    using System.Globalization;
    using System.Linq;
    using Properties;
    using VideoOS.Utilities.Database;

    /// <summary>
    /// Add code generation to 'DatabaseError' to translate SQL error codes into usable error messages.
    /// </summary>
    [GeneratedCode("GenerateSqlErrorExtensions", "0.0.0.0")]
    internal static class DatabaseErrorExtensions
    {
        /// <summary>
        /// Format the message contained in the associated <see cref="databaseError"/>.
        /// </summary>
        /// <param name="databaseError">The error to format.</param>
        /// <returns>A formatted error.</returns>
        public static string FormatMessage(this DatabaseError databaseError)
        {
            return databaseError.FormatMessage(out var _);
        }

        /// <summary>
        /// Format the message contained in the associated <see cref="databaseError"/>.
        /// </summary>
        /// <param name="databaseError">The error to format.</param>
        /// <param name="parameters">Additional parameters to include in the exception (if any).</param>
        /// <returns>A formatted error.</returns>
        public static string FormatMessage(this DatabaseError databaseError, out System.Collections.Generic.IEnumerable<(int order, string key, string value)> parameters)
        {
            if (databaseError == null)
                throw new ArgumentNullException(nameof(databaseError));

            parameters = Enumerable.Empty<(int order, string key, string value)>();

            switch (databaseError.Number)
            {
                case 60000:
                    return VmoResources.VMO60000;
                case 60001:
                    {
                        var Name = databaseError.ExtractString("Name");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60001, Name);
                    }
                case 60002:
                    {
                        var IDRole = databaseError.ExtractString("IDRole");
                        parameters = new (int order, string key, string value)[] { (0, "IDRole", IDRole) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60002, IDRole);
                    }
                case 60003:
                    {
                        var Name = databaseError.ExtractString("Name");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60003, Name);
                    }
                case 60004:
                    {
                        var IDRole = databaseError.ExtractString("IDRole");
                        parameters = new (int order, string key, string value)[] { (0, "IDRole", IDRole) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60004, IDRole);
                    }
                case 60005:
                    return VmoResources.VMO60005;
                case 60006:
                    {
                        var IDRole = databaseError.ExtractString("IDRole");
                        parameters = new (int order, string key, string value)[] { (0, "IDRole", IDRole) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60006, IDRole);
                    }
                case 60007:
                    {
                        var RoleName = databaseError.ExtractString("RoleName");
                        var MemberName = databaseError.ExtractString("MemberName");
                        parameters = new (int order, string key, string value)[] { (0, "RoleName", RoleName), (1, "MemberName", MemberName) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60007, RoleName, MemberName);
                    }
                case 60008:
                    return VmoResources.VMO60008;
                case 60009:
                    {
                        var Name = databaseError.ExtractString("Name");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60009, Name);
                    }
                case 60010:
                    return VmoResources.VMO60010;
                case 60011:
                    {
                        var MemberSid = databaseError.ExtractString("MemberSid");
                        parameters = new (int order, string key, string value)[] { (0, "MemberSid", MemberSid) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60011, MemberSid);
                    }
                case 60012:
                    {
                        var IDObject = databaseError.ExtractString("IDObject");
                        parameters = new (int order, string key, string value)[] { (0, "IDObject", IDObject) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60012, IDObject);
                    }
                case 60013:
                    {
                        var IDAction = databaseError.ExtractString("IDAction");
                        parameters = new (int order, string key, string value)[] { (0, "IDAction", IDAction) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60013, IDAction);
                    }
                case 60014:
                    {
                        var Name = databaseError.ExtractString("Name");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60014, Name);
                    }
                case 60015:
                    {
                        var Name = databaseError.ExtractString("Name");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60015, Name);
                    }
                case 60016:
                    {
                        var IDObject = databaseError.ExtractString("IDObject");
                        parameters = new (int order, string key, string value)[] { (0, "IDObject", IDObject) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60016, IDObject);
                    }
                case 60017:
                    {
                        var IDClass = databaseError.ExtractString("IDClass");
                        parameters = new (int order, string key, string value)[] { (0, "IDClass", IDClass) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60017, IDClass);
                    }
                case 60018:
                    {
                        var IDParentObject = databaseError.ExtractString("IDParentObject");
                        parameters = new (int order, string key, string value)[] { (0, "IDParentObject", IDParentObject) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60018, IDParentObject);
                    }
                case 60019:
                    {
                        var IDParentObject = databaseError.ExtractString("IDParentObject");
                        var IDObject = databaseError.ExtractString("IDObject");
                        parameters = new (int order, string key, string value)[] { (0, "IDParentObject", IDParentObject), (1, "IDObject", IDObject) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60019, IDParentObject, IDObject);
                    }
                case 60020:
                    {
                        var Name = databaseError.ExtractString("Name");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60020, Name);
                    }
                case 60021:
                    {
                        var IDObject = databaseError.ExtractString("IDObject");
                        parameters = new (int order, string key, string value)[] { (0, "IDObject", IDObject) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60021, IDObject);
                    }
                case 60022:
                    return VmoResources.VMO60022;
                case 60023:
                    {
                        var IDClass = databaseError.ExtractString("IDClass");
                        parameters = new (int order, string key, string value)[] { (0, "IDClass", IDClass) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60023, IDClass);
                    }
                case 60024:
                    {
                        var IDObject = databaseError.ExtractString("IDObject");
                        var IDAction = databaseError.ExtractString("IDAction");
                        var IDUser = databaseError.ExtractString("IDUser");
                        parameters = new (int order, string key, string value)[] { (0, "IDObject", IDObject), (1, "IDAction", IDAction), (2, "IDUser", IDUser) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60024, IDObject, IDAction, IDUser);
                    }
                case 60025:
                    {
                        var nameOfDb = databaseError.ExtractString("name");
                        var recordingServerName = databaseError.ExtractString("recordingServerName");
                        parameters = new (int order, string key, string value)[] { (0, "name", nameOfDb), (1, "recordingServerName", recordingServerName) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60025, nameOfDb, recordingServerName);
                    }
                case 60026:
                    {
                        var nameOfDb = databaseError.ExtractString("Name");
                        var recordingServerName = databaseError.ExtractString("recordingServerName");
                        parameters = new (int order, string key, string value)[] { (0, "Name", nameOfDb), (1, "recordingServerName", recordingServerName) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60026, nameOfDb, recordingServerName);
                    }
                case 60027:
                    return VmoResources.VMO60027;
                case 60028:
                    return VmoResources.VMO60028;
                case 60029:
                    return VmoResources.VMO60029;
                case 60030:
                    {
                        var IDParentGroup = databaseError.ExtractString("IDParentGroup");
                        parameters = new (int order, string key, string value)[] { (0, "IDParentGroup", IDParentGroup) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60030, IDParentGroup);
                    }
                case 60031:
                    {
                        var Name = databaseError.ExtractString("Name");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60031, Name);
                    }
                case 60032:
                    {
                        var IDFailoverGroup = databaseError.ExtractString("IDFailoverGroup");
                        parameters = new (int order, string key, string value)[] { (0, "IDFailoverGroup", IDFailoverGroup) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60032, IDFailoverGroup);
                    }
                case 60033:
                    {
                        var Name = databaseError.ExtractString("Name");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60033, Name);
                    }
                case 60034:
                    {
                        var IDFailoverGroup = databaseError.ExtractString("IDFailoverGroup");
                        parameters = new (int order, string key, string value)[] { (0, "IDFailoverGroup", IDFailoverGroup) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60034, IDFailoverGroup);
                    }
                case 60035:
                    return VmoResources.VMO60035;
                case 60036:
                    return VmoResources.VMO60036;
                case 60037:
                    {
                        var Name = databaseError.ExtractString("Name");
                        var groupName = databaseError.ExtractString("groupName");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name), (1, "groupName", groupName) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60037, Name, groupName);
                    }
                case 60038:
                    {
                        var IDFailoverGroup = databaseError.ExtractString("IDFailoverGroup");
                        parameters = new (int order, string key, string value)[] { (0, "IDFailoverGroup", IDFailoverGroup) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60038, IDFailoverGroup);
                    }
                case 60039:
                    {
                        var IDFailoverServer = databaseError.ExtractString("IDFailoverServer");
                        parameters = new (int order, string key, string value)[] { (0, "IDFailoverServer", IDFailoverServer) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60039, IDFailoverServer);
                    }
                case 60040:
                    {
                        var Name = databaseError.ExtractString("Name");
                        var groupName = databaseError.ExtractString("groupName");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name), (1, "groupName", groupName) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60040, Name, groupName);
                    }
                case 60041:
                    {
                        var IDTargetGroup = databaseError.ExtractString("IDTargetGroup");
                        parameters = new (int order, string key, string value)[] { (0, "IDTargetGroup", IDTargetGroup) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60041, IDTargetGroup);
                    }
                case 60042:
                    {
                        var targetGroupName = databaseError.ExtractString("targetGroupName");
                        var failoverServerName = databaseError.ExtractString("failoverServerName");
                        parameters = new (int order, string key, string value)[] { (0, "targetGroupName", targetGroupName), (1, "failoverServerName", failoverServerName) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60042, targetGroupName, failoverServerName);
                    }
                case 60043:
                    return VmoResources.VMO60043;
                case 60044:
                    {
                        var IDEventType = databaseError.ExtractString("IDEventType");
                        parameters = new (int order, string key, string value)[] { (0, "IDEventType", IDEventType) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60044, IDEventType);
                    }
                case 60045:
                    return VmoResources.VMO60045;
                case 60046:
                    return VmoResources.VMO60046;
                case 60047:
                    return VmoResources.VMO60047;
                case 60048:
                    {
                        var IDFailoverServer = databaseError.ExtractString("IDFailoverServer");
                        parameters = new (int order, string key, string value)[] { (0, "IDFailoverServer", IDFailoverServer) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60048, IDFailoverServer);
                    }
                case 60049:
                    {
                        var nameOfDb = databaseError.ExtractString("Name");
                        var recordingServerName = databaseError.ExtractString("recordingServerName");
                        parameters = new (int order, string key, string value)[] { (0, "Name", nameOfDb), (1, "recordingServerName", recordingServerName) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60049, nameOfDb, recordingServerName);
                    }
                case 60050:
                    {
                        var nameOfDb = databaseError.ExtractString("Name");
                        var recordingServerName = databaseError.ExtractString("recordingServerName");
                        parameters = new (int order, string key, string value)[] { (0, "Name", nameOfDb), (1, "recordingServerName", recordingServerName) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60050, nameOfDb, recordingServerName);
                    }
                case 60051:
                    return VmoResources.VMO60051;
                case 60052:
                    return VmoResources.VMO60052;
                case 60053:
                    return VmoResources.VMO60053;
                case 60054:
                    return VmoResources.VMO60054;
                case 60055:
                    {
                        var Name = databaseError.ExtractString("Name");
                        var groupName = databaseError.ExtractString("groupName");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name), (1, "groupName", groupName) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60055, Name, groupName);
                    }
                case 60056:
                    return VmoResources.VMO60056;
                case 60057:
                    return VmoResources.VMO60057;
                case 60058:
                    return VmoResources.VMO60058;
                case 60059:
                    return VmoResources.VMO60059;
                case 60060:
                    return VmoResources.VMO60060;
                case 60061:
                    {
                        var Name = databaseError.ExtractString("Name");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60061, Name);
                    }
                case 60062:
                    return VmoResources.VMO60062;
                case 60063:
                    return VmoResources.VMO60063;
                case 60064:
                    return VmoResources.VMO60064;
                case 60065:
                    return VmoResources.VMO60065;
                case 60066:
                    return VmoResources.VMO60066;
                case 60067:
                    return VmoResources.VMO60067;
                case 60068:
                    return VmoResources.VMO60068;
                case 60069:
                    {
                        var IDRecorderPlugin = databaseError.ExtractString("IDRecorderPlugin");
                        var IDDevice = databaseError.ExtractString("IDDevice");
                        parameters = new (int order, string key, string value)[] { (0, "IDRecorderPlugin", IDRecorderPlugin), (1, "IDDevice", IDDevice) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60069, IDRecorderPlugin, IDDevice);
                    }
                case 60070:
                    {
                        var IDRecorderPlugin = databaseError.ExtractString("IDRecorderPlugin");
                        var IDDeviceTemplate = databaseError.ExtractString("IDDeviceTemplate");
                        parameters = new (int order, string key, string value)[] { (0, "IDRecorderPlugin", IDRecorderPlugin), (1, "IDDeviceTemplate", IDDeviceTemplate) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60070, IDRecorderPlugin, IDDeviceTemplate);
                    }
                case 60071:
                    return VmoResources.VMO60071;
                case 60072:
                    return VmoResources.VMO60072;
                case 60073:
                    return VmoResources.VMO60073;
                case 60074:
                    return VmoResources.VMO60074;
                case 60075:
                    return VmoResources.VMO60075;
                case 60076:
                    return VmoResources.VMO60076;
                case 60077:
                    return VmoResources.VMO60077;
                case 60078:
                    return VmoResources.VMO60078;
                case 60079:
                    return VmoResources.VMO60079;
                case 60080:
                    return VmoResources.VMO60080;
                case 60081:
                    return VmoResources.VMO60081;
                case 60082:
                    return VmoResources.VMO60082;
                case 60083:
                    return VmoResources.VMO60083;
                case 60084:
                    return VmoResources.VMO60084;
                case 60085:
                    return VmoResources.VMO60085;
                case 60086:
                    return VmoResources.VMO60086;
                case 60087:
                    {
                        var Name = databaseError.ExtractString("Name");
                        var groupName = databaseError.ExtractString("groupName");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name), (1, "groupName", groupName) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60087, Name, groupName);
                    }
                case 60088:
                    return VmoResources.VMO60088;
                case 60089:
                    return VmoResources.VMO60089;
                case 60090:
                    return VmoResources.VMO60090;
                case 60091:
                    return VmoResources.VMO60091;
                case 60092:
                    return VmoResources.VMO60092;
                case 60093:
                    return VmoResources.VMO60093;
                case 60094:
                    return VmoResources.VMO60094;
                case 60095:
                    return VmoResources.VMO60095;
                case 60096:
                    return VmoResources.VMO60096;
                case 60097:
                    return VmoResources.VMO60097;
                case 60098:
                    return VmoResources.VMO60098;
                case 60099:
                    return VmoResources.VMO60099;
                case 60100:
                    return VmoResources.VMO60100;
                case 60101:
                    return VmoResources.VMO60101;
                case 60102:
                    {
                        var Name = databaseError.ExtractString("Name");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60102, Name);
                    }
                case 60103:
                    {
                        var Name = databaseError.ExtractString("Name");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60103, Name);
                    }
                case 60104:
                    {
                        var Name = databaseError.ExtractString("Name");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60104, Name);
                    }
                case 60105:
                    return VmoResources.VMO60105;
                case 60106:
                    return VmoResources.VMO60106;
                case 60107:
                    return VmoResources.VMO60107;
                case 60108:
                    {
                        var Name = databaseError.ExtractString("Name");
                        var GroupName = databaseError.ExtractString("GroupName");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name), (1, "GroupName", GroupName) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60108, Name, GroupName);
                    }
                case 60109:
                    return VmoResources.VMO60109;
                case 60110:
                    return VmoResources.VMO60110;
                case 60111:
                    {
                        var Name = databaseError.ExtractString("Name");
                        var GroupName = databaseError.ExtractString("GroupName");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name), (1, "GroupName", GroupName) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60111, Name, GroupName);
                    }
                case 60112:
                    return VmoResources.VMO60112;
                case 60113:
                    return VmoResources.VMO60113;
                case 60114:
                    return VmoResources.VMO60114;
                case 60115:
                    return VmoResources.VMO60115;
                case 60116:
                    {
                        var Name = databaseError.ExtractString("Name");
                        var GroupName = databaseError.ExtractString("GroupName");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name), (1, "GroupName", GroupName) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60116, Name, GroupName);
                    }
                case 60117:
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
                case 60123:
                    {
                        var Name = databaseError.ExtractString("Name");
                        var GroupName = databaseError.ExtractString("GroupName");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name), (1, "GroupName", GroupName) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60123, Name, GroupName);
                    }
                case 60124:
                    return VmoResources.VMO60124;
                case 60125:
                    return VmoResources.VMO60125;
                case 60126:
                    return VmoResources.VMO60126;
                case 60127:
                    return VmoResources.VMO60127;
                case 60128:
                    return VmoResources.VMO60128;
                case 60129:
                    return VmoResources.VMO60129;
                case 60130:
                    return VmoResources.VMO60130;
                case 60131:
                    return VmoResources.VMO60131;
                case 60132:
                    return VmoResources.VMO60132;
                case 60133:
                    return VmoResources.VMO60133;
                case 60134:
                    return VmoResources.VMO60134;
                case 60135:
                    return VmoResources.VMO60135;
                case 60136:
                    return VmoResources.VMO60136;
                case 60137:
                    return VmoResources.VMO60137;
                case 60138:
                    return VmoResources.VMO60138;
                case 60139:
                    return VmoResources.VMO60139;
                case 60140:
                    return VmoResources.VMO60140;
                case 60141:
                    return VmoResources.VMO60141;
                case 60142:
                    return VmoResources.VMO60142;
                case 60143:
                    return VmoResources.VMO60143;
                case 60144:
                    return VmoResources.VMO60144;
                case 60145:
                    return VmoResources.VMO60145;
                case 60146:
                    return VmoResources.VMO60146;
                case 60147:
                    return VmoResources.VMO60147;
                case 60148:
                    return VmoResources.VMO60148;
                case 60149:
                    return VmoResources.VMO60149;
                case 60150:
                    return VmoResources.VMO60150;
                case 60151:
                    return VmoResources.VMO60151;
                case 60152:
                    return VmoResources.VMO60152;
                case 60153:
                    return VmoResources.VMO60153;
                case 60154:
                    return VmoResources.VMO60154;
                case 60155:
                    {
                        var nameOfDeviceInUseByTimeProfile = databaseError.ExtractString("Name");
                        parameters = new (int order, string key, string value)[] { (0, "Name", nameOfDeviceInUseByTimeProfile) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60155, nameOfDeviceInUseByTimeProfile);
                    }
                case 60156:
                    {
                        var Name = databaseError.ExtractString("Name");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60156, Name);
                    }
                case 60157:
                    return VmoResources.VMO60157;
                case 60158:
                    return VmoResources.VMO60158;
                case 60159:
                    return VmoResources.VMO60159;
                case 60160:
                    {
                        var Name = databaseError.ExtractString("Name");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60160, Name);
                    }
                case 60161:
                    return VmoResources.VMO60161;
                case 60162:
                    {
                        var maxItems = databaseError.ExtractString("maxItems");
                        parameters = new (int order, string key, string value)[] { (0, "maxItems", maxItems) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60162, maxItems);
                    }
                case 60163:
                    return VmoResources.VMO60163;
                case 60164:
                    return VmoResources.VMO60164;
                case 60165:
                    return VmoResources.VMO60165;
                case 60166:
                    return VmoResources.VMO60166;
                case 60167:
                    return VmoResources.VMO60167;
                case 60168:
                    return VmoResources.VMO60168;
                case 60169:
                    return VmoResources.VMO60169;
                case 60174:
                    return VmoResources.VMO60174;
                case 60175:
                    return VmoResources.VMO60175;
                case 60176:
                    return VmoResources.VMO60176;
                case 60177:
                    return VmoResources.VMO60177;
                case 60178:
                    return VmoResources.VMO60178;
                case 60179:
                    return VmoResources.VMO60179;
                case 60180:
                    return VmoResources.VMO60180;
                case 60181:
                    return VmoResources.VMO60181;
                case 60182:
                    return VmoResources.VMO60182;
                case 60183:
                    return VmoResources.VMO60183;
                case 60184:
                    return VmoResources.VMO60184;
                case 60185:
                    return VmoResources.VMO60185;
                case 60186:
                    return VmoResources.VMO60186;
                case 60187:
                    return VmoResources.VMO60187;
                case 60188:
                    return VmoResources.VMO60188;
                case 60189:
                    return VmoResources.VMO60189;
                case 60190:
                    return VmoResources.VMO60190;
                case 60191:
                    return VmoResources.VMO60191;
                case 60192:
                    return VmoResources.VMO60192;
                case 60193:
                    {
                        var Name = databaseError.ExtractString("Name");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60193, Name);
                    }
                case 60194:
                    {
                        var Name = databaseError.ExtractString("Name");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60194, Name);
                    }
                case 60195:
                    {
                        var Name = databaseError.ExtractString("Name");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60195, Name);
                    }
                case 60196:
                    {
                        var Name = databaseError.ExtractString("Name");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60196, Name);
                    }
                case 60197:
                    return VmoResources.VMO60197;
                case 60198:
                    return VmoResources.VMO60198;
                case 60199:
                    return VmoResources.VMO60199;
                case 60200:
                    {
                        var name = databaseError.ExtractString("name");
                        parameters = new (int order, string key, string value)[] { (0, "name", name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60200, name);
                    }
                case 60201:
                    return VmoResources.VMO60201;
                case 60202:
                    {
                        var name = databaseError.ExtractString("name");
                        parameters = new (int order, string key, string value)[] { (0, "name", name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60202, name);
                    }
                case 60203:
                    return VmoResources.VMO60203;
                case 60204:
                    {
                        var name = databaseError.ExtractString("name");
                        var videoWallName = databaseError.ExtractString("videoWallName");
                        parameters = new (int order, string key, string value)[] { (0, "name", name), (1, "videoWallName", videoWallName) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60204, name, videoWallName);
                    }
                case 60205:
                    return VmoResources.VMO60205;
                case 60206:
                    {
                        var name = databaseError.ExtractString("name");
                        var videoWallName = databaseError.ExtractString("videoWallName");
                        parameters = new (int order, string key, string value)[] { (0, "name", name), (1, "videoWallName", videoWallName) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60206, name, videoWallName);
                    }
                case 60207:
                    return VmoResources.VMO60207;
                case 60208:
                    return VmoResources.VMO60208;
                case 60209:
                    return VmoResources.VMO60209;
                case 60210:
                    {
                        var name = databaseError.ExtractString("name");
                        var videoWallName = databaseError.ExtractString("videoWallName");
                        parameters = new (int order, string key, string value)[] { (0, "name", name), (1, "videoWallName", videoWallName) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60210, name, videoWallName);
                    }
                case 60211:
                    return VmoResources.VMO60211;
                case 60212:
                    {
                        var name = databaseError.ExtractString("name");
                        var videoWallName = databaseError.ExtractString("videoWallName");
                        parameters = new (int order, string key, string value)[] { (0, "name", name), (1, "videoWallName", videoWallName) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60212, name, videoWallName);
                    }
                case 60213:
                    return VmoResources.VMO60213;
                case 60214:
                    {
                        var Name = databaseError.ExtractString("Name");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60214, Name);
                    }
                case 60215:
                    return VmoResources.VMO60215;
                case 60216:
                    {
                        var Name = databaseError.ExtractString("Name");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60216, Name);
                    }
                case 60217:
                    return VmoResources.VMO60217;
                case 60218:
                    {
                        var Id = databaseError.ExtractString("Id");
                        parameters = new (int order, string key, string value)[] { (0, "Id", Id) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60218, Id);
                    }
                case 60219:
                    {
                        var Id = databaseError.ExtractString("Id");
                        parameters = new (int order, string key, string value)[] { (0, "Id", Id) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60219, Id);
                    }
                case 60220:
                    return VmoResources.VMO60220;
                case 60221:
                    return VmoResources.VMO60221;
                case 60222:
                    {
                        var Name = databaseError.ExtractString("Name");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60222, Name);
                    }
                case 60223:
                    return VmoResources.VMO60223;
                case 60224:
                    {
                        var Name = databaseError.ExtractString("Name");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60224, Name);
                    }
                case 60225:
                    return VmoResources.VMO60225;
                case 60226:
                    return VmoResources.VMO60226;
                case 60227:
                    return VmoResources.VMO60227;
                case 60228:
                    return VmoResources.VMO60228;
                case 60229:
                    return VmoResources.VMO60229;
                case 60230:
                    return VmoResources.VMO60230;
                case 60231:
                    return VmoResources.VMO60231;
                case 60232:
                    return VmoResources.VMO60232;
                case 60233:
                    return VmoResources.VMO60233;
                case 60234:
                    return VmoResources.VMO60234;
                case 60235:
                    return VmoResources.VMO60235;
                case 60236:
                    return VmoResources.VMO60236;
                case 60237:
                    return VmoResources.VMO60237;
                case 60238:
                    return VmoResources.VMO60238;
                case 60239:
                    return VmoResources.VMO60239;
                case 60240:
                    return VmoResources.VMO60240;
                case 60241:
                    return VmoResources.VMO60241;
                case 60242:
                    return VmoResources.VMO60242;
                case 60243:
                    return VmoResources.VMO60243;
                case 60244:
                    return VmoResources.VMO60244;
                case 60245:
                    return VmoResources.VMO60245;
                case 60246:
                    return VmoResources.VMO60246;
                case 60247:
                    return VmoResources.VMO60247;
                case 60248:
                    return VmoResources.VMO60248;
                case 60249:
                    return VmoResources.VMO60249;
                case 60250:
                    return VmoResources.VMO60250;
                case 60251:
                    return VmoResources.VMO60251;
                case 60252:
                    return VmoResources.VMO60252;
                case 60253:
                    {
                        var Name = databaseError.ExtractString("Name");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60253, Name);
                    }
                case 60254:
                    return VmoResources.VMO60254;
                case 60255:
                    return VmoResources.VMO60255;
                case 60256:
                    return VmoResources.VMO60256;
                case 60257:
                    return VmoResources.VMO60257;
                case 60258:
                    return VmoResources.VMO60258;
                case 60259:
                    return VmoResources.VMO60259;
                case 60260:
                    return VmoResources.VMO60260;
                case 60261:
                    return VmoResources.VMO60261;
                case 60262:
                    return VmoResources.VMO60262;
                case 60263:
                    return VmoResources.VMO60263;
                case 60264:
                    return VmoResources.VMO60264;
                case 60265:
                    return VmoResources.VMO60265;
                case 60266:
                    return VmoResources.VMO60266;
                case 60267:
                    return VmoResources.VMO60267;
                case 60268:
                    return VmoResources.VMO60268;
                case 60269:
                    return VmoResources.VMO60269;
                case 60270:
                    return VmoResources.VMO60270;
                case 60271:
                    return VmoResources.VMO60271;
                case 60272:
                    return VmoResources.VMO60272;
                case 60273:
                    return VmoResources.VMO60273;
                case 60274:
                    return VmoResources.VMO60274;
                case 60275:
                    return VmoResources.VMO60275;
                case 60276:
                    return VmoResources.VMO60276;
                case 60277:
                    return VmoResources.VMO60277;
                case 60278:
                    return VmoResources.VMO60278;
                case 60279:
                    return VmoResources.VMO60279;
                case 60280:
                    return VmoResources.VMO60280;
                case 60281:
                    return VmoResources.VMO60281;
                case 60282:
                    return VmoResources.VMO60282;
                case 60283:
                    return VmoResources.VMO60283;
                case 60284:
                    {
                        var msg = databaseError.ExtractString("Message");
                        parameters = new (int order, string key, string value)[] { (0, "Message", msg) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60284, msg);
                    }
                case 60285:
                    return VmoResources.VMO60285;
                case 60286:
                    {
                        var productName = databaseError.ExtractString("ProductName");
                        var productVersion = databaseError.ExtractString("ProductVersion");
                        parameters = new (int order, string key, string value)[] { (0, "ProductName", productName), (1, "ProductVersion", productVersion) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60286, productName, productVersion);
                    }
                case 60287:
                    return VmoResources.VMO60287;
                case 60288:
                    {
                        var productName = databaseError.ExtractString("ProductName");
                        var productVersion = databaseError.ExtractString("ProductVersion");
                        parameters = new (int order, string key, string value)[] { (0, "ProductName", productName), (1, "ProductVersion", productVersion) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60288, productName, productVersion);
                    }
                case 60289:
                    return VmoResources.VMO60289;
                case 60290:
                    {
                        var productName = databaseError.ExtractString("ProductName");
                        var productVersion = databaseError.ExtractString("ProductVersion");
                        parameters = new (int order, string key, string value)[] { (0, "ProductName", productName), (1, "ProductVersion", productVersion) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60290, productName, productVersion);
                    }
                case 60291:
                    return VmoResources.VMO60291;
                case 60292:
                    {
                        var productName = databaseError.ExtractString("ProductName");
                        var productVersion = databaseError.ExtractString("ProductVersion");
                        parameters = new (int order, string key, string value)[] { (0, "ProductName", productName), (1, "ProductVersion", productVersion) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60292, productName, productVersion);
                    }
                case 60293:
                    return VmoResources.VMO60293;
                case 60294:
                    return VmoResources.VMO60294;
                case 60295:
                    return VmoResources.VMO60295;
                case 60296:
                    return VmoResources.VMO60296;
                case 60297:
                    return VmoResources.VMO60297;
                case 60298:
                    return VmoResources.VMO60298;
                case 60299:
                    return VmoResources.VMO60299;
                case 60300:
                    return VmoResources.VMO60300;
                case 60301:
                    return VmoResources.VMO60301;
                case 60302:
                    return VmoResources.VMO60302;
                case 60303:
                    return VmoResources.VMO60303;
                case 60304:
                    return VmoResources.VMO60304;
                case 60305:
                    return VmoResources.VMO60305;
                case 60306:
                    return VmoResources.VMO60306;
                case 60307:
                    return VmoResources.VMO60307;
                case 60308:
                    return VmoResources.VMO60308;
                case 60309:
                    return VmoResources.VMO60309;
                case 60310:
                    return VmoResources.VMO60310;
                case 60311:
                    {
                        var FunctionName = databaseError.ExtractString("FunctionName");
                        parameters = new (int order, string key, string value)[] { (0, "FunctionName", FunctionName) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60311, FunctionName);
                    }
                case 60312:
                    return VmoResources.VMO60312;
                case 60313:
                    return VmoResources.VMO60313;
                case 60314:
                    return VmoResources.VMO60314;
                case 60315:
                    return VmoResources.VMO60315;
                case 60316:
                    return VmoResources.VMO60316;
                case 60317:
                    return VmoResources.VMO60317;
                case 60318:
                    return VmoResources.VMO60318;
                case 60319:
                    return VmoResources.VMO60319;
                case 60320:
                    {
                        var Name = databaseError.ExtractString("Name");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60320, Name);
                    }
                case 60321:
                    return VmoResources.VMO60321;
                case 60322:
                    return VmoResources.VMO60322;
                case 60323:
                    return VmoResources.VMO60323;
                case 60324:
                    return VmoResources.VMO60324;
                case 60325:
                    return VmoResources.VMO60325;
                case 60326:
                    {
                        var nameOfHardware = databaseError.ExtractString("HardwareName");
                        parameters = new (int order, string key, string value)[] { (0, "HardwareName", nameOfHardware) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60326, nameOfHardware);
                    }
                case 60327:
                    return VmoResources.VMO60327;
                case 60328:
                    return VmoResources.VMO60328;
                case 60329:
                    return VmoResources.VMO60329;
                case 60330:
                    return VmoResources.VMO60330;
                case 60331:
                    return VmoResources.VMO60331;
                case 60332:
                    return VmoResources.VMO60332;
                case 60333:
                    return VmoResources.VMO60333;
                case 60334:
                    return VmoResources.VMO60334;
                case 60335:
                    {
                        var Name = databaseError.ExtractString("Name");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60335, Name);
                    }
                case 60336:
                    return VmoResources.VMO60336;
                case 60337:
                    return VmoResources.VMO60337;
                case 60338:
                    return VmoResources.VMO60338;
                case 60339:
                    {
                        var IDHardware = databaseError.ExtractString("IDHardware");
                        var DeviceType = databaseError.ExtractString("DeviceType");
                        var DeviceIndex = databaseError.ExtractString("DeviceIndex");
                        parameters = new (int order, string key, string value)[] { (0, "IDHardware", IDHardware), (1, "DeviceType", DeviceType), (2, "DeviceIndex", DeviceIndex) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60339, IDHardware, DeviceType, DeviceIndex);
                    }
                case 60340:
                    {
                        var LoginProviderId = databaseError.ExtractString("LoginProviderId");
                        var ClaimName = databaseError.ExtractString("ClaimName");
                        parameters = new (int order, string key, string value)[] { (0, "LoginProviderId", LoginProviderId), (1, "ClaimName", ClaimName) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60340, LoginProviderId, ClaimName);
                    }
                case 60341:
                    {
                        var LoginProviderId = databaseError.ExtractString("LoginProviderId");
                        var ClaimName = databaseError.ExtractString("ClaimName");
                        parameters = new (int order, string key, string value)[] { (0, "LoginProviderId", LoginProviderId), (1, "ClaimName", ClaimName) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60341, LoginProviderId, ClaimName);
                    }
                case 60342:
                    return VmoResources.VMO60342;
                case 60343:
                    return VmoResources.VMO60343;
                case 60344:
                    return VmoResources.VMO60344;
                case 60345:
                    return VmoResources.VMO60345;
                case 60346:
                    return VmoResources.VMO60346;
                case 60347:
                    return VmoResources.VMO60347;
                case 60348:
                    {
                        var Name = databaseError.ExtractString("Name");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60348, Name);
                    }
                case 60349:
                    {
                        var DisplayName = databaseError.ExtractString("DisplayName");
                        parameters = new (int order, string key, string value)[] { (0, "DisplayName", DisplayName) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60349, DisplayName);
                    }
                case 60350:
                    return VmoResources.VMO60350;
                case 60351:
                    {
                        var Name = databaseError.ExtractString("Name");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60351, Name);
                    }
                case 60352:
                    return VmoResources.VMO60352;
                case 60353:
                    {
                        var Name = databaseError.ExtractString("Name");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60353, Name);
                    }
                case 60354:
                    return VmoResources.VMO60354;
                case 60355:
                    return VmoResources.VMO60355;
                case 60356:
                    return VmoResources.VMO60356;
                case 60357:
                    return VmoResources.VMO60357;
                case 60358:
                    return VmoResources.VMO60358;
                case 60359:
                    return VmoResources.VMO60359;
                case 60360:
                    return VmoResources.VMO60360;
                case 60361:
                    return VmoResources.VMO60361;
                case 60362:
                    return VmoResources.VMO60362;
                case 60363:
                    return VmoResources.VMO60363;
                case 60364:
                    return VmoResources.VMO60364;
                case 60365:
                    return VmoResources.VMO60365;
                case 60366:
                    {
                        var DisplayName = databaseError.ExtractString("DisplayName");
                        parameters = new (int order, string key, string value)[] { (0, "DisplayName", DisplayName) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60366, DisplayName);
                    }
                case 60367:
                    return VmoResources.VMO60367;
                case 60368:
                    return VmoResources.VMO60368;
                case 60369:
                    return VmoResources.VMO60369;
                case 60370:
                    return VmoResources.VMO60370;
                case 60371:
                    return VmoResources.VMO60371;
                case 60372:
                    return VmoResources.VMO60372;
                case 60373:
                    {
                        var Name = databaseError.ExtractString("Name");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60373, Name);
                    }
                case 60374:
                    return VmoResources.VMO60374;
                case 60375:
                    return VmoResources.VMO60375;
                case 60376:
                    return VmoResources.VMO60376;
                case 60377:
                    return VmoResources.VMO60377;
                case 60378:
                    return VmoResources.VMO60378;
                case 60379:
                    return VmoResources.VMO60379;
                case 60380:
                    return VmoResources.VMO60380;
                case 60381:
                    return VmoResources.VMO60381;
                case 60382:
                    return VmoResources.VMO60382;
                case 60383:
                    return VmoResources.VMO60383;
                case 60384:
                    return VmoResources.VMO60384;
                case 60385:
                    return VmoResources.VMO60385;
                case 60386:
                    return VmoResources.VMO60386;
                case 60387:
                    return VmoResources.VMO60387;
                case 60388:
                    return VmoResources.VMO60388;
                case 60389:
                    return VmoResources.VMO60389;
                case 60390:
                    return VmoResources.VMO60390;
                case 60391:
                    return VmoResources.VMO60391;
                case 60392:
                    return VmoResources.VMO60392;
                case 60393:
                    return VmoResources.VMO60393;
                case 60394:
                    return VmoResources.VMO60394;
                case 60395:
                    return VmoResources.VMO60395;
                case 60396:
                    return VmoResources.VMO60396;
                case 60397:
                    return VmoResources.VMO60397;
                case 60398:
                    return VmoResources.VMO60398;
                case 60399:
                    return VmoResources.VMO60399;
                case 60400:
                    return VmoResources.VMO60400;
                case 60401:
                    return VmoResources.VMO60401;
                case 60402:
                    return VmoResources.VMO60402;
                case 60403:
                    return VmoResources.VMO60403;
                case 60404:
                    return VmoResources.VMO60404;
                case 60405:
                    return VmoResources.VMO60405;
                case 60406:
                    {
                        var fromSite = databaseError.ExtractString("FromSite");
                        var toSite = databaseError.ExtractString("ToSite");
                        parameters = new (int order, string key, string value)[] { (0, "FromSite", fromSite), (1, "ToSite", toSite) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60406, fromSite, toSite);
                    }
                case 60407:
                    return VmoResources.VMO60407;
                case 60408:
                    return VmoResources.VMO60408;
                case 60409:
                    return VmoResources.VMO60409;
                case 60410:
                    return VmoResources.VMO60410;
                case 60411:
                    return VmoResources.VMO60411;
                case 60412:
                    return VmoResources.VMO60412;
                case 60413:
                    return VmoResources.VMO60413;
                case 60414:
                    return VmoResources.VMO60414;
                case 60415:
                    return VmoResources.VMO60415;
                case 60416:
                    return VmoResources.VMO60416;
                case 60417:
                    return VmoResources.VMO60417;
                case 60451:
                    {
                        var Id = databaseError.ExtractString("Id");
                        parameters = new (int order, string key, string value)[] { (0, "Id", Id) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60451, Id);
                    }
                case 60452:
                    return VmoResources.VMO60452;
                case 60453:
                    return VmoResources.VMO60453;
                case 60454:
                    return VmoResources.VMO60454;
                case 60455:
                    return VmoResources.VMO60455;
                case 60456:
                    return VmoResources.VMO60456;
                case 60460:
                    return VmoResources.VMO60460;
                case 60461:
                    return VmoResources.VMO60461;
                case 60464:
                    return VmoResources.VMO60464;
                case 60465:
                    return VmoResources.VMO60465;
                case 60470:
                    return VmoResources.VMO60470;
                case 60471:
                    return VmoResources.VMO60471;
                case 60472:
                    return VmoResources.VMO60472;
                case 60473:
                    return VmoResources.VMO60473;
                case 60474:
                    return VmoResources.VMO60474;
                case 60475:
                    return VmoResources.VMO60475;
                case 60476:
                    return VmoResources.VMO60476;
                case 60477:
                    return VmoResources.VMO60477;
                case 60480:
                    return VmoResources.VMO60480;
                case 60481:
                    {
                        var Id = databaseError.ExtractString("Id");
                        var Name = databaseError.ExtractString("Name");
                        parameters = new (int order, string key, string value)[] { (0, "Id", Id), (1, "Name", Name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60481, Id, Name);
                    }
                case 60482:
                    {
                        var Name = databaseError.ExtractString("Name");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60482, Name);
                    }
                case 60483:
                    return VmoResources.VMO60483;
                case 60484:
                    {
                        var IDEventType = databaseError.ExtractString("IDEventType");
                        parameters = new (int order, string key, string value)[] { (0, "IDEventType", IDEventType) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60484, IDEventType);
                    }
                case 60501:
                    return VmoResources.VMO60501;
                case 60502:
                    return VmoResources.VMO60502;
                case 60510:
                    {
                        var address = databaseError.ExtractString("address");
                        var name = databaseError.ExtractString("name");
                        var exceptionMessage = databaseError.ExtractString("exceptionMessage");
                        parameters = new (int order, string key, string value)[] { (0, "address", address), (1, "name", name), (2, "exceptionMessage", exceptionMessage) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60510, address, name, exceptionMessage);
                    }
                case 60511:
                    {
                        var address = databaseError.ExtractString("address");
                        var name = databaseError.ExtractString("name");
                        parameters = new (int order, string key, string value)[] { (0, "address", address), (1, "name", name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60511, address, name);
                    }
                case 60512:
                    return VmoResources.VMO60512;
                case 60513:
                    return VmoResources.VMO60513;
                case 60514:
                    return VmoResources.VMO60514;
                case 60515:
                    return VmoResources.VMO60515;
                case 60516:
                    return VmoResources.VMO60516;
                case 60517:
                    return VmoResources.VMO60517;
                case 60518:
                    return VmoResources.VMO60518;
                case 60519:
                    return VmoResources.VMO60519;
                case 60520:
                    {
                        var error = databaseError.ExtractString("error");
                        parameters = new (int order, string key, string value)[] { (0, "error", error) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60520, error);
                    }
                case 60521:
                    return VmoResources.VMO60521;
                case 60530:
                    return VmoResources.VMO60530;
                case 60531:
                    return VmoResources.VMO60531;
                case 60601:
                    {
                        var name = databaseError.ExtractString("name");
                        parameters = new (int order, string key, string value)[] { (0, "name", name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60601, name);
                    }
                case 60602:
                    {
                        var name = databaseError.ExtractString("name");
                        parameters = new (int order, string key, string value)[] { (0, "name", name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60602, name);
                    }
                case 60603:
                    {
                        var pkid = databaseError.ExtractString("pkid");
                        parameters = new (int order, string key, string value)[] { (0, "pkid", pkid) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60603, pkid);
                    }
                case 60604:
                    {
                        var pkid = databaseError.ExtractString("pkid");
                        parameters = new (int order, string key, string value)[] { (0, "pkid", pkid) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60604, pkid);
                    }
                case 60605:
                    {
                        var name = databaseError.ExtractString("name");
                        parameters = new (int order, string key, string value)[] { (0, "name", name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60605, name);
                    }
                case 60611:
                    {
                        var name = databaseError.ExtractString("name");
                        parameters = new (int order, string key, string value)[] { (0, "name", name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60611, name);
                    }
                case 60612:
                    {
                        var name = databaseError.ExtractString("name");
                        parameters = new (int order, string key, string value)[] { (0, "name", name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60612, name);
                    }
                case 60613:
                    {
                        var pkid = databaseError.ExtractString("pkid");
                        parameters = new (int order, string key, string value)[] { (0, "pkid", pkid) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60613, pkid);
                    }
                case 60614:
                    {
                        var pkid = databaseError.ExtractString("pkid");
                        parameters = new (int order, string key, string value)[] { (0, "pkid", pkid) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60614, pkid);
                    }
                case 60615:
                    {
                        var Id = databaseError.ExtractString("Id");
                        parameters = new (int order, string key, string value)[] { (0, "Id", Id) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60615, Id);
                    }
                case 60616:
                    return VmoResources.VMO60616;
                case 60630:
                    return VmoResources.VMO60630;
                case 60631:
                    return VmoResources.VMO60631;
                case 60632:
                    return VmoResources.VMO60632;
                case 60633:
                    return VmoResources.VMO60633;
                case 60634:
                    return VmoResources.VMO60634;
                case 60635:
                    return VmoResources.VMO60635;
                case 60636:
                    return VmoResources.VMO60636;
                case 60637:
                    return VmoResources.VMO60637;
                case 60638:
                    return VmoResources.VMO60638;
                case 60650:
                    return VmoResources.VMO60650;
                case 60651:
                    return VmoResources.VMO60651;
                case 60660:
                    return VmoResources.VMO60660;
                case 60661:
                    return VmoResources.VMO60661;
                case 60701:
                    {
                        var name = databaseError.ExtractString("name");
                        parameters = new (int order, string key, string value)[] { (0, "name", name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60701, name);
                    }
                case 60702:
                    return VmoResources.VMO60702;
                case 60703:
                    {
                        var name = databaseError.ExtractString("name");
                        parameters = new (int order, string key, string value)[] { (0, "name", name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60703, name);
                    }
                case 60704:
                    return VmoResources.VMO60704;
                case 60705:
                    return VmoResources.VMO60705;

                case 61000:
                    return VmoResources.VMO61000;
                case 61001:
                    return VmoResources.VMO61001;
                case 61002:
                    return VmoResources.VMO61002;
                case 61003:
                    return VmoResources.VMO61003;
                case 61004:
                    return VmoResources.VMO61004;
                case 61005:
                    return VmoResources.VMO61005;
                case 61006:
                    {
                        var Name = databaseError.ExtractString("Name");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO61006, Name);
                    }
                case 61007:
                    {
                        var Name = databaseError.ExtractString("Name");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO61007, Name);
                    }
                case 61008:
                    return VmoResources.VMO61008;
                case 61009:
                    {
                        var Name = databaseError.ExtractString("Name");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO61009, Name);
                    }
                case 61010:
                    {
                        var Domain = databaseError.ExtractString("domain");
                        parameters = new (int order, string key, string value)[] { (0, "domain", Domain) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO61010, Domain);
                    }
                case 61011:
                    return VmoResources.VMO61011;
                case 61012:
                    return VmoResources.VMO61012;
                case 61013:
                    return VmoResources.VMO61013;
                case 61015:
                    return VmoResources.VMO61015;
                case 61021:
                    return VmoResources.VMO61021;
                case 61022:
                    {
                        var command = databaseError.ExtractString("command");
                        var status = databaseError.ExtractString("status");
                        parameters = new (int order, string key, string value)[] { (0, "command", command), (1, "status", status) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO61022, command, status);
                    }
                case 61023:
                    return VmoResources.VMO61023;
                case 61024:
                    return VmoResources.VMO61024;
                case 61025:
                    return VmoResources.VMO61025;
                case 61026:
                    return VmoResources.VMO61026;
                case 61027:
                    return VmoResources.VMO61027;
                case 61028:
                    return VmoResources.VMO61028;
                case 61029:
                    return VmoResources.VMO61029;
                case 61030:
                    return VmoResources.VMO61030;
                case 61031:
                    return VmoResources.VMO61031;
                case 61032:
                    return VmoResources.VMO61032;
                case 61033:
                    return VmoResources.VMO61033;
                case 61034:
                    return VmoResources.VMO61034;
                case 61035:
                    return VmoResources.VMO61035;
                case 61100:
                    return VmoResources.VMO61100;
                case 61103:
                    return VmoResources.VMO61103;
                case 61104:
                    return VmoResources.VMO61104;
                case 61105:
                    return VmoResources.VMO61105;
                case 61106:
                    return VmoResources.VMO61106;
                case 61107:
                    return VmoResources.VMO61107;
                case 61108:
                    {
                        var Name = databaseError.ExtractString("Name");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO61108, Name);
                    }
                case 61109:
                    return VmoResources.VMO61109;
                case 61110:
                    return VmoResources.VMO61110;

                case 62001:
                    return VmoResources.VMO62001;
                case 62002:
                    return VmoResources.VMO62002;
                case 62003:
                    return VmoResources.VMO62003;
                case 62004:
                    return VmoResources.VMO62004;
                case 62005:
                    return VmoResources.VMO62005;
                case 62006:
                    return VmoResources.VMO62006;
                case 62007:
                    return VmoResources.VMO62007;
                case 62008:
                    return VmoResources.VMO62008;
                case 62010:
                    {
                        var argumentName = databaseError.ExtractString("argumentName");
                        var sid = databaseError.ExtractString("sid");
                        parameters = new (int order, string key, string value)[] { (0, "argumentName", argumentName), (1, "sid", sid) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62010, argumentName, sid);
                    }
                case 62011:
                    {
                        var argumentName = databaseError.ExtractString("argumentName");
                        var action = databaseError.ExtractString("action");
                        parameters = new (int order, string key, string value)[] { (0, "argumentName", argumentName), (1, "action", action) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62011, argumentName, action);
                    }
                case 62012:
                    {
                        var argumentName = databaseError.ExtractString("argumentName");
                        var classId = databaseError.ExtractString("classId");
                        parameters = new (int order, string key, string value)[] { (0, "argumentName", argumentName), (1, "classId", classId) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62012, argumentName, classId);
                    }
                case 62013:
                    {
                        var argumentName = databaseError.ExtractString("argumentName");
                        var sid = databaseError.ExtractString("sid");
                        parameters = new (int order, string key, string value)[] { (0, "argumentName", argumentName), (1, "sid", sid) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62013, argumentName, sid);
                    }
                case 62014:
                    {
                        var name = databaseError.ExtractString("name");
                        parameters = new (int order, string key, string value)[] { (0, "name", name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62014, name);
                    }
                case 62015:
                    {
                        var name = databaseError.ExtractString("name");
                        parameters = new (int order, string key, string value)[] { (0, "name", name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62015, name);
                    }
                case 62016:
                    {
                        var sid = databaseError.ExtractString("sid");
                        parameters = new (int order, string key, string value)[] { (0, "sid", sid) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62016, sid);
                    }
                case 62017:
                    return VmoResources.VMO62017;
                case 62018:
                    {
                        var domain = databaseError.ExtractString("domain");
                        parameters = new (int order, string key, string value)[] { (0, "domain", domain) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62018, domain);
                    }
                case 62019:
                    {
                        var argumentName = databaseError.ExtractString("argumentName");
                        parameters = new (int order, string key, string value)[] { (0, "argumentName", argumentName) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62019, argumentName);
                    }
                case 62020:
                    {
                        var argumentName = databaseError.ExtractString("argumentName");
                        parameters = new (int order, string key, string value)[] { (0, "argumentName", argumentName) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62020, argumentName);
                    }
                case 62021:
                    {
                        var argumentName = databaseError.ExtractString("argumentName");
                        parameters = new (int order, string key, string value)[] { (0, "argumentName", argumentName) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62021, argumentName);
                    }
                case 62022:
                    {
                        var argumentName = databaseError.ExtractString("argumentName");
                        parameters = new (int order, string key, string value)[] { (0, "argumentName", argumentName) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62022, argumentName);
                    }
                case 62023:
                    {
                        var argumentName = databaseError.ExtractString("argumentName");
                        var name = databaseError.ExtractString("name");
                        parameters = new (int order, string key, string value)[] { (0, "argumentName", argumentName), (1, "name", name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62023, argumentName, name);
                    }
                case 62024:
                    {
                        var argumentName = databaseError.ExtractString("argumentName");
                        parameters = new (int order, string key, string value)[] { (0, "argumentName", argumentName) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62024, argumentName);
                    }
                case 62025:
                    {
                        var argumentName = databaseError.ExtractString("argumentName");
                        parameters = new (int order, string key, string value)[] { (0, "argumentName", argumentName) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62025, argumentName);
                    }
                case 62026:
                    {
                        var argumentName = databaseError.ExtractString("argumentName");
                        parameters = new (int order, string key, string value)[] { (0, "argumentName", argumentName) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO62026, argumentName);
                    }
                case 62027:
                    return VmoResources.VMO62027;
                case 62500:
                    return VmoResources.VMO62500;
                case 63007:
                    {
                        var Name = databaseError.ExtractString("Name");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO63007, Name);
                    }
                case 63008:
                    {
                        var file = databaseError.ExtractString("file");
                        var error = databaseError.ExtractString("error");
                        parameters = new (int order, string key, string value)[] { (0, "file", file), (1, "error", error) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO63008, file, error);
                    }
                case 63009:
                    return VmoResources.VMO63009;
                case 63010:
                    return VmoResources.VMO63010;
                case 63011:
                    return VmoResources.VMO63011;
                case 63012:
                    return VmoResources.VMO63012;
                case 63013:
                    return VmoResources.VMO63013;
                case 63014:
                    return VmoResources.VMO63014;
                case 63015:
                    {
                        var eventTypeName = databaseError.ExtractString("eventTypeName");
                        parameters = new (int order, string key, string value)[] { (0, "eventTypeName", eventTypeName) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO63015, eventTypeName);
                    }
                case 63016:
                    {
                        var FeatureName = databaseError.ExtractString("FeatureName");
                        parameters = new (int order, string key, string value)[] { (0, "FeatureName", FeatureName) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO63016, FeatureName);
                    }
                case 64000:
                    return VmoResources.VMO64000;
                case 64001:
                    return VmoResources.VMO64001;
                case 64002:
                    return VmoResources.VMO64002;
                case 64003:
                    return VmoResources.VMO64003;
                case 64004:
                    return VmoResources.VMO64004;
                case 64005:
                    return VmoResources.VMO64005;
                case 64006:
                    return VmoResources.VMO64006;
                case 64007:
                    return VmoResources.VMO64007;
                case 64008:
                    return VmoResources.VMO64008;
                case 64009:
                    return VmoResources.VMO64009;
                case 64010:
                    return VmoResources.VMO64010;
                case 64011:
                    return VmoResources.VMO64011;
                case 64012:
                    return VmoResources.VMO64012;
                case 64013:
                    return VmoResources.VMO64013;
                case 64014:
                    return VmoResources.VMO64014;
                case 64015:
                    return VmoResources.VMO64015;
                case 64016:
                    return VmoResources.VMO64016;
                case 64017:
                    return VmoResources.VMO64017;
                case 64018:
                    return VmoResources.VMO64018;
                case 64019:
                    return VmoResources.VMO64019;
                case 64020:
                    return VmoResources.VMO64020;
                case 64021:
                    return VmoResources.VMO64021;
                case 64022:
                    return VmoResources.VMO64022;
                case 64023:
                    {
                        var name = databaseError.ExtractString("SmartClientOEMName");
                        parameters = new (int order, string key, string value)[] { (0, "SmartClientOEMName", name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO64023, name);
                    }
                case 64024:
                    return VmoResources.VMO64024;
                case 64025:
                    return VmoResources.VMO64025;
                case 64026:
                    return VmoResources.VMO64026;
                case 64027:
                    return VmoResources.VMO64027;
                case 64028:
                    return VmoResources.VMO64028;
                case 64029:
                    return VmoResources.VMO64029;
                case 64030:
                    return VmoResources.VMO64030;
                case 64031:
                    return VmoResources.VMO64031;
                case 64032:
                    return VmoResources.VMO64032;
                case 64033:
                    return VmoResources.VMO64033;
                case 64034:
                    {
                        var name = databaseError.ExtractString("SmartClientOEMName");
                        parameters = new (int order, string key, string value)[] { (0, "SmartClientOEMName", name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO64034, name);
                    }
                case 64035:
                    return VmoResources.VMO64035;
                case 64036:
                    return VmoResources.VMO64036;
                case 64037:
                    return VmoResources.VMO64037;
                case 64038:
                    return VmoResources.VMO64038;
                case 64039:
                    return VmoResources.VMO64039;
                case 64040:
                    return VmoResources.VMO64040;
                case 64041:
                    return VmoResources.VMO64041;
                case 64042:
                    return VmoResources.VMO64042;
                case 64043:
                    return VmoResources.VMO64043;
                case 64050:
                    return VmoResources.VMO64050;
                case 64051:
                    return VmoResources.VMO64051;
                case 64052:
                    return VmoResources.VMO64052;
                case 64053:
                    {
                        var OemIcpName = databaseError.ExtractString("OemIcpName");
                        parameters = new (int order, string key, string value)[] { (0, "OemIcpName", OemIcpName) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO64053, OemIcpName);
                    }
                case 64054:
                    return VmoResources.VMO64054;
                case 64055:
                    return VmoResources.VMO64055;
                case 64056:
                    return VmoResources.VMO64056;
                case 64057:
                    return VmoResources.VMO64057;
                case 64058:
                    return VmoResources.VMO64058;
                case 64059:
                    return VmoResources.VMO64059;
                case 64060:
                    return VmoResources.VMO64060;
                case 64100:
                    {
                        var name = databaseError.ExtractString("name");
                        parameters = new (int order, string key, string value)[] { (0, "name", name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO64100, name);
                    }
                case 64101:
                    return VmoResources.VMO64101;
                case 64102:
                    return VmoResources.VMO64102;
                case 64103:
                    {
                        var name = databaseError.ExtractString("name");
                        parameters = new (int order, string key, string value)[] { (0, "name", name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO64103, name);
                    }
                case 64104:
                    return VmoResources.VMO64104;
                case 64105:
                    return VmoResources.VMO64105;

                case 65000:
                    {
                        var Status = databaseError.ExtractString("Status");
                        var Namespace = databaseError.ExtractString("Namespace");
                        var ID = databaseError.ExtractString("ID");
                        parameters = new (int order, string key, string value)[] { (0, "Status", Status), (1, "Namespace", Namespace), (2, "ID", ID) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO65000, Status, Namespace, ID);
                    }
                case 65001:
                    {
                        var Status = databaseError.ExtractString("Status");
                        var Namespace = databaseError.ExtractString("Namespace");
                        var ID = databaseError.ExtractString("ID");
                        parameters = new (int order, string key, string value)[] { (0, "Status", Status), (1, "Namespace", Namespace), (2, "ID", ID) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO65001, Status, Namespace, ID);
                    }
                case 65002:
                    return VmoResources.VMO65002;
                case 65003:
                    return VmoResources.VMO65003;
                case 65004:
                    return VmoResources.VMO65004;
                case 65005:
                    {
                        var Name = databaseError.ExtractString("Name");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO65005, Name);
                    }
                case 65006:
                    {
                        var Value = databaseError.ExtractString("Value");
                        var Name = databaseError.ExtractString("Name");
                        parameters = new (int order, string key, string value)[] { (0, "Value", Value), (1, "Name", Name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO65006, Value, Name);
                    }
                case 65007:
                    {
                        var Message = databaseError.ExtractString("Message");
                        parameters = new (int order, string key, string value)[] { (0, "Message", Message) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO65007, Message);
                    }
                case 65008:
                    {
                        var Name = databaseError.ExtractString("Name");
                        parameters = new (int order, string key, string value)[] { (0, "Name", Name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO65008, Name);
                    }
                case 65009:
                    return VmoResources.VMO65009;
                case 65010:
                    return VmoResources.VMO65010;
                case 65011:
                    {
                        var IDTimeProfile = databaseError.ExtractString("IDTimeProfile");
                        parameters = new (int order, string key, string value)[] { (0, "IDTimeProfile", IDTimeProfile) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO65011, IDTimeProfile);
                    }
                case 65012:
                    {
                        var macaddress = databaseError.ExtractString("macaddress");
                        parameters = new (int order, string key, string value)[] { (0, "macaddress", macaddress) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO65012, macaddress);
                    }
                case 65013:
                    {
                        var id = databaseError.ExtractString("id");
                        parameters = new (int order, string key, string value)[] { (0, "id", id) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO65013, id);
                    }
                case 65014:
                    {
                        var id = databaseError.ExtractString("id");
                        parameters = new (int order, string key, string value)[] { (0, "id", id) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO65014, id);
                    }
                case 65015:
                    {
                        var id = databaseError.ExtractString("id");
                        parameters = new (int order, string key, string value)[] { (0, "id", id) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO65015, id);
                    }
                case 65016:
                    return VmoResources.VMO65016;
                case 65017:
                    {
                        var drivernumber = databaseError.ExtractString("drivernumber");
                        parameters = new (int order, string key, string value)[] { (0, "drivernumber", drivernumber) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO65017, drivernumber);
                    }
                case 65018:
                    {
                        var id = databaseError.ExtractString("id");
                        parameters = new (int order, string key, string value)[] { (0, "id", id) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO65018, id);
                    }
                case 65019:
                    {
                        var id = databaseError.ExtractString("id");
                        parameters = new (int order, string key, string value)[] { (0, "id", id) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO65019, id);
                    }
                case 65020:
                    {
                        var id = databaseError.ExtractString("id");
                        parameters = new (int order, string key, string value)[] { (0, "id", id) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO65020, id);
                    }
                case 65021:
                    return VmoResources.VMO65021;
                case 65022:
                    return VmoResources.VMO65022;
                case 66000:
                    {
                        var name = databaseError.ExtractString("name");
                        parameters = new (int order, string key, string value)[] { (0, "name", name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO66000, name);
                    }
                case 66001:
                    {
                        var name = databaseError.ExtractString("name");
                        parameters = new (int order, string key, string value)[] { (0, "name", name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO66001, name);
                    }
                case 66002:
                    {
                        var name = databaseError.ExtractString("name");
                        parameters = new (int order, string key, string value)[] { (0, "name", name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO66002, name);
                    }
                case 66003:
                    {
                        var name = databaseError.ExtractString("name");
                        parameters = new (int order, string key, string value)[] { (0, "name", name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO66003, name);
                    }
                case 66004:
                    {
                        var name = databaseError.ExtractString("name");
                        parameters = new (int order, string key, string value)[] { (0, "name", name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO66004, name);
                    }
                case 66005:
                    {
                        var name = databaseError.ExtractString("name");
                        parameters = new (int order, string key, string value)[] { (0, "name", name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO66005, name);
                    }
                case 66006:
                    {
                        var name = databaseError.ExtractString("name");
                        parameters = new (int order, string key, string value)[] { (0, "name", name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO66006, name);
                    }
                case 66007:
                    {
                        var name = databaseError.ExtractString("name");
                        parameters = new (int order, string key, string value)[] { (0, "name", name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO66007, name);
                    }
                case 66008:
                    {
                        var name = databaseError.ExtractString("name");
                        parameters = new (int order, string key, string value)[] { (0, "name", name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO66008, name);
                    }
                case 66009:
                    {
                        var name = databaseError.ExtractString("name");
                        parameters = new (int order, string key, string value)[] { (0, "name", name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO66009, name);
                    }
                case 66010:
                    {
                        var name = databaseError.ExtractString("name");
                        parameters = new (int order, string key, string value)[] { (0, "name", name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO66010, name);
                    }
                case 66011:
                    {
                        var name = databaseError.ExtractString("name");
                        parameters = new (int order, string key, string value)[] { (0, "name", name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO66011, name);
                    }
                case 66012:
                    {
                        var name = databaseError.ExtractString("name");
                        parameters = new (int order, string key, string value)[] { (0, "name", name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO66012, name);
                    }
                case 66013:
                    {
                        var name = databaseError.ExtractString("name");
                        parameters = new (int order, string key, string value)[] { (0, "name", name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO66013, name);
                    }
                case 66014:
                    {
                        var name = databaseError.ExtractString("name");
                        parameters = new (int order, string key, string value)[] { (0, "name", name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO66014, name);
                    }
                case 66015:
                    {
                        var name = databaseError.ExtractString("name");
                        parameters = new (int order, string key, string value)[] { (0, "name", name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO66015, name);
                    }
                case 66016:
                    {
                        var name = databaseError.ExtractString("name");
                        parameters = new (int order, string key, string value)[] { (0, "name", name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO66016, name);
                    }
                case 66017:
                    {
                        var name = databaseError.ExtractString("name");
                        parameters = new (int order, string key, string value)[] { (0, "name", name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO66017, name);
                    }
                case 66018:
                    {
                        var name = databaseError.ExtractString("name");
                        parameters = new (int order, string key, string value)[] { (0, "name", name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO66018, name);
                    }
                case 66019:
                    {
                        var name = databaseError.ExtractString("name");
                        parameters = new (int order, string key, string value)[] { (0, "name", name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO66019, name);
                    }
                case 66020:
                    {
                        var name = databaseError.ExtractString("name");
                        parameters = new (int order, string key, string value)[] { (0, "name", name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO66020, name);
                    }
                case 66030:
                    return VmoResources.VMO66030;
                case 66031:
                    return VmoResources.VMO66031;
                case 66032:
                    return VmoResources.VMO66032;
                case 66033:
                    return VmoResources.VMO66033;
                case 66034:
                    return VmoResources.VMO66034;
                case 66035:
                    {
                        var minHardwarePasswordLength = databaseError.ExtractString("minHardwarePasswordLength");
                        var maxHardwarePasswordLength = databaseError.ExtractString("maxHardwarePasswordLength");
                        parameters = new (int order, string key, string value)[] { (0, "minHardwarePasswordLength", minHardwarePasswordLength), (1, "maxHardwarePasswordLength", maxHardwarePasswordLength) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO66035, minHardwarePasswordLength, maxHardwarePasswordLength);
                    }
                case 66040:
                    return VmoResources.VMO66040;
                case 66050:
                    return VmoResources.VMO66050;
                case 66051:
                    return VmoResources.VMO66051;
                case 66052:
                    return VmoResources.VMO66052;
                case 66101:
                    return VmoResources.VMO66101;
                case 66102:
                    return VmoResources.VMO66102;
                case 66103:
                    return VmoResources.VMO66103;
                case 66104:
                    return VmoResources.VMO66104;
                case 66105:
                    return VmoResources.VMO66105;
                case 66106:
                    return VmoResources.VMO66106;
                case 66107:
                    return VmoResources.VMO66107;
                case 66108:
                    return VmoResources.VMO66108;
                case 66109:
                    return VmoResources.VMO66109;
                case 66110:
                    return VmoResources.VMO66110;
                case 66111:
                    return VmoResources.VMO66111;
                case 66112:
                    return VmoResources.VMO66112;
                case 66113:
                    return VmoResources.VMO66113;
                case 66114:
                    return VmoResources.VMO66114;
                case 66115:
                    return VmoResources.VMO66115;
                case 67001:
                    return VmoResources.VMO67001;
                case 67002:
                    {
                        var name = databaseError.ExtractString("name");
                        parameters = new (int order, string key, string value)[] { (0, "name", name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO67002, name);
                    }
                case 67003:
                    {
                        var name = databaseError.ExtractString("name");
                        parameters = new (int order, string key, string value)[] { (0, "name", name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO67003, name);
                    }
                case 67004:
                    {
                        var address = databaseError.ExtractString("address");
                        var name = databaseError.ExtractString("name");
                        var exceptionMessage = databaseError.ExtractString("exceptionMessage");
                        parameters = new (int order, string key, string value)[] { (0, "address", address), (1, "name", name), (2, "exceptionMessage", exceptionMessage) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO67004, address, name, exceptionMessage);
                    }
                case 67005:
                    {
                        var address = databaseError.ExtractString("address");
                        var name = databaseError.ExtractString("name");
                        parameters = new (int order, string key, string value)[] { (0, "address", address), (1, "name", name) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO67005, address, name);
                    }
                case 67006:
                    return VmoResources.VMO67006;
                case 67007:
                    return VmoResources.VMO67007;
                case 67008:
                    return VmoResources.VMO67008;
                case 67009:
                    return VmoResources.VMO67009;
                case 67010:
                    {
                        var message = databaseError.ExtractString("message");
                        parameters = new (int order, string key, string value)[] { (0, "message", message) };
                        return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO67010, message);
                    }
                case 67011:
                    return VmoResources.VMO67011;
                case 67012:
                    return VmoResources.VMO67012;
                case 67013:
                    return VmoResources.VMO67013;
                case 67014:
                    return VmoResources.VMO67014;
                case 67015:
                    return VmoResources.VMO67015;
                case 67016:
                    return VmoResources.VMO67016;
                case 67017:
                    return VmoResources.VMO67017;

                case 68000:
                    return VmoResources.VMO68000;
                case 69000:
                    return VmoResources.VMO69000;
                default:
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "SQL error code not supported. Error: {0}, Message: {1}", databaseError.Number, databaseError.Message));
            }
        }

        /// <summary>
        /// Extracts a string value that has been embedded into the message as a format '%key=value%'.
        /// </summary>
        /// <param name="databaseError">The error.</param>
        /// <param name="key">The embedded key.</param>
        /// <returns>The value associated with the <paramref name="key"/>.</returns>
        public static string ExtractString(this DatabaseError databaseError, string key)
        {
            var t = "%" + key + "=";
            int begin = databaseError.Message.IndexOf(t, StringComparison.CurrentCultureIgnoreCase);
            if (begin == -1)
            {
                return string.Empty;
            }

            int end = databaseError.Message.IndexOf("%", begin + 1, StringComparison.CurrentCultureIgnoreCase);
            if (end == -1)
            {
                return string.Empty;
            }

            return databaseError.Message.Substring(begin + t.Length, end - (begin + t.Length));
        }
    }
}
