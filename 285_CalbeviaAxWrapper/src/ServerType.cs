/*
 * Classifies a server as flags that can be combined and are written by name to JSON and data
 * contracts. Each named type is a single bit, so Corporate | Recorder is 0x21. Unknown is 0, so it
 * cannot be tested with a bitwise AND and must be compared for equality.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Calbevia.AxWrapper
{
	[ComVisible(true),
	Guid("54a7fbc6-7eb1-4384-9dd9-b30c92642365"),
	Flags]
	[DataContract, JsonConverter(typeof(StringEnumConverter))]
	public enum ServerType
	{
		[EnumMember(Value = "Unknown")]
		Unknown = 0x0,

		[EnumMember(Value = "Corporate")]
		Corporate = 0x1,

		[EnumMember(Value = "Enterprise")]
		Enterprise = 0x2,

		[EnumMember(Value = "Database")]
		Database = 0x4,

		[EnumMember(Value = "Syvenex")]
		Syvenex = 0x8,

		[EnumMember(Value = "Mobile")]
		Mobile = 0x10,

		[EnumMember(Value = "Recorder")]
		Recorder = 0x20,

		[EnumMember(Value = "Management")]
		Management = 0x40,

		[EnumMember(Value = "Event")]
		Event = 0x80
	}
}
