using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using VideoOS.Event.Server.DRARIVEL.SmartWallSupport.SmartClientCopies;
using VideoOS.Platform;

namespace VideoOS.RemoteClient.Application.Data.Configuration
{
    /// <summary>
    /// Smart Client AddIn Definition
    /// </summary>
    public class ViewItemAddInDefinition
    {
        /// <summary>
        /// Add In Guid
        /// </summary>
        public Guid AddInId { get; set; }

        /// <summary>
        /// Configuration Event
        /// </summary>
        public event EventHandler ConfigurationChanged = delegate{};

        /// <summary>
        /// Starts as empty rather than null, so setting it to an empty string raises no event.
        /// </summary>
        private string _configuration = string.Empty;

        /// <summary>
        /// Smart Client AddIn configuration
        /// </summary>
        public string Configuration
        {
            get { return _configuration; }
            set
            {
                if (_configuration != value)
                {
                    _configuration = value;
                    // The event fires only on a real value change. The empty delegate means no
                    // null check is needed.
                    ConfigurationChanged(this, new EventArgs());
                }
            }
        }
    }

    /// <summary>
    /// Abstract base class for ViewItems.
    /// </summary>
    public abstract class ViewItemBase : ConfigurationItemBase
    {
        private bool _isTemporary;

        private static HashSet<Type> _pluginTypes;
        /// <summary>
        /// This is unique to each instance and separate from Id. Copies created from the same XML
        /// get different values.
        /// </summary>
        private readonly Guid _uniqueIdentifier = Guid.NewGuid();
        private readonly List<ViewItemAddInDefinition> _addInDefinitions = new List<ViewItemAddInDefinition>();


        /// <summary>
        /// Serializes the view item.
        /// </summary>
        /// <param name="xmlTextWriter">The XML text writer.</param>
        protected abstract void SerializeViewItem(XmlTextWriter xmlTextWriter);

        internal static HashSet<Type> PluginTypes
        {
            get
            {
                return _pluginTypes;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewItemBase"/> class.
        /// </summary>
        /// <param name="displayName">Display name for the item.</param>
        protected ViewItemBase(string displayName)
            : base(displayName)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewItemBase"/> class.
        /// </summary>
        /// <param name="viewItemNode">Xml node describing the viewitem.</param>
        public ViewItemBase(XmlNode viewItemNode)
            : base(viewItemNode)
        {
        }

        /// <summary>
        /// Generates the view item.
        /// </summary>
        /// <param name="viewItemNode">The view item node.</param>
        /// <returns></returns>
        internal static ViewItemBase GenerateViewItem(XmlNode viewItemNode)
        {
            // A missing "type" attribute throws here, before the try block, so the exception
            // reaches the caller.
            string typeName = viewItemNode.Attributes["type"].InnerText;
            Type type = Type.GetType(typeName);
            // Any type name containing "AnyViewItem" is sent to AnyViewItem, whether or not
            // Type.GetType resolved it.
            if (typeName.Contains("AnyViewItem"))
                type = typeof(AnyViewItem);
            object obj = null;
            try
            {
                if (type == null)
                    return new UnknownViewItem(viewItemNode);
                // The type must have a constructor that takes an XmlNode. A missing constructor or
                // a failing one produces an UnknownViewItem.
                obj = Activator.CreateInstance(type, new object[] { viewItemNode });
            }
            catch
            {
                return new UnknownViewItem(viewItemNode);
            }

            return (ViewItemBase)obj;
        }

        internal static void ClearPluginViewItemTypes()
        {
            _pluginTypes = null;
        }

        /// <summary>
        /// The serialized item XML is compared first, and then the shared properties. The XML check
        /// is skipped when either side serializes to null.
        /// </summary>
        protected internal override bool CompareContent(PropertyClass viewItem)
        {
            if (viewItem is ViewItemBase otherViewItem)
            {
                var info = GetItemInfo();
                var otherItemInfo = otherViewItem.GetItemInfo();
                if (info != null && otherItemInfo != null && !info.Equals(otherItemInfo)) return false;

            }

            return base.CompareContent(viewItem);
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        private string GetItemInfo()
        {
            var sb = new StringBuilder();
            var xmlTextWriter = new XmlTextWriter(new StringWriter(sb, CultureInfo.InvariantCulture));

            SerializeViewItem(xmlTextWriter);
            // The writer is closed before reading, so any buffered output has been flushed into
            // sb.
            xmlTextWriter.Close();
            xmlTextWriter = null;
            return sb.ToString();
        }

        internal Guid UniqueIdentifier
        {
            get
            {
                return _uniqueIdentifier;
            }
        }


        /// <summary>
        /// Gets or sets a value indicating whether this instance of ViewItem is temporary.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is temporary; otherwise, <c>false</c>.
        /// </value>
        /// <remarks>Non temporary ViewItems are serialized to disk to be written out for 
        /// future use and to comply with the Views Schema</remarks>
        public bool IsTemporary
        {
            get { return _isTemporary; }
            set { _isTemporary = value; }
        }

        internal List<ViewItemAddInDefinition> AddInDefinitions
        {
            get { return _addInDefinitions; }
        }

    }
}
