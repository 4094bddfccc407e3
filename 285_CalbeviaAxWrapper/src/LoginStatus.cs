/*
 * Reports the outcome of a login as flags, written by name to JSON and data contracts. None is 0
 * and LoggedIn is 1, and each failure takes its own bit from 2 to 32.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Calbevia.AxWrapper
{
	[ComVisible(true),
	Guid("c4a00d97-5836-4c7c-b778-9cc776afdcaf"),
	Flags]
	[DataContract, JsonConverter(typeof(StringEnumConverter))]
	public enum LoginStatus
	{
		[EnumMember(Value = "None")]
		None = 0,

		[EnumMember(Value = "LoggedIn")]
		LoggedIn = 1,

		[EnumMember(Value = "Exception")]
		Exception = 2,

		[EnumMember(Value = "Canceled")]
		Canceled = 4,

		[EnumMember(Value = "ServerNotFound")]
		ServerNotFound = 8,

		[EnumMember(Value = "InvalidCredentials")]
		InvalidCredentials = 16,

		[EnumMember(Value = "NotAuthorized")]
		NotAuthorized = 32,

		/// <summary>
		/// All failure bits together, 2+4+8+16+32 = 62. A status ANDed with ExceptionFlags is
		/// nonzero when any failure bit is set; for example LoggedIn (1) gives 0 and
		/// InvalidCredentials (16) gives 16.
		/// </summary>
		ExceptionFlags = ServerNotFound | InvalidCredentials | NotAuthorized | Exception | Canceled
	}
}
