/*
 * Holds optional transcoding settings: output width and height, aspect ratio, upsizing and an
 * all-frames flag. They are read from and written to a transcode element through XmlHelper. A null
 * property is left out on write and stays null when its element is absent on read, so unset values
 * survive a round trip, and booleans are stored as lowercase yes/no text.
 */
namespace Calbevia.AxWrapper.ImageServer
{
	using System.Runtime.Serialization;
	using System.Xml;
	using System.Xml.Schema;
	using System.Xml.Serialization;

	[DataContract( Name = "transcode" )]
	public class Transcode : IXmlSerializable, IExtensibleDataObject
	{
		public Transcode()
		{
		}

		[DataMember( Name = "allframes", Order = 0, EmitDefaultValue = false )]
		public bool? AllFrames
		{
			get;
			set;
		}

		[DataMember( Name = "width", Order = 1, EmitDefaultValue = false )]
		public int? Width
		{
			get;
			set;
		}

		[DataMember( Name = "height", Order = 2, EmitDefaultValue = false )]
		public int? Height
		{
			get;
			set;
		}

		[DataMember( Name = "keepaspectratio", Order = 3, EmitDefaultValue = false )]
		public bool? KeepAspectRatio
		{
			get;
			set;
		}

		[DataMember( Name = "allowupsizing", Order = 4, EmitDefaultValue = false )]
		public bool? AllowUpsizing
		{
			get;
			set;
		}

		#region IExtensibleDataObject Implementation
		public ExtensionDataObject ExtensionData
		{
			get;
			set;
		}
		#endregion

		#region IXmlSerializable Implementation
		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml( XmlReader reader )
		{
			// IsEmptyElement must be captured before ReadStartElement moves past the start tag; a
			// self-closing transcode element has no end tag, so returning here keeps
			// ReadEndElement from failing. ReadStartElement throws XmlException if the element has
			// another name.
			bool isEmpty = reader.IsEmptyElement;
			reader.ReadStartElement( "transcode" );
			if( isEmpty )
			{
				return;
			}
			// Children may appear in any order and unknown ones are skipped. The loop stops at the
			// first content node that is not an element, normally the closing tag. Yes/no text is
			// case-sensitive, so "Yes" reads as null.
			while( reader.IsStartElement() )
			{
				switch( reader.LocalName )
				{
				case "allframes":
					this.AllFrames = XmlHelper.ReadOptionalYesNoElement( reader );
					break;
				case "width":
					this.Width = XmlHelper.ReadOptionalInt32Element( reader );
					break;
				case "height":
					this.Height = XmlHelper.ReadOptionalInt32Element( reader );
					break;
				case "keepaspectratio":
					this.KeepAspectRatio = XmlHelper.ReadOptionalYesNoElement( reader );
					break;
				case "allowupsizing":
					this.AllowUpsizing = XmlHelper.ReadOptionalYesNoElement( reader );
					break;
				default:
					reader.Skip();
					break;
				}
			}
			reader.ReadEndElement();
		}

		/// <summary>
		/// The order is fixed: Width 320 and KeepAspectRatio true with the rest null give
		/// &lt;transcode&gt;&lt;width&gt;320&lt;/width&gt;&lt;keepaspectratio&gt;yes&lt;/keepaspectratio&gt;&lt;/transcode&gt;.
		/// </summary>
		public void WriteXml( XmlWriter writer )
		{
			writer.WriteStartElement( "transcode" );
			XmlHelper.WriteOptionalYesNoElement( writer, "allframes", AllFrames );
			XmlHelper.WriteOptionalElement( writer, "width", Width );
			XmlHelper.WriteOptionalElement( writer, "height", Height );
			XmlHelper.WriteOptionalYesNoElement( writer, "keepaspectratio", KeepAspectRatio );
			XmlHelper.WriteOptionalYesNoElement( writer, "allowupsizing", AllowUpsizing );
			writer.WriteEndElement();
		}
		#endregion
	}
}
