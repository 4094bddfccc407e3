using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Calbevia.AxWrapper.Extensions;

namespace Calbevia.AxWrapper.ImageServer
{
    /// <summary>
    /// Base for response messages; it mirrors MethodCall but uses the methodresponse wrapper
    /// element.
    /// </summary>
    [DataContract]
	public abstract class MethodResponse
		: IExtensibleDataObject
	{
        private const string CLASS_LOGPREFIX = "[ImageServer.MethodResponse] ";
		protected abstract void WriteInnerXml(XmlWriter writer);

		protected MethodResponse()
		{
			this.RequestId = -1;
		}

		protected MethodResponse(string methodName)
			: this()
		{
			this.MethodName = methodName;
		}

		[DataMember(Name = "requestid", Order = 0, IsRequired = true)]
		public int RequestId { get; set; }

		[DataMember(Name = "methodname", Order = 1, IsRequired = true)]
		public string MethodName { get; set; }

		public virtual ExtensionDataObject ExtensionData { get; set; }

		/// <summary>
		/// Builds a TResponse and fills it from count bytes starting at index.
		/// </summary>
		public static TResponse CreateFromXml<TResponse>(byte[] buffer, int index, int count) where TResponse : MethodResponse, new()
		{
            if (Log.Verbose) { Log.WriteLine("[ImageServer.MethodResponse] CreateFromXml: Reading response data..."); }

			// NOTE: This method creates a new XML reader and throws it away when the work is done.
			// Any uncaught exception could be very bad.
			var settings = Defaults.BuildCorporateXmlReaderSettings();
			var response = new TResponse();
			using (var stream = new MemoryStream(buffer, index, count, false))
			{
				using (var reader = XmlReader.Create(stream, settings))
				{
					response.ReadXml(reader);
				}
			}

            if (Log.Verbose) { Log.WriteLine("[ImageServer.MethodResponse] CreateFromXml: Read response data: {0}", response.ToJsonString()); }

			return response;
		}

		/// <summary>
		/// Returns the text of the first methodname element in the message, or null if there is
		/// none, so the right response type can be picked before a full parse.
		/// </summary>
		public static string ReadMethodNameFromXml(byte[] buffer, int index, int count)
		{
            if (Log.Verbose) { Log.WriteLine("[ImageServer.MethodResponse] ReadMethodNameFromXml: Reading response method name from XML..."); }

			// NOTE: This method creates a new XML reader and throws it away when the work is done.
			// Any uncaught exception could be very bad.
			var settings = Defaults.BuildCorporateXmlReaderSettings();
			using (var stream = new MemoryStream(buffer, index, count, false))
			{
				using (var reader = XmlReader.Create(stream, settings))
				{
					if (reader.ReadToDescendant("methodname"))
					{
						return reader.ReadElementString();
					}

					return null;
				}
			}
		}

		/// <summary>This method is reserved and should not be used. When implementing the IXmlSerializable interface, you should return null (Nothing in Visual Basic) from this method, and instead, if specifying a custom schema is required, apply the XmlSchemaProviderAttribute to the class.</summary>
		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			try
			{
				// An empty stream gives back a response that still has its defaults (RequestId
				// -1).
				if (!reader.Read()) { return; }

				reader.ReadStartElement("methodresponse");
				this.ReadInnerXml(reader);
				reader.ReadEndElement();
			}
			catch (Exception exception)
			{
				Log.WriteLine("[ImageServer.MethodResponse] Error in ReadXml: {0}", exception);
				throw;
			}
		}

		protected virtual void ReadInnerXml(XmlReader reader)
		{
			var depth = reader.Depth;
			// The loop ends at the methodresponse end tag; unknown children are consumed in
			// ReadElement so the loop keeps moving.
			while (reader.Depth >= depth)
			{
				this.ReadElement(reader);
			}
		}

		protected virtual void ReadElement(XmlReader reader)
		{
			switch (reader.LocalName)
			{
				case "requestid":
					this.RequestId = Int32.Parse(reader.ReadElementString());
					break;
                case "methodname":
                    this.MethodName = reader.ReadElementString();
                    break;
				default:
					var name = reader.LocalName;
					var outer = reader.ReadOuterXml();
                    Log.WriteLine("[ImageServer.MethodResponse] Element \"{0}\" isn't recognized: {1}", name, outer);
					break;
			}
		}

		public void WriteXml(XmlWriter writer)
		{
			var omit = !writer.Settings.OmitXmlDeclaration;
			if (omit)
			{
				writer.WriteStartDocument();
			}

			writer.WriteStartElement("methodresponse");
            writer.WriteElementString("requestid", this.RequestId.ToString());
            writer.WriteElementString("methodname", this.MethodName);
			this.WriteInnerXml(writer);
			writer.WriteEndElement();

			if (omit)
			{
				writer.WriteEndDocument();
			}
		}

		public virtual void WriteXml(Stream stream, XmlWriterSettings settings)
		{
			using (var writer = XmlWriter.Create(stream, settings))
			{
				this.WriteXml(writer);
			}
		}
	}
}
