/*
 * Gathers the XmlReader and XmlWriter helpers that the image server message types use for their
 * elements, plus loaders that parse a slice of a byte buffer as XML. The optional readers test the
 * current node with IsStartElement, which first skips whitespace and comments. When no matching
 * element is there, they return null without moving the reader; otherwise they consume the
 * element. The optional writers mirror this by writing nothing for null values, and yes/no values
 * pass through ValueHelper as lowercase text.
 */
namespace Calbevia.AxWrapper.ImageServer
{
	using System;
	using System.IO;
	using System.Xml;
	using System.Xml.Linq;
	using System.Xml.Serialization;

	internal static class XmlHelper
	{
		private const string CLASS_LOGPREFIX = "[ImageServer.XmlHelper] ";

		/// <summary>
		/// Only the bytes from index for count are read, and a null readerSettings is replaced by
		/// defaults. MoveToContent skips the XML declaration, comments and whitespace, so for
		/// "&lt;?xml version='1.0'?&gt;&lt;a/&gt;" the result is "a".
		/// </summary>
		public static string ReadRootElementName( byte[] buffer, int index, int count, XmlReaderSettings readerSettings = null )
		{
			if( Log.Verbose )
				Log.WriteLine( CLASS_LOGPREFIX + "ReadRootElementName: Reading XML root element name..." );

			if( readerSettings == null )
				readerSettings = new XmlReaderSettings();

			using( var bufferReaderx = new MemoryStream( buffer, index, count, writable: false ) )
			using( var xmlReader = XmlReader.Create( bufferReaderx, readerSettings ) )
			{
				xmlReader.MoveToContent();
				if( xmlReader.IsStartElement() )
					return xmlReader.LocalName;
				// MoveToElement only moves off an attribute; when the content node is not an
				// element, that node's own LocalName is returned.
				xmlReader.MoveToElement();
				return xmlReader.LocalName;
			}
		}

		/// <summary>
		/// Parses the buffer slice as a whole document; the default LoadOptions discard
		/// insignificant whitespace and line information.
		/// </summary>
		public static XDocument LoadXDocument( byte[] buffer, int index, int count, XmlReaderSettings readerSettings = null, LoadOptions loadOptions = LoadOptions.None )
		{
			if( Log.Verbose )
				Log.WriteLine( CLASS_LOGPREFIX + "ReadXDocument: Reading XML as XDocument..." );

			if( readerSettings == null )
				readerSettings = new XmlReaderSettings();

			using( var bufferReaderx = new MemoryStream( buffer, index, count, writable: false ) )
			using( var xmlReader = XmlReader.Create( bufferReaderx, readerSettings ) )
				return XDocument.Load( xmlReader, loadOptions );
		}

		/// <summary>
		/// Uses the same slice and settings rules as LoadXDocument but yields the root element on
		/// its own.
		/// </summary>
		public static XElement LoadXElement( byte[] buffer, int index, int count, XmlReaderSettings readerSettings = null, LoadOptions loadOptions = LoadOptions.None )
		{
			if( Log.Verbose )
				Log.WriteLine( CLASS_LOGPREFIX + "ReadXDocument: Reading XML as XDocument..." );

			if( readerSettings == null )
				readerSettings = new XmlReaderSettings();

			using( var bufferReaderx = new MemoryStream( buffer, index, count, writable: false ) )
			using( var xmlReader = XmlReader.Create( bufferReaderx, readerSettings ) )
				return XElement.Load( xmlReader, loadOptions );
		}

		#region Attribute Read Functions

		/// <summary>
		/// Throws ArgumentNullException when the attribute is absent, because GetAttribute then
		/// returns null, and FormatException for non-numeric text; ReadOptionalInt32Attribute
		/// covers the missing case.
		/// </summary>
		public static int ReadInt32Attribute( XmlReader reader, string attributeName )
		{
			return int.Parse( reader.GetAttribute( attributeName ) );
		}

