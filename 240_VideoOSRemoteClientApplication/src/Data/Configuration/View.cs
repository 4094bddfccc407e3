/*
 * Represents one view: a layout of rectangular slots plus the list of items that fill them. A view
 * is built either from a name and layout or from a stored XML node, and is written back to XML.
 * Reading a node goes through ParseViewLayout, which prefers a layout described in the
 * LayoutProperty entry of the properties. Failing that, it instantiates the class named in the
 * viewlayouttype attribute, and if that fails too the view gets an UnknownViewLayout with a single
 * UnknownViewItem. Serialize reverses this after refreshing LayoutProperty through
 * UpdateProperties, and Clone relies on that round trip to copy a view.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Media.Imaging;
using System.Xml;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Telemetry;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Data.Offline;
using VideoOS.RemoteClient.Application.Data.ViewLayouts;
using VideoOS.RemoteClient.Common;
using VideoOS.UI.Common.WPF.Utils.Converters;

namespace VideoOS.RemoteClient.Application.Data.Configuration
{
    [System.Diagnostics.DebuggerDisplay("View:'{_displayName}':{_viewType}, [{_Id}]")]
    public class View : ConfigurationItemBase
    {
        public enum ViewTypes
        {
            Normal = 0,
            SmartWall = 1,
            // A view type of another version that the centralized search's (269) preview checks; no view of this version has it.
            CameraView = 2
        }

        /// <summary>
        /// Key in the properties dictionary under which the layout is kept as an XML string;
        /// written by UpdateProperties and read by ParseViewLayout.
        /// </summary>
        private const string LayoutPropertyKey = "LayoutProperty";

        internal bool KeepViewInMemory { get; set; } = false;

        protected ViewTypes _viewType;
        protected ViewLayoutBase _viewLayout;
        protected ConfigurationItemList _viewItems;
        protected XmlNode _viewNode;

        public View(string displayName, ViewLayoutBase viewLayout) : base(displayName)
        {
            _viewLayout = viewLayout;
            _viewItems = new ConfigurationItemList(this);
            // New views start with one EmptyViewItem per slot, so ViewItems holds as many entries
            // as the layout has slots.
            for (var i = 0; i < _viewLayout.Size; i++)
            {
                _viewItems.Add(new EmptyViewItem());
            }
        }

        public View(XmlNode viewNode) : base(viewNode)
        {
            // The base constructor runs first, so whatever properties it loads from the node are
            // in place before ParseViewLayout looks for LayoutProperty.
            _viewNode = viewNode;

            _viewItems = new ConfigurationItemList(this);
            try
            {
                ParseViewLayout(viewNode.Attributes["viewlayouttype"].InnerText);
            }
            catch
            {
                // Reached when viewlayouttype is missing or the layout type cannot be created; the
                // view is kept but marked unknown, so Serialize writes the original node back.
                _viewLayout = new UnknownViewLayout();
                _viewItems.Clear();
                _viewItems.Add(new UnknownViewItem());
            }
        }

        protected override bool IsDirtySupported
        {
            get
            {
                return true;
            }
        }

        internal bool KeepMaximizedViewItem { get; set; } = false;
        
        private readonly ILogger _logger = global::VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");

        /// <summary>
        /// Sets _viewLayout, and may throw when the type-name fallback cannot be created, which
        /// both callers catch.
        /// </summary>
        private void ParseViewLayout(string viewLayoutClassName)
        {
            // new-style: with properties
            if (_properties.ContainsKey(LayoutPropertyKey))
            {
                try
                {
                    var layoutProperty = _properties[LayoutPropertyKey].ToString();
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(layoutProperty);
                    var nodes = xmlDoc.SelectNodes("ViewLayout/ViewItems/ViewItem");
                    var layoutRectangles = new List<Rectangle>();
                    // Each ViewItem needs Position/X, Position/Y, Size/Width and Size/Height as
                    // invariant-culture integers. A missing node or bad number throws and drops to
                    // the type-name fallback below. For example, X 0, Y 0, Width 500 and Height
                    // 1000 give Rectangle(0, 0, 500, 1000).
                    for (var i = 0; i < nodes.Count; i++)
                    {
                        var viewItemNode = nodes[i];
                        var rect = new Rectangle();
                        var positionNode = viewItemNode.SelectSingleNode("Position/X");
                        rect.X = int.Parse(positionNode.InnerText, CultureInfo.InvariantCulture);
                        positionNode = viewItemNode.SelectSingleNode("Position/Y");
                        rect.Y = int.Parse(positionNode.InnerText, CultureInfo.InvariantCulture);
                        positionNode = viewItemNode.SelectSingleNode("Size/Width");
                        rect.Width = int.Parse(positionNode.InnerText, CultureInfo.InvariantCulture);
                        positionNode = viewItemNode.SelectSingleNode("Size/Height");
                        rect.Height = int.Parse(positionNode.InnerText, CultureInfo.InvariantCulture);
                        layoutRectangles.Add(rect);
                    }

                    // get custom ViewArray and CustomId from properties in xml
                    // create ViewLayoutRuntimeView with customId
                    // try matching with specific types - viewLayoutClassName - fail is ok - stay custom layout
                    var viewLayout = new ViewLayouts.ViewLayoutRuntimeView();
                    // The stored type string is kept on the runtime layout so Serialize can write
                    // it back unchanged.
                    viewLayout.ViewLayoutType = viewLayoutClassName;
                    viewLayout.SetViewLayoutArray(layoutRectangles.ToArray());
                    var customId = Guid.Empty;
                    var customIdNode = xmlDoc.SelectSingleNode("ViewLayout/CustomId");
                    // An absent, empty or non-GUID CustomId leaves customId at Guid.Empty, which
                    // skips the lookup by id.
                    if (customIdNode != null)
                    {
                        if (!String.IsNullOrEmpty(customIdNode.InnerText))
                            try
                            {
                                customId = new Guid(customIdNode.InnerText);
                            }
                            catch (Exception)
                            {
                            }
                    }

                    // The icon is taken from the first source that gives one: the registered
                    // layout with this custom id, then a registered layout with the same
                    // rectangles, then the base64 image stored in the XML.
                    VideoOSIconBitmapSource icon = null;
                    if (customId != Guid.Empty)
                    {
                        viewLayout.SetViewLayoutId(customId);
                        if (ViewLayoutsManager.TryGetViewLayout(customId, out ViewLayoutBase viewLayoutBase))
                            icon = viewLayoutBase.IconSource;
                    }

                    if (icon == null)
                    {
                        var viewLayoutBase = ViewLayoutsManager.FindMatchingViewLayout(viewLayout.ViewLayoutArray);
                        if (viewLayoutBase != null)
                            icon = viewLayoutBase.IconSource;
                    }

                    if (icon == null)
                    {
                        var iconNode = xmlDoc.SelectSingleNode("ViewLayout/Icon");
                        if (iconNode != null && !String.IsNullOrWhiteSpace(iconNode.InnerText))
                        {
                            // Invalid base64 throws here, outside the inner try, so it reaches the
                            // outer catch and the layout is built from viewLayoutClassName
                            // instead.
                            var buffer = Convert.FromBase64String(iconNode.InnerText);
                            try
                            {	// Protect against corrupted arrays and other issues.
                                using (var stream = new MemoryStream(buffer))
                                {
                                    icon = new VideoOSIconBitmapSource
                                    {
                                        BitmapSource = BitmapConverter.BitmapSourceFromStream(stream)
                                    };
                                }
                            }
                            catch (ArgumentException argEx)
                            {
                                _logger.LogDebug(argEx, "SmartClient, View: Loading icon exception. Message: {ExceptionMessage}", argEx.Message);
                            }
                        }
                    }

                    if (icon != null)
                        viewLayout.SetViewLayoutIcon(icon);

                    _viewLayout = viewLayout;
                }
                catch
                {
                    // Type.GetType needs an assembly-qualified name such as the "FullName,
                    // AssemblyName" form that Serialize writes. When it returns null,
                    // CreateInstance throws and the caller's catch sets the unknown layout.
                    _viewLayout = (ViewLayoutBase)Activator.CreateInstance(Type.GetType(viewLayoutClassName));
                }
            }
            else // old-style: without properties
            {
                _viewLayout = (ViewLayoutBase)Activator.CreateInstance(Type.GetType(viewLayoutClassName));
            }
        }

        /// <summary>
        /// Re-reads the layout from a refreshed node with the same fallback as the XML constructor;
        /// view items are cleared only when parsing fails.
        /// </summary>
        internal override void Update(XmlNode viewNode)
        {
            base.Update(viewNode);
            _viewNode = viewNode;

            try
            {
                ParseViewLayout(viewNode.Attributes["viewlayouttype"].InnerText);
            }
            catch
            {
                _viewLayout = new UnknownViewLayout();
                _viewItems.Clear();
                _viewItems.Add(new UnknownViewItem());
            }
        }

        /// <summary>
        /// True for views attached to a parent; detached views such as NotAnObject report false.
        /// </summary>
        public bool IsConfigurationView
        {
            get
            {
                return Parent != null;
            }
        }

        public bool IsSmartWallPreview { get; set; } = false;

        public ViewTypes ViewType
        {
            get
            {
                return _viewType;
            }
            set
            {
                _viewType = value;
            }
        }

        /// <summary>
        /// Shared placeholder instance with an unknown layout and no parent.
        /// </summary>
        public static View NotAnObject = new View("{Not a View object.}", new UnknownViewLayout());

        public ConfigurationItemList ViewItems
        {
            get
            {
                return _viewItems;
            }
        }

        public ViewLayoutBase ViewLayout
        {
            get
            {
                return _viewLayout;
            }
        }

        public override void Serialize(XmlTextWriter xmlTextWriter, OfflineSerializationData offlineSerializationData)
        {
            // The stored node is written verbatim with only the display name updated, so content
            // this code could not parse survives a save.
            if (_viewLayout is UnknownViewLayout)
            {
                _viewNode.Attributes["displayname"].Value = _displayName;
                xmlTextWriter.WriteRaw(_viewNode.OuterXml);
                return;
            }

            xmlTextWriter.WriteStartElement("view");
            xmlTextWriter.WriteAttributeString("id", _Id.ToString());

            xmlTextWriter.WriteAttributeString("displayname", _displayName);
            xmlTextWriter.WriteAttributeString("shortcut", _shortcut);

            // Runtime layouts write back the type string read from XML; other layouts write
            // "FullName, AssemblyName", the form ParseViewLayout passes to Type.GetType.
            if (_viewLayout is ViewLayoutRuntimeView)
            {
                xmlTextWriter.WriteAttributeString("viewlayouttype", (_viewLayout as ViewLayoutRuntimeView).ViewLayoutType);
            }
            else
            {
                string viewLayoutClassName = _viewLayout.GetType().FullName + ", " + _viewLayout.GetType().Assembly.GetName().Name;
                xmlTextWriter.WriteAttributeString("viewlayouttype", viewLayoutClassName);
            }

            if (offlineSerializationData != null && offlineSerializationData.IncludeSmartClientId)
                xmlTextWriter.WriteAttributeString("smartClientId", SmartClientId.SmartClientApplicationId.ToString());

            // Must run before base.Serialize so the LayoutProperty entry reflects the current
            // rectangles, custom id and icon.
            UpdateProperties();
            base.Serialize(xmlTextWriter, offlineSerializationData);
            xmlTextWriter.WriteEndElement();
        }

        /// <summary>
        /// Builds the XML that ParseViewLayout reads: a ViewLayout element holding CustomId, Icon
        /// (base64 PNG or empty) and ViewItems. ViewItems has one ViewItem per rectangle, each with
        /// Position X/Y and Size Width/Height in invariant culture, so a two-slot layout gives two
        /// ViewItem elements. The result replaces or adds the LayoutProperty entry.
        /// </summary>
        private void UpdateProperties()
        {
            if (_viewLayout != null)
            {
                var layoutProperty = new XmlDocument();
                var node = layoutProperty.CreateElement("ViewLayout");
                layoutProperty.AppendChild(node);
                var customIdNode = layoutProperty.CreateElement("CustomId");
                customIdNode.InnerText = _viewLayout.CustomId.ToString();
                node.AppendChild(customIdNode);
                var iconNode = layoutProperty.CreateElement("Icon");
                var icon = "";
                if (_viewLayout.IconSource != null && _viewLayout.IconSource.BitmapSource != null)
                    icon = Convert.ToBase64String(ToByteArray(_viewLayout.IconSource));
                iconNode.InnerText = icon;
                node.AppendChild(iconNode);
                var viewItemsNode = layoutProperty.CreateElement("ViewItems");
                node.AppendChild(viewItemsNode);
                foreach (var rect in _viewLayout.ViewLayoutArray)
                {
                    var viewItemsNode1 = layoutProperty.CreateElement("ViewItem");
                    viewItemsNode.AppendChild(viewItemsNode1);
                    var positionNode = layoutProperty.CreateElement("Position");
                    viewItemsNode1.AppendChild(positionNode);
                    var sizeNode = layoutProperty.CreateElement("Size");
                    viewItemsNode1.AppendChild(sizeNode);
                    var valueNode = layoutProperty.CreateElement("X");
                    valueNode.InnerText = rect.X.ToString(CultureInfo.InvariantCulture);
                    positionNode.AppendChild(valueNode);
                    valueNode = layoutProperty.CreateElement("Y");
                    valueNode.InnerText = rect.Y.ToString(CultureInfo.InvariantCulture);
                    positionNode.AppendChild(valueNode);
                    valueNode = layoutProperty.CreateElement("Width");
                    valueNode.InnerText = rect.Width.ToString(CultureInfo.InvariantCulture);
                    sizeNode.AppendChild(valueNode);
                    valueNode = layoutProperty.CreateElement("Height");
                    valueNode.InnerText = rect.Height.ToString(CultureInfo.InvariantCulture);
                    sizeNode.AppendChild(valueNode);
                }

                if (_properties.ContainsKey(LayoutPropertyKey))
                    _properties[LayoutPropertyKey] = layoutProperty.OuterXml;
                else
                    _properties.Add(LayoutPropertyKey, layoutProperty.OuterXml);
            }
        }

        /// <summary>
        /// Copies by serializing this view to XML in memory and constructing a new View from the
        /// result, so the copy shares no objects with the original. When the application is
        /// offline, the offline data directory is passed along to the serializer.
        /// </summary>
        internal View Clone()
        {
            View view;
            using (MemoryStream stream = new MemoryStream())
            {
                XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8);
                OfflineSerializationData offlineSerializationData = null;
                if (Application.ControllerManager.ApplicationController.IsOffline)
                {
                    offlineSerializationData = new OfflineSerializationData();
                    offlineSerializationData.ExportDataDirectory =
                        Application.ControllerManager.ApplicationController.OfflineManager.DataDirectory;
                }

                Serialize(writer, offlineSerializationData);
                writer.Flush();

                stream.Position = 0;
                XmlDocument viewDocument = new XmlDocument();
                viewDocument.Load(stream);
                // The writer emits no XML declaration, so FirstChild is the view element.
                view = new View(viewDocument.FirstChild);
            }

            return view;
        }

        // This method loops upwards from a view item until it finds a parent ViewGroup node.
        // That ViewGroup node might be non-existant - for instance if it has been deleted.
        // Returns null if no ViewGroup item is found.
        internal ViewGroup GetViewGroup()
        {
            ViewGroup viewGroup = null; // To local variable first - may be null - no problem
            ConfigurationItemBase item = this;

            // The check starts with this view itself before moving to its parents.
            do
            {
                viewGroup = item as ViewGroup;
                if (viewGroup != null) break;
                item = item.Parent;
            }
            while (item != null);

            return viewGroup; // May be null
        }

        /// <summary>
        /// Encodes the icon as PNG for the base64 Icon element, or returns null when there is no
        /// bitmap.
        /// </summary>
        private static byte[] ToByteArray(VideoOSIconBitmapSource icon)
        {
            if (icon == null || icon.BitmapSource == null)
                return null;

            using (var stream = new MemoryStream())
            {
                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(icon.BitmapSource));
                encoder.Save(stream);
                stream.Seek(0, SeekOrigin.Begin);
                return stream.GetBuffer();
            }
        }
    }
}
