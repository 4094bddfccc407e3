/*
 * Models a method call whose request ID and method name go to the MethodCall base. Every other
 * child element is kept whole as an XElement in Elements and is written back in the same order.
 */
namespace Calbevia.AxWrapper.ImageServer
{
	using System.Collections.Generic;
	using System.Runtime.Serialization;
	using System.Xml;
	using System.Xml.Linq;

	[DataContract]
	public class CustomMethodCall : MethodCall
	{
		public CustomMethodCall()
			: this( null )
		{
		}

		public CustomMethodCall( string methodName )
			: base( methodName )
		{
			this.Elements = new List<XElement>();
		}

		[DataMember]
		public IList<XElement> Elements
		{
			get;
			set;
		}

		public void Add( XElement element )
		{
			this.Elements.Add( element );
		}

		protected override void ReadElement( XmlReader reader )
		{
			switch( reader.LocalName )
			{
			case "requestid":
			case "methodname":
			{
				base.ReadElement( reader );
				break;
			}
			default:
			{
				// DataContractSerializer creates objects without running constructors, and the
				// setter accepts null, so the list may be missing here. XElement.Load consumes the
				// whole element and leaves the reader on the next node.
				if( this.Elements == null )
					this.Elements = new List<XElement>();
				XElement element = XElement.Load( reader );
				this.Elements.Add( element );
				break;
			}
			}
		}

		protected override void WriteInnerXml( XmlWriter writer )
		{
			if( this.Elements == null )
				return;
			foreach( XElement element in this.Elements )
			{
				element.WriteTo( writer );
			}
		}
	}
}