		public static int? ReadOptionalInt32Attribute( XmlReader reader, string attributeName )
		{
			string attributeValue = reader.GetAttribute( attributeName );
			if( !string.IsNullOrWhiteSpace( attributeValue ) )
				return int.Parse( attributeValue );
			return null;
		}
		#endregion

		#region Element Read Functions

		/// <summary>
		/// ReadElementString consumes the whole element, so an empty or whitespace-only element
		/// still advances the reader and returns null; non-numeric text throws FormatException, and
		/// child elements make ReadElementString throw.
		/// </summary>
		public static int? ReadOptionalInt32Element( XmlReader reader )
		{
			if( reader.IsStartElement() )
			{
				string elementValue = reader.ReadElementString();
				if( !string.IsNullOrWhiteSpace( elementValue ) )
					return int.Parse( elementValue );
			}
			return null;
		}

		/// <summary>
		/// When a different element is current, null is returned and that element stays unread, so
		/// a caller looping over siblings must advance some other way.
		/// </summary>
		public static int? ReadOptionalInt32Element( XmlReader reader, string elementName )
		{
			if( reader.IsStartElement( elementName ) )
			{
				string elementValue = reader.ReadElementString();
				if( !string.IsNullOrWhiteSpace( elementValue ) )
					return int.Parse( elementValue );
			}
			return null;
		}

		public static string ReadOptionalStringElement( XmlReader reader )
		{
			if( reader.IsStartElement() )
				return reader.ReadElementString();
			return null;
		}

		public static string ReadOptionalStringElement( XmlReader reader, string elementName )
		{
			if( reader.IsStartElement( elementName ) )
				return reader.ReadElementString();
			return null;
		}

		/// <summary>
		/// Returns the element's markup and children as text and moves the reader past it.
		/// </summary>
		public static string ReadOptionalOuterXml( XmlReader reader )
		{
			if( reader.IsStartElement() )
				return reader.ReadOuterXml();
			return null;
		}

		public static string ReadOptionalOuterXml( XmlReader reader, string elementName )
		{
			if( reader.IsStartElement( elementName ) )
				return reader.ReadOuterXml();
			return null;
		}

		/// <summary>
		/// T.ReadXml must consume the whole element, because the reader is left wherever it stops.
		/// </summary>
		public static T ReadOptionalXml<T>( XmlReader reader )
			where T : class, IXmlSerializable, new()
		{
			if( reader.IsStartElement() )
			{
				T element = new T();
				element.ReadXml( reader );
				return element;
			}
			return null;
		}

		public static T ReadOptionalXml<T>( XmlReader reader, string elementName )
			where T : class, IXmlSerializable, new()
		{
			if( reader.IsStartElement( elementName ) )
			{
				T element = new T();
				element.ReadXml( reader );
				return element;
			}
			return null;
		}

		public static bool? ReadOptionalYesNoAttribute( XmlReader reader, string attributeName )
		{
			return ValueHelper.ParseYesNo( reader.GetAttribute( attributeName ) );
		}

		public static bool? ReadOptionalYesNoElement( XmlReader reader )
		{
			if( reader.IsStartElement() )
				return ValueHelper.ParseYesNo( reader.ReadElementString() );
			return null;
		}

		public static bool? ReadOptionalYesNoElement( XmlReader reader, string elementName )
		{
			if( reader.IsStartElement( elementName ) )
				return ValueHelper.ParseYesNo( reader.ReadElementString() );
			return null;
		}

		/// <summary>
		/// Unlike the optional forms, this reads without checking the current node and leaves any
		/// validation to T.ReadXml.
		/// </summary>
		public static T ReadXml<T>( XmlReader reader )
			where T : IXmlSerializable, new()
		{
			T element = new T();
			element.ReadXml( reader );
			return element;
		}

