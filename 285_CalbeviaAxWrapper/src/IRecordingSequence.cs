/*
 * Describes one recording sequence to COM clients through IDispatch: its id, name, class and
 * source id, its start, event and end times, and an image count. Every member can be read and
 * written.
 */
using System;
using System.Runtime.InteropServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Calbevia.AxWrapper
{
	[ComVisible(true),
	Guid("846f3cf7-0539-4e8d-b207-79011b57b6c6"),
	InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IRecordingSequence
	{
		/// <summary>
		/// DispIds 1 to 8 are what late-bound callers use to reach these members, so renumbering
		/// one changes which property a script gets.
		/// </summary>
		[DispId(1)]
		string Id { get; set; }

		[DispId(2)]
		string Name { get; set; }

		[DispId(3)]
		string Class { get; set; }

		[DispId(4)]
		string SourceId { get; set; }

		[DispId(5)]
		DateTime StartTime { get; set; }

		[DispId(6)]
		DateTime EventTime { get; set; }

		[DispId(7)]
		DateTime EndTime { get; set; }

		[DispId(8)]
		int NumImages { get; set; }
	}
}
