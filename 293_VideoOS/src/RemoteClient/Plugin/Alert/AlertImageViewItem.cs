using System;
using VideoOS.RemoteClient.Application.Data.Configuration;
using System.Xml;
using VideoOS.RemoteClient.Plugin.Transact.Base;

namespace VideoOS.RemoteClient.Plugin.Alert
{
    /// <summary>
    /// View item showing an alert image
    /// </summary>
	public class AlertImageViewItem : ViewItemBase
    {
        private int _imageOffset = 0;

        #region Public variables, properties and methods

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="itemName"></param>        
        public AlertImageViewItem(string itemName) : this(Guid.NewGuid(), itemName)
        {
        }

        /// <summary>
        /// Constructor of a view item with the given identifier, as a content type generates one for a view.
        /// </summary>
        public AlertImageViewItem(Guid uniqueIdentifier, string itemName) : base(uniqueIdentifier, itemName)
        {
            // Both constructors register the item Id with CacheControl, so keep them in step.
            CacheControl.ViewItemIds.Add(Id.ToString());
        }

        #endregion

		#region Constructor for deserialize

		/// <summary>
		/// This constructor is called from the view item plugin to create a view item based on xml.
		/// </summary>
		/// <param name="viewItemNode">The xml node that contains configuration for the view item. See Serialize for 
		/// how it is constructed. base constructor does handle the base part and this method just needs to deal with any
		/// explicit configuration.</param>
		public AlertImageViewItem(XmlNode viewItemNode) : base(viewItemNode)
		{
			// If the node or attribute is missing, or the value is not an integer (for example
			// imageOffset="abc"), the exception is swallowed and the offset stays 0.
			XmlNode n = viewItemNode.SelectSingleNode("AlertImageItemInfo");
			try
			{
                ImageOffset = int.Parse(n.Attributes["imageOffset"].InnerXml);
			}
			catch
			{}
            // Registration happens even when parsing failed.
            CacheControl.ViewItemIds.Add(Id.ToString());
		}
		#endregion

		#region Serialize method to create xml configuration
        
        /// <summary>
		/// Method to serialize the configuration for this view item.
		/// </summary>
		/// <param name="xmlTextWriter">Text writer that is used to do the serialization.</param>
		protected override void SerializeViewItem(XmlTextWriter xmlTextWriter)
		{
			xmlTextWriter.WriteStartElement("AlertImageItemInfo");
            // The element and attribute names must match the ones the XML constructor reads back.
            xmlTextWriter.WriteAttributeString("imageOffset",_imageOffset.ToString());
			xmlTextWriter.WriteEndElement();
		}
		#endregion

		#region Properties with get and set			
		
        /// <summary>
        /// set the image offset used by Alert Image
        /// </summary>
        public virtual int ImageOffset
		{
            get {return _imageOffset;}
			set {_imageOffset = value;}
		}

        #endregion        
        #endregion
	}
}
