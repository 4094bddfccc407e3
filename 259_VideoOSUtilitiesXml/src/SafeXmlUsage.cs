using System.IO;
using System.Xml;
using System.Xml.XPath;

namespace VideoOS.Utilities.Xml
{
	/// <summary>
	/// Usable replacement class of XmlReader class which doesn't suffer of XXE vulnerability.
	/// </summary>
	public static class SafeXmlReader
	{
		/// <summary>
		/// Create safe instance of XmlReader class.
		/// </summary>
		/// <param name="xml">Xml in string representation</param>
		/// <returns>Safe XmlReader instance.</returns>
		public static XmlReader Create(string xml)
		{
			XmlReaderSettings settings = new XmlReaderSettings();
#pragma warning disable CA3075
			// Ignore, rather than Prohibit, lets documents that carry a DOCTYPE still load. The
			// declaration is skipped and its entities are never expanded, so a reference to an
			// entity defined only there fails to parse instead of being substituted.
			settings.DtdProcessing = DtdProcessing.Ignore;
			// A null resolver means no external DTDs, entities or schemas are fetched from files
			// or the network.
			settings.XmlResolver = null;
#pragma warning restore CA3075
			XmlReader reader = XmlReader.Create(new StringReader(xml), settings);
			return reader;
		}

		/// <summary>
		/// Create safe instance of XmlReader class.
		/// </summary>
		/// <param name="xml">Xml in string representation</param>
		/// <returns>Safe XmlReader instance.</returns>
		public static XmlReader CreateIgnoreWhiteSpace(string xml)
		{
			XmlReaderSettings settings = new XmlReaderSettings();
#pragma warning disable CA3075
			settings.DtdProcessing = DtdProcessing.Ignore;
			settings.XmlResolver = null;
#pragma warning restore CA3075
			settings.IgnoreWhitespace = true;
			XmlReader reader = XmlReader.Create(new StringReader(xml), settings);
			return reader;
		}

		/// <summary>
		/// Create safe instance of XmlReader from stream class.
		/// </summary>
		/// <param name="stream">Input stream.</param>
		/// <returns>Safe XmlReader instance.</returns>
		public static XmlReader CreateFromStream(Stream stream)
		{
			XmlReaderSettings settings = new XmlReaderSettings();
#pragma warning disable CA3075
			settings.DtdProcessing = DtdProcessing.Ignore;
			settings.XmlResolver = null;
#pragma warning restore CA3075
			return XmlReader.Create(stream, settings);
		}

		/// <summary>
		/// Create safe instance of XmlReader class.
		/// </summary>
		/// <param name="fileName">File name.</param>
		/// <returns>Safe XmlReader instance.</returns>
		public static XmlReader Load(string fileName)
		{
			XmlReaderSettings settings = new XmlReaderSettings();
#pragma warning disable CA3075
			settings.DtdProcessing = DtdProcessing.Ignore;
			settings.XmlResolver = null;
#pragma warning restore CA3075
			// Needed because the reader wraps a FileStream opened here. Without it the file handle
			// would stay open after the caller disposes the reader.
			settings.CloseInput = true;
			FileStream stream = null;
			try
			{
				// The catch only disposes the stream when XmlReader.Create throws. On success the
				// caller owns the returned reader, and with CloseInput set, disposing that reader
				// also closes the file.
				stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
				return XmlReader.Create(stream, settings);
			}
			catch
			{
				stream?.Dispose();
				throw;
			}
		}
	}

	/// <summary>
	/// Usable replacement class of XmlTextReader class which doesn't suffer of XXE vulnerability.
	/// </summary>
	public static class SafeXmlTextReader
	{
		/// <summary>
		/// Create safe instance of XmlTextReader class.
		/// </summary>
		/// <param name="xml">Xml in string representation</param>
		/// <returns>Safe XmlTextReader instance.</returns>
		public static XmlTextReader Create(string xml)
		{
			var reader = new XmlTextReader(new StringReader(xml));
#pragma warning disable CA3075
			// These are set straight after construction, before any Read call, so they apply from
			// the start of the document.
			reader.DtdProcessing = DtdProcessing.Ignore;
			reader.XmlResolver = null;
#pragma warning restore CA3075
			return reader;
		}

		/// <summary>
		/// Create safe instance of XmlReader class based on StreamReader.
		/// </summary>
		/// <param name="stream">StreamReader.</param>
		/// <returns>Safe XmlReader instance.</returns>
		public static XmlReader CreateReader(StreamReader stream)
		{
			XmlReaderSettings settings = new XmlReaderSettings();
#pragma warning disable CA3075
			settings.DtdProcessing = DtdProcessing.Ignore;
			settings.XmlResolver = null;
#pragma warning restore CA3075
			// The StreamReader is not closed when the returned reader is disposed, because
			// CloseInput keeps its default.
			XmlReader reader = XmlReader.Create(stream, settings);
			return reader;
		}
	}

