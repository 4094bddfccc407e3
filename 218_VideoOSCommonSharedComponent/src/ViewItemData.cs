using System;
using System.IO;
using System.Text;
using System.Xml;
using VideoOS.Common.SharedComponent.Data;

namespace VideoOS.Common.SharedComponent
{
	/// <summary>
	/// Object that can read and write its related XMl fragment
	/// </summary>
	public class ViewItemData : ItemDataBase
    {

		/// <summary>
		/// Guid representing the client application instance. This is needed to identify the
		/// application instance to avoid conflicts between clients running the same
		/// viewlayout using a single server instance.
		/// </summary>
		public Guid SmartClientId
		{
			// The setter casts to ViewItem2, so it throws NullReferenceException if the wrapped
			// object is any other ItemDataBase type.
			set 
			{ 
				(_propertyBase as ViewItem2).SmartClientId = value;
			}
		}

		/// <summary>
		/// This is a Partial XMl representing the ViewItem
		/// </summary>
		public override string PartialXML
        {
			get
            {
				// The writer is given UTF-8 without a byte order mark and no XML declaration, so
				// the returned string begins directly with the fragment's root element.
				MemoryStream memStream = new MemoryStream();
				XmlWriterSettings writerSettings = new XmlWriterSettings();
				writerSettings.Encoding = new UTF8Encoding(false);
				writerSettings.OmitXmlDeclaration = true;
				XmlWriter xmlWriter = XmlWriter.Create(memStream, writerSettings);
                _propertyBase.WriteXmlFragment(xmlWriter);
				// Flush and Close must run before ToArray, or buffered output is missing from the
				// string.
				xmlWriter.Flush();
				xmlWriter.Close();
				string s = Encoding.UTF8.GetString(memStream.ToArray());
				memStream.Close();
				memStream.Dispose();

				return s;
			}
			set 
			{
				// Replaces the wrapped object's state from the fragment; malformed XML throws from
				// the reader and is not caught here.
				XmlReader xmlReader = XmlReader.Create(new StringReader(value));

				_propertyBase.ReadXml(xmlReader);
			}
		}

		internal Type GetViewItemType
		{
			get
            {
				// Returns null when no type string is set; Type.GetType also returns null when the
				// named assembly cannot be resolved.
				if ((_propertyBase as ViewItem2).Type != null)
					return Type.GetType((_propertyBase as ViewItem2).Type);
				else
					return null;
			}
		}

		internal string GetViewItemTypeString
		{
			get
			{
				return (_propertyBase as ViewItem2).Type;
			}
		}

		/// <summary>
		/// Parsing happens in the constructor, so a bad fragment fails creation rather than leaving
		/// a half-filled object.
		/// </summary>
		private ViewItemData(string partialXML)
		{
			_propertyBase = new ViewItem2();
			PartialXML = partialXML;
		}

		// this is for responses from the get back call to the client
		internal ViewItemData(ViewItem2 viewItem)
        {
			_propertyBase = viewItem;
        }

		/// <summary>
		/// Creates a new ViewItemData items
		/// </summary>
		/// <param name="partialXML"></param>
		/// <returns></returns>
		public static ViewItemData CreateFromXMLDefinition(string partialXML)
		{
			return new ViewItemData(partialXML);
		}


        /// <summary>
        /// Get or set the type of a <see cref="ViewItemData"/> object as a enum <see cref="ViewItemType"/>. This property is the summary of the option <see cref="GetViewItemType"/> and <see cref="GetViewItemTypeString"/>
        /// </summary>
        public ViewItemType ViewItemType
        {
            get
            {
                var viewItemType = ViewItemType.Unknown;
                // Matching is an exact, case-sensitive comparison against the full
                // assembly-qualified type name; any difference in spacing or assembly name yields
                // Unknown.
                var displayCameraViewItem = @"VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraViewItem, VideoOS.RemoteClient.Application";
                var displayEmptyViewItem = @"VideoOS.RemoteClient.Application.Data.Configuration.EmptyViewItem, VideoOS.RemoteClient.Application";
                var xmlViewItemTypeAsString = GetViewItemTypeString;

                if (displayCameraViewItem == xmlViewItemTypeAsString)
                {
                    viewItemType = ViewItemType.Camera;
                }
                else if (displayEmptyViewItem == xmlViewItemTypeAsString)
                {
                    viewItemType = ViewItemType.Empty;
                }
                else
                {
                    viewItemType = ViewItemType.Unknown;
                }

                return viewItemType;

            }
        }

        /// <summary>
        /// Get the information about a <see cref="ViewItemData"/> item as <see cref="ViewItemInformation"/>. For instance if the item is of type <see cref="ViewItemType.Camera"/> the method returns <see cref="CameraViewItemInformation"/>. If an error occur null is return
        /// </summary>
        public ViewItemInformation ViewItemInformation
        {
            get
            {
                var type = this.ViewItemType;

                switch (type)
                {
                    case ViewItemType.Camera:
                        try
                        {
                            // The fragment is serialized and parsed again on every read, so
                            // callers reading this repeatedly pay for a full round trip each time.
                            var doc = new XmlDocument();
                            doc.LoadXml(this.PartialXML);

                            // The attribute is searched anywhere in the document, and the first
                            // match wins.
                            var cameraidNode = doc.SelectSingleNode("//iteminfo/@cameraid");

                            if (cameraidNode != null)
                            {
                                return new CameraViewItemInformation(new Guid(cameraidNode.Value));
                            }
                            else
                            {
                                // A camera item without a cameraid attribute still returns
                                // information, carrying Guid.Empty.
                                return new CameraViewItemInformation(Guid.Empty);
                            }
                        }
                        catch (Exception)
                        {
                            return null;
                        }
                    case ViewItemType.Empty:
                        return null;
                    case ViewItemType.Unknown:
                        return null;
                }

                return null;
            }
        }
    }
}
