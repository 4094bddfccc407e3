#pragma warning disable CS1591
using System;
using System.CodeDom.Compiler;
using System.Security.Permissions;
using System.Globalization;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server
{
	internal static partial class VmoExceptionFactory
	{
		/// <summary>
		/// Passes innerException to the constructor as the cause, so handlers further up can still
		/// reach the original failure. The message is the VMO60088 resource text used as it stands,
		/// with no formatting step.
		/// </summary>
		public static VmoServerServiceException VMO60088_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60088, innerException) { ErrorCode = 60088 };
		/// <summary>
		/// Each call returns a new exception rather than a shared instance, so stack traces and
		/// causes never carry over between callers. The caller must still write throw on the
		/// result.
		/// </summary>
		public static VmoServerServiceException VMO60089_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60089) { ErrorCode = 60089 };
		/// <summary>
		/// ErrorCode is set by the object initializer after the constructor has run. Whatever the
		/// constructor itself assigns, callers read 60089.
		/// </summary>
		public static VmoServerServiceException VMO60089_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60089, innerException) { ErrorCode = 60089 };
		/// <summary>
		/// The numeric suffix of the method name, the resource key and the ErrorCode literal are
		/// kept identical. When adding or renumbering a code, all three must change together, or
		/// the reported code and its text will disagree.
		/// </summary>
		public static VmoServerServiceException VMO60090_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60090) { ErrorCode = 60090 };
		/// <summary>
		/// Apart from recording innerException as the cause, this builds the same exception as the
		/// overload above: same resource, same code.
		/// </summary>
		public static VmoServerServiceException VMO60090_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60090, innerException) { ErrorCode = 60090 };
		/// <summary>
		/// The text comes from VmoResources, while the code 60091 is a fixed integer. The wording
		/// can therefore vary by whatever culture that resource lookup uses, while the code callers
		/// compare against stays the same.
		/// </summary>
		public static VmoServerServiceException VMO60091_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60091) { ErrorCode = 60091 };
		public static VmoServerServiceException VMO60091_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60091, innerException) { ErrorCode = 60091 };
		/// <summary>
		/// The factory does no argument checking or logging of its own. It only combines the
		/// resource text and the code into a new object.
		/// </summary>
		public static VmoServerServiceException VMO60092_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60092) { ErrorCode = 60092 };
		/// <summary>
		/// innerException is handed straight to the constructor with no null check here, so any
		/// handling of a null cause is up to VmoServerServiceException.
		/// </summary>
		public static VmoServerServiceException VMO60092_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60092, innerException) { ErrorCode = 60092 };
		/// <summary>
		/// No String.Format is applied to VMO60093, so any braces in that resource text reach the
		/// message literally and cannot throw a FormatException.
		/// </summary>
		public static VmoServerServiceException VMO60093_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60093) { ErrorCode = 60093 };
		public static VmoServerServiceException VMO60093_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60093, innerException) { ErrorCode = 60093 };
		/// <summary>
		/// ErrorCode is a literal rather than something parsed from the resource key. Renaming the
		/// key alone would not change the reported code.
		/// </summary>
		public static VmoServerServiceException VMO60094_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60094) { ErrorCode = 60094 };
		public static VmoServerServiceException VMO60094_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60094, innerException) { ErrorCode = 60094 };
		/// <summary>
		/// Same plain pattern for 60095: resource text plus code, with no message arguments.
		/// </summary>
		public static VmoServerServiceException VMO60095_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60095) { ErrorCode = 60095 };
		/// <summary>
		/// Callers that catch a lower-level failure and report it as 60095 should use this
		/// overload, so that the original exception stays attached as the cause.
		/// </summary>
		public static VmoServerServiceException VMO60095_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60095, innerException) { ErrorCode = 60095 };
		public static VmoServerServiceException VMO60096_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60096) { ErrorCode = 60096 };
		public static VmoServerServiceException VMO60096_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60096, innerException) { ErrorCode = 60096 };
		/// <summary>
		/// Nothing is added to MessageParameters in this form. Any consumer that reads parameters
		/// will find only what the constructor may have put there.
		/// </summary>
		public static VmoServerServiceException VMO60097_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60097) { ErrorCode = 60097 };
		public static VmoServerServiceException VMO60097_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60097, innerException) { ErrorCode = 60097 };
		/// <summary>
		/// The code 60098 and resource VMO60098 must stay in step with the overload below, which
		/// repeats both values.
		/// </summary>
		public static VmoServerServiceException VMO60098_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60098) { ErrorCode = 60098 };
		public static VmoServerServiceException VMO60098_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60098, innerException) { ErrorCode = 60098 };
		/// <summary>
		/// Plain form for 60099, constructed with the single-argument constructor.
		/// </summary>
		public static VmoServerServiceException VMO60099_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60099) { ErrorCode = 60099 };
		public static VmoServerServiceException VMO60099_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60099, innerException) { ErrorCode = 60099 };
		/// <summary>
		/// Crossing from 60099 to 60100 changes nothing in the pattern. The code is an ordinary int
		/// literal, with no padding or parsing involved.
		/// </summary>
		public static VmoServerServiceException VMO60100_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60100) { ErrorCode = 60100 };
		public static VmoServerServiceException VMO60100_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60100, innerException) { ErrorCode = 60100 };
		/// <summary>
		/// Plain form for 60101. The message is the resource string exactly as stored.
		/// </summary>
		public static VmoServerServiceException VMO60101_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60101) { ErrorCode = 60101 };
		public static VmoServerServiceException VMO60101_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60101, innerException) { ErrorCode = 60101 };
		/// <summary>
		/// Formats VMO60102 with the invariant culture, so name fills the {0} slot and the result
		/// does not depend on the server's locale. The same name is also added to MessageParameters
		/// under key 0 with the label "Name", keeping the raw value available apart from the
		/// finished text. For example, name "Gate" gives the entry (0, "Name", "Gate").
		/// </summary>
		public static VmoServerServiceException VMO60102_VmoServerServiceException(string name) 
			=> new VmoServerServiceException(String.Format(CultureInfo.InvariantCulture, VmoResources.VMO60102, name)) { ErrorCode = 60102, MessageParameters = { { 0, new Common.MessageParameter(0, "Name", name) } } };
		/// <summary>
		/// MessageParameters = { ... } is a nested collection initializer. It calls Add on the
		/// collection the property already returns and does not assign a new one. The constructor
		/// must therefore have created that collection, or this line throws NullReferenceException.
		/// </summary>
		public static VmoServerServiceException VMO60102_VmoServerServiceException(string name, Exception innerException) 
			=> new VmoServerServiceException(String.Format(CultureInfo.InvariantCulture, VmoResources.VMO60102, name), innerException) { ErrorCode = 60102, MessageParameters = { { 0, new Common.MessageParameter(0, "Name", name) } } };
		/// <summary>
		/// If name is null, String.Format inserts an empty string into the text, while null itself
		/// is what gets passed to the MessageParameter.
		/// </summary>
		public static VmoServerServiceException VMO60103_VmoServerServiceException(string name) 
			=> new VmoServerServiceException(String.Format(CultureInfo.InvariantCulture, VmoResources.VMO60103, name)) { ErrorCode = 60103, MessageParameters = { { 0, new Common.MessageParameter(0, "Name", name) } } };
		/// <summary>
		/// Only one format argument is supplied. If the VMO60103 template referred to {1} or
		/// higher, String.Format would throw FormatException instead of returning an exception
		/// object, so the template must use at most {0}.
		/// </summary>
		public static VmoServerServiceException VMO60103_VmoServerServiceException(string name, Exception innerException) 
			=> new VmoServerServiceException(String.Format(CultureInfo.InvariantCulture, VmoResources.VMO60103, name), innerException) { ErrorCode = 60103, MessageParameters = { { 0, new Common.MessageParameter(0, "Name", name) } } };
		/// <summary>
		/// Key 0 in MessageParameters matches both the index given to MessageParameter and the {0}
		/// placeholder, so key, index and template position line up for 60104.
		/// </summary>
		public static VmoServerServiceException VMO60104_VmoServerServiceException(string name) 
			=> new VmoServerServiceException(String.Format(CultureInfo.InvariantCulture, VmoResources.VMO60104, name)) { ErrorCode = 60104, MessageParameters = { { 0, new Common.MessageParameter(0, "Name", name) } } };
		/// <summary>
		/// The formatting and parameter recording match the overload above; the only addition is
		/// that innerException is attached as the cause.
		/// </summary>
		public static VmoServerServiceException VMO60104_VmoServerServiceException(string name, Exception innerException) 
			=> new VmoServerServiceException(String.Format(CultureInfo.InvariantCulture, VmoResources.VMO60104, name), innerException) { ErrorCode = 60104, MessageParameters = { { 0, new Common.MessageParameter(0, "Name", name) } } };
		/// <summary>
		/// Back to the plain form: 60105 takes no message arguments and adds no MessageParameters
		/// entries here.
		/// </summary>
		public static VmoServerServiceException VMO60105_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60105) { ErrorCode = 60105 };
		public static VmoServerServiceException VMO60105_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60105, innerException) { ErrorCode = 60105 };
		/// <summary>
		/// Plain form for 60106. The resource text is used without substitution.
		/// </summary>
		public static VmoServerServiceException VMO60106_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60106) { ErrorCode = 60106 };
		public static VmoServerServiceException VMO60106_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60106, innerException) { ErrorCode = 60106 };
		/// <summary>
		/// Plain form for 60107, built with the single-argument constructor.
		/// </summary>
		public static VmoServerServiceException VMO60107_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60107) { ErrorCode = 60107 };
		public static VmoServerServiceException VMO60107_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60107, innerException) { ErrorCode = 60107 };
		/// <summary>
		/// Passes name and groupName to String.Format in that order, so name fills {0} and
		/// groupName fills {1}. MessageParameters receives keys 0 and 1 in the same order. For
		/// example, name "Cam 3" and groupName "Lobby" give the entries (0, "Name", "Cam 3") and
		/// (1, "GroupName", "Lobby"). Swapping the two arguments would put each value into the
		/// other's slot, in both the text and the parameters.
		/// </summary>
		public static VmoServerServiceException VMO60108_VmoServerServiceException(string name, string groupName) 
			=> new VmoServerServiceException(String.Format(CultureInfo.InvariantCulture, VmoResources.VMO60108, name, groupName)) { ErrorCode = 60108, MessageParameters = { { 0, new Common.MessageParameter(0, "Name", name) }, { 1, new Common.MessageParameter(1, "GroupName", groupName) } } };
		/// <summary>
		/// The two Add calls use distinct keys, 0 and 1, so they do not collide even if the
		/// collection rejects duplicate keys. The cause is attached alongside them.
		/// </summary>
		public static VmoServerServiceException VMO60108_VmoServerServiceException(string name, string groupName, Exception innerException) 
			=> new VmoServerServiceException(String.Format(CultureInfo.InvariantCulture, VmoResources.VMO60108, name, groupName), innerException) { ErrorCode = 60108, MessageParameters = { { 0, new Common.MessageParameter(0, "Name", name) }, { 1, new Common.MessageParameter(1, "GroupName", groupName) } }};
		/// <summary>
		/// Plain form for 60109. The code literal must match the resource key VMO60109.
		/// </summary>
		public static VmoServerServiceException VMO60109_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60109) { ErrorCode = 60109 };
		public static VmoServerServiceException VMO60109_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60109, innerException) { ErrorCode = 60109 };
		/// <summary>
		/// Plain form for 60110, with no formatting and no parameters.
		/// </summary>
		public static VmoServerServiceException VMO60110_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60110) { ErrorCode = 60110 };
		public static VmoServerServiceException VMO60110_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60110, innerException) { ErrorCode = 60110 };
		/// <summary>
		/// Same two-argument shape as 60108, using the template VMO60111. The template may use {0},
		/// {1}, both or neither, but not {2} or above, which String.Format would reject with
		/// FormatException.
		/// </summary>
		public static VmoServerServiceException VMO60111_VmoServerServiceException(string name, string groupName) 
			=> new VmoServerServiceException(String.Format(CultureInfo.InvariantCulture, VmoResources.VMO60111, name, groupName)) { ErrorCode = 60111, MessageParameters = { { 0, new Common.MessageParameter(0, "Name", name) }, { 1, new Common.MessageParameter(1, "GroupName", groupName) } } };
		/// <summary>
		/// Keeps the key, label and argument order of the overload above, so the parameters seen by
		/// a handler are the same whether or not a cause was supplied.
		/// </summary>
		public static VmoServerServiceException VMO60111_VmoServerServiceException(string name, string groupName, Exception innerException) 
			=> new VmoServerServiceException(String.Format(CultureInfo.InvariantCulture, VmoResources.VMO60111, name, groupName), innerException) { ErrorCode = 60111, MessageParameters = { { 0, new Common.MessageParameter(0, "Name", name) }, { 1, new Common.MessageParameter(1, "GroupName", groupName) } }};
		/// <summary>
		/// Plain form for 60112. The message is the resource string as stored.
		/// </summary>
		public static VmoServerServiceException VMO60112_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60112) { ErrorCode = 60112 };
		public static VmoServerServiceException VMO60112_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60112, innerException) { ErrorCode = 60112 };
		/// <summary>
		/// Plain form for 60113, resource text plus code only.
		/// </summary>
		public static VmoServerServiceException VMO60113_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60113) { ErrorCode = 60113 };
		public static VmoServerServiceException VMO60113_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60113, innerException) { ErrorCode = 60113 };
		/// <summary>
		/// Plain form for 60114. A fresh object is built on every call.
		/// </summary>
		public static VmoServerServiceException VMO60114_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60114) { ErrorCode = 60114 };
		public static VmoServerServiceException VMO60114_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60114, innerException) { ErrorCode = 60114 };
		/// <summary>
		/// Plain form for 60115, with no message arguments.
		/// </summary>
		public static VmoServerServiceException VMO60115_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60115) { ErrorCode = 60115 };
		public static VmoServerServiceException VMO60115_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60115, innerException) { ErrorCode = 60115 };
		/// <summary>
		/// Formats VMO60116 with name at {0} and groupName at {1}, then records both under the
		/// labels "Name" and "GroupName". A null groupName becomes an empty string in the text, but
		/// is still passed as null to its MessageParameter.
		/// </summary>
		public static VmoServerServiceException VMO60116_VmoServerServiceException(string name, string groupName) 
			=> new VmoServerServiceException(String.Format(CultureInfo.InvariantCulture, VmoResources.VMO60116, name, groupName)) { ErrorCode = 60116, MessageParameters = { { 0, new Common.MessageParameter(0, "Name", name) }, { 1, new Common.MessageParameter(1, "GroupName", groupName) } } };
		/// <summary>
		/// The cause overload for 60116 sets the same ErrorCode and the same two parameter entries
		/// as the form without a cause.
		/// </summary>
		public static VmoServerServiceException VMO60116_VmoServerServiceException(string name, string groupName, Exception innerException) 
			=> new VmoServerServiceException(String.Format(CultureInfo.InvariantCulture, VmoResources.VMO60116, name, groupName), innerException) { ErrorCode = 60116, MessageParameters = { { 0, new Common.MessageParameter(0, "Name", name) }, { 1, new Common.MessageParameter(1, "GroupName", groupName) } }};
		/// <summary>
		/// Plain form for 60117. The code stays in step with the resource key and the overload
		/// below.
		/// </summary>
		public static VmoServerServiceException VMO60117_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60117) { ErrorCode = 60117 };
		public static VmoServerServiceException VMO60117_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60117, innerException) { ErrorCode = 60117 };
		/// <summary>
		/// Plain form for 60118, with no formatting step.
		/// </summary>
		public static VmoServerServiceException VMO60118_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60118) { ErrorCode = 60118 };
		public static VmoServerServiceException VMO60118_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60118, innerException) { ErrorCode = 60118 };
		/// <summary>
		/// Plain form for 60119, built with the single-argument constructor.
		/// </summary>
		public static VmoServerServiceException VMO60119_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60119) { ErrorCode = 60119 };
		public static VmoServerServiceException VMO60119_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60119, innerException) { ErrorCode = 60119 };
		/// <summary>
		/// Plain form for 60120. Braces in the resource text are not interpreted.
		/// </summary>
		public static VmoServerServiceException VMO60120_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60120) { ErrorCode = 60120 };
		public static VmoServerServiceException VMO60120_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60120, innerException) { ErrorCode = 60120 };
		/// <summary>
		/// Plain form for 60121, resource text plus code only.
		/// </summary>
		public static VmoServerServiceException VMO60121_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60121) { ErrorCode = 60121 };
		public static VmoServerServiceException VMO60121_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60121, innerException) { ErrorCode = 60121 };
		/// <summary>
		/// Plain form for 60122. No MessageParameters entries are added here.
		/// </summary>
		public static VmoServerServiceException VMO60122_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60122) { ErrorCode = 60122 };
		public static VmoServerServiceException VMO60122_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60122, innerException) { ErrorCode = 60122 };
		/// <summary>
		/// Two-argument form for 60123: name goes to {0} and key 0, groupName goes to {1} and key
		/// 1. Both strings are formatted with the invariant culture.
		/// </summary>
		public static VmoServerServiceException VMO60123_VmoServerServiceException(string name, string groupName) 
			=> new VmoServerServiceException(String.Format(CultureInfo.InvariantCulture, VmoResources.VMO60123, name, groupName)) { ErrorCode = 60123, MessageParameters = { { 0, new Common.MessageParameter(0, "Name", name) }, { 1, new Common.MessageParameter(1, "GroupName", groupName) } } };
		/// <summary>
		/// The cause is recorded in addition to the formatted message and both parameters. Nothing
		/// else differs from the overload above.
		/// </summary>
		public static VmoServerServiceException VMO60123_VmoServerServiceException(string name, string groupName, Exception innerException) 
			=> new VmoServerServiceException(String.Format(CultureInfo.InvariantCulture, VmoResources.VMO60123, name, groupName), innerException) { ErrorCode = 60123, MessageParameters = { { 0, new Common.MessageParameter(0, "Name", name) }, { 1, new Common.MessageParameter(1, "GroupName", groupName) } }};
		/// <summary>
		/// Plain form for 60124. The text and code match the cause overload below.
		/// </summary>
		public static VmoServerServiceException VMO60124_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60124) { ErrorCode = 60124 };
		public static VmoServerServiceException VMO60124_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60124, innerException) { ErrorCode = 60124 };
		/// <summary>
		/// Plain form for 60125, with no arguments.
		/// </summary>
		public static VmoServerServiceException VMO60125_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60125) { ErrorCode = 60125 };
		public static VmoServerServiceException VMO60125_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60125, innerException) { ErrorCode = 60125 };
		/// <summary>
		/// Plain form for 60126. A new object is returned for each caller.
		/// </summary>
		public static VmoServerServiceException VMO60126_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60126) { ErrorCode = 60126 };
		public static VmoServerServiceException VMO60126_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60126, innerException) { ErrorCode = 60126 };
		/// <summary>
		/// Plain form for 60127, resource text used verbatim.
		/// </summary>
		public static VmoServerServiceException VMO60127_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60127) { ErrorCode = 60127 };
		public static VmoServerServiceException VMO60127_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60127, innerException) { ErrorCode = 60127 };
		/// <summary>
		/// Plain form for 60128; the code is the integer literal, not parsed from the key.
		/// </summary>
		public static VmoServerServiceException VMO60128_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60128) { ErrorCode = 60128 };
		public static VmoServerServiceException VMO60128_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60128, innerException) { ErrorCode = 60128 };
		/// <summary>
		/// Plain form for 60129, with no MessageParameters entries.
		/// </summary>
		public static VmoServerServiceException VMO60129_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60129) { ErrorCode = 60129 };
		public static VmoServerServiceException VMO60129_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60129, innerException) { ErrorCode = 60129 };
		/// <summary>
		/// Plain form for 60130, built with the single-argument constructor.
		/// </summary>
		public static VmoServerServiceException VMO60130_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60130) { ErrorCode = 60130 };
		public static VmoServerServiceException VMO60130_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60130, innerException) { ErrorCode = 60130 };
		/// <summary>
		/// Plain form for 60131, resource text plus code.
		/// </summary>
		public static VmoServerServiceException VMO60131_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60131) { ErrorCode = 60131 };
		public static VmoServerServiceException VMO60131_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60131, innerException) { ErrorCode = 60131 };
		/// <summary>
		/// Plain form for 60132, with no formatting step.
		/// </summary>
		public static VmoServerServiceException VMO60132_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60132) { ErrorCode = 60132 };
		public static VmoServerServiceException VMO60132_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60132, innerException) { ErrorCode = 60132 };
		/// <summary>
		/// Plain form for 60133. The caller must throw the returned object.
		/// </summary>
		public static VmoServerServiceException VMO60133_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60133) { ErrorCode = 60133 };
		public static VmoServerServiceException VMO60133_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60133, innerException) { ErrorCode = 60133 };
		/// <summary>
		/// Plain form for 60134, with no arguments.
		/// </summary>
		public static VmoServerServiceException VMO60134_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60134) { ErrorCode = 60134 };
		public static VmoServerServiceException VMO60134_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60134, innerException) { ErrorCode = 60134 };
		/// <summary>
		/// Plain form for 60135. The code matches the resource key VMO60135.
		/// </summary>
		public static VmoServerServiceException VMO60135_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60135) { ErrorCode = 60135 };
		public static VmoServerServiceException VMO60135_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60135, innerException) { ErrorCode = 60135 };
		/// <summary>
		/// Plain form for 60136, resource text used as stored.
		/// </summary>
		public static VmoServerServiceException VMO60136_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60136) { ErrorCode = 60136 };
		public static VmoServerServiceException VMO60136_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60136, innerException) { ErrorCode = 60136 };
		/// <summary>
		/// Plain form for 60137, with no parameters added.
		/// </summary>
		public static VmoServerServiceException VMO60137_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60137) { ErrorCode = 60137 };
		public static VmoServerServiceException VMO60137_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60137, innerException) { ErrorCode = 60137 };
		/// <summary>
		/// Plain form for 60138, built with the single-argument constructor.
		/// </summary>
		public static VmoServerServiceException VMO60138_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60138) { ErrorCode = 60138 };
		public static VmoServerServiceException VMO60138_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60138, innerException) { ErrorCode = 60138 };
		/// <summary>
		/// Plain form for 60139, with no formatting.
		/// </summary>
		public static VmoServerServiceException VMO60139_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60139) { ErrorCode = 60139 };
		public static VmoServerServiceException VMO60139_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60139, innerException) { ErrorCode = 60139 };
		/// <summary>
		/// Plain form for 60140, resource text plus code.
		/// </summary>
		public static VmoServerServiceException VMO60140_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60140) { ErrorCode = 60140 };
		public static VmoServerServiceException VMO60140_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60140, innerException) { ErrorCode = 60140 };
		/// <summary>
		/// Plain form for 60141. A fresh exception is built on each call.
		/// </summary>
		public static VmoServerServiceException VMO60141_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60141) { ErrorCode = 60141 };
		public static VmoServerServiceException VMO60141_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60141, innerException) { ErrorCode = 60141 };
		/// <summary>
		/// Plain form for 60142, with no message arguments.
		/// </summary>
		public static VmoServerServiceException VMO60142_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60142) { ErrorCode = 60142 };
		public static VmoServerServiceException VMO60142_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60142, innerException) { ErrorCode = 60142 };
		/// <summary>
		/// Plain form for 60143. The code literal matches the key.
		/// </summary>
		public static VmoServerServiceException VMO60143_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60143) { ErrorCode = 60143 };
		public static VmoServerServiceException VMO60143_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60143, innerException) { ErrorCode = 60143 };
		/// <summary>
		/// Plain form for 60144, with no MessageParameters entries.
		/// </summary>
		public static VmoServerServiceException VMO60144_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60144) { ErrorCode = 60144 };
		public static VmoServerServiceException VMO60144_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60144, innerException) { ErrorCode = 60144 };
		/// <summary>
		/// Plain form for 60145, resource text verbatim.
		/// </summary>
		public static VmoServerServiceException VMO60145_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60145) { ErrorCode = 60145 };
		public static VmoServerServiceException VMO60145_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60145, innerException) { ErrorCode = 60145 };
		/// <summary>
		/// Plain form for 60146, with no formatting step.
		/// </summary>
		public static VmoServerServiceException VMO60146_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60146) { ErrorCode = 60146 };
		public static VmoServerServiceException VMO60146_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60146, innerException) { ErrorCode = 60146 };
		/// <summary>
		/// Plain form for 60147, built with the single-argument constructor.
		/// </summary>
		public static VmoServerServiceException VMO60147_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60147) { ErrorCode = 60147 };
		public static VmoServerServiceException VMO60147_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60147, innerException) { ErrorCode = 60147 };
		/// <summary>
		/// Plain form for 60148, resource text plus code.
		/// </summary>
		public static VmoServerServiceException VMO60148_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60148) { ErrorCode = 60148 };
		public static VmoServerServiceException VMO60148_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60148, innerException) { ErrorCode = 60148 };
		/// <summary>
		/// Plain form for 60149, with no arguments.
		/// </summary>
		public static VmoServerServiceException VMO60149_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60149) { ErrorCode = 60149 };
		public static VmoServerServiceException VMO60149_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60149, innerException) { ErrorCode = 60149 };
		/// <summary>
		/// Plain form for 60150, the highest code in this range; the code literal matches VMO60150.
		/// </summary>
		public static VmoServerServiceException VMO60150_VmoServerServiceException() 
			=> new VmoServerServiceException(VmoResources.VMO60150) { ErrorCode = 60150 };
		/// <summary>
		/// The last cause overload: the VMO60150 text, code 60150 and innerException, with the same
		/// shape as every other cause overload in this range.
		/// </summary>
		public static VmoServerServiceException VMO60150_VmoServerServiceException(Exception innerException) 
			=> new VmoServerServiceException(VmoResources.VMO60150, innerException) { ErrorCode = 60150 };
	}
}
#pragma warning restore CS1591
