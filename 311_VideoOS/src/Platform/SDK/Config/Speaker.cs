using System;
using System.IO;
using System.Text;
using System.Xml;
using ISpeakerInfo = VideoOS.Platform.SDK.Interface.ISpeakerInfo;
using System.Web;

using VideoOS.Utilities.Xml;
using VideoOS.Common.Proxy.Server.WCF.Net;
using VideoOS.Platform.SDK.Interface;
using VideoOS.Platform.SDK.Proxy.RecorderServices.Net;

namespace VideoOS.Platform.SDK.Config
{
    /// <summary>
    /// An item representing a Speaker item created from a SpeakerInfo object.
    /// </summary>
    class Speaker : ISpeaker
	{
        protected ISystemInfo _systemInfo;
        protected ISpeakerInfo _speakerInfo;

        private readonly PositioningInformation _posInfo;
        protected SpeakerSecurity _speakerSecurity;

        /// <summary>
        /// Constructor of a Speaker.
        /// </summary>
        /// <param name="systemInfo">SystemInfo object identifying the system</param>
        /// <param name="recorder">Recorder object accessing the fetcher</param>
        /// <param name="speakerInfo">SpeakerInfo used to construct the Speaker</param>
        internal Speaker(ISystemInfo systemInfo, IRecorder recorder, ISpeakerInfo speakerInfo)
		{
			this._systemInfo = systemInfo;
			this._speakerInfo = speakerInfo;
			Recorder = recorder;
			// Only this constructor sets _speakerInfo and _posInfo. A speaker built by the
			// database constructor leaves them null, so ConnectionXml returns null and Tracks
			// returns null for it.
			Guid = speakerInfo.DeviceId;
			Name = speakerInfo.Name;
			DBExportName = null;
            _posInfo = new PositioningInformation(speakerInfo.GisPoint, speakerInfo.CoverageDirection, speakerInfo.CoverageDepth, speakerInfo.CoverageFieldOfView);
        }

        /// <summary>
        /// Constructor used for Speakers in the Database
        /// </summary>
        /// <param name="systemInfo">SystemInfo object identifying the system</param>
        /// <param name="recorder">Recorder object accessing the fetcher</param>
        /// <param name="guid">The GUID of the Speaker</param>
        /// <param name="name">The name of the Speaker</param>
        /// <param name="dbExportName">The name of the DB export</param>
        protected Speaker(ISystemInfo systemInfo, IRecorder recorder, Guid guid, string name, string dbExportName)
        {
            _systemInfo = systemInfo;
            Recorder = recorder;
            Guid = guid;
            Name = name;
            DBExportName = dbExportName;
        }

		/// <summary>
		/// Access to the system identification information. Only available for Speakers gotten from the Configuration.
		/// </summary>
		/// <value>The system info.</value>
		public ISystemInfo SystemInfo
        {
			get { return _systemInfo; }
		}

		/// <summary>
		/// The Guid assigned to the Speaker in the recording server configuration
		/// </summary>
		/// <value>The Guid of the Speaker.</value>
		public Guid Guid { get; set; }

	    /// <summary>
	    /// The name displayed for the Speaker in the management interfaces
	    /// </summary>
	    /// <value>The name of the Speaker.</value>
	    public string Name { get; set; }

		/// <summary>
		/// Access to the attribute if this speaker is disabled, only available on Speakers from the Configuration
		/// </summary>
		/// <value>Returns true if Disabled</value>
		public bool Disabled { get; set; }

	    /// <summary>
	    /// Access to the Recorder Extensions object from this Speaker
	    /// </summary>
	    /// <value>The Recorder Extensions object of this Speaker</value>
	    public IRecorder Recorder { get; set; }

	    /// <summary>
	    /// <para>If the Speaker is included in the <see cref="VideoOS.Platform.SDK.Config.DBManager"/> export object DBExportName will have a name (DBExportName is read/write).</para>
	    /// <para>The name is described in <see cref="VideoOS.Platform.SDK.Config.DBManagerDevice.Name"/>.</para>
	    /// </summary>
	    /// <value>The name of the db export if any.</value>
	    public string DBExportName { get; private set; }

	    /// <summary>
	    /// The information about the position of this Speaker
	    /// </summary>
	    /// <value>The position information identifying the speaker on the map. Only available for speakers loaded from the configuration.</value>
	    public PositioningInformation PositioningInformation { get { return _posInfo; } }

		///<inheritdoc/>
		public SequenceType[] GetSequenceTypes()
		{
			return Recorder.GetSequenceTypes(Guid);
		}

		///<inheritdoc/>
		public SequenceCollection GetSequenceAtTimeMinutes(DateTime centerTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter, Guid sequenceType)
		{
			return Recorder.GetSequenceAtTimeMinutes(Guid, centerTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter, sequenceType);
		}

