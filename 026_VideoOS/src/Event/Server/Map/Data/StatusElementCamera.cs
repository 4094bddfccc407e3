/*
 * Status node for a single device item whose state and alarm counts come from the shared item
 * status lookup rather than from its own children. UpdateState maps the item's suppression flag,
 * Enabled flag and Error state onto Ok, Error or Disabled, and copies alarm counts when the
 * caller's rights allow it. GetStatusDetails renders the same item as a localized XML details
 * document, covering resolution, frame rates, image size, video format, a derived bit rate and
 * offline periods. It returns null when the item is missing or unknown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Text;

using VideoOS.Event.Server.Items;
using VideoOS.Event.Server.Resources.Strings;

using Xml = System.Xml;


namespace VideoOS.Event.Server.Map.Data
{
    public class StatusElementCamera : StatusElement
    {
        /// <summary>
        /// Item lookup read at call time by both UpdateState and GetStatusDetails, so each call
        /// reflects the item's current status.
        /// </summary>
        private ItemStatus _itemStatus;

        /// <summary>
        /// This constructor leaves the server id of this node as Guid.Empty.
        /// </summary>
        public StatusElementCamera(string ID, string ownerID, Guid type, ItemStatus itemStatus)
            : base(ID, ownerID, type, Guid.Empty)
        {
            _itemStatus = itemStatus;
        }

        public StatusElementCamera(IVisualElementStorage visualElementStorage, ItemStatus itemStatus)
            : base(visualElementStorage)
        {
            _itemStatus = itemStatus;
        }

        public override void UpdateState(HashSet<string> rights)
        {
            base.UpdateState(rights);
           // Disabled is the default result. It remains when the item is missing or unknown, is
           // disabled, has no Enabled value, or reports no Error state.
           State = VisualElementStateTypes.Disabled;
            // The id is normalized so that a GUID written in another form still matches the lookup
            // key.
            string idCopy = ConvertGuidString(Id);
            BaseItem baseItem = _itemStatus.Item(idCopy);
            if (baseItem != null && !baseItem.Unknown)
            {
                // A suppressed item counts as Ok whatever its enabled or error state.
                if (baseItem.HasSuppressStatusItem())
                {
                    State = VisualElementStateTypes.Ok;
                }
                else
                {
                    if (baseItem.Enabled.HasValue)
                    {
                        if (baseItem.Enabled.Value && !baseItem.Unknown)
                        {
                            bool? result = baseItem.GetState("Error");

                            // A null Error state leaves the element Disabled, false gives Ok and
                            // true gives Error.
                            if (result.HasValue)
                            {
                                if (!result.Value)
                                {
                                    State = VisualElementStateTypes.Ok;
                                }
                                else
                                {
                                    State = VisualElementStateTypes.Error;
                                }
                            }
                        }
                    }
                }
                // Alarm counts are copied only for callers holding this right, and only when the
                // item is known; otherwise they stay at the zero set by the base method. This also
                // runs for suppressed items.
                if (rights.Contains("AlarmReadRights"))
                {
                    NewAlarms = baseItem.NewAlarms;
                    InProgressAlarms = baseItem.InProgressAlarms;
                }
            }
        }

        public override string GetStatusDetails(string language)
        {
            // Gives the same result as ConvertGuidString but uses the Guid constructor. A non-GUID
            // id throws, the exception is ignored, and the original id is used for the lookup.
            string idCopy = Id;
            try
            {
                Guid g = new Guid(idCopy);
                idCopy = g.ToString();
            }
            catch (Exception)
            {
            }
            BaseItem itemStatusItem = _itemStatus.Item(idCopy);
            // A missing or unknown item produces no document, and the method returns null.
            if (itemStatusItem != null && !itemStatusItem.Unknown)
            {
                // With tryParents false, GetResourceSet returns null when no resources exist for
                // exactly that culture, and the language then switches to en-US. The language
                // attribute written below reports the culture actually used for the labels.
                ResourceSet set = EventServerResources.ResourceManager.GetResourceSet(new CultureInfo(language), true, false);
                if (set == null)
                {
                    language = FallbackCultureString;
                }
                CultureInfo culture = new CultureInfo(language);

                using (MemoryStream memStream = new MemoryStream())
                {
                    Xml.XmlWriterSettings xmlSettings = new Xml.XmlWriterSettings();
                    xmlSettings.Encoding = Encoding.UTF8;
                    xmlSettings.OmitXmlDeclaration = false;
                    using (Xml.XmlWriter xmlWriter = Xml.XmlWriter.Create(memStream, xmlSettings))
                    {
                        // start document
                        xmlWriter.WriteStartElement(XmlStringDetails);
                        xmlWriter.WriteAttributeString(XmlStringLanguage, language);

                        // detail resolution
                        if (itemStatusItem.ImageResolutionWidth.HasValue)
                        {
                            // Resolution is written only when both width and height are known, as
                            // text such as 1920x1080, with each number formatted in the chosen
                            // culture.
                            if (itemStatusItem.ImageResolutionHeight.HasValue)
                            {
                                xmlWriter.WriteStartElement(XmlStringDetail);
                                xmlWriter.WriteAttributeString(XmlStringDetailName, EventServerResources.ResourceManager.GetString("StatusDetail_Resolution", culture));
                                xmlWriter.WriteElementString(XmlStringDetailString, itemStatusItem.ImageResolutionWidth.Value.ToString(culture) + "x" + itemStatusItem.ImageResolutionHeight.Value.ToString(culture));
                                xmlWriter.WriteEndElement();
                            }
                        }

                        // detail fps
                        if (itemStatusItem.FPS.HasValue)
                        {
                            xmlWriter.WriteStartElement(XmlStringDetail);
                            xmlWriter.WriteAttributeString(XmlStringDetailName, EventServerResources.ResourceManager.GetString("StatusDetail_FPS", culture));
                            // The frame rate goes into detail_decimal as culture-formatted text,
                            // so its decimal separator follows the language attribute; for
                            // example, 12.5 is written as 12,5 under de-DE.
                            xmlWriter.WriteElementString(XmlStringDetailDecimal, itemStatusItem.FPS.Value.ToString(culture));
                            xmlWriter.WriteEndElement();
                        }

                        // detail fps configured
                        if (itemStatusItem.RequestedFPS.HasValue)
                        {
                            xmlWriter.WriteStartElement(XmlStringDetail);
                            xmlWriter.WriteAttributeString(XmlStringDetailName, EventServerResources.ResourceManager.GetString("StatusDetail_ConfiguredFPS", culture));
                            xmlWriter.WriteElementString(XmlStringDetailDecimal, itemStatusItem.RequestedFPS.Value.ToString(culture));
                            xmlWriter.WriteEndElement();
                        }

                        // image size
                        if (itemStatusItem.ImageSizeInBytes.HasValue)
                        {
                            xmlWriter.WriteStartElement(XmlStringDetail);
                            xmlWriter.WriteAttributeString(XmlStringDetailName, EventServerResources.ResourceManager.GetString("StatusDetail_ImageSize", culture));
                            xmlWriter.WriteStartElement(XmlStringDetailInt64);
                            xmlWriter.WriteAttributeString(XmlStringUnit, XmlStringUnitBytes);
                            // WriteValue of a long writes an invariant integer, unlike the
                            // culture-formatted frame rates above.
                            xmlWriter.WriteValue((long)itemStatusItem.ImageSizeInBytes.Value);
                            xmlWriter.WriteEndElement();
                            xmlWriter.WriteEndElement();
                        }

                        // video format
                        if (!String.IsNullOrEmpty(itemStatusItem.VideoFormat))
                        {
                            xmlWriter.WriteStartElement(XmlStringDetail);
                            xmlWriter.WriteAttributeString(XmlStringDetailName, EventServerResources.ResourceManager.GetString("StatusDetail_VideoFormat", culture));
                            xmlWriter.WriteElementString(XmlStringDetailString, itemStatusItem.VideoFormat);
                            xmlWriter.WriteEndElement();
                        }

                        // bitrate
                        if (itemStatusItem.ImageSizeInBytes.HasValue)
                        {
                            if (itemStatusItem.FPS.HasValue)
                            {
                                xmlWriter.WriteStartElement(XmlStringDetail);
                                xmlWriter.WriteAttributeString(XmlStringDetailName, EventServerResources.ResourceManager.GetString("StatusDetail_NetworkBitRate", culture));
                                xmlWriter.WriteStartElement(XmlStringDetailInt64);
                                xmlWriter.WriteAttributeString(XmlStringUnit, XmlStringUnitBitsPerSecond);
                                // The bit rate is derived rather than measured: bytes per image
                                // times 8 times frames per second, rounded up. For example, 25000
                                // bytes at 12.5 fps gives 25000 × 8 × 12.5 = 2,500,000 bits per
                                // second.
                                xmlWriter.WriteValue((long)Math.Ceiling(itemStatusItem.ImageSizeInBytes.Value*8*itemStatusItem.FPS.Value));
                                xmlWriter.WriteEndElement();
                                xmlWriter.WriteEndElement();
                            }
                        }

                        // The downtimes are copied before reversing so the item's own list is not
                        // reordered. Entries are written in the reverse of their stored order.
                        List<DateTime> downtimes = new List<DateTime>(itemStatusItem.Downtimes);
                        downtimes.Reverse();
                        DateTime[] uptimes = itemStatusItem.Uptimes.ToArray();
                        foreach (DateTime downtime in downtimes)
                        {
                            xmlWriter.WriteStartElement(XmlStringDetail);
                            xmlWriter.WriteAttributeString(XmlStringDetailName, EventServerResources.ResourceManager.GetString("StatusDetail_OfflineTimes", culture));
                            xmlWriter.WriteStartElement(XmlStringDetailDateTimeStart);
                            // Times are written as DateTime.ToBinary values, which carry both the
                            // ticks and the Kind, so a reader restores them with
                            // DateTime.FromBinary.
                            xmlWriter.WriteValue(downtime.ToBinary());
                            xmlWriter.WriteEndElement();
                            // An offline period ends at the first uptime, in stored order, that is
                            // at or after the downtime; if there is none, no end element is
                            // written and the period stays open. Example: downtimes 10:00 and
                            // 14:00 with uptimes 10:05 and 14:02 give 14:00–14:02 first, then
                            // 10:00–10:05. With only 10:05, the 14:00 period has no end.
                            foreach (DateTime uptime in uptimes)
                            {
                                if (uptime.CompareTo(downtime) >= 0)
                                {
                                    xmlWriter.WriteStartElement(XmlStringDetailDateTimeEnd);
                                    xmlWriter.WriteValue(uptime.ToBinary());
                                    xmlWriter.WriteEndElement();
                                    break;
                                }
                            }
                            xmlWriter.WriteEndElement();
                        }

                        xmlWriter.WriteEndElement(); // element details
                        // The buffered XML must be flushed into the stream before it is rewound
                        // and read back.
                        xmlWriter.Flush();
                        memStream.Seek(0, SeekOrigin.Begin);
                        string data = new StreamReader(memStream, Encoding.UTF8).ReadToEnd();
                        return data;
                    }
                }
            }
            return null;
        }
    }
}