	/// <summary>
	/// Usable replacement class of XMLDocument class which doesn't suffer of XXE vulnerability.
	/// </summary>
	public static class SafeXmlDocument
	{
		/// <summary>
		/// Load Xml into XmlDocument instance.
		/// </summary>
		/// <param name="xml">Xml in string representation</param>
		/// <returns>Document instance.</returns>
		public static XmlDocument LoadXml(string xml)
		{
			using (XmlReader reader = SafeXmlReader.Create(xml))
			{
				XmlDocument doc = new XmlDocument();
#pragma warning disable CA3075
				// The document gets its own null resolver so Load cannot resolve anything the
				// reader passes through. The reader's settings alone do not govern the document.
				doc.XmlResolver = null;
#pragma warning restore CA3075
				// Load reads the whole input into the document, so disposing the reader afterwards
				// leaves the returned document usable.
				doc.Load(reader);
				return doc;
			}
		}

		/// <summary>
		/// Create safe instance of XMLDocument class from Xml in string representation.
		/// </summary>
		/// <param name="xml">Xml in string representation</param>
		/// <returns>Document as string.</returns>
		public static string GetXml(string xml)
		{
			// The text is re-serialized from the parsed tree, so any DOCTYPE is dropped and
			// formatting may differ from the input.
			XmlDocument doc = LoadXml(xml);
			return doc.OuterXml;
		}

		/// <summary>
		/// Get XmlDocument from StreamReader.
		/// </summary>
		/// <param name="streamReader">StreamReader</param>
		/// <returns>Safe instance of XmlDocument.</returns>
		public static XmlDocument GetXmlFromStream(StreamReader streamReader)
		{
			// Reads everything from the current position to the end into one string before
			// parsing, so memory use grows with the input size.
			return LoadXml(streamReader.ReadToEnd());
		}

		/// <summary>
		/// Load Xml from file.
		/// </summary>
		/// <param name="fileName">File name.</param>
		/// <returns>Document instance.</returns>
		public static XmlDocument Load(string fileName)
		{
			XmlReaderSettings settings = new XmlReaderSettings();
#pragma warning disable CA3075
			settings.DtdProcessing = DtdProcessing.Ignore;
			settings.XmlResolver = null;
#pragma warning restore CA3075
			using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				using (XmlReader reader = XmlReader.Create(stream, settings))
				{
					XmlDocument doc = new XmlDocument();
#pragma warning disable CA3075	// Resolover is set to null
					doc.XmlResolver = null;
#pragma warning restore CA3075
					doc.Load(reader);
					return doc;
				}
			}
		}

		/// <summary>
		/// Create instance based on MemoryStream.
		/// </summary>
		/// <param name="memoryStream">MemoryStream.</param>
		/// <returns></returns>
		public static XmlDocument LoadMemoryStream(MemoryStream memoryStream)
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.DtdProcessing = DtdProcessing.Ignore;
			settings.XmlResolver = null;
			// CloseInput is left at its default, so disposing the reader does not close the
			// caller's stream. Parsing starts at the stream's current position.
			using (XmlReader reader = XmlReader.Create(memoryStream, settings))
			{
				XmlDocument doc = new XmlDocument();
#pragma warning disable CA3075	// Resolover is set to null
				doc.XmlResolver = null;
#pragma warning restore CA3075
				doc.Load(reader);
				return doc;
			}
		}

		/// <summary>
		/// Create Xml document from generic stream.
		/// </summary>
		/// <param name="streamReader">Input stream</param>
		/// <returns>XmlDocument instance.</returns>
		public static XmlDocument LoadStream(Stream streamReader)
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.DtdProcessing = DtdProcessing.Ignore;
			settings.XmlResolver = null;
			// As with LoadMemoryStream, the caller keeps ownership of the stream, which stays open
			// and positioned after the parsed content.
			using (XmlReader reader = XmlReader.Create(streamReader, settings))
			{
				XmlDocument doc = new XmlDocument();
#pragma warning disable CA3075	// Resolover is set to null
				doc.XmlResolver = null;
#pragma warning restore CA3075
				doc.Load(reader);
				return doc;
			}
		}
	}

	/// <summary>
	/// Usable replacement class of XPathDocument class which doesn't suffer of XXE vulnerability.
	/// </summary>
	public static class SafeXPathDocument
	{
		/// <summary>
		/// Create safe XPathDocument instance based on XML.
		/// </summary>
		/// <param name="xml">XML</param>
		/// <returns>Safe XPathDocument instance.</returns>
		public static XPathDocument Create(string xml)
		{
			XmlReaderSettings settings = new XmlReaderSettings();
#pragma warning disable CA3075
			settings.DtdProcessing = DtdProcessing.Ignore;
			settings.XmlResolver = null;
#pragma warning restore CA3075
			using (XmlReader reader = XmlReader.Create(new StringReader(xml), settings))
			{
				// XPathDocument loads the entire reader in its constructor, so the reader can be
				// disposed right after.
				return new XPathDocument(reader);
			}
		}

		/// <summary>
		/// Create safe XPathDocument from file.
		/// </summary>
		/// <param name="filename">File name.</param>
		/// <returns>Safe XPathDocument instance.</returns>
		public static XPathDocument Load(string filename)
		{
			// Disposing this reader also closes the underlying file, because SafeXmlReader.Load
			// enables CloseInput.
			using (XmlReader reader = SafeXmlReader.Load(filename))
			{
				return new XPathDocument(reader);
			}
		}
	}
}
