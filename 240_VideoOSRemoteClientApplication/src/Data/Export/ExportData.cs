/*
 * Holds the user's choices for one export: the destination folder and name, the optical drive, one
 * settings object per output format, and the time intervals picked for each view item, keyed by
 * settings Id. Callers add intervals through TryAddInterval, which keeps the first ExportSettings
 * registered for an Id and appends only intervals it does not already hold.
 * IncludedViewItemsSettings then exposes only settings with at least one interval, and the
 * duration and entire-interval queries work over that subset. SelectedExportPath joins the
 * expanded ExportPath with ExportName. The IXmlSerializable part writes the destination fields as
 * attributes and each format object as a child element, and ReadXml reads them back into the
 * format objects the constructor already created.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.Export.Extensions;
using VideoOS.RemoteClient.Application.Data.Export.Validation;
using VideoOS.RemoteClient.Application.Utility;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;
using TimeInterval = VideoOS.Platform.Util.TimeInterval;

namespace VideoOS.RemoteClient.Application.Data.Export
{
	public class ExportData : IXmlSerializable, IExportData
	{
		/// <summary>
		/// Sanitized, length-capped stem from which ExportName is built; see the BaseExportName
		/// setter.
		/// </summary>
		private string _baseExportName;
		private string _exportPath;
		private TimeInterval _defaultTimeInterval;
		private bool _isComingFromDRARIVEL;
		private bool _loadedFromCache;

		/// <summary>
		/// Keyed by ExportSettings.Id; holds the first settings instance registered for each Id,
		/// and a later instance with the same Id is never stored (see GetOrAdd).
		/// </summary>
		private readonly Dictionary<string, ExportSettings> _exportSettings = new Dictionary<string, ExportSettings>();

        //Used for combining multiple views in an export
	    public IEnumerable<IExportOrderInformation> ExportDeviceOrder { get; set; } = Enumerable.Empty<IExportOrderInformation>();

        #region Add new export formats here

        /// <summary>
        /// Attribute names for the destination fields written by WriteXml and matched by ReadXml;
        /// renaming one stops already persisted settings from loading that value.
        /// </summary>
        private const string ExportToPathXmlName = "ExportToPath";
        private const string ExportPathXmlName = "ExportPath";
        private const string ExportToOpticsXmlName = "ExportToOptics";
        private const string OpticalRecorderDriveLetterXmlName = "OpticalRecorderDriveLetter";

        /// <summary>
        /// Child element names, one per format object, which ReadXml matches to pass the reader to
        /// that format's own ReadXml.
        /// </summary>
        private const string SmartClientPlayerFormatXmlName = "SmartClientPlayerFormat";
        private const string VideoClipFormatXmlName = "VideoClipFormat";
        private const string VideoClipMergedFormatXmlName = "VideoClipMergedFormat";
        private const string StillImageFormatXmlName = "StillImageFormat";

        /// <summary>
        /// These telemetry values are not part of the XML written by WriteXml, so they are not
        /// persisted with the other settings.
        /// </summary>
        public string TelemetryJobId { get; set; } = String.Empty;
        public int TelemetryReorderTotalMoves { get; set; } = 0;
        public int TelemetryReorderNumberOfItemsMoved { get; set; } = 0;
    /// <summary>
    /// Initializes a new instance of the <see cref="ExportData"/> class.
    /// </summary>
    /// <remarks>Used by the serializer.</remarks>
    public ExportData() : this(false)
        {
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="ExportData"/> class.
		/// </summary>
		internal ExportData(bool DRARIVELData)
		{
			// These defaults stay in place until ReadXml overwrites them with persisted
			// attributes.
			ExportToPath = true;
			// Never export to some network resource folder, or to CDROM or removable, the default must be something that actually exists and should work to export to.

            string defaultExportPath = ExportDataHelper.GetDefaultExportPath();
		    defaultExportPath = FilePathValidator.ConvertToValidPath(defaultExportPath, true);
		    ExportPath = defaultExportPath;
			ExportToOptics = false;
			OpticalRecorderDriveLetter = string.Empty;
            TelemetryJobId = String.Empty;

			// Fixed at construction and exposed read-only through IsComingFromDRARIVEL.
			_isComingFromDRARIVEL = DRARIVELData;

			TelemetryReorderTotalMoves = 0;
			TelemetryReorderNumberOfItemsMoved = 0;

			// Only the video clip format has a separate type for DRARIVEL data; the other formats use
			// the same type either way.
			if (DRARIVELData)
			{
				VideoClipFormatData = new VideoClipFormatDataDRARIVEL();
			}
			else
			{
				VideoClipFormatData = new VideoClipFormatData();
			}

			// Every format object is created here, including by the parameterless serializer
			// constructor, because ReadXml and WriteXml call into these properties without
			// checking for null.
			VideoClipMergedFormatData = new VideoClipMergedFormatData();
            SmartClientPlayerFormatData = new SmartClientPlayerFormatData();

			// The value first goes through the sanitizing BaseExportName setter. ExportName then
			// copies the result, so SelectedExportPath can be used straight after construction.
			BaseExportName = ExportDataHelper.GetDefaultExportName();
			ExportName = BaseExportName;

			StillImageFormatData = new StillImageFormatData();
        }
        #endregion

        public string BaseExportName
		{
            get { return _baseExportName; }
            set
            {
            	// Null is stored as is and skips the sanitizing below.
            	if (value == null)
            	{
            		_baseExportName = null;
            		return;
            	}

            	// Directories are not allowed in the name, and the result is cut to
            	// ExportConstants.MaxExportNameLength characters; with a limit of 10, a
            	// 14-character sanitized name keeps its first 10.
            	var validFileName = FilePathValidator.ConvertToValidPath(value, allowDirectories: false);
            	if (validFileName.Length > ExportConstants.MaxExportNameLength)
        		{
            		validFileName = validFileName.Substring(0, ExportConstants.MaxExportNameLength);
        		}

            	_baseExportName = validFileName;
            }
        }

        /// <summary>
        /// Folder name actually used for the export. It can differ from BaseExportName when
        /// TrySelectAvailableExportName appends a counter such as " (2)", and SetExportName stores
        /// it without sanitizing.
        /// </summary>
        public string ExportName { get; private set; }

        public void SetExportName(string exportName)
        {
            ExportName = exportName;
        }
        
        /// <summary>
		///     The path where the export shall be written. E.g. <c>"%UserProfile%"</c>
		/// </summary>
		public string ExportPath
		{
			get { return _exportPath; }
			// Every assignment, including those from the constructor and ReadXml, passes through
			// ConvertToValidPath with directories allowed, so the stored value can differ from the
			// one assigned.
			set { _exportPath = FilePathValidator.ConvertToValidPath(value, true); }
		}

		public TimeInterval DefaultTimeInterval
		{
			get { return _defaultTimeInterval; }
			set { _defaultTimeInterval = value; }
		}

		public bool IsComingFromDRARIVEL => _isComingFromDRARIVEL;

        public bool ExportToPath { get; set; }

		public bool ExportToOptics { get; set; }

        public string OpticalRecorderDriveLetter { get; set; }

		/// <summary>
		/// Only settings holding at least one interval are exposed; this filter feeds
		/// GetTotalDuration, GetEntireTimeInterval and the IExportData view below.
		/// </summary>
		public IEnumerable<ExportSettings> IncludedViewItemsSettings =>
			_exportSettings.Values.Where(es => es.TimeIntervals.Any());


        /// <summary>
        /// Privacy mask purchased
        /// </summary>
		/// <remarks>
		/// This parameter is currently not loaded nor persisted to user settings.
		/// </remarks>
        public bool ChangingPrivacyMaskIsAllowed { get; set; }

		public bool VideoClipFormatExportAvailable { get; set; }
		public bool VideoClipMergedFormatExportAvailable { get; set; }
		/// <summary>
		/// True when either the separate or the merged video clip format can be exported.
		/// </summary>
		public bool AnyVideoClipFormatExportAvailable => VideoClipFormatExportAvailable || VideoClipMergedFormatExportAvailable;

		public VideoClipFormatData VideoClipFormatData { get; set; }
		/// <summary>
		/// True only when the format is available and its own IncludeFormat flag is set;
		/// VideoClipFormatData must be non-null when this is read.
		/// </summary>
		public bool VideoClipFormatIncludedAndAvailable => VideoClipFormatExportAvailable && VideoClipFormatData.IncludeFormat;

        public VideoClipMergedFormatData VideoClipMergedFormatData { get; set; }
        public bool VideoClipMergedFormatIncludedAndAvailable => VideoClipMergedFormatExportAvailable && VideoClipMergedFormatData.IncludeFormat;

		public bool StillImageFormatExportAvailable { get; set; }
        public StillImageFormatData StillImageFormatData { get; set; }
        public bool StillImageFormatIncludedAndAvailable => StillImageFormatExportAvailable && StillImageFormatData.IncludeFormat;
			
        public bool SmartClientPlayerFormatExportAvailable { get; set; }
        public SmartClientPlayerFormatData SmartClientPlayerFormatData { get; set; }
        public bool SmartClientPlayerFormatIncludedAndAvailable => SmartClientPlayerFormatExportAvailable && SmartClientPlayerFormatData.IncludeFormat;

		public string SelectedExportPath
		{
			get
			{
				// Environment variables such as %UserProfile% are expanded only here. ExportPath
				// itself keeps the unexpanded form that WriteXml persists.
				var directory = Environment.ExpandEnvironmentVariables(ExportPath);
				return Path.Combine(directory, ExportName);
			}
		}

		public bool LoadedFromCache
		{
			get => _loadedFromCache;
			set => _loadedFromCache = value;
		}

		/// <summary>
		/// Adds up the durations of every interval across the included settings without merging
		/// overlaps. Two overlapping 5-minute intervals on different view items still total 10
		/// minutes.
		/// </summary>
		public TimeSpan GetTotalDuration()
		{
			var intervals = IncludedViewItemsSettings.Select(s => s.TimeIntervals).ToList();

			var totalDuration = TimeSpan.Zero;
			foreach (var interval in intervals)
			{
				foreach (var timeInterval in interval)
				{
					totalDuration = totalDuration.Add(timeInterval.Duration);
				}
			}
			return totalDuration;
		}
		/// <summary>
		/// Measures the folder at SelectedExportPath, so the result follows the current ExportName.
		/// </summary>
		public long GetTotalExportSize()
		{
			var directoryInfo = new DirectoryInfo(SelectedExportPath);

			if (directoryInfo == null)
			{
				return 0;
			}

			return directoryInfo.GetDirectorySize(true);
		}

		/// <summary>
		/// Each included settings object contributes its own entire interval, and the Merge
		/// extension combines them into one.
		/// </summary>
		public TimeInterval GetEntireTimeInterval()
		{
			return IncludedViewItemsSettings.Select(s => s.GetEntireTimeInterval()).Merge();
		}

		/// <summary>
		/// Registers the settings under their Id if they are new, then appends the interval unless
		/// an equal one is already in the list; a duplicate returns false. When an instance with
		/// the same Id is already stored, the interval goes to that stored instance, not to the one
		/// passed in.
		/// </summary>
		public bool TryAddInterval(ExportSettings settings, TimeInterval interval)
		{
			settings = GetOrAdd(settings);
			if (!settings.TimeIntervals.Contains(interval))
			{
				settings.TimeIntervals.Add(interval);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Drops all view item settings and their intervals; the destination and format fields are
		/// left as they are.
		/// </summary>
		public void ClearExportSettings()
		{
			_exportSettings.Clear();
		}

		/// <summary>
		/// Returns the stored instance for settings.Id, adding the given one first when that Id is
		/// new.
		/// </summary>
		private ExportSettings GetOrAdd(ExportSettings settings)
		{
			ExportSettings existingSettings;
			if (!_exportSettings.TryGetValue(settings.Id, out existingSettings))
			{
				_exportSettings.Add(settings.Id, settings);
				existingSettings = settings;
			}

			return existingSettings;
		}

		#region IXmlSerializable implementation

		public XmlSchema GetSchema()
		{
			//must return null according to http://msdn.microsoft.com/en-us/library/system.xml.serialization.ixmlserializable.getschema.aspx
			return null;
		}

		/// <summary>
		/// Expects the reader to be on the ExportData element. It reads that element's attributes,
		/// returns to the element, and then scans forward, handing each recognized child element to
		/// the matching format object. It stops at the closing tag, or at once if the element is
		/// empty. Unknown attributes and elements are ignored. bool.Parse throws for any value
		/// other than true or false, in any letter case.
		/// </summary>
		public void ReadXml(XmlReader reader)
		{
			var outerName = reader.LocalName;
			//Read attributes
			reader.MoveToFirstAttribute();
			do
			{
				// ExportToPath is matched with case-sensitive comparison; the other three
				// attributes ignore case.
				if (reader.LocalName.Equals(ExportToPathXmlName))
				{
					ExportToPath = bool.Parse(reader.Value);
				}
				else if (reader.LocalName.Equals(ExportPathXmlName, StringComparison.OrdinalIgnoreCase))
				{
					ExportPath = reader.Value;
				}
				else if (reader.LocalName.Equals(ExportToOpticsXmlName, StringComparison.OrdinalIgnoreCase))
				{
					ExportToOptics = bool.Parse(reader.Value);
				}
				else if (reader.LocalName.Equals(OpticalRecorderDriveLetterXmlName, StringComparison.OrdinalIgnoreCase))
				{
					OpticalRecorderDriveLetter = reader.Value;
				}
			} while (reader.MoveToNextAttribute());

			reader.MoveToElement();

			//Deserialize the settings for each export format
			do
			{
				// An empty ExportData element has no children and no end tag, so the scan stops
				// here.
				if (reader.NodeType == XmlNodeType.Element && reader.LocalName == outerName && reader.IsEmptyElement)
				{
					break;
				}

				if (reader.NodeType == XmlNodeType.Element)
				{
					if (reader.LocalName == SmartClientPlayerFormatXmlName)
					{
						SmartClientPlayerFormatData.ReadXml(reader);
					}
					else if (reader.LocalName == VideoClipFormatXmlName)
					{
						VideoClipFormatData.ReadXml(reader);
					}
					else if (reader.LocalName == VideoClipMergedFormatXmlName)
					{
						VideoClipMergedFormatData.ReadXml(reader);
					}
					else if (reader.LocalName == StillImageFormatXmlName)
					{
						StillImageFormatData.ReadXml(reader);
					}
				}

				// Stops on the closing tag and leaves the reader there, where
				// ReadFromXmlSettingsDocument checks for the same end element.
				if (reader.NodeType == XmlNodeType.EndElement && reader.LocalName == outerName)
				{
					break;
				}
			}
			while (reader.Read());
		}

		/// <summary>
		/// Writes the attributes before any child element, as XmlWriter requires; the caller opens
		/// and closes the enclosing element. ReadXml matches children by name, so their order here
		/// is not significant to it.
		/// </summary>
		public void WriteXml(XmlWriter writer)
		{
			//Writes ExportDataSettings
			writer.WriteAttributeString(ExportToPathXmlName, ExportToPath.ToString());
			writer.WriteAttributeString(ExportPathXmlName, ExportPath);
			writer.WriteAttributeString(ExportToOpticsXmlName, ExportToOptics.ToString());
			writer.WriteAttributeString(OpticalRecorderDriveLetterXmlName, OpticalRecorderDriveLetter);

            //Writes SmartClientPlayerFormatData
			writer.WriteStartElement(SmartClientPlayerFormatXmlName);
			SmartClientPlayerFormatData.WriteXml(writer);
            writer.WriteEndElement();

            //Writes VideoClipFormatData
			writer.WriteStartElement(VideoClipFormatXmlName);
            VideoClipFormatData.WriteXml(writer);
            writer.WriteEndElement();

            //Writes VideoClipMergedFormatData
			writer.WriteStartElement(VideoClipMergedFormatXmlName);
			VideoClipMergedFormatData.WriteXml(writer);
            writer.WriteEndElement();

            //Writes StillImageFormatData
			writer.WriteStartElement(StillImageFormatXmlName);
			StillImageFormatData.WriteXml(writer);
            writer.WriteEndElement();
        }
		#endregion

		/// <summary>
		/// Explicit interface implementation that exposes the same filtered sequence typed as
		/// IExportSettings.
		/// </summary>
		IEnumerable<IExportSettings> IExportData.IncludedViewItemsSettings => IncludedViewItemsSettings;
	}
}
