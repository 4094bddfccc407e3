/*
 * Builds a view-item model from one view item XML node. It works out the item's type as a Guid and
 * keeps the item's settings in one of two forms. The type attribute is matched by substring
 * against a table of built-in item names. A platform view item instead takes its Guid from the
 * iteminfo id and passes nested name/value property pairs to SetProperty. Every other item copies
 * the raw iteminfo attributes into a dictionary that is read back through GetAttributeKeys and
 * GetAttribute.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Application.Data.Configuration;

namespace VideoOS.Event.Server.DRARIVEL.SmartWallSupport.SmartClientCopies
{
    public class AnyViewItem : ViewItemBase
    {
        /// <summary>
        /// Stays Guid.Empty when the type attribute is missing, matches no table key, and no
        /// platform id parses.
        /// </summary>
        public Guid ViewType { get; private set; } = Guid.Empty;

        /// <summary>
        /// Filled only by the constructor's final step, so it stays empty for platform view items,
        /// which return before that step.
        /// </summary>
        private Dictionary<string, string> _attributes = new Dictionary<string, string>();

        /// <summary>
        /// Keys are matched with Contains, not equality, so a fully qualified type such as
        /// "Ns.CameraContentType.CameraViewItem, Asm" maps to CameraBuiltinId.
        /// </summary>
        private Dictionary<string, Guid> _viewItemTypes = new Dictionary<string, Guid>()
        {
            {"EmptyViewItem", ViewAndLayoutItem.EmptyBuiltinId},
            {"CameraContentType.CameraViewItem", ViewAndLayoutItem.CameraBuiltinId},
            {"ImageContentType.ImageViewItem", ViewAndLayoutItem.ImageBuiltInId},
            {"TextViewItem", ViewAndLayoutItem.TextBuiltInId},
            {"HtmlViewItem", ViewAndLayoutItem.HTMLBuiltinId},
            {"HotspotViewItem", ViewAndLayoutItem.HotspotBuiltinId},
            {"MapViewItem", ViewAndLayoutItem.MapBuiltinId},
            {"MatrixViewItem", ViewAndLayoutItem.MatrixBuiltinId},
            {"CarrouselViewItem", ViewAndLayoutItem.CarrouselBuiltinId},
        };

        public AnyViewItem(XmlNode viewItemNode) : base(viewItemNode)
        {
            var itemInfo = viewItemNode.SelectSingleNode("iteminfo");
            if (viewItemNode.Attributes != null)
            {
                if (viewItemNode.Attributes["type"] != null)
                {
                    var type = viewItemNode.Attributes["type"];
                    var typeString = type.Value;
                    // Stops at the first key found in the type string; a type containing none
                    // leaves ViewType unchanged.
                    foreach (var key in _viewItemTypes.Keys)
                    {
                        if (typeString.Contains(key))
                        {
                            ViewType = _viewItemTypes[key];
                            break;
                        }
                    }

                    // Checked after the table scan, so an iteminfo id that parses overrides any
                    // built-in match, while an id that fails to parse keeps that match or
                    // Guid.Empty.
                    if (typeString.Contains("DRARIVEL.PlatformViewItem"))
                    {
                        if (itemInfo != null)
                        {
                            if (itemInfo.Attributes != null)
                            {
                                var id = itemInfo.Attributes["id"];
                                if (id != null && Guid.TryParse(id.Value, out var viewTypeId))
                                    ViewType = viewTypeId;
                            }
                            var innerViewItemNode = itemInfo.SelectSingleNode("viewitem");
                            if (innerViewItemNode != null)
                            {
                                var propertiesNode = innerViewItemNode.SelectSingleNode("properties");
                                if (propertiesNode != null)
                                {
                                    var propertyNodes =
                                        propertiesNode.SelectNodes("property");
                                    if (propertyNodes != null)
                                    {
                                        foreach (XmlNode propertyNode in propertyNodes)
                                        {
                                            if (propertyNode.Attributes != null)
                                            {
                                                var rNameAttribute = propertyNode.Attributes["name"];
                                                var rValueAttribute =
                                                    propertyNode.Attributes["value"];
                                                if (rNameAttribute != null && rValueAttribute != null)
                                                {
                                                    SetProperty(rNameAttribute.Value, rValueAttribute.Value);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Skips the attribute copy below, so platform items expose their settings
                        // only through SetProperty.
                        return;
                    }
                }
            }
            // Reached for every item that is not a platform view item, including nodes with no
            // type attribute at all.
            if (itemInfo != null &&
                itemInfo.Attributes != null)
            {
                foreach (XmlAttribute attribute in itemInfo.Attributes)
                {
                    _attributes.Add(attribute.Name, attribute.Value);
                }
            }
        }

        protected override void SerializeViewItem(XmlTextWriter xw)
        {

        }
        public ReadOnlyCollection<string> GetAttributeKeys()
        {
            // ToList makes a copy, so later changes to the dictionary do not show in the returned
            // collection.
            return new ReadOnlyCollection<string>(_attributes.Keys.ToList());
        }
        public string GetAttribute(string key)
        {
            // A missing key yields an empty string instead of throwing.
            return _attributes.ContainsKey(key) ? _attributes[key] : "";
        }
    }
}
