using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml;
using VideoOS.RemoteClient.Application.Data.ViewLayouts;
using VideoOS.Platform;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace VideoOS.RemoteClient.Application.Data.Configuration
{
    /// <summary>
    /// Views are containers for groups of <c>ViewItems</c>. Each view specifies a layout of ViewItems. Each 
    /// view has a unique name and is sorted within groups by this name.
    /// </summary>
    public class View : ConfigurationItemBase
    {
        /// <summary>
        /// To support roundtrip engineering, capture the Smart Wall positions and original Smart Wall layout
        /// </summary>
        private const string LayoutPropertyKey = "LayoutProperty";

        /// <summary>
        /// Available view types
        /// </summary>
        public enum ViewTypes
        {
            /// <summary>
            /// Default multi-ViewItem view.
            /// </summary>
            Normal,

            /// <summary>
            /// Smart Wall view, used only by Smart Client (if there is one).
            /// </summary>
            SmartWall
        } ;

        /// <summary>
        /// View type.
        /// </summary>
        protected ViewTypes _viewType;

        /// <summary>
        /// ViewLayout, that defines the layout of the specific view.
        /// </summary>
        protected ViewLayoutBase _viewLayout;

        /// <summary>
        /// Collection of ViewItems.
        /// </summary>
        protected ConfigurationItemList _viewItems;

        /// <summary>
        /// XmlNode describing the Views source (if generated). 
        /// </summary>
        protected XmlNode _viewNode;

        /// <summary>
        /// Initializes a new instance of the <see cref="View"/> class.
        /// </summary>
        /// <param name="displayName">Display name for this view.</param>
        /// <param name="viewLayout">ViewLayout for the viewitems.</param>
        public View(string displayName, ViewLayoutBase viewLayout)
            : base(displayName)
        {
            // One EmptyViewItem is created per layout cell, so the item count always starts equal
            // to the layout's Size.
            _viewLayout = viewLayout;
            _viewItems = new ConfigurationItemList(this);
            for (int forIndex = 0; forIndex < _viewLayout.Size; forIndex++)
            {
                _viewItems.Add(new EmptyViewItem());
            }
        }

        /// <summary>
        /// <c>SuppressMessage is needed since we have no other way to catch problems inside configuration creation.
        /// All exceptions generated will add unknown objects in lists.</c>
        /// </summary>
        /// <param name="viewNode"></param>
        /// <param name="count"></param>
        [SuppressMessage(
            "Microsoft.Design", 
            "CA1031:DoNotCatchGeneralExceptionTypes", 
            Justification = "We have always done this" ) ]
        public View(XmlNode viewNode, int count)
            : base(viewNode)
        {
            // If parsing fails below, the view degrades to a single UnknownViewItem with an
            // UnknownViewLayout instead of throwing out of the constructor.
            _viewNode = viewNode;

            _viewItems = new ConfigurationItemList(this);
            try
            {
                ParseViewLayout(viewNode);

                var viewItemNode = viewNode.SelectSingleNode("viewitems");
                if (viewItemNode != null)
                {
                    // Items are added in document order, and each one maps to the layout cell at
                    // the same index.
                    for (int forIndex = 0; forIndex < viewItemNode.ChildNodes.Count; forIndex++)
                    {
                        XmlNode childNode = viewItemNode.ChildNodes[forIndex];
                        ViewItemBase viewItem = ViewItemBase.GenerateViewItem(childNode);
                        if (viewItem == null)
                        {
                            viewItem = new EmptyViewItem();
                        }

                        _viewItems.Add(viewItem);
                    }
                }
                else
                {
                    // Add as many empty ViewItem as specified from caller
                    for (int forIndex = 0; forIndex < count; forIndex++)
                    {
                        _viewItems.Add(new EmptyViewItem());
                    }
                }
            }
            catch
            {
                _viewLayout = new UnknownViewLayout();
                _viewItems.Clear();
                _viewItems.Add(new UnknownViewItem());
            }
        }

        /// <summary>
        /// ParseViewLayout throws when the "viewlayouttype" attribute is missing, or when the type
        /// named there cannot be loaded or created. Callers catch this and switch to an unknown
        /// layout.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Design", 
            "CA1031:DoNotCatchGeneralExceptionTypes", 
            Justification = "Refactored existing code.")]
        private void ParseViewLayout(XmlNode viewNode)
        {
            // View layout
            string viewLayoutType = viewNode.Attributes["viewlayouttype"].InnerText;

            // _properties has already been filled by the base constructor or base.Update. That is
            // why this call has to come after the base has read the node.
            if (_properties.ContainsKey(LayoutPropertyKey))
            {
                // Real Smart Wall view, try to install the precises custom layout 

                try
                {
                    // Parse once and store as views home property -> Smart Wall Property
                    string propertyValue = _properties[LayoutPropertyKey].ToString();
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(propertyValue);

                    // Parse all positions into a layout array
                    XmlNodeList itemNodes = doc.SelectNodes("ViewLayout/ViewItems/ViewItem");
                    List<Rectangle> layoutRectangles = new List<Rectangle>();
                    // Each ViewItem needs all four of Position/X, Position/Y, Size/Width and
                    // Size/Height. A missing one or a non-integer value jumps to the outer catch
                    // and the predefined layout.
                    for (int itemIndex = 0; itemIndex < itemNodes.Count; itemIndex++)
                    {
                        XmlNode itemNode = itemNodes[itemIndex];
                        Rectangle rect = new Rectangle();
                        XmlNode coordNode = itemNode.SelectSingleNode("Position/X");
                        rect.X = int.Parse(coordNode.InnerText, CultureInfo.InvariantCulture);
                        coordNode = itemNode.SelectSingleNode("Position/Y");
                        rect.Y = int.Parse(coordNode.InnerText, CultureInfo.InvariantCulture);
                        coordNode = itemNode.SelectSingleNode("Size/Width");
                        rect.Width = int.Parse(coordNode.InnerText, CultureInfo.InvariantCulture);
                        coordNode = itemNode.SelectSingleNode("Size/Height");
                        rect.Height = int.Parse(coordNode.InnerText, CultureInfo.InvariantCulture);
                        layoutRectangles.Add(rect);
                    }

                    // Create a runtime object to be used for smart wall from this Smart Wall
                    ViewLayoutRuntimeView layoutRuntimeView = new ViewLayoutRuntimeView();
                    layoutRuntimeView.ViewLayoutType = viewNode.Attributes["viewlayouttype"].InnerText;
                    layoutRuntimeView.SetViewLayoutArray(layoutRectangles.ToArray());

                    // Find matching viewlayout for icon
                    Guid customId = Guid.Empty;
                    XmlNode customIdNode = doc.SelectSingleNode("ViewLayout/CustomId");
                    if (customIdNode != null && !string.IsNullOrEmpty(customIdNode.InnerText))
                    {
                        try
                        {
                            // A malformed CustomId is ignored and left as Guid.Empty, which sends
                            // the code to the geometric match below.
                            customId = new Guid(customIdNode.InnerText);
                        }
                        catch (Exception)
                        {
                        }
                    }

                    // Exact lookup
                    Image icon = null;
                    ViewLayoutBase retLayout;
                    if (customId != Guid.Empty && ViewLayoutsManager.TryGetViewLayout(customId, out retLayout))
                    {
                        icon = retLayout.Icon;
                    }

                    // If icon is not blank from exact lookup - then search for a match
                    if (icon == null)
                    {
                        retLayout = ViewLayoutsManager.FindMatchingViewLayout(layoutRuntimeView.ViewLayoutArray);
                        if (retLayout != null)
                        {
                            icon = retLayout.Icon;
                        }
                    }

                    // Load icon from Smart Wall Property xml description
                    if (icon == null)
                    {
                        XmlNode iconNode = doc.SelectSingleNode("ViewLayout/Icon");
                        if (iconNode != null && iconNode.InnerText != null)
                        {
                            try
                            {
                                // Only ArgumentException is handled here. A FormatException from
                                // bad Base64 reaches the outer catch and replaces the whole custom
                                // layout.
                                using (MemoryStream memStream = new MemoryStream(Convert.FromBase64String(iconNode.InnerText)))
                                using (Bitmap streamBitmap = new Bitmap(memStream))
                                {
                                    icon = new Bitmap(streamBitmap);
                                }
                            }
                            catch (ArgumentException argEx)
                            {
                                EnvironmentManager.Instance.ExceptionHandler("View", "ParseViewLayout", argEx);
                            }
                        }
                    }

                    // Set or update icon
                    if (icon != null)
                    {
                        layoutRuntimeView.SetViewLayoutIcon(icon);
                    }

                    _viewLayout = layoutRuntimeView;
                    // Do NOT install the resulting layout into Smart Wall Layouts list since it may not fit the desired Smart Wall panel...
                }
                catch
                {
                    // .. Or, if the above fails: Install a predefined layout (with a default display) that matches the number of cells
                    _viewLayout = (ViewLayoutBase) Activator.CreateInstance(Type.GetType(viewLayoutType));
                }
            }
            else
            {
                // Install a predefined layout (with a default display) that matches the number of cells
                _viewLayout = (ViewLayoutBase) Activator.CreateInstance(Type.GetType(viewLayoutType));
            }
        }

        /// <summary>
        /// <c>SuppressMessage is needed since we have no other way to generically catch problems generating objects.</c>
        /// </summary>
        /// <param name="viewNode"></param>
        /// <param name="idUpdateForChanges"></param>
        /// <param name="force"></param>
        /// <returns></returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "We have always done this" )]
        internal override bool Update(XmlNode viewNode, System.Collections.Generic.List<System.Guid> idUpdateForChanges, bool force)
        {
            bool changes = false;
            // The view's own properties and layout are refreshed only when it is targeted or
            // forced. Its items are still reconciled below in every case.
            if ((idUpdateForChanges == null || idUpdateForChanges.Contains(_Id)) || force)
            {
                changes = base.Update(viewNode, idUpdateForChanges, force);
                _viewNode = viewNode;

                try
                {
                    ParseViewLayout(viewNode);
                }
                catch
                {
                    _viewLayout = new UnknownViewLayout();
                    _viewItems.Clear();
                    _viewItems.Add(new UnknownViewItem());
                }
            }

            // Update expects "viewitems" to be present. If it is missing, the loop below throws
            // NullReferenceException.
            XmlNode viewItemNodes = viewNode.SelectSingleNode("viewitems");
            // dictionary of old View Items that wasn't updated through a FQID reference
            Dictionary<Guid, ViewItemBase> unUpdatedViewItems = new Dictionary<Guid, ViewItemBase>();
            // keep track of old ViewItem Ids
            foreach (ViewItemBase viewItem in _viewItems)
            {
                // Duplicate ids are tracked once only, so the first item with a given id is the
                // one that gets matched.
                if (viewItem != null && !unUpdatedViewItems.ContainsKey(viewItem.Id))
                {
                    unUpdatedViewItems.Add(viewItem.Id, viewItem);
                }
            }

            for (int forIndex = 0; forIndex < viewItemNodes.ChildNodes.Count; forIndex++)
            {
                XmlNode node = viewItemNodes.ChildNodes[forIndex];
                // The "id" attribute is required and must parse as a Guid. Items with an empty
                // Guid are neither updated nor removed from tracking.
                Guid itemId = new Guid(node.Attributes["id"].InnerText);
                if (itemId != Guid.Empty)
                {
                    // Update item if it exists in list of requested updates.
                    if ((idUpdateForChanges == null || idUpdateForChanges.Contains(itemId)) || force)
                    {
                        ViewItemBase viewItem;
                        if (unUpdatedViewItems.TryGetValue(itemId, out viewItem))
                        {
                            ViewItemBase newViewItem = ViewItemBase.GenerateViewItem(node);
                            if (newViewItem == null)
                            {
                                newViewItem = new EmptyViewItem();
                            }
                            // Equal content means the existing instance is updated in place.
                            // Otherwise a new instance replaces the one at the node's index and
                            // inherits that slot's Parent.
                            if (viewItem.CompareContent(newViewItem))
                            {
                                changes = viewItem.Update(node, idUpdateForChanges, force) || changes;
                            }
                            else
                            {
                                // The replacement goes by document position, not by where the old
                                // item sits. Extra nodes are appended to the end.
                                if (forIndex < _viewItems.Count)
                                {
                                    newViewItem.Parent = (_viewItems[forIndex] as ViewItemBase).Parent;
                                    _viewItems[forIndex] = newViewItem;
                                }
                                else
                                {
                                    _viewItems.Add(newViewItem);
                                }
                                changes = true;
                            }
                        }
                        else
                        {
                            viewItem = ViewItemBase.GenerateViewItem(node);
                            if (viewItem == null)
                            {
                                viewItem = new EmptyViewItem();
                            }
                            if (forIndex < _viewItems.Count)
                            {
                                viewItem.Parent = (_viewItems[forIndex] as ViewItemBase).Parent;
                                _viewItems[forIndex] = viewItem;
                            }
                            else
                            {
                                _viewItems.Add(viewItem);
                            }
                            changes = true;
                        }
                    }

                    // Remove id from unupdated views
                    if (unUpdatedViewItems.ContainsKey(itemId))
                    {
                        unUpdatedViewItems.Remove(itemId);
                    }
                }
            }

            // Items whose ids no longer appear in the XML are removed only when they were
            // targeted, or when every item is being updated.
            foreach (ViewItemBase viewItem in unUpdatedViewItems.Values)
            {
                // only not smart wall ViewItems needs be removed
                if (_viewItems.Contains(viewItem))
                {
                    if (idUpdateForChanges == null || idUpdateForChanges.Contains(viewItem.Id))
                    {
                        _viewItems.Remove(viewItem);
                        changes = true;
                    }
                }
            }

            return changes;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is configuration view.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is configuration view; otherwise, <c>false</c>.
        /// </value>
        public bool IsConfigurationView
        {
            get
            {
                return (Parent != null);
            }
        }

        /// <summary>
        /// Gets or sets the view type.
        /// </summary>
        /// <value>The type of the view.</value>
        public ViewTypes ViewType
        {
            get { return _viewType; }
            set { _viewType = value; }
        }

        /// <summary>
        /// Gets the view items.
        /// </summary>
        /// <value>The view items.</value>
        public ConfigurationItemList ViewItems
        {
            get { return _viewItems; }
        }

        /// <summary>
        /// Gets the view layout.
        /// </summary>
        /// <value>The view layout.</value>
        public ViewLayoutBase ViewLayout
        {
            get { return _viewLayout; }
        }

        /// <summary>
        /// Update property elements of the view.
        /// </summary>
        private void UpdateProperties()
        {
            // This serializes the layout into the same ViewLayout XML that ParseViewLayout reads
            // back, so the element names must stay the same in both places.
            if (_viewLayout != null)
            {
                // Create a property
                XmlDocument layoutDocument = new XmlDocument();
                XmlElement viewLayoutElement = layoutDocument.CreateElement("ViewLayout");
                layoutDocument.AppendChild(viewLayoutElement);

                XmlElement customIdElement = layoutDocument.CreateElement("CustomId");
                customIdElement.InnerText = _viewLayout.CustomId.ToString();
                viewLayoutElement.AppendChild(customIdElement);

                XmlElement iconElement = layoutDocument.CreateElement("Icon");
                string iconAsString = "";
                if (_viewLayout.Icon != null)
                {
                    using (MemoryStream memStream = new MemoryStream())
                    {
                        _viewLayout.Icon.Save(memStream, ImageFormat.Png);
                        // GetBuffer returns the whole internal buffer, which can include unused
                        // trailing bytes after the PNG data.
                        iconAsString = Convert.ToBase64String(memStream.GetBuffer());
                    }
                }

                iconElement.InnerText = iconAsString;

                viewLayoutElement.AppendChild(iconElement);

                XmlElement viewItemsElement = layoutDocument.CreateElement("ViewItems");
                viewLayoutElement.AppendChild(viewItemsElement);

                foreach (Rectangle rect in _viewLayout.ViewLayoutArray)
                {
                    XmlElement viewItemElement = layoutDocument.CreateElement("ViewItem");
                    viewItemsElement.AppendChild(viewItemElement);

                    XmlElement positionElement = layoutDocument.CreateElement("Position");
                    viewItemElement.AppendChild(positionElement);

                    XmlElement sizeElement = layoutDocument.CreateElement("Size");
                    viewItemElement.AppendChild(sizeElement);

                    XmlElement coordElement = layoutDocument.CreateElement("X");
                    coordElement.InnerText = rect.X.ToString(CultureInfo.InvariantCulture);
                    positionElement.AppendChild(coordElement);

                    coordElement = layoutDocument.CreateElement("Y");
                    coordElement.InnerText = rect.Y.ToString(CultureInfo.InvariantCulture);
                    positionElement.AppendChild(coordElement);

                    coordElement = layoutDocument.CreateElement("Width");
                    coordElement.InnerText = rect.Width.ToString(CultureInfo.InvariantCulture);
                    sizeElement.AppendChild(coordElement);

                    coordElement = layoutDocument.CreateElement("Height");
                    coordElement.InnerText = rect.Height.ToString(CultureInfo.InvariantCulture);
                    sizeElement.AppendChild(coordElement);
                }

                if (_properties.ContainsKey(LayoutPropertyKey))
                    _properties[LayoutPropertyKey] = layoutDocument.OuterXml;
                else
                    _properties.Add(LayoutPropertyKey, layoutDocument.OuterXml);
            }
        }
    }
}
