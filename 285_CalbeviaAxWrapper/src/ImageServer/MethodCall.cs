/*
 * Base for request messages: subclasses supply WriteInnerXml and may override ReadElement, while
 * this class writes and reads the methodcall wrapper with its requestid and methodname children.
 * BuildMessage serializes into memory and appends Constants.EndOfMessageBytes, giving the bytes of
 * one complete message. Reading walks the child elements by depth and routes each through the
 * overridable ReadElement, logging and rethrowing any exception.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Calbevia.AxWrapper.ImageServer
{
	[DataContract]
	public abstract class MethodCall
		: IXmlSerializable, IExtensibleDataObject
	{
		private const string CLASS_LOGPREFIX = "[ImageServer.MethodCall] ";
		protected abstract void WriteInnerXml(XmlWriter writer);

		protected MethodCall()
		{
			// -1 marks a request id that has not been set or read.
			this.RequestId = -1;
		}

		protected MethodCall(string methodName)
			: this()
		{
			this.MethodName = methodName;
		}

		[DataMember(Name = "requestid", Order = 0, IsRequired = true)]
		public int RequestId { get; set; }

		[DataMember(Name = "methodname", Order = 1, IsRequired = true)]
		public string MethodName { get; set; }

		public virtual ExtensionDataObject ExtensionData { get; set; }

		#region Methods

		/// <summary>
		/// Changes the caller's settings object. CloseOutput is set false so that disposing the
		/// inner writer leaves the memory stream usable for ToArray. In enterprise mode the
		/// declaration is written by hand and OmitXmlDeclaration is set, so WriteXml skips
		/// WriteStartDocument and only one declaration appears.
		/// </summary>
		public virtual byte[] BuildMessage(XmlWriterSettings settings, bool isEnterprise=false)
		{
			try
			{
				settings.CloseOutput = false;
				using (var stream = new MemoryStream())
				{
                    if (isEnterprise)
                    {
                        settings.OmitXmlDeclaration = true;
                        byte[] header = settings.Encoding.GetBytes("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
						stream.Write(header, 0, header.Length);
                    }

					this.WriteXml(stream, settings);
					// The terminator is written after WriteXml has disposed its writer, which
					// flushes the XML, so it follows the closing methodcall tag.
					stream.Write(Constants.EndOfMessageBytes, 0, Constants.EndOfMessageBytes.Length);

					stream.Flush();
					var buffer = stream.ToArray();
					return buffer;
				}
			}
			catch (Exception exception)
			{
				Log.WriteLine("[ImageServer.MethodCall] BuildMessage exception: {0}", exception);
				throw;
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
				// Moves the fresh reader onto its first node; an empty input returns with nothing
				// changed.
				if (!reader.Read()) { return; }

				reader.ReadStartElement("methodcall");
				this.ReadInnerXml(reader);
				reader.ReadEndElement();
			}
			catch (Exception exception)
			{
				Log.WriteLine("[ImageServer.MethodCall] Error in ReadXml: {0}", exception);
				throw;
			}
		}

		protected virtual void ReadInnerXml(XmlReader reader)
		{
			var depth = reader.Depth;
			// Runs while the reader is on a child of methodcall. Each ReadElement call must
			// consume a whole element, or the loop would not advance; reaching the closing
			// methodcall tag lowers the depth and ends the loop.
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
					// Unknown elements are consumed whole by ReadOuterXml so the loop keeps
					// moving, and their markup is logged.
					var outer = reader.ReadOuterXml();
					Log.WriteLine("[ImageServer.MethodCall] Element \"{0}\" isn't recognized: {1}", name, outer);
					break;
			}
		}

		public void WriteXml(XmlWriter writer)
		{
			// omit is true when the settings keep the declaration; in that case the document start
			// and end are written around the element.
			var omit = !writer.Settings.OmitXmlDeclaration;
			if (omit)
			{
				writer.WriteStartDocument();
			}

			writer.WriteStartElement("methodcall");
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

		#endregion
	}
}
