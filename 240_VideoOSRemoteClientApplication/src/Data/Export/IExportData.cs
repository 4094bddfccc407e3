/*
 * Everything an export needs from its setup, read-only apart from the telemetry members. It covers
 * the names, the destination as a path and/or optical media by drive letter, each format's data
 * paired with an included-and-available flag, the device order and the included view items'
 * settings. Time interval, duration and size come from methods, and WriteXml writes the data out.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using TimeInterval = VideoOS.Platform.Util.TimeInterval;

namespace VideoOS.RemoteClient.Application.Data.Export
{
	/// <summary>
	/// What an export is made of: its name and destination, the formats and the view items' settings; see
	/// <see cref="ExportData"/> and the export dialog's view model.
	/// </summary>
	public interface IExportData
	{
		string ExportName { get; }

		string BaseExportName { get; }

		string ExportPath { get; }

		string SelectedExportPath { get; }

		bool ExportToPath { get; }

		bool ExportToOptics { get; }

		string OpticalRecorderDriveLetter { get; }

		VideoClipFormatData VideoClipFormatData { get; }

		bool VideoClipFormatIncludedAndAvailable { get; }

		VideoClipMergedFormatData VideoClipMergedFormatData { get; }

		bool VideoClipMergedFormatIncludedAndAvailable { get; }

		StillImageFormatData StillImageFormatData { get; }

		bool StillImageFormatIncludedAndAvailable { get; }

		SmartClientPlayerFormatData SmartClientPlayerFormatData { get; }

		bool SmartClientPlayerFormatIncludedAndAvailable { get; }

		IEnumerable<IExportOrderInformation> ExportDeviceOrder { get; }

		/// <summary>
		/// The three telemetry members are the only setters, so a job id and reordering counts can
		/// be recorded on data that is otherwise read-only through this interface.
		/// </summary>
		string TelemetryJobId { get; set; }

		int TelemetryReorderTotalMoves { get; set; }

		int TelemetryReorderNumberOfItemsMoved { get; set; }

		IEnumerable<IExportSettings> IncludedViewItemsSettings { get; }

		TimeInterval DefaultTimeInterval { get; }

		bool ChangingPrivacyMaskIsAllowed { get; }

		TimeInterval GetEntireTimeInterval();

		TimeSpan GetTotalDuration();

		long GetTotalExportSize();

		void WriteXml(XmlWriter writer);
	}
}
