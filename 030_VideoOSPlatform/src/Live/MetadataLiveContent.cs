using System;
using System.Collections.Generic;
using VideoOS.Platform.Metadata;

namespace VideoOS.Platform.Live
{
	/// <summary>
	/// Metadata content of Live Stream
	/// </summary>
	public class MetadataLiveContent
	{
		private readonly DateTime _beginTime;
		private readonly DateTime _endTime;
		private readonly MetadataContent _content;
		private readonly Dictionary<string, string> _properties;

		/// <summary>
		/// Creates LiveContent of recorded metadata source
		/// </summary>
		/// <param name="beginTime">Begin time of content</param>
		/// <param name="endTime">End time of content</param>
		/// <param name="content">Metadata information</param>
		/// <param name="properties">Not in use</param>
		public MetadataLiveContent(DateTime beginTime, DateTime endTime, MetadataContent content, Dictionary<string, string> properties)
		{
			if (content == null)
				throw new ArgumentNullException("content");

			_beginTime = beginTime;
			_endTime = endTime;
			_content = content;
			// Stored as given and may be null.
			_properties = properties;
		}

		/// <summary>
		/// Begin time of content
		/// </summary>
		public DateTime BeginTime
		{
			get { return _beginTime; }
		}

		/// <summary>
		/// End time of content
		/// </summary>
		public DateTime EndTime
		{
			get { return _endTime; }
		}

		/// <summary>
		/// Content of metadata
		/// </summary>
		public MetadataContent Content
		{
			get { return _content; }
		}

		/// <summary>
		/// Parsed properties
		/// </summary>
		public Dictionary<string, string> Properties
		{
			get { return _properties; }
		}
	}
}