		///<inheritdoc/>
		public virtual string ConnectionXml
		{
			get
			{
				// Speakers without configuration info return null here instead of building XML.
				// Subclasses such as SpeakerInFile override this property.
				if (_speakerInfo != null)
					return BuildSpeakerConfigurationXml(_systemInfo.Token).OuterXml;
				return null;
			}
		}

		///<inheritdoc/>
		public virtual XmlDocument ConfigurationXml()
		{
			// Unlike ConnectionXml there is no _speakerInfo guard here. The XML is built for any
			// speaker, falling back to the default user rights.
			return BuildSpeakerConfigurationXml(_systemInfo.Token);
		}

		/// <summary>
		/// Access to information about the security context on the Speaker.
		/// </summary>
		/// <value>The SpeakerSecurity object that identifies the security settings.</value>
		public SpeakerSecurity SpeakerAccess
		{
			get
			{
				if (_speakerSecurity != null)
					return _speakerSecurity;
				// The result is built once and cached. This throws for speakers without
				// _speakerInfo unless a subclass sets _speakerSecurity first, as SpeakerInFile
				// does.
				_speakerSecurity = new SpeakerSecurity(_speakerInfo.SpeakerSecurity);
				return _speakerSecurity;
			}
		}

		/// <remarks>The information about the tracks is only available when the Speaker has been retrieved from the Configuration API</remarks>
		public ITrackInfo[] Tracks
		{
			get
			{
				if(_speakerInfo == null)
					return null;
				return _speakerInfo.Tracks;
			}
		}

		/// <summary>
		/// Called to get the toolkit configuration for this Speaker
		/// </summary>
		/// <param name="streamId">The ID to identify this configuration xml file. This string can be used as identification of the actual browser window referring to this Configuration.</param>
		/// <returns>The configuration text understood by the PRIBEZO.</returns>
		public virtual XmlDocument GetToolkitConfigurationXml(Guid streamId)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				// The writer isn't disposed, but Flush below pushes all output into the stream
				// before it is rewound and loaded.
				XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8);
				writer.WriteStartDocument(true);
				writer.WriteStartElement("toolkit");
				writer.WriteAttributeString("type", "source");
				writer.WriteElementString("provider", "is");
				writer.WriteStartElement("config");
				writer.WriteElementString("media_type", "Audio");
				// Requires Recorder and its ServerId to be non-null. The device is addressed by
				// server URI plus device Guid.
				writer.WriteElementString("server_uri", Recorder.ServerId.Uri.AbsoluteUri);
				writer.WriteElementString("device_id", Guid.ToString());

				writer.WriteStartElement("authorization");
				writer.WriteAttributeString("method", "token");
				writer.WriteStartElement("token");
				writer.WriteAttributeString("update_key", "istoken");
				// WriteString escapes XML characters, so the token is stored as text and is not
				// URL-encoded here.
				writer.WriteString(_systemInfo.Token);
				writer.WriteEndElement();
				writer.WriteEndElement();

				writer.WriteEndElement();
				writer.WriteEndElement();
				writer.WriteEndDocument();
				writer.Flush();
				// The stream must be rewound after Flush, otherwise loading would start at the end
				// and read nothing.
				stream.Position = 0;
				return SafeXmlDocument.LoadMemoryStream(stream);
			}
		}

		private XmlDocument BuildSpeakerConfigurationXml(string securityToken)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8))
				{
					writer.WriteStartDocument(true);

					writer.WriteStartElement("audiodevice");
					writer.WriteElementString("guid", Guid.ToString());
					writer.WriteElementString("displayname", Name);
                    writer.WriteElementString("serveruri", Recorder.ServerId.Uri.AbsoluteUri);

                    // Only the token is URL-encoded, so characters like '&' or '=' in it can't
                    // split the query-style parameter. The Guid format needs no encoding.
                    String connectParam = string.Format("id={0}&connectiontoken={1}", Guid.ToString(), HttpUtility.UrlEncode(securityToken));
                    writer.WriteElementString("connectparam", connectParam);

                    writer.WriteStartElement("userrights");
					// Without security info both rights default to "yes".
					if (_speakerInfo != null && _speakerInfo.SpeakerSecurity != null)
					{
						writer.WriteElementString("live", _speakerInfo.SpeakerSecurity.Live ? "yes" : "no");
						writer.WriteElementString("browse", _speakerInfo.SpeakerSecurity.Browse ? "yes" : "no");
					}
					else
					{
						writer.WriteElementString("live", "yes");
						writer.WriteElementString("browse", "yes");
					}
					writer.WriteEndElement(); // userrights

					writer.WriteEndElement(); // audiodevice
					writer.WriteEndDocument();
					writer.Flush();
					stream.Position = 0;
					return SafeXmlDocument.LoadMemoryStream(stream);
				}
			}
		}
	}
}
