using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using VideoOS.Management.Server;

namespace VideoOS.Management.Server
{
	[GeneratedCode("VmoMessageUtil", "1.0.0.0")]
	internal static class SqlErrorExtensions
	{
		public static string FormatMessage(this SqlError sqlError)
		{
			return sqlError.FormatMessage(out _);
		}

		/// <summary>
		/// Format SQL error into localized message using key-value pairs from SQL message.
		/// </summary>
		/// <param name="sqlError">The SQL error.</param>
		/// <returns>Error message that could be localized.</returns>
		public static string FormatMessage(this SqlError sqlError, out IEnumerable<(int Order, string Name, string Value)> parameters)
		{
			if (sqlError == null)
			{
				throw new ArgumentNullException("sqlError");
			}

			parameters = Enumerable.Empty<(int Order, string Name, String Value)>();
			int errorCode = sqlError.Number;
			switch (errorCode)
			{
				case 60000:
                    return Properties.VmoResources.VMO60000;
				case 60001:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						parameters = new[]{
							(0, "Name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60001, vmo1);
					}

				case 60002:
					{
						// IDRole
						string vmo1 = sqlError.ExtractString("IDRole");
						parameters = new[]{
							(0, "IDRole", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60002, vmo1);
					}

				case 60003:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						parameters = new[]{
							(0, "Name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60003, vmo1);
					}

				case 60004:
					{
						// IDRole
						string vmo1 = sqlError.ExtractString("IDRole");
						parameters = new[]{
							(0, "IDRole", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60004, vmo1);
					}

				case 60005:
                    return Properties.VmoResources.VMO60005;
				case 60006:
					{
						// IDRole
						string vmo1 = sqlError.ExtractString("IDRole");
						parameters = new[]{
							(0, "IDRole", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60006, vmo1);
					}

				case 60007:
					{
						// RoleName
						string vmo1 = sqlError.ExtractString("RoleName");
						// MemberName
						string vmo2 = sqlError.ExtractString("MemberName");
						parameters = new[]{
							(0, "RoleName", vmo1),
							(1, "MemberName", vmo2),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60007, vmo1, vmo2);
					}

				case 60008:
                    return Properties.VmoResources.VMO60008;
				case 60009:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						parameters = new[]{
							(0, "Name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60009, vmo1);
					}

				case 60010:
                    return Properties.VmoResources.VMO60010;
				case 60011:
					{
						// MemberSid
						string vmo1 = sqlError.ExtractString("MemberSid");
						parameters = new[]{
							(0, "MemberSid", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60011, vmo1);
					}

				case 60012:
					{
						// IDObject
						string vmo1 = sqlError.ExtractString("IDObject");
						parameters = new[]{
							(0, "IDObject", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60012, vmo1);
					}

				case 60013:
					{
						// IDAction
						string vmo1 = sqlError.ExtractString("IDAction");
						parameters = new[]{
							(0, "IDAction", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60013, vmo1);
					}

				case 60014:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						parameters = new[]{
							(0, "Name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60014, vmo1);
					}

				case 60015:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						parameters = new[]{
							(0, "Name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60015, vmo1);
					}

				case 60016:
					{
						// IDObject
						string vmo1 = sqlError.ExtractString("IDObject");
						parameters = new[]{
							(0, "IDObject", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60016, vmo1);
					}

				case 60017:
					{
						// IDClass
						string vmo1 = sqlError.ExtractString("IDClass");
						parameters = new[]{
							(0, "IDClass", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60017, vmo1);
					}

				case 60018:
					{
						// IDParentObject
						string vmo1 = sqlError.ExtractString("IDParentObject");
						parameters = new[]{
							(0, "IDParentObject", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60018, vmo1);
					}

				case 60019:
					{
						// IDParentObject
						string vmo1 = sqlError.ExtractString("IDParentObject");
						// IDObject
						string vmo2 = sqlError.ExtractString("IDObject");
						parameters = new[]{
							(0, "IDParentObject", vmo1),
							(1, "IDObject", vmo2),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60019, vmo1, vmo2);
					}

				case 60020:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						parameters = new[]{
							(0, "Name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60020, vmo1);
					}

				case 60021:
					{
						// IDObject
						string vmo1 = sqlError.ExtractString("IDObject");
						parameters = new[]{
							(0, "IDObject", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60021, vmo1);
					}

				case 60022:
                    return Properties.VmoResources.VMO60022;
				case 60023:
					{
						// IDClass
						string vmo1 = sqlError.ExtractString("IDClass");
						parameters = new[]{
							(0, "IDClass", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60023, vmo1);
					}

				case 60024:
					{
						// IDObject
						string vmo1 = sqlError.ExtractString("IDObject");
						// IDAction
						string vmo2 = sqlError.ExtractString("IDAction");
						// IDUser
						string vmo3 = sqlError.ExtractString("IDUser");
						parameters = new[]{
							(0, "IDObject", vmo1),
							(1, "IDAction", vmo2),
							(2, "IDUser", vmo3),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60024, vmo1, vmo2, vmo3);
					}

				case 60025:
					{
						// name
						string vmo1 = sqlError.ExtractString("name");
						// recordingServerName
						string vmo2 = sqlError.ExtractString("recordingServerName");
						parameters = new[]{
							(0, "name", vmo1),
							(1, "recordingServerName", vmo2),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60025, vmo1, vmo2);
					}

				case 60026:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						// recordingServerName
						string vmo2 = sqlError.ExtractString("recordingServerName");
						parameters = new[]{
							(0, "Name", vmo1),
							(1, "recordingServerName", vmo2),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60026, vmo1, vmo2);
					}

				case 60027:
                    return Properties.VmoResources.VMO60027;
				case 60028:
                    return Properties.VmoResources.VMO60028;
				case 60029:
                    return Properties.VmoResources.VMO60029;
				case 60030:
					{
						// IDParentGroup
						string vmo1 = sqlError.ExtractString("IDParentGroup");
						parameters = new[]{
							(0, "IDParentGroup", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60030, vmo1);
					}

				case 60031:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						parameters = new[]{
							(0, "Name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60031, vmo1);
					}

				case 60032:
					{
						// IDFailoverGroup
						string vmo1 = sqlError.ExtractString("IDFailoverGroup");
						parameters = new[]{
							(0, "IDFailoverGroup", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60032, vmo1);
					}

				case 60033:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						parameters = new[]{
							(0, "Name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60033, vmo1);
					}

				case 60034:
					{
						// IDFailoverGroup
						string vmo1 = sqlError.ExtractString("IDFailoverGroup");
						parameters = new[]{
							(0, "IDFailoverGroup", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60034, vmo1);
					}

				case 60035:
                    return Properties.VmoResources.VMO60035;
				case 60036:
                    return Properties.VmoResources.VMO60036;
				case 60037:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						// groupName
						string vmo2 = sqlError.ExtractString("groupName");
						parameters = new[]{
							(0, "Name", vmo1),
							(1, "groupName", vmo2),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60037, vmo1, vmo2);
					}

				case 60038:
					{
						// IDFailoverGroup
						string vmo1 = sqlError.ExtractString("IDFailoverGroup");
						parameters = new[]{
							(0, "IDFailoverGroup", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60038, vmo1);
					}

				case 60039:
					{
						// IDFailoverServer
						string vmo1 = sqlError.ExtractString("IDFailoverServer");
						parameters = new[]{
							(0, "IDFailoverServer", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60039, vmo1);
					}

				case 60040:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						// groupName
						string vmo2 = sqlError.ExtractString("groupName");
						parameters = new[]{
							(0, "Name", vmo1),
							(1, "groupName", vmo2),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60040, vmo1, vmo2);
					}

				case 60041:
					{
						// IDTargetGroup
						string vmo1 = sqlError.ExtractString("IDTargetGroup");
						parameters = new[]{
							(0, "IDTargetGroup", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60041, vmo1);
					}

				case 60042:
					{
						// targetGroupName
						string vmo1 = sqlError.ExtractString("targetGroupName");
						// failoverServerName
						string vmo2 = sqlError.ExtractString("failoverServerName");
						parameters = new[]{
							(0, "targetGroupName", vmo1),
							(1, "failoverServerName", vmo2),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60042, vmo1, vmo2);
					}

				case 60043:
                    return Properties.VmoResources.VMO60043;
				case 60044:
					{
						// IDEventType
						string vmo1 = sqlError.ExtractString("IDEventType");
						parameters = new[]{
							(0, "IDEventType", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60044, vmo1);
					}

				case 60045:
                    return Properties.VmoResources.VMO60045;
				case 60046:
                    return Properties.VmoResources.VMO60046;
				case 60047:
                    return Properties.VmoResources.VMO60047;
				case 60048:
					{
						// IDFailoverServer
						string vmo1 = sqlError.ExtractString("IDFailoverServer");
						parameters = new[]{
							(0, "IDFailoverServer", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60048, vmo1);
					}

				case 60049:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						// recordingServerName
						string vmo2 = sqlError.ExtractString("recordingServerName");
						parameters = new[]{
							(0, "Name", vmo1),
							(1, "recordingServerName", vmo2),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60049, vmo1, vmo2);
					}

				case 60050:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						// recordingServerName
						string vmo2 = sqlError.ExtractString("recordingServerName");
						parameters = new[]{
							(0, "Name", vmo1),
							(1, "recordingServerName", vmo2),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60050, vmo1, vmo2);
					}

				case 60051:
                    return Properties.VmoResources.VMO60051;
				case 60052:
                    return Properties.VmoResources.VMO60052;
				case 60053:
                    return Properties.VmoResources.VMO60053;
				case 60054:
                    return Properties.VmoResources.VMO60054;
				case 60055:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						// groupName
						string vmo2 = sqlError.ExtractString("groupName");
						parameters = new[]{
							(0, "Name", vmo1),
							(1, "groupName", vmo2),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60055, vmo1, vmo2);
					}

				case 60056:
                    return Properties.VmoResources.VMO60056;
				case 60057:
                    return Properties.VmoResources.VMO60057;
				case 60058:
                    return Properties.VmoResources.VMO60058;
				case 60059:
                    return Properties.VmoResources.VMO60059;
				case 60060:
                    return Properties.VmoResources.VMO60060;
				case 60061:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						parameters = new[]{
							(0, "Name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60061, vmo1);
					}

				case 60062:
                    return Properties.VmoResources.VMO60062;
				case 60063:
                    return Properties.VmoResources.VMO60063;
				case 60064:
                    return Properties.VmoResources.VMO60064;
				case 60065:
                    return Properties.VmoResources.VMO60065;
				case 60066:
                    return Properties.VmoResources.VMO60066;
				case 60067:
                    return Properties.VmoResources.VMO60067;
				case 60068:
                    return Properties.VmoResources.VMO60068;
				case 60069:
					{
						// IDRecorderPlugin
						string vmo1 = sqlError.ExtractString("IDRecorderPlugin");
						// IDDevice
						string vmo2 = sqlError.ExtractString("IDDevice");
						parameters = new[]{
							(0, "IDRecorderPlugin", vmo1),
							(1, "IDDevice", vmo2),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60069, vmo1, vmo2);
					}

				case 60070:
					{
						// IDRecorderPlugin
						string vmo1 = sqlError.ExtractString("IDRecorderPlugin");
						// IDDeviceTemplate
						string vmo2 = sqlError.ExtractString("IDDeviceTemplate");
						parameters = new[]{
							(0, "IDRecorderPlugin", vmo1),
							(1, "IDDeviceTemplate", vmo2),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60070, vmo1, vmo2);
					}

				case 60071:
                    return Properties.VmoResources.VMO60071;
				case 60072:
                    return Properties.VmoResources.VMO60072;
				case 60073:
                    return Properties.VmoResources.VMO60073;
				case 60074:
                    return Properties.VmoResources.VMO60074;
				case 60075:
                    return Properties.VmoResources.VMO60075;
				case 60076:
                    return Properties.VmoResources.VMO60076;
				case 60077:
                    return Properties.VmoResources.VMO60077;
				case 60078:
                    return Properties.VmoResources.VMO60078;
				case 60079:
                    return Properties.VmoResources.VMO60079;
				case 60080:
                    return Properties.VmoResources.VMO60080;
				case 60081:
                    return Properties.VmoResources.VMO60081;
				case 60082:
                    return Properties.VmoResources.VMO60082;
				case 60083:
                    return Properties.VmoResources.VMO60083;
				case 60084:
                    return Properties.VmoResources.VMO60084;
				case 60085:
                    return Properties.VmoResources.VMO60085;
				case 60086:
                    return Properties.VmoResources.VMO60086;
				case 60087:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						// groupName
						string vmo2 = sqlError.ExtractString("groupName");
						parameters = new[]{
							(0, "Name", vmo1),
							(1, "groupName", vmo2),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60087, vmo1, vmo2);
					}

				case 60088:
                    return Properties.VmoResources.VMO60088;
				case 60089:
                    return Properties.VmoResources.VMO60089;
				case 60090:
                    return Properties.VmoResources.VMO60090;
				case 60091:
                    return Properties.VmoResources.VMO60091;
				case 60092:
                    return Properties.VmoResources.VMO60092;
				case 60093:
                    return Properties.VmoResources.VMO60093;
				case 60094:
                    return Properties.VmoResources.VMO60094;
				case 60095:
                    return Properties.VmoResources.VMO60095;
				case 60096:
                    return Properties.VmoResources.VMO60096;
				case 60097:
                    return Properties.VmoResources.VMO60097;
				case 60098:
                    return Properties.VmoResources.VMO60098;
				case 60099:
                    return Properties.VmoResources.VMO60099;
				case 60100:
                    return Properties.VmoResources.VMO60100;
				case 60101:
                    return Properties.VmoResources.VMO60101;
				case 60102:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						parameters = new[]{
							(0, "Name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60102, vmo1);
					}

				case 60103:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						parameters = new[]{
							(0, "Name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60103, vmo1);
					}

				case 60104:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						parameters = new[]{
							(0, "Name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60104, vmo1);
					}

				case 60105:
                    return Properties.VmoResources.VMO60105;
				case 60106:
                    return Properties.VmoResources.VMO60106;
				case 60107:
                    return Properties.VmoResources.VMO60107;
				case 60108:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						// GroupName
						string vmo2 = sqlError.ExtractString("GroupName");
						parameters = new[]{
							(0, "Name", vmo1),
							(1, "GroupName", vmo2),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60108, vmo1, vmo2);
					}

				case 60109:
                    return Properties.VmoResources.VMO60109;
				case 60110:
                    return Properties.VmoResources.VMO60110;
				case 60111:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						// GroupName
						string vmo2 = sqlError.ExtractString("GroupName");
						parameters = new[]{
							(0, "Name", vmo1),
							(1, "GroupName", vmo2),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60111, vmo1, vmo2);
					}

				case 60112:
                    return Properties.VmoResources.VMO60112;
				case 60113:
                    return Properties.VmoResources.VMO60113;
				case 60114:
                    return Properties.VmoResources.VMO60114;
				case 60115:
                    return Properties.VmoResources.VMO60115;
				case 60116:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						// GroupName
						string vmo2 = sqlError.ExtractString("GroupName");
						parameters = new[]{
							(0, "Name", vmo1),
							(1, "GroupName", vmo2),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60116, vmo1, vmo2);
					}

				case 60117:
                    return Properties.VmoResources.VMO60117;
				case 60118:
                    return Properties.VmoResources.VMO60118;
				case 60119:
                    return Properties.VmoResources.VMO60119;
				case 60120:
                    return Properties.VmoResources.VMO60120;
				case 60121:
                    return Properties.VmoResources.VMO60121;
				case 60122:
                    return Properties.VmoResources.VMO60122;
				case 60123:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						// GroupName
						string vmo2 = sqlError.ExtractString("GroupName");
						parameters = new[]{
							(0, "Name", vmo1),
							(1, "GroupName", vmo2),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60123, vmo1, vmo2);
					}

				case 60124:
                    return Properties.VmoResources.VMO60124;
				case 60125:
                    return Properties.VmoResources.VMO60125;
				case 60126:
                    return Properties.VmoResources.VMO60126;
				case 60127:
                    return Properties.VmoResources.VMO60127;
				case 60128:
                    return Properties.VmoResources.VMO60128;
				case 60129:
                    return Properties.VmoResources.VMO60129;
				case 60130:
                    return Properties.VmoResources.VMO60130;
				case 60131:
                    return Properties.VmoResources.VMO60131;
				case 60132:
                    return Properties.VmoResources.VMO60132;
				case 60133:
                    return Properties.VmoResources.VMO60133;
				case 60134:
                    return Properties.VmoResources.VMO60134;
				case 60135:
                    return Properties.VmoResources.VMO60135;
				case 60136:
                    return Properties.VmoResources.VMO60136;
				case 60137:
                    return Properties.VmoResources.VMO60137;
				case 60138:
                    return Properties.VmoResources.VMO60138;
				case 60139:
                    return Properties.VmoResources.VMO60139;
				case 60140:
                    return Properties.VmoResources.VMO60140;
				case 60141:
                    return Properties.VmoResources.VMO60141;
				case 60142:
                    return Properties.VmoResources.VMO60142;
				case 60143:
                    return Properties.VmoResources.VMO60143;
				case 60144:
                    return Properties.VmoResources.VMO60144;
				case 60145:
                    return Properties.VmoResources.VMO60145;
				case 60146:
                    return Properties.VmoResources.VMO60146;
				case 60147:
                    return Properties.VmoResources.VMO60147;
				case 60148:
                    return Properties.VmoResources.VMO60148;
				case 60149:
                    return Properties.VmoResources.VMO60149;
				case 60150:
                    return Properties.VmoResources.VMO60150;
				case 60151:
                    return Properties.VmoResources.VMO60151;
				case 60152:
                    return Properties.VmoResources.VMO60152;
				case 60153:
                    return Properties.VmoResources.VMO60153;
				case 60154:
                    return Properties.VmoResources.VMO60154;
				case 60155:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						parameters = new[]{
							(0, "Name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60155, vmo1);
					}

				case 60156:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						parameters = new[]{
							(0, "Name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60156, vmo1);
					}

				case 60157:
                    return Properties.VmoResources.VMO60157;
				case 60158:
                    return Properties.VmoResources.VMO60158;
				case 60159:
                    return Properties.VmoResources.VMO60159;
				case 60160:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						parameters = new[]{
							(0, "Name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60160, vmo1);
					}

				case 60161:
                    return Properties.VmoResources.VMO60161;
				case 60162:
					{
						// maxItems
						string vmo1 = sqlError.ExtractString("maxItems");
						parameters = new[]{
							(0, "maxItems", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60162, vmo1);
					}

				case 60163:
                    return Properties.VmoResources.VMO60163;
				case 60164:
                    return Properties.VmoResources.VMO60164;
				case 60165:
                    return Properties.VmoResources.VMO60165;
				case 60166:
                    return Properties.VmoResources.VMO60166;
				case 60167:
                    return Properties.VmoResources.VMO60167;
				case 60168:
                    return Properties.VmoResources.VMO60168;
				case 60169:
                    return Properties.VmoResources.VMO60169;
				case 60170:
					{
						// name
						string vmo1 = sqlError.ExtractString("name");
						// groupName
						string vmo2 = sqlError.ExtractString("groupName");
						parameters = new[]{
							(0, "name", vmo1),
							(1, "groupName", vmo2),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60170, vmo1, vmo2);
					}

				case 60171:
                    return Properties.VmoResources.VMO60171;
				case 60172:
					{
						// name
						string vmo1 = sqlError.ExtractString("name");
						parameters = new[]{
							(0, "name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60172, vmo1);
					}

				case 60173:
                    return Properties.VmoResources.VMO60173;
				case 60174:
                    return Properties.VmoResources.VMO60174;
				case 60175:
                    return Properties.VmoResources.VMO60175;
				case 60176:
                    return Properties.VmoResources.VMO60176;
				case 60177:
                    return Properties.VmoResources.VMO60177;
				case 60178:
                    return Properties.VmoResources.VMO60178;
				case 60179:
                    return Properties.VmoResources.VMO60179;
				case 60180:
                    return Properties.VmoResources.VMO60180;
				case 60181:
                    return Properties.VmoResources.VMO60181;
				case 60182:
                    return Properties.VmoResources.VMO60182;
				case 60183:
                    return Properties.VmoResources.VMO60183;
				case 60184:
                    return Properties.VmoResources.VMO60184;
				case 60185:
                    return Properties.VmoResources.VMO60185;
				case 60186:
                    return Properties.VmoResources.VMO60186;
				case 60187:
                    return Properties.VmoResources.VMO60187;
				case 60188:
                    return Properties.VmoResources.VMO60188;
				case 60189:
                    return Properties.VmoResources.VMO60189;
				case 60190:
                    return Properties.VmoResources.VMO60190;
				case 60191:
                    return Properties.VmoResources.VMO60191;
				case 60192:
                    return Properties.VmoResources.VMO60192;
				case 60193:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						parameters = new[]{
							(0, "Name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60193, vmo1);
					}

				case 60194:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						parameters = new[]{
							(0, "Name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60194, vmo1);
					}

				case 60195:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						parameters = new[]{
							(0, "Name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60195, vmo1);
					}

				case 60196:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						parameters = new[]{
							(0, "Name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60196, vmo1);
					}

				case 60197:
                    return Properties.VmoResources.VMO60197;
				case 60198:
                    return Properties.VmoResources.VMO60198;
				case 60199:
                    return Properties.VmoResources.VMO60199;
				case 60200:
					{
						// name
						string vmo1 = sqlError.ExtractString("name");
						parameters = new[]{
							(0, "name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60200, vmo1);
					}

				case 60201:
                    return Properties.VmoResources.VMO60201;
				case 60202:
					{
						// name
						string vmo1 = sqlError.ExtractString("name");
						parameters = new[]{
							(0, "name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60202, vmo1);
					}

				case 60203:
                    return Properties.VmoResources.VMO60203;
				case 60204:
					{
						// name
						string vmo1 = sqlError.ExtractString("name");
						// videoWallName
						string vmo2 = sqlError.ExtractString("videoWallName");
						parameters = new[]{
							(0, "name", vmo1),
							(1, "videoWallName", vmo2),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60204, vmo1, vmo2);
					}

				case 60205:
                    return Properties.VmoResources.VMO60205;
				case 60206:
					{
						// name
						string vmo1 = sqlError.ExtractString("name");
						// videoWallName
						string vmo2 = sqlError.ExtractString("videoWallName");
						parameters = new[]{
							(0, "name", vmo1),
							(1, "videoWallName", vmo2),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60206, vmo1, vmo2);
					}

				case 60207:
                    return Properties.VmoResources.VMO60207;
				case 60208:
                    return Properties.VmoResources.VMO60208;
				case 60209:
                    return Properties.VmoResources.VMO60209;
				case 60210:
					{
						// name
						string vmo1 = sqlError.ExtractString("name");
						// videoWallName
						string vmo2 = sqlError.ExtractString("videoWallName");
						parameters = new[]{
							(0, "name", vmo1),
							(1, "videoWallName", vmo2),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60210, vmo1, vmo2);
					}

				case 60211:
                    return Properties.VmoResources.VMO60211;
				case 60212:
					{
						// name
						string vmo1 = sqlError.ExtractString("name");
						// videoWallName
						string vmo2 = sqlError.ExtractString("videoWallName");
						parameters = new[]{
							(0, "name", vmo1),
							(1, "videoWallName", vmo2),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60212, vmo1, vmo2);
					}

				case 60213:
                    return Properties.VmoResources.VMO60213;
				case 60214:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						parameters = new[]{
							(0, "Name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60214, vmo1);
					}

				case 60215:
                    return Properties.VmoResources.VMO60215;
				case 60216:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						parameters = new[]{
							(0, "Name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60216, vmo1);
					}

				case 60217:
                    return Properties.VmoResources.VMO60217;
				case 60218:
					{
						// Id
						string vmo1 = sqlError.ExtractString("Id");
						parameters = new[]{
							(0, "Id", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60218, vmo1);
					}

				case 60219:
					{
						// Id
						string vmo1 = sqlError.ExtractString("Id");
						parameters = new[]{
							(0, "Id", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60219, vmo1);
					}

				case 60220:
                    return Properties.VmoResources.VMO60220;
				case 60221:
                    return Properties.VmoResources.VMO60221;
				case 60222:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						parameters = new[]{
							(0, "Name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60222, vmo1);
					}

				case 60223:
                    return Properties.VmoResources.VMO60223;
				case 60224:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						parameters = new[]{
							(0, "Name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60224, vmo1);
					}

				case 60225:
                    return Properties.VmoResources.VMO60225;
				case 60226:
                    return Properties.VmoResources.VMO60226;
				case 60227:
                    return Properties.VmoResources.VMO60227;
				case 60228:
                    return Properties.VmoResources.VMO60228;
				case 60229:
                    return Properties.VmoResources.VMO60229;
				case 60230:
                    return Properties.VmoResources.VMO60230;
				case 60231:
                    return Properties.VmoResources.VMO60231;
				case 60232:
                    return Properties.VmoResources.VMO60232;
				case 60233:
                    return Properties.VmoResources.VMO60233;
				case 60234:
                    return Properties.VmoResources.VMO60234;
				case 60235:
                    return Properties.VmoResources.VMO60235;
				case 60236:
                    return Properties.VmoResources.VMO60236;
				case 60237:
                    return Properties.VmoResources.VMO60237;
				case 60238:
                    return Properties.VmoResources.VMO60238;
				case 60239:
                    return Properties.VmoResources.VMO60239;
				case 60240:
                    return Properties.VmoResources.VMO60240;
				case 60241:
                    return Properties.VmoResources.VMO60241;
				case 60242:
                    return Properties.VmoResources.VMO60242;
				case 60243:
                    return Properties.VmoResources.VMO60243;
				case 60244:
                    return Properties.VmoResources.VMO60244;
				case 60245:
                    return Properties.VmoResources.VMO60245;
				case 60246:
                    return Properties.VmoResources.VMO60246;
				case 60247:
                    return Properties.VmoResources.VMO60247;
				case 60248:
                    return Properties.VmoResources.VMO60248;
				case 60249:
                    return Properties.VmoResources.VMO60249;
				case 60250:
                    return Properties.VmoResources.VMO60250;
				case 60251:
                    return Properties.VmoResources.VMO60251;
				case 60252:
                    return Properties.VmoResources.VMO60252;
				case 60253:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						parameters = new[]{
							(0, "Name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60253, vmo1);
					}

				case 60254:
                    return Properties.VmoResources.VMO60254;
				case 60255:
                    return Properties.VmoResources.VMO60255;
				case 60256:
                    return Properties.VmoResources.VMO60256;
				case 60257:
                    return Properties.VmoResources.VMO60257;
				case 60258:
                    return Properties.VmoResources.VMO60258;
				case 60259:
                    return Properties.VmoResources.VMO60259;
				case 60260:
                    return Properties.VmoResources.VMO60260;
				case 60261:
                    return Properties.VmoResources.VMO60261;
				case 60262:
                    return Properties.VmoResources.VMO60262;
				case 60263:
                    return Properties.VmoResources.VMO60263;
				case 60264:
                    return Properties.VmoResources.VMO60264;
				case 60265:
                    return Properties.VmoResources.VMO60265;
				case 60266:
                    return Properties.VmoResources.VMO60266;
				case 60267:
                    return Properties.VmoResources.VMO60267;
				case 60268:
                    return Properties.VmoResources.VMO60268;
				case 60269:
                    return Properties.VmoResources.VMO60269;
				case 60270:
                    return Properties.VmoResources.VMO60270;
				case 60271:
                    return Properties.VmoResources.VMO60271;
				case 60272:
                    return Properties.VmoResources.VMO60272;
				case 60273:
                    return Properties.VmoResources.VMO60273;
				case 60274:
                    return Properties.VmoResources.VMO60274;
				case 60275:
                    return Properties.VmoResources.VMO60275;
				case 60276:
                    return Properties.VmoResources.VMO60276;
				case 60277:
                    return Properties.VmoResources.VMO60277;
				case 60278:
                    return Properties.VmoResources.VMO60278;
				case 60279:
                    return Properties.VmoResources.VMO60279;
				case 60280:
                    return Properties.VmoResources.VMO60280;
				case 60281:
                    return Properties.VmoResources.VMO60281;
				case 60282:
                    return Properties.VmoResources.VMO60282;
				case 60283:
                    return Properties.VmoResources.VMO60283;
				case 60284:
					{
						// Message
						string vmo1 = sqlError.ExtractString("Message");
						parameters = new[]{
							(0, "Message", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60284, vmo1);
					}

				case 60285:
                    return Properties.VmoResources.VMO60285;
				case 60286:
					{
						// ProductName
						string vmo1 = sqlError.ExtractString("ProductName");
						// ProductVersion
						string vmo2 = sqlError.ExtractString("ProductVersion");
						parameters = new[]{
							(0, "ProductName", vmo1),
							(1, "ProductVersion", vmo2),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60286, vmo1, vmo2);
					}

				case 60287:
                    return Properties.VmoResources.VMO60287;
				case 60288:
					{
						// ProductName
						string vmo1 = sqlError.ExtractString("ProductName");
						// ProductVersion
						string vmo2 = sqlError.ExtractString("ProductVersion");
						parameters = new[]{
							(0, "ProductName", vmo1),
							(1, "ProductVersion", vmo2),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60288, vmo1, vmo2);
					}

				case 60289:
                    return Properties.VmoResources.VMO60289;
				case 60290:
					{
						// ProductName
						string vmo1 = sqlError.ExtractString("ProductName");
						// ProductVersion
						string vmo2 = sqlError.ExtractString("ProductVersion");
						parameters = new[]{
							(0, "ProductName", vmo1),
							(1, "ProductVersion", vmo2),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60290, vmo1, vmo2);
					}

				case 60291:
                    return Properties.VmoResources.VMO60291;
				case 60292:
					{
						// ProductName
						string vmo1 = sqlError.ExtractString("ProductName");
						// ProductVersion
						string vmo2 = sqlError.ExtractString("ProductVersion");
						parameters = new[]{
							(0, "ProductName", vmo1),
							(1, "ProductVersion", vmo2),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60292, vmo1, vmo2);
					}

				case 60293:
                    return Properties.VmoResources.VMO60293;
				case 60294:
                    return Properties.VmoResources.VMO60294;
				case 60295:
                    return Properties.VmoResources.VMO60295;
				case 60296:
                    return Properties.VmoResources.VMO60296;
				case 60297:
                    return Properties.VmoResources.VMO60297;
				case 60298:
                    return Properties.VmoResources.VMO60298;
				case 60299:
                    return Properties.VmoResources.VMO60299;
				case 60300:
                    return Properties.VmoResources.VMO60300;
				case 60301:
                    return Properties.VmoResources.VMO60301;
				case 60302:
                    return Properties.VmoResources.VMO60302;
				case 60303:
                    return Properties.VmoResources.VMO60303;
				case 60304:
                    return Properties.VmoResources.VMO60304;
				case 60305:
                    return Properties.VmoResources.VMO60305;
				case 60306:
                    return Properties.VmoResources.VMO60306;
				case 60307:
                    return Properties.VmoResources.VMO60307;
				case 60308:
                    return Properties.VmoResources.VMO60308;
				case 60309:
                    return Properties.VmoResources.VMO60309;
				case 60310:
                    return Properties.VmoResources.VMO60310;
				case 60311:
					{
						// FunctionName
						string vmo1 = sqlError.ExtractString("FunctionName");
						parameters = new[]{
							(0, "FunctionName", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60311, vmo1);
					}

				case 60312:
                    return Properties.VmoResources.VMO60312;
				case 60313:
                    return Properties.VmoResources.VMO60313;
				case 60314:
                    return Properties.VmoResources.VMO60314;
				case 60315:
                    return Properties.VmoResources.VMO60315;
				case 60316:
                    return Properties.VmoResources.VMO60316;
				case 60317:
                    return Properties.VmoResources.VMO60317;
				case 60318:
                    return Properties.VmoResources.VMO60318;
				case 60319:
                    return Properties.VmoResources.VMO60319;
				case 60320:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						parameters = new[]{
							(0, "Name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60320, vmo1);
					}

				case 60321:
                    return Properties.VmoResources.VMO60321;
				case 60322:
                    return Properties.VmoResources.VMO60322;
				case 60323:
                    return Properties.VmoResources.VMO60323;
				case 60324:
                    return Properties.VmoResources.VMO60324;
				case 60325:
                    return Properties.VmoResources.VMO60325;
				case 60326:
					{
						// HardwareName
						string vmo1 = sqlError.ExtractString("HardwareName");
						parameters = new[]{
							(0, "HardwareName", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60326, vmo1);
					}

				case 60327:
                    return Properties.VmoResources.VMO60327;
				case 60328:
                    return Properties.VmoResources.VMO60328;
				case 60329:
                    return Properties.VmoResources.VMO60329;
				case 60330:
                    return Properties.VmoResources.VMO60330;
				case 60331:
                    return Properties.VmoResources.VMO60331;
				case 60332:
                    return Properties.VmoResources.VMO60332;
				case 60333:
                    return Properties.VmoResources.VMO60333;
				case 60334:
                    return Properties.VmoResources.VMO60334;
				case 60335:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						parameters = new[]{
							(0, "Name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60335, vmo1);
					}

				case 60336:
                    return Properties.VmoResources.VMO60336;
				case 60337:
                    return Properties.VmoResources.VMO60337;
				case 60338:
                    return Properties.VmoResources.VMO60338;
				case 60339:
					{
						// IDHardware
						string vmo1 = sqlError.ExtractString("IDHardware");
						// DeviceType
						string vmo2 = sqlError.ExtractString("DeviceType");
						// DeviceIndex
						string vmo3 = sqlError.ExtractString("DeviceIndex");
						parameters = new[]{
							(0, "IDHardware", vmo1),
							(1, "DeviceType", vmo2),
							(2, "DeviceIndex", vmo3),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60339, vmo1, vmo2, vmo3);
					}

				case 60340:
					{
						// LoginProviderId
						string vmo1 = sqlError.ExtractString("LoginProviderId");
						// ClaimName
						string vmo2 = sqlError.ExtractString("ClaimName");
						parameters = new[]{
							(0, "LoginProviderId", vmo1),
							(1, "ClaimName", vmo2),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60340, vmo1, vmo2);
					}

				case 60341:
					{
						// LoginProviderId
						string vmo1 = sqlError.ExtractString("LoginProviderId");
						// ClaimName
						string vmo2 = sqlError.ExtractString("ClaimName");
						parameters = new[]{
							(0, "LoginProviderId", vmo1),
							(1, "ClaimName", vmo2),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60341, vmo1, vmo2);
					}

				case 60342:
                    return Properties.VmoResources.VMO60342;
				case 60343:
                    return Properties.VmoResources.VMO60343;
				case 60344:
                    return Properties.VmoResources.VMO60344;
				case 60345:
                    return Properties.VmoResources.VMO60345;
				case 60346:
                    return Properties.VmoResources.VMO60346;
				case 60347:
                    return Properties.VmoResources.VMO60347;
				case 60351:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						parameters = new[]{
							(0, "Name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60351, vmo1);
					}

				case 60352:
                    return Properties.VmoResources.VMO60352;
				case 60353:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						parameters = new[]{
							(0, "Name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60353, vmo1);
					}

				case 60354:
                    return Properties.VmoResources.VMO60354;
				case 60355:
                    return Properties.VmoResources.VMO60355;
				case 60356:
                    return Properties.VmoResources.VMO60356;
				case 60400:
                    return Properties.VmoResources.VMO60400;
				case 60401:
                    return Properties.VmoResources.VMO60401;
				case 60402:
                    return Properties.VmoResources.VMO60402;
				case 60404:
                    return Properties.VmoResources.VMO60404;
				case 60405:
                    return Properties.VmoResources.VMO60405;
				case 60406:
					{
						// FromSite
						string vmo1 = sqlError.ExtractString("FromSite");
						// ToSite
						string vmo2 = sqlError.ExtractString("ToSite");
						parameters = new[]{
							(0, "FromSite", vmo1),
							(1, "ToSite", vmo2),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60406, vmo1, vmo2);
					}

				case 60451:
					{
						// Id
						string vmo1 = sqlError.ExtractString("Id");
						parameters = new[]{
							(0, "Id", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60451, vmo1);
					}

				case 60452:
                    return Properties.VmoResources.VMO60452;
				case 60453:
                    return Properties.VmoResources.VMO60453;
				case 60454:
                    return Properties.VmoResources.VMO60454;
				case 60455:
                    return Properties.VmoResources.VMO60455;
				case 60456:
                    return Properties.VmoResources.VMO60456;
				case 60461:
                    return Properties.VmoResources.VMO60461;
				case 60464:
                    return Properties.VmoResources.VMO60464;
				case 60465:
                    return Properties.VmoResources.VMO60465;
				case 60470:
                    return Properties.VmoResources.VMO60470;
				case 60471:
                    return Properties.VmoResources.VMO60471;
				case 60472:
                    return Properties.VmoResources.VMO60472;
				case 60473:
                    return Properties.VmoResources.VMO60473;
				case 60474:
                    return Properties.VmoResources.VMO60474;
				case 60475:
                    return Properties.VmoResources.VMO60475;
				case 60476:
                    return Properties.VmoResources.VMO60476;
				case 60477:
                    return Properties.VmoResources.VMO60477;
				case 60480:
                    return Properties.VmoResources.VMO60480;
				case 60481:
					{
						// Id
						string vmo1 = sqlError.ExtractString("Id");
						// Name
						string vmo2 = sqlError.ExtractString("Name");
						parameters = new[]{
							(0, "Id", vmo1),
							(1, "Name", vmo2),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60481, vmo1, vmo2);
					}

				case 60482:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						parameters = new[]{
							(0, "Name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60482, vmo1);
					}

				case 60483:
                    return Properties.VmoResources.VMO60483;
				case 60484:
					{
						// IDEventType
						string vmo1 = sqlError.ExtractString("IDEventType");
						parameters = new[]{
							(0, "IDEventType", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60484, vmo1);
					}

				case 60501:
                    return Properties.VmoResources.VMO60501;
				case 60502:
                    return Properties.VmoResources.VMO60502;
				case 60601:
					{
						// name
						string vmo1 = sqlError.ExtractString("name");
						parameters = new[]{
							(0, "name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60601, vmo1);
					}

				case 60602:
					{
						// name
						string vmo1 = sqlError.ExtractString("name");
						parameters = new[]{
							(0, "name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60602, vmo1);
					}

				case 60603:
					{
						// pkid
						string vmo1 = sqlError.ExtractString("pkid");
						parameters = new[]{
							(0, "pkid", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60603, vmo1);
					}

				case 60604:
					{
						// pkid
						string vmo1 = sqlError.ExtractString("pkid");
						parameters = new[]{
							(0, "pkid", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60604, vmo1);
					}

				case 60605:
					{
						// name
						string vmo1 = sqlError.ExtractString("name");
						parameters = new[]{
							(0, "name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60605, vmo1);
					}

				case 60611:
					{
						// name
						string vmo1 = sqlError.ExtractString("name");
						parameters = new[]{
							(0, "name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60611, vmo1);
					}

				case 60612:
					{
						// name
						string vmo1 = sqlError.ExtractString("name");
						parameters = new[]{
							(0, "name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60612, vmo1);
					}

				case 60613:
					{
						// pkid
						string vmo1 = sqlError.ExtractString("pkid");
						parameters = new[]{
							(0, "pkid", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60613, vmo1);
					}

				case 60614:
					{
						// pkid
						string vmo1 = sqlError.ExtractString("pkid");
						parameters = new[]{
							(0, "pkid", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60614, vmo1);
					}

				case 60615:
					{
						// Id
						string vmo1 = sqlError.ExtractString("Id");
						parameters = new[]{
							(0, "Id", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60615, vmo1);
					}

				case 60616:
                    return Properties.VmoResources.VMO60616;
				case 60630:
                    return Properties.VmoResources.VMO60630;
				case 60631:
                    return Properties.VmoResources.VMO60631;
				case 60632:
                    return Properties.VmoResources.VMO60632;
				case 60633:
                    return Properties.VmoResources.VMO60633;
				case 60634:
                    return Properties.VmoResources.VMO60634;
				case 60635:
                    return Properties.VmoResources.VMO60635;
				case 60636:
                    return Properties.VmoResources.VMO60636;
				case 60637:
                    return Properties.VmoResources.VMO60637;
				case 60638:
                    return Properties.VmoResources.VMO60638;
				case 60650:
                    return Properties.VmoResources.VMO60650;
				case 60651:
                    return Properties.VmoResources.VMO60651;
				case 60660:
                    return Properties.VmoResources.VMO60660;
				case 60661:
                    return Properties.VmoResources.VMO60661;
				case 60701:
					{
						// name
						string vmo1 = sqlError.ExtractString("name");
						parameters = new[]{
							(0, "name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60701, vmo1);
					}

				case 60702:
                    return Properties.VmoResources.VMO60702;
				case 60703:
					{
						// name
						string vmo1 = sqlError.ExtractString("name");
						parameters = new[]{
							(0, "name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO60703, vmo1);
					}

				case 60704:
                    return Properties.VmoResources.VMO60704;
				case 60705:
                    return Properties.VmoResources.VMO60705;
				case 61000:
                    return Properties.VmoResources.VMO61000;
				case 61001:
                    return Properties.VmoResources.VMO61001;
				case 61002:
                    return Properties.VmoResources.VMO61002;
				case 61003:
                    return Properties.VmoResources.VMO61003;
				case 61004:
                    return Properties.VmoResources.VMO61004;
				case 61005:
                    return Properties.VmoResources.VMO61005;
				case 61006:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						parameters = new[]{
							(0, "Name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO61006, vmo1);
					}

				case 61007:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						parameters = new[]{
							(0, "Name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO61007, vmo1);
					}

				case 61008:
                    return Properties.VmoResources.VMO61008;
				case 61009:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						parameters = new[]{
							(0, "Name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO61009, vmo1);
					}

				case 61010:
					{
						// domain
						string vmo1 = sqlError.ExtractString("domain");
						parameters = new[]{
							(0, "domain", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO61010, vmo1);
					}

				case 61011:
                    return Properties.VmoResources.VMO61011;
				case 61012:
                    return Properties.VmoResources.VMO61012;
				case 61013:
                    return Properties.VmoResources.VMO61013;
				case 61015:
                    return Properties.VmoResources.VMO61015;
				case 61021:
                    return Properties.VmoResources.VMO61021;
				case 61022:
					{
						// command
						string vmo1 = sqlError.ExtractString("command");
						// status
						string vmo2 = sqlError.ExtractString("status");
						parameters = new[]{
							(0, "command", vmo1),
							(1, "status", vmo2),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO61022, vmo1, vmo2);
					}

				case 61023:
                    return Properties.VmoResources.VMO61023;
				case 61024:
                    return Properties.VmoResources.VMO61024;
				case 61025:
                    return Properties.VmoResources.VMO61025;
				case 61026:
                    return Properties.VmoResources.VMO61026;
				case 61027:
                    return Properties.VmoResources.VMO61027;
				case 61028:
                    return Properties.VmoResources.VMO61028;
				case 61029:
                    return Properties.VmoResources.VMO61029;
				case 61030:
                    return Properties.VmoResources.VMO61030;
				case 61031:
                    return Properties.VmoResources.VMO61031;
				case 61032:
                    return Properties.VmoResources.VMO61032;
				case 61033:
                    return Properties.VmoResources.VMO61033;
				case 61034:
                    return Properties.VmoResources.VMO61034;
				case 61035:
                    return Properties.VmoResources.VMO61035;
				case 61100:
                    return Properties.VmoResources.VMO61100;
				case 61103:
                    return Properties.VmoResources.VMO61103;
				case 61104:
                    return Properties.VmoResources.VMO61104;
				case 61105:
                    return Properties.VmoResources.VMO61105;
				case 61106:
                    return Properties.VmoResources.VMO61106;
				case 61107:
                    return Properties.VmoResources.VMO61107;
				case 61108:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						parameters = new[]{
							(0, "Name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO61108, vmo1);
					}

				case 61109:
                    return Properties.VmoResources.VMO61109;
				case 61110:
                    return Properties.VmoResources.VMO61110;
				case 62001:
                    return Properties.VmoResources.VMO62001;
				case 62002:
                    return Properties.VmoResources.VMO62002;
				case 62003:
                    return Properties.VmoResources.VMO62003;
				case 62004:
                    return Properties.VmoResources.VMO62004;
				case 62005:
                    return Properties.VmoResources.VMO62005;
				case 62006:
                    return Properties.VmoResources.VMO62006;
				case 62007:
                    return Properties.VmoResources.VMO62007;
				case 62008:
                    return Properties.VmoResources.VMO62008;
				case 62010:
					{
						// argumentName
						string vmo1 = sqlError.ExtractString("argumentName");
						// sid
						string vmo2 = sqlError.ExtractString("sid");
						parameters = new[]{
							(0, "argumentName", vmo1),
							(1, "sid", vmo2),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO62010, vmo1, vmo2);
					}

				case 62011:
					{
						// argumentName
						string vmo1 = sqlError.ExtractString("argumentName");
						// action
						string vmo2 = sqlError.ExtractString("action");
						parameters = new[]{
							(0, "argumentName", vmo1),
							(1, "action", vmo2),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO62011, vmo1, vmo2);
					}

				case 62012:
					{
						// argumentName
						string vmo1 = sqlError.ExtractString("argumentName");
						// classId
						string vmo2 = sqlError.ExtractString("classId");
						parameters = new[]{
							(0, "argumentName", vmo1),
							(1, "classId", vmo2),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO62012, vmo1, vmo2);
					}

				case 62013:
					{
						// argumentName
						string vmo1 = sqlError.ExtractString("argumentName");
						// sid
						string vmo2 = sqlError.ExtractString("sid");
						parameters = new[]{
							(0, "argumentName", vmo1),
							(1, "sid", vmo2),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO62013, vmo1, vmo2);
					}

				case 62014:
					{
						// name
						string vmo1 = sqlError.ExtractString("name");
						parameters = new[]{
							(0, "name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO62014, vmo1);
					}

				case 62015:
					{
						// name
						string vmo1 = sqlError.ExtractString("name");
						parameters = new[]{
							(0, "name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO62015, vmo1);
					}

				case 62016:
					{
						// sid
						string vmo1 = sqlError.ExtractString("sid");
						parameters = new[]{
							(0, "sid", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO62016, vmo1);
					}

				case 62017:
                    return Properties.VmoResources.VMO62017;
				case 62018:
					{
						// domain
						string vmo1 = sqlError.ExtractString("domain");
						parameters = new[]{
							(0, "domain", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO62018, vmo1);
					}

				case 62019:
					{
						// argumentName
						string vmo1 = sqlError.ExtractString("argumentName");
						parameters = new[]{
							(0, "argumentName", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO62019, vmo1);
					}

				case 62020:
					{
						// argumentName
						string vmo1 = sqlError.ExtractString("argumentName");
						parameters = new[]{
							(0, "argumentName", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO62020, vmo1);
					}

				case 62021:
					{
						// argumentName
						string vmo1 = sqlError.ExtractString("argumentName");
						parameters = new[]{
							(0, "argumentName", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO62021, vmo1);
					}

				case 62022:
					{
						// argumentName
						string vmo1 = sqlError.ExtractString("argumentName");
						parameters = new[]{
							(0, "argumentName", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO62022, vmo1);
					}

				case 62023:
					{
						// argumentName
						string vmo1 = sqlError.ExtractString("argumentName");
						// name
						string vmo2 = sqlError.ExtractString("name");
						parameters = new[]{
							(0, "argumentName", vmo1),
							(1, "name", vmo2),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO62023, vmo1, vmo2);
					}

				case 62024:
					{
						// argumentName
						string vmo1 = sqlError.ExtractString("argumentName");
						parameters = new[]{
							(0, "argumentName", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO62024, vmo1);
					}

				case 62025:
					{
						// argumentName
						string vmo1 = sqlError.ExtractString("argumentName");
						parameters = new[]{
							(0, "argumentName", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO62025, vmo1);
					}

				case 62026:
					{
						// argumentName
						string vmo1 = sqlError.ExtractString("argumentName");
						parameters = new[]{
							(0, "argumentName", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO62026, vmo1);
					}

				case 62027:
                    return Properties.VmoResources.VMO62027;
				case 62500:
                    return Properties.VmoResources.VMO62500;
				case 63007:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						parameters = new[]{
							(0, "Name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO63007, vmo1);
					}

				case 63008:
					{
						// file
						string vmo1 = sqlError.ExtractString("file");
						// error
						string vmo2 = sqlError.ExtractString("error");
						parameters = new[]{
							(0, "file", vmo1),
							(1, "error", vmo2),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO63008, vmo1, vmo2);
					}

				case 63009:
                    return Properties.VmoResources.VMO63009;
				case 63010:
                    return Properties.VmoResources.VMO63010;
				case 63011:
                    return Properties.VmoResources.VMO63011;
				case 63012:
                    return Properties.VmoResources.VMO63012;
				case 63013:
                    return Properties.VmoResources.VMO63013;
				case 63014:
                    return Properties.VmoResources.VMO63014;
				case 63015:
					{
						// eventTypeName
						string vmo1 = sqlError.ExtractString("eventTypeName");
						parameters = new[]{
							(0, "eventTypeName", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO63015, vmo1);
					}

				case 63016:
					{
						// FeatureName
						string vmo1 = sqlError.ExtractString("FeatureName");
						parameters = new[]{
							(0, "FeatureName", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO63016, vmo1);
					}

				case 64000:
                    return Properties.VmoResources.VMO64000;
				case 64001:
                    return Properties.VmoResources.VMO64001;
				case 64002:
                    return Properties.VmoResources.VMO64002;
				case 64003:
                    return Properties.VmoResources.VMO64003;
				case 64004:
                    return Properties.VmoResources.VMO64004;
				case 64005:
                    return Properties.VmoResources.VMO64005;
				case 64006:
                    return Properties.VmoResources.VMO64006;
				case 64007:
                    return Properties.VmoResources.VMO64007;
				case 64008:
                    return Properties.VmoResources.VMO64008;
				case 64009:
                    return Properties.VmoResources.VMO64009;
				case 64010:
                    return Properties.VmoResources.VMO64010;
				case 64011:
                    return Properties.VmoResources.VMO64011;
				case 64012:
                    return Properties.VmoResources.VMO64012;
				case 64013:
                    return Properties.VmoResources.VMO64013;
				case 64014:
                    return Properties.VmoResources.VMO64014;
				case 64015:
                    return Properties.VmoResources.VMO64015;
				case 64016:
                    return Properties.VmoResources.VMO64016;
				case 64017:
                    return Properties.VmoResources.VMO64017;
				case 64018:
                    return Properties.VmoResources.VMO64018;
				case 64019:
                    return Properties.VmoResources.VMO64019;
				case 64020:
                    return Properties.VmoResources.VMO64020;
				case 64021:
                    return Properties.VmoResources.VMO64021;
				case 64022:
                    return Properties.VmoResources.VMO64022;
				case 64023:
					{
						// SmartClientOEMName
						string vmo1 = sqlError.ExtractString("SmartClientOEMName");
						parameters = new[]{
							(0, "SmartClientOEMName", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO64023, vmo1);
					}

				case 64024:
                    return Properties.VmoResources.VMO64024;
				case 64025:
                    return Properties.VmoResources.VMO64025;
				case 64026:
                    return Properties.VmoResources.VMO64026;
				case 64027:
                    return Properties.VmoResources.VMO64027;
				case 64028:
                    return Properties.VmoResources.VMO64028;
				case 64029:
                    return Properties.VmoResources.VMO64029;
				case 64030:
                    return Properties.VmoResources.VMO64030;
				case 64031:
                    return Properties.VmoResources.VMO64031;
				case 64032:
                    return Properties.VmoResources.VMO64032;
				case 64033:
                    return Properties.VmoResources.VMO64033;
				case 64034:
					{
						// SmartClientOEMName
						string vmo1 = sqlError.ExtractString("SmartClientOEMName");
						parameters = new[]{
							(0, "SmartClientOEMName", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO64034, vmo1);
					}

				case 64035:
                    return Properties.VmoResources.VMO64035;
				case 64036:
                    return Properties.VmoResources.VMO64036;
				case 64037:
                    return Properties.VmoResources.VMO64037;
				case 64038:
                    return Properties.VmoResources.VMO64038;
				case 64039:
                    return Properties.VmoResources.VMO64039;
				case 64040:
                    return Properties.VmoResources.VMO64040;
				case 64041:
                    return Properties.VmoResources.VMO64041;
				case 64042:
                    return Properties.VmoResources.VMO64042;
				case 64050:
                    return Properties.VmoResources.VMO64050;
				case 64051:
                    return Properties.VmoResources.VMO64051;
				case 64052:
                    return Properties.VmoResources.VMO64052;
				case 64053:
					{
						// OemIcpName
						string vmo1 = sqlError.ExtractString("OemIcpName");
						parameters = new[]{
							(0, "OemIcpName", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO64053, vmo1);
					}

				case 64054:
                    return Properties.VmoResources.VMO64054;
				case 64055:
                    return Properties.VmoResources.VMO64055;
				case 64056:
                    return Properties.VmoResources.VMO64056;
				case 64057:
                    return Properties.VmoResources.VMO64057;
				case 64058:
                    return Properties.VmoResources.VMO64058;
				case 64100:
					{
						// name
						string vmo1 = sqlError.ExtractString("name");
						parameters = new[]{
							(0, "name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO64100, vmo1);
					}

				case 64101:
                    return Properties.VmoResources.VMO64101;
				case 64102:
                    return Properties.VmoResources.VMO64102;
				case 64103:
					{
						// name
						string vmo1 = sqlError.ExtractString("name");
						parameters = new[]{
							(0, "name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO64103, vmo1);
					}

				case 64104:
                    return Properties.VmoResources.VMO64104;
				case 64105:
                    return Properties.VmoResources.VMO64105;
				case 65000:
					{
						// Status
						string vmo1 = sqlError.ExtractString("Status");
						// Namespace
						string vmo2 = sqlError.ExtractString("Namespace");
						// ID
						string vmo3 = sqlError.ExtractString("ID");
						parameters = new[]{
							(0, "Status", vmo1),
							(1, "Namespace", vmo2),
							(2, "ID", vmo3),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO65000, vmo1, vmo2, vmo3);
					}

				case 65001:
					{
						// Status
						string vmo1 = sqlError.ExtractString("Status");
						// Namespace
						string vmo2 = sqlError.ExtractString("Namespace");
						// ID
						string vmo3 = sqlError.ExtractString("ID");
						parameters = new[]{
							(0, "Status", vmo1),
							(1, "Namespace", vmo2),
							(2, "ID", vmo3),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO65001, vmo1, vmo2, vmo3);
					}

				case 65002:
                    return Properties.VmoResources.VMO65002;
				case 65003:
                    return Properties.VmoResources.VMO65003;
				case 65004:
                    return Properties.VmoResources.VMO65004;
				case 65005:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						parameters = new[]{
							(0, "Name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO65005, vmo1);
					}

				case 65006:
					{
						// Value
						string vmo1 = sqlError.ExtractString("Value");
						// Name
						string vmo2 = sqlError.ExtractString("Name");
						parameters = new[]{
							(0, "Value", vmo1),
							(1, "Name", vmo2),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO65006, vmo1, vmo2);
					}

				case 65007:
					{
						// Message
						string vmo1 = sqlError.ExtractString("Message");
						parameters = new[]{
							(0, "Message", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO65007, vmo1);
					}

				case 65008:
					{
						// Name
						string vmo1 = sqlError.ExtractString("Name");
						parameters = new[]{
							(0, "Name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO65008, vmo1);
					}

				case 65009:
                    return Properties.VmoResources.VMO65009;
				case 65010:
                    return Properties.VmoResources.VMO65010;
				case 65011:
					{
						// IDTimeProfile
						string vmo1 = sqlError.ExtractString("IDTimeProfile");
						parameters = new[]{
							(0, "IDTimeProfile", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO65011, vmo1);
					}

				case 65012:
					{
						// macaddress
						string vmo1 = sqlError.ExtractString("macaddress");
						parameters = new[]{
							(0, "macaddress", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO65012, vmo1);
					}

				case 65013:
					{
						// id
						string vmo1 = sqlError.ExtractString("id");
						parameters = new[]{
							(0, "id", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO65013, vmo1);
					}

				case 65014:
					{
						// id
						string vmo1 = sqlError.ExtractString("id");
						parameters = new[]{
							(0, "id", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO65014, vmo1);
					}

				case 65015:
					{
						// id
						string vmo1 = sqlError.ExtractString("id");
						parameters = new[]{
							(0, "id", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO65015, vmo1);
					}

				case 65016:
                    return Properties.VmoResources.VMO65016;
				case 65017:
					{
						// drivernumber
						string vmo1 = sqlError.ExtractString("drivernumber");
						parameters = new[]{
							(0, "drivernumber", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO65017, vmo1);
					}

				case 65018:
					{
						// id
						string vmo1 = sqlError.ExtractString("id");
						parameters = new[]{
							(0, "id", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO65018, vmo1);
					}

				case 65019:
					{
						// id
						string vmo1 = sqlError.ExtractString("id");
						parameters = new[]{
							(0, "id", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO65019, vmo1);
					}

				case 65020:
					{
						// id
						string vmo1 = sqlError.ExtractString("id");
						parameters = new[]{
							(0, "id", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO65020, vmo1);
					}

				case 65021:
                    return Properties.VmoResources.VMO65021;
				case 65022:
                    return Properties.VmoResources.VMO65022;
				case 66000:
					{
						// name
						string vmo1 = sqlError.ExtractString("name");
						parameters = new[]{
							(0, "name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO66000, vmo1);
					}

				case 66001:
					{
						// name
						string vmo1 = sqlError.ExtractString("name");
						parameters = new[]{
							(0, "name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO66001, vmo1);
					}

				case 66002:
					{
						// name
						string vmo1 = sqlError.ExtractString("name");
						parameters = new[]{
							(0, "name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO66002, vmo1);
					}

				case 66003:
					{
						// name
						string vmo1 = sqlError.ExtractString("name");
						parameters = new[]{
							(0, "name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO66003, vmo1);
					}

				case 66004:
					{
						// name
						string vmo1 = sqlError.ExtractString("name");
						parameters = new[]{
							(0, "name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO66004, vmo1);
					}

				case 66005:
					{
						// name
						string vmo1 = sqlError.ExtractString("name");
						parameters = new[]{
							(0, "name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO66005, vmo1);
					}

				case 66006:
					{
						// name
						string vmo1 = sqlError.ExtractString("name");
						parameters = new[]{
							(0, "name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO66006, vmo1);
					}

				case 66007:
					{
						// name
						string vmo1 = sqlError.ExtractString("name");
						parameters = new[]{
							(0, "name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO66007, vmo1);
					}

				case 66008:
					{
						// name
						string vmo1 = sqlError.ExtractString("name");
						parameters = new[]{
							(0, "name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO66008, vmo1);
					}

				case 66009:
					{
						// name
						string vmo1 = sqlError.ExtractString("name");
						parameters = new[]{
							(0, "name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO66009, vmo1);
					}

				case 66010:
					{
						// name
						string vmo1 = sqlError.ExtractString("name");
						parameters = new[]{
							(0, "name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO66010, vmo1);
					}

				case 66011:
					{
						// name
						string vmo1 = sqlError.ExtractString("name");
						parameters = new[]{
							(0, "name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO66011, vmo1);
					}

				case 66012:
					{
						// name
						string vmo1 = sqlError.ExtractString("name");
						parameters = new[]{
							(0, "name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO66012, vmo1);
					}

				case 66013:
					{
						// name
						string vmo1 = sqlError.ExtractString("name");
						parameters = new[]{
							(0, "name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO66013, vmo1);
					}

				case 66014:
					{
						// name
						string vmo1 = sqlError.ExtractString("name");
						parameters = new[]{
							(0, "name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO66014, vmo1);
					}

				case 66015:
					{
						// name
						string vmo1 = sqlError.ExtractString("name");
						parameters = new[]{
							(0, "name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO66015, vmo1);
					}

				case 66016:
					{
						// name
						string vmo1 = sqlError.ExtractString("name");
						parameters = new[]{
							(0, "name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO66016, vmo1);
					}

				case 66017:
					{
						// name
						string vmo1 = sqlError.ExtractString("name");
						parameters = new[]{
							(0, "name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO66017, vmo1);
					}

				case 66018:
					{
						// name
						string vmo1 = sqlError.ExtractString("name");
						parameters = new[]{
							(0, "name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO66018, vmo1);
					}

				case 66019:
					{
						// name
						string vmo1 = sqlError.ExtractString("name");
						parameters = new[]{
							(0, "name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO66019, vmo1);
					}

				case 66020:
					{
						// name
						string vmo1 = sqlError.ExtractString("name");
						parameters = new[]{
							(0, "name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO66020, vmo1);
					}

				case 66040:
                    return Properties.VmoResources.VMO66040;
				case 66050:
                    return Properties.VmoResources.VMO66050;
				case 66051:
                    return Properties.VmoResources.VMO66051;
				case 66052:
                    return Properties.VmoResources.VMO66052;
				case 66101:
                    return Properties.VmoResources.VMO66101;
				case 66102:
                    return Properties.VmoResources.VMO66102;
				case 66103:
                    return Properties.VmoResources.VMO66103;
				case 66104:
                    return Properties.VmoResources.VMO66104;
				case 66105:
                    return Properties.VmoResources.VMO66105;
				case 66106:
                    return Properties.VmoResources.VMO66106;
				case 66107:
                    return Properties.VmoResources.VMO66107;
				case 66108:
                    return Properties.VmoResources.VMO66108;
				case 66109:
                    return Properties.VmoResources.VMO66109;
				case 66110:
                    return Properties.VmoResources.VMO66110;
				case 66111:
                    return Properties.VmoResources.VMO66111;
				case 66112:
                    return Properties.VmoResources.VMO66112;
				case 66113:
                    return Properties.VmoResources.VMO66113;
				case 66114:
                    return Properties.VmoResources.VMO66114;
				case 66115:
                    return Properties.VmoResources.VMO66115;
				case 67001:
                    return Properties.VmoResources.VMO67001;
				case 67002:
					{
						// name
						string vmo1 = sqlError.ExtractString("name");
						parameters = new[]{
							(0, "name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO67002, vmo1);
					}

				case 67003:
					{
						// name
						string vmo1 = sqlError.ExtractString("name");
						parameters = new[]{
							(0, "name", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO67003, vmo1);
					}

				case 67004:
					{
						// address
						string vmo1 = sqlError.ExtractString("address");
						// name
						string vmo2 = sqlError.ExtractString("name");
						// exceptionMessage
						string vmo3 = sqlError.ExtractString("exceptionMessage");
						parameters = new[]{
							(0, "address", vmo1),
							(1, "name", vmo2),
							(2, "exceptionMessage", vmo3),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO67004, vmo1, vmo2, vmo3);
					}

				case 67005:
					{
						// address
						string vmo1 = sqlError.ExtractString("address");
						// name
						string vmo2 = sqlError.ExtractString("name");
						parameters = new[]{
							(0, "address", vmo1),
							(1, "name", vmo2),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO67005, vmo1, vmo2);
					}

				case 67006:
                    return Properties.VmoResources.VMO67006;
				case 67007:
                    return Properties.VmoResources.VMO67007;
				case 67008:
                    return Properties.VmoResources.VMO67008;
				case 67009:
                    return Properties.VmoResources.VMO67009;
				case 67010:
					{
						// message
						string vmo1 = sqlError.ExtractString("message");
						parameters = new[]{
							(0, "message", vmo1),
						};
						return string.Format(CultureInfo.InvariantCulture
                            , Properties.VmoResources.VMO67010, vmo1);
					}

				case 67011:
                    return Properties.VmoResources.VMO67011;
				case 67012:
                    return Properties.VmoResources.VMO67012;
				case 67013:
                    return Properties.VmoResources.VMO67013;
				case 67014:
                    return Properties.VmoResources.VMO67014;
				case 67015:
                    return Properties.VmoResources.VMO67015;
				case 67016:
                    return Properties.VmoResources.VMO67016;
				case 67017:
                    return Properties.VmoResources.VMO67017;
				case 68000:
                    return Properties.VmoResources.VMO68000;
				default:
					throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "SQL error code not supported. Error: {0}, Message: {1}", sqlError.Number, sqlError.Message));
			}
		}

		/// <summary>
		/// Extract string value from SQL message
		/// </summary>
		/// <param name="sqlError">The SQL error.</param>
		/// <param name="key">The name of the key that need to be extract.</param>
		/// <returns>Value of the key, or empty if key cannot be found.</returns>
        public static string ExtractString(this SqlError sqlError, string key)
        {
            string LookFor = "%" + key + "=";
            int i = sqlError.Message.IndexOf(LookFor, StringComparison.CurrentCultureIgnoreCase);

            if (i == -1)
                return string.Empty;

            int j = sqlError.Message.IndexOf("%", i + 1, StringComparison.CurrentCultureIgnoreCase);

            if (j == -1)
                return string.Empty;

            return sqlError.Message.Substring(i + LookFor.Length, j - (i + LookFor.Length));
		}
	}
}
