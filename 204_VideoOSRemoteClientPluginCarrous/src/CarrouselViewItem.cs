/*
 * Stores a carousel's configuration: an interval used as the default display time, the usual
 * camera view options, and an ordered list of carousel items. The items are kept as an XML string
 * property under the carousel-item key and parsed on demand into a cached list, which the Items
 * setter and the legacy reader replace. When loading from XML, items come either from the restored
 * properties or, for older layouts, from the iteminfo element through ReadLegacyProperties, which
 * migrates them into the property. IsNew is true only for items created in code, and it tells the
 * content type to show the setup dialog once.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Plugin.Carrousel
{
    public class CarrouselViewItem : CameraViewItem
    {
        /// <summary>
        /// The interval DefaultTime returns when no interval property is stored.
        /// </summary>
        private const int BaseDefaultTime = 10;
        private const string PROPERTY_CAROUSEL_ITEM = "carousel-item";
        private const string PROPERTY_INTERVAL = "interval";

        /// <summary>
        /// Cache the result of searching for carousel items.
        /// This cache is valid if serializing the view item does not 
        /// cause problems. If it does, it might be required to update
        /// the cache in the serialization method.
        /// </summary>
        private List<CarouselItem> _cachedCarouselItems;

        protected override bool IsDirtySupported => true;

        public override bool RequiresReloadOnRecorderChange(ISet<Guid> recorderDeviceIds)
        {
            // Every recorder change reloads the view item, whatever device ids are passed.
            return true;
        }

        public override bool IncludeInExport => false;

        /// <summary>
        /// Yields one id per item, in list order; an item whose camera has no resolved device
        /// contributes Guid.Empty.
        /// </summary>
        public override IEnumerable<Guid> AlternativeCameraIds => Items.Select(i => i.Camera.Device != null ? i.Camera.Device.DeviceId : Guid.Empty);

        public CarrouselViewItem() : this(Guid.NewGuid()) { }

        private bool _isNew = true;


        // ViewItems are uniquely identified by a Id.
        public CarrouselViewItem(Guid uniqueIdentifier)
            : base(uniqueIdentifier, "CarrouselViewItem")
        {
            // Clears only the copy flag and leaves the other options as the base constructor set
            // them.
            _Options &= ~(ViewItemOptions.AllowCopyViewItem);
        }

        public CarrouselViewItem(XmlNode viewItemNode)
        {
            // Base deserialization runs first, so the properties it restores are in place before
            // the iteminfo element is inspected.
            Deserialize(viewItemNode);

            _Options &= ~(ViewItemOptions.AllowCopyViewItem);
            _isNew = false;

            XmlNode itemInfo = viewItemNode.SelectSingleNode("iteminfo");
            bool usingProps = false;

            // A missing iteminfo element is treated as the property-based layout, so the legacy
            // reader is never handed a null node.
            if (itemInfo == null)
            {
                usingProps = true;
            }
            else
            {
                if (itemInfo.Attributes["usingproperties"] != null && itemInfo.Attributes["usingproperties"].HasChildNodes)
                {
                    // The attribute has a child node only when its value is non-empty. An absent,
                    // empty or unparseable value leaves usingProps false and selects the legacy
                    // reader.
                    bool.TryParse(itemInfo.Attributes["usingproperties"].InnerText, out usingProps);
                }
            }

            if (!usingProps)
            {
                ReadLegacyProperties(itemInfo);
            }

            if (itemInfo != null)
            {
                if (itemInfo.Attributes?[PROPERTY_INTERVAL] != null)
                {
                    string intervalStr = itemInfo.Attributes[PROPERTY_INTERVAL].InnerText;
                    if (intervalStr != null)
                    {
                        // Parsed with the invariant culture, so interval="15" gives a DefaultTime
                        // of 15. Setting the property here overrides any interval restored by
                        // Deserialize.
                        DefaultTime = int.Parse(intervalStr, CultureInfo.InvariantCulture);
                    }
                }
            }
        }

        private void ReadLegacyProperties(XmlNode itemInfoNode)
        {
            base.ReadLegacyProperty("maintainimageaspectratio", itemInfoNode);
            base.ReadLegacyProperty("usedefaultdisplaysettings", itemInfoNode);
            base.ReadLegacyProperty("showtitlebar", itemInfoNode);
            List<CarouselItem> carouselItems = new List<CarouselItem>();
            // Two legacy shapes are handled: carousel-item children carrying device-id and
            // show-time, or selection elements holding only a camera id, which become items with
            // no show time.
            XmlNode carouselItemNode = itemInfoNode.SelectSingleNode(PROPERTY_CAROUSEL_ITEM);
            if (carouselItemNode == null)
            {
                XmlNodeList selectionList = itemInfoNode.SelectNodes("selection");
                if (selectionList != null)
                {
                    foreach (XmlNode selectedCamera in selectionList)
                    {
                        string camIdString = selectedCamera.InnerText;
                        CarouselCamera camInfo = new CarouselCamera(camIdString);
                        CarouselItem item = new CarouselItem(camInfo, null);
                        carouselItems.Add(item);
                    }
                }
            }
            else
            {
                XmlNodeList carouselItemNodes = itemInfoNode.SelectNodes(PROPERTY_CAROUSEL_ITEM);
                if (carouselItemNodes != null)
                {
                    carouselItems = DeserializeItemList(carouselItemNodes);
                }
            }
            // Migrates the legacy list into the property without raising a change event. It also
            // seeds the cache with the same list, so Items does not parse it again.
            base.SetProperty(PROPERTY_CAROUSEL_ITEM, SerializeItemList(carouselItems), firePropertyChangedEvent: false);
            _cachedCarouselItems = carouselItems;
        }

        protected override void SerializeViewItemForDrag(XmlTextWriter xmlTextWriter)
        {
            // Calls the base writer rather than this class's override, so the drag payload omits
            // the iteminfo element.
            base.SerializeViewItem(xmlTextWriter);
        }

        // Called from Serialize in a base class, when a ViewItem instance needs to be serialized
        protected override void SerializeViewItem(XmlTextWriter xmlTextWriter)
        {
            xmlTextWriter.WriteStartElement("iteminfo");

            // Add attributes like this. Attribute ids are shared across viewitem classes, so try
            // to use an unique attribute id.
            xmlTextWriter.WriteAttributeString(PROPERTY_INTERVAL, DefaultTime.ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteAttributeString("maintainimageaspectratio", this.MainTainImageAspectRatio.ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteAttributeString("usedefaultdisplaysettings", this.UseDefaultDisplaySettings.ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteAttributeString("showtitlebar", this.ShowTitlebar.ToString(CultureInfo.InvariantCulture));
            // Writes True, so reading this output back takes the property path; the carousel-item
            // children below are read only by the legacy path.
            xmlTextWriter.WriteAttributeString("usingproperties", true.ToString());

            if (Items != null)
            {
                SerializeItemList(Items, xmlTextWriter);
            }

            xmlTextWriter.WriteEndElement();
        }

        private void SerializeItemList(List<CarouselItem> items, XmlTextWriter xmlTextWriter)
        {
            foreach (CarouselItem item in items)
            {
                xmlTextWriter.WriteStartElement(PROPERTY_CAROUSEL_ITEM);
                xmlTextWriter.WriteStartElement("device-id");
                // This text is what DeserializeItemList later passes to the CarouselCamera string
                // constructor.
                xmlTextWriter.WriteString(item.Camera.ToString());
                xmlTextWriter.WriteEndElement();
                xmlTextWriter.WriteStartElement("show-time");
                // The show-time element is written even when empty, because DeserializeItemList
                // drops items that lack it. An empty value reads back as a null show time.
                if (item.ShowTime != null)
                {
                    xmlTextWriter.WriteString(item.ShowTime.Value.ToString(CultureInfo.InvariantCulture));
                }
                xmlTextWriter.WriteEndElement();
                xmlTextWriter.WriteEndElement();
            }
        }

        private string SerializeItemList(List<CarouselItem> items)
        {
            XmlDocument doc = new XmlDocument();
            using (MemoryStream inMemoryCopy = new MemoryStream())
            {
                // Flush pushes the buffered output into the stream, and rewinding to position 0
                // lets doc.Load read it from the start.
                XmlTextWriter xmlTextWriter = new XmlTextWriter(inMemoryCopy, Encoding.UTF8);
                xmlTextWriter.WriteStartElement("carousel-items");
                SerializeItemList(items, xmlTextWriter);
                xmlTextWriter.WriteEndElement();
                xmlTextWriter.Flush();
                inMemoryCopy.Position = 0;
                doc.Load(inMemoryCopy);
                xmlTextWriter.Close();
            }

            // For one item with show time 5 this returns a carousel-items root holding one
            // carousel-item with its device-id and a show-time of 5. That is the shape the Items
            // getter selects with carousel-items/carousel-item.
            return doc.InnerXml;
        }

        private List<CarouselItem> DeserializeItemList(XmlNodeList itemNodeList)
        {
            List<CarouselItem> items = new List<CarouselItem>(itemNodeList.Count);

            foreach (XmlNode itemNode in itemNodeList)
            {
                // Nodes missing either child element are skipped, so the result can be shorter
                // than the node list.
                if (itemNode["device-id"] != null && itemNode["show-time"] != null)
                {
                    string camIdString = itemNode["device-id"].InnerText;
                    CarouselCamera camInfo = new CarouselCamera(camIdString);
                    CarouselItem item;
                    // Empty or non-numeric text gives a null show time rather than an error.
                    if (int.TryParse(itemNode["show-time"].InnerText, out int showTime))
                    {
                        item = new CarouselItem(camInfo, showTime);
                    }
                    else
                    {
                        item = new CarouselItem(camInfo, null);
                    }

                    items.Add(item);
                }
            }

            return items;
        }

        public override void SetProperty(string key, string value)
        {
            base.SetProperty(key, value);

            // A non-empty item list marks the view item as already configured, so no setup dialog
            // is shown for it. The three-argument base overload used elsewhere does not pass
            // through this check.
            if (key == PROPERTY_CAROUSEL_ITEM && !string.IsNullOrEmpty(value))
            {
                _isNew = false;
            }
        }

        public int DefaultTime
        {
            get => GetIntProperty(PROPERTY_INTERVAL, defaultValue: BaseDefaultTime);
            // Stored without raising a property-changed event.
            set => SetProperty(PROPERTY_INTERVAL, value.ToString(CultureInfo.InvariantCulture), firePropertyChangedEvent: false);
        }

        public List<CarouselItem> Items
        {
            get
            {
                // The cached list is returned as is. Changes made to it show up here but reach the
                // stored property only when Items is assigned again.
                if (_cachedCarouselItems != null)
                {
                    return _cachedCarouselItems;
                }

                string prop = GetProperty(PROPERTY_CAROUSEL_ITEM);
                if (string.IsNullOrWhiteSpace(prop))
                {
                    // An empty or missing property yields a new, uncached list on every read, so
                    // additions to that list are not kept.
                    return new List<CarouselItem>();
                }

                XmlDocument doc = new XmlDocument();
                doc.LoadXml(prop);
                _cachedCarouselItems = DeserializeItemList(doc.SelectNodes("carousel-items/carousel-item"));
                return _cachedCarouselItems;
            }
            set
            {
                // Goes through the SetProperty override above, so assigning a non-empty list also
                // clears IsNew.
                SetProperty(PROPERTY_CAROUSEL_ITEM, SerializeItemList(value));
                _cachedCarouselItems = value;
            }
        }

        public bool IsNew
        {
            get => _isNew;
            set => _isNew = value;
        }
    }
}
