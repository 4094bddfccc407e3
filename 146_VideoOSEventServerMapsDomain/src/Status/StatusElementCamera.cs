/*
 * Works out the map status and the status-details XML for one camera from its item in the item
 * repository. UpdateState lets the base class reset children and alarm counts, then starts from
 * Disabled. It moves to Ok or Error only when the item is known, enabled and reports an "Error"
 * flag, or when a suppress item forces Ok. GetStatusDetails looks up the same item and writes a
 * UTF-8 "details" document. Each detail name is localized through the resource provider, falling
 * back to en-US when the requested culture has no resource set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Domain.LocalizationResources;
using VideoOS.EventServer.Maps.Domain.Entities;
using VideoOS.EventServer.Maps.Domain.Repository;

namespace VideoOS.EventServer.Maps.Domain.Status
{
	/// <summary>
	/// Class to hold status for an element of type Camera
	/// </summary>
    public class StatusElementCamera : StatusElement
    {
        /// <summary>
        /// Repository that both UpdateState and GetStatusDetails query, by camera id, for the item
        /// holding live state, alarms and stream metrics.
        /// </summary>
        private readonly IItemRepository _itemStatus;
        /// <summary>
        /// Both constructors reject null here, so GetStatusDetails can call the provider without
        /// checking it.
        /// </summary>
        private readonly ILocalizationResourceProvider _resourceProvider;

		/// <summary>
		/// StatusElement constructor
		/// </summary>
		/// <param name="ID">ID for the element</param>
		/// <param name="ownerID">ID for the element owner (usually the map id)</param>
		/// <param name="type">The actual type. Refer to <see cref="VisualElementTypes"/> for types and type names</param>
		/// <param name="itemStatus">ItemStatus for looking up information on items</param>
		/// <param name="resourceProvider">Resource provider for xml details</param>
		public StatusElementCamera(string ID, string ownerID, Guid type, IItemRepository itemStatus, ILocalizationResourceProvider resourceProvider)
            : base(ID, ownerID, type, Guid.Empty)
        {
            _itemStatus = itemStatus;
            _resourceProvider = resourceProvider ?? throw new ArgumentNullException(nameof(resourceProvider));
        }

        /// <summary>
        /// StatusElement constructor
        /// </summary>
        /// <param name="visualElementStorage">The VisualElementStorage that contains the information</param>
        /// <param name="itemStatus">ItemStatus for looking up information on items</param>
        /// <param name="resourceProvider">Resource provider for xml details</param>
        public StatusElementCamera(IVisualElementStorage visualElementStorage, IItemRepository itemStatus, ILocalizationResourceProvider resourceProvider)
            : base(visualElementStorage)
        {
            _itemStatus = itemStatus;
            _resourceProvider = resourceProvider ?? throw new ArgumentNullException(nameof(resourceProvider));
        }

        #region Overrides from StatusElement
		/// <summary>
		/// Update state information for this instance
		/// </summary>
		/// <param name="rights">Rights the user has for this element</param>
        public override void UpdateState(System.Collections.Generic.HashSet<string> rights)
        {
            // The base call updates children and leaves State Ok with both alarm counts at zero;
            // the early return below relies on those zeroed counts.
            base.UpdateState(rights);

            // Set default values
            State = VisualElementStateTypes.Disabled;

            // Normalizes a Guid id to the lowercase hyphenated form, for example a braced "{...}"
            // id loses its braces, so it matches the repository key; non-Guid ids pass through
            // unchanged.
            string itemId = ConvertGuidString(Id);
            BaseItem foundItem = _itemStatus.GetItem(itemId);

            //If not known, return disabled
            if (foundItem == null || foundItem.Unknown)
            {
                // Leaves State Disabled and both alarm counts zero, even for a user with alarm
                // rights.
                return;
            }

            // Check if a suppress state have been defined, if so, return Ok and don't read actual state
            if (foundItem.HasSuppressStatusItem())
            {
                // Suppression overrides the real state, but alarm counts are still copied below.
                State = VisualElementStateTypes.Ok;
            }
            else
              if (foundItem.Enabled.HasValue)
            {
                // Unknown is always false here because of the earlier return. An Enabled value of
                // false or null keeps the Disabled default.
                if (foundItem.Enabled.Value && !foundItem.Unknown)
                {
                    // No suppress state have been configured. Set the actual state.

                    bool? errorState = foundItem.GetState("Error");
                    // A null flag means the item reports no Error state, so an enabled camera
                    // without that flag stays Disabled.
                    if (errorState.HasValue)
                    {
                        if (!errorState.Value)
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

            // rights must not be null; alarm counts are copied only when this right name is
            // present, otherwise they stay at the zero set by the base call.
            if (rights.Contains("AlarmReadRights"))
            {
                NewAlarms = foundItem.NewAlarms;
                InProgressAlarms = foundItem.InProgressAlarms;
            }
        }

		/// <summary>
		/// Get the status details for this item
		/// </summary>
		/// <param name="language">Culture name of the requested language</param>
		/// <returns>Xml of status details</returns>
		public override string GetStatusDetails(string language)
        {
            // Uses the same Guid normalization as UpdateState, but through the constructor and a
            // catch, so a non-Guid id is looked up as it stands.
            string itemId = Id;
            try
            {
                itemId = new Guid(itemId).ToString();
            }
            catch
            {
                // Not a guid. Should not happen. Keep original string.
            }
            BaseItem foundItem = _itemStatus.GetItem(itemId);

            // If not known, return empty details.
            if (foundItem == null || foundItem.Unknown)
            {
                // Returns null rather than the empty details document the base class would
                // produce.
                return null;
            }

            // If no resource set exists for the requested culture, en-US is used both for the
            // strings and for the language attribute. A null or unrecognized culture name makes
            // the CultureInfo constructor throw.
            if (_resourceProvider.GetResourceSet(new CultureInfo(language), true, false) == null)
            {
                language = FallbackCultureString;
            }
            CultureInfo cultureInfo = new CultureInfo(language);

            using (MemoryStream memoryStream = new MemoryStream())
            {
                XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
                xmlWriterSettings.Encoding = Encoding.UTF8;
                xmlWriterSettings.OmitXmlDeclaration = false;
                using (XmlWriter xmlWriter = XmlWriter.Create(memoryStream, xmlWriterSettings))
                {
                    // Resolution
                    xmlWriter.WriteStartElement(XmlStringDetails);
                    xmlWriter.WriteAttributeString(XmlStringLanguage, language);
                    // Resolution is written only when both dimensions exist, e.g. width 1920 and
                    // height 1080 give "1920x1080", with the digits formatted for the output
                    // culture.
                    if (foundItem.ImageResolutionWidth != null && foundItem.ImageResolutionHeight != null)
                    {
                        xmlWriter.WriteStartElement(XmlStringDetail);
                        xmlWriter.WriteAttributeString(XmlStringDetailName, _resourceProvider.GetString("StatusDetail_Resolution", cultureInfo));
                        xmlWriter.WriteElementString(XmlStringDetailString, foundItem.ImageResolutionWidth.Value.ToString(cultureInfo) + "x" + foundItem.ImageResolutionHeight.Value.ToString(cultureInfo));
                        xmlWriter.WriteEndElement();
                    }

                    // Current FPS
                    if (foundItem.FPS != null)
                    {
                        xmlWriter.WriteStartElement(XmlStringDetail);
                        xmlWriter.WriteAttributeString(XmlStringDetailName, _resourceProvider.GetString("StatusDetail_FPS", cultureInfo));
                        // Culture-specific formatting, so a comma-decimal culture renders 12.5 as
                        // "12,5".
                        xmlWriter.WriteElementString(XmlStringDetailDecimal, foundItem.FPS.Value.ToString(cultureInfo));
                        xmlWriter.WriteEndElement();
                    }

                    // Configured FPS
                    if (foundItem.RequestedFPS != null)
                    {
                        xmlWriter.WriteStartElement(XmlStringDetail);
                        xmlWriter.WriteAttributeString(XmlStringDetailName, _resourceProvider.GetString("StatusDetail_ConfiguredFPS", cultureInfo));
                        xmlWriter.WriteElementString(XmlStringDetailDecimal, foundItem.RequestedFPS.Value.ToString(cultureInfo));
                        xmlWriter.WriteEndElement();
                    }

                    // Image Size
                    if (foundItem.ImageSizeInBytes != null)
                    {
                        xmlWriter.WriteStartElement(XmlStringDetail);
                        xmlWriter.WriteAttributeString(XmlStringDetailName, _resourceProvider.GetString("StatusDetail_ImageSize", cultureInfo));
                        // WriteValue emits the size as an invariant XML integer, with a unit
                        // attribute of bytes.
                        xmlWriter.WriteStartElement(XmlStringDetailInt64);
                        xmlWriter.WriteAttributeString(XmlStringUnit, XmlStringUnitBytes);
                        xmlWriter.WriteValue((Int64)foundItem.ImageSizeInBytes.Value);
                        xmlWriter.WriteEndElement();
                        xmlWriter.WriteEndElement();
                    }

                    // Videoformat
                    if (!string.IsNullOrEmpty(foundItem.VideoFormat))
                    {
                        xmlWriter.WriteStartElement(XmlStringDetail);
                        xmlWriter.WriteAttributeString(XmlStringDetailName, _resourceProvider.GetString("StatusDetail_VideoFormat", cultureInfo));
                        xmlWriter.WriteElementString(XmlStringDetailString, foundItem.VideoFormat);
                        xmlWriter.WriteEndElement();
                    }

                    // Network bit rate
                    if (foundItem.ImageSizeInBytes != null)
                    {
                        // Bit rate needs both image size and current FPS.
                        if (foundItem.FPS != null)
                        {
                            xmlWriter.WriteStartElement(XmlStringDetail);
                            xmlWriter.WriteAttributeString(XmlStringDetailName, _resourceProvider.GetString("StatusDetail_NetworkBitRate", cultureInfo));
                            xmlWriter.WriteStartElement(XmlStringDetailInt64);
                            xmlWriter.WriteAttributeString(XmlStringUnit, XmlStringUnitBitsPerSecond);
                            // Bits per second = bytes × 8 × FPS, rounded up. For example, 50000
                            // bytes at 12.5 FPS gives 5000000, and 1001 bytes at 0.3 FPS gives
                            // 2402.4, which becomes 2403.
                            xmlWriter.WriteValue((Int64)Math.Ceiling(foundItem.ImageSizeInBytes.Value * 8.0 * (double)foundItem.FPS.Value));
                            xmlWriter.WriteEndElement();
                            xmlWriter.WriteEndElement();
                        }
                    }

                    // Offline times, newest first
                    List<DateTime> downtimes = new List<DateTime>(foundItem.Downtimes);
                    // Reverses the stored order; this yields newest first only when Downtimes is
                    // kept oldest first.
                    downtimes.Reverse();
                    // Copied once so every downtime scans the same uptimes in stored order.
                    DateTime[] uptimes = foundItem.Uptimes.ToArray();
                    foreach (DateTime downtime in downtimes)
                    {
                        xmlWriter.WriteStartElement(XmlStringDetail);
                        xmlWriter.WriteAttributeString(XmlStringDetailName, _resourceProvider.GetString("StatusDetail_OfflineTimes", cultureInfo));
                        xmlWriter.WriteStartElement(XmlStringDetailDateTimeStart);
                        // ToBinary encodes the DateTime, including its Kind, as an Int64; readers
                        // need DateTime.FromBinary.
                        xmlWriter.WriteValue(downtime.ToBinary());
                        xmlWriter.WriteEndElement();
                        foreach (DateTime uptime in uptimes)
                        {
                            // The first uptime at or after the downtime closes the interval. For a
                            // 10:00 downtime with uptimes 09:00, 10:30 and 11:00, the end is
                            // 10:30. With no match, only the start is written, which marks an
                            // interval still open.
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

                    xmlWriter.WriteEndElement();
                    xmlWriter.Flush();

                    // The writer leaves the stream positioned at its end, so it must be rewound
                    // after Flush before the text can be read back.
                    memoryStream.Seek(0, SeekOrigin.Begin);
                    StreamReader reader = new StreamReader(memoryStream, Encoding.UTF8);
                    return reader.ReadToEnd();
                }
            }
        }
        #endregion

    }
}