		/// <summary>
		/// Nullable.Value throws InvalidOperationException when the text is anything other than
		/// exactly "yes" or "no".
		/// </summary>
		public static bool ReadYesNoElement( XmlReader reader )
		{
			return ValueHelper.ParseYesNo( reader.ReadElementString() ).Value;
		}

		/// <summary>
		/// ReadElementString(elementName) throws XmlException when the current element has another
		/// name.
		/// </summary>
		public static bool ReadYesNoElement( XmlReader reader, string elementName )
		{
			return ValueHelper.ParseYesNo( reader.ReadElementString( elementName ) ).Value;
		}
		#endregion

		#region Attribute Write Functions

		/// <summary>
		/// Null leaves the attribute out, which ReadOptionalInt32Attribute reads back as null.
		/// </summary>
		public static void WriteOptionalAttribute( XmlWriter writer, string attributeName, int? value )
		{
			if( value.HasValue )
			{
				string stringValue = value.ToString();
				writer.WriteAttributeString( attributeName, stringValue );
			}
		}

		public static void WriteOptionalYesNoAttribute( XmlWriter writer, string attributeName, bool? value )
		{
			if( value.HasValue )
			{
				string stringValue = ValueHelper.ToYesNo( value.Value );
				writer.WriteAttributeString( attributeName, stringValue );
			}
		}
		#endregion

		#region Element Write Functions

		public static void WriteOptionalElement( XmlWriter writer, string elementName, int? value )
		{
			if( value.HasValue )
			{
				string stringValue = value.ToString();
				writer.WriteElementString( elementName, stringValue );
			}
		}

		/// <summary>
		/// This string overload skips only null; an empty string still produces an empty element.
		/// </summary>
		internal static void WriteOptionalElement( XmlWriter writer, string elementName, string value )
		{
			if( value != null )
			{
				writer.WriteElementString( elementName, value );
			}
		}

		/// <summary>
		/// Whitespace-only text is written as a plain element named elementName. Any other text is
		/// parsed by WriteOuterXml and copied as it stands, so elementName is unused and the text
		/// must be well-formed markup, such as the string ReadOptionalOuterXml returns.
		/// </summary>
		public static void WriteOptionalOuterXml( XmlWriter writer, string elementName, string value )
		{
			if( ( value != null ) )
			{
				if( string.IsNullOrWhiteSpace( value ) )
					writer.WriteElementString( elementName, value );
				else
					WriteOuterXml( writer, value );
			}
		}

		public static void WriteOptionalYesNoElement( XmlWriter writer, string elementName, bool? value )
		{
			if( value.HasValue )
			{
				string stringValue = ValueHelper.ToYesNo( value.Value );
				writer.WriteElementString( elementName, stringValue );
			}
		}

		public static void WriteOptionalXml<T>( XmlWriter writer, T value )
			where T : class, IXmlSerializable
		{
			if( value != null )
				value.WriteXml( writer );
		}

		/// <summary>
		/// ConformanceLevel.Auto lets the string hold one element or a fragment, and WriteNode
		/// copies every node, including default attributes because defattr is true.
		/// </summary>
		public static void WriteOuterXml( XmlWriter writer, string value )
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.ConformanceLevel = ConformanceLevel.Auto;

			using( MemoryStream stream = new MemoryStream() )
			{
				var streamWriter = new StreamWriter( stream );
				streamWriter.Write( value );
				// Flush moves the buffered text into the stream before the rewind; without it the
				// XmlReader would see an empty stream.
				streamWriter.Flush();
				stream.Seek( 0, SeekOrigin.Begin );
				using( XmlReader outerXmlReader = XmlReader.Create( stream, settings ) )
					writer.WriteNode( outerXmlReader, defattr: true );
			}
		}

		public static void WriteYesNoElement( XmlWriter writer, string elementName, bool value )
		{
			var stringValue = ValueHelper.ToYesNo( value );
			writer.WriteElementString( elementName, stringValue );
		}
		#endregion
	}
}
