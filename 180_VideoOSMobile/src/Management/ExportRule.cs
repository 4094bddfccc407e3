/*
 * Describes one automatic export rule: an event item, a camera item, an event type, an export
 * type, a duration and a multiple-events setting. These are stored in a property dictionary under
 * per-index keys from Definitions.GetExportRulePerChannelName. UpdateItem writes every field for
 * one index. FillContent resets defaults and reads the keys back group by group, each group in its
 * own try, so a missing or malformed key leaves only that group at its default. Items are resolved
 * through ItemGetter, and the item setters keep the matching id properties in step.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable;
using VideoOS.Platform;

namespace VideoOS.Mobile.Management
{
    public class ExportRule
    {
        /// <summary>
        /// This resolves an object id and kind to an Item; FillContent uses it for the event and
        /// the camera.
        /// </summary>
        public delegate Item ItemGetterDelegate(Guid id, Guid kind);

        private Item _eventItem;
        private Item _cameraItem;

        public ItemGetterDelegate ItemGetter;

        public string Name { get; set; }
        public Item EventItem
        {
            get { return _eventItem; }
            set
            {
                _eventItem = value;
                // Assigning null leaves EventId and EventKind as they were. FillContent relies on
                // this to keep the ids it parsed when the lookup returns null.
                if (EventItem != null)
                {
                    EventId = EventItem.FQID.ObjectId;
                    EventKind = EventItem.FQID.Kind;
                }
            }
        }

        public Guid EventId { get; private set; }

        public Guid EventKind { get; private set; }

        public Item CameraItem
        {
            get { return _cameraItem; }
            set
            {
                _cameraItem = value;
                // Assigning null keeps CameraId, just as the EventItem setter does for its ids.
                if (CameraItem != null)
                {
                    CameraId = CameraItem.FQID.ObjectId;
                }
            }
        }

        public Guid CameraId { get; private set; }

        public string EventType { get; set; }

        public string ExportType { get; set; }

        public int DurationSeconds { get; set; }

        public ExportMultipleEventsConfigTypes MultipleEventsConfig { get; set; }

        public ExportRule()
        {
        }

        /// <summary>
        /// EventItem and CameraItem must be set, because their FQIDs are read directly. The ids
        /// written come from the items, not from EventId or CameraId.
        /// </summary>
        public void UpdateItem(Dictionary<string, string> properties, int index)
        {
            properties[Definitions.GetExportRulePerChannelName("ExportRuleName", index)] = Name;
            properties[Definitions.GetExportRulePerChannelName("ExportRuleEventId", index)] = EventItem.FQID.ObjectId.ToString();
            properties[Definitions.GetExportRulePerChannelName("ExportRuleEventKind", index)] = EventItem.FQID.Kind.ToString();
            properties[Definitions.GetExportRulePerChannelName("ExportRuleEventType", index)] = EventType;
            properties[Definitions.GetExportRulePerChannelName("ExportRuleCameraId", index)] = CameraItem.FQID.ObjectId.ToString();
            properties[Definitions.GetExportRulePerChannelName("ExportRuleDurationS", index)] = DurationSeconds.ToString();
            properties[Definitions.GetExportRulePerChannelName("ExportRuleExportType", index)] = ExportType;
            // The enum is stored by name, and FillContent reads it back with Enum.Parse.
            properties[Definitions.GetExportRulePerChannelName("ExportMultipleEventsConfig", index)] = MultipleEventsConfig.ToString();
        }

        public void UpdateItem(Item item, int index)
        {
            UpdateItem(item.Properties, index);
        }

        public void FillContent(Dictionary<string, string> properties, int index)
        {
            // Defaults come first, so missing keys leave an empty name, null strings, a 5-second
            // duration and empty ids. MultipleEventsConfig is not reset and keeps its previous
            // value when its key is missing.
            InitDefaultValues();
            try
            {
                Name = properties[Definitions.GetExportRulePerChannelName("ExportRuleName", index)];
            }
            catch { }
            try
            {
                // The kind is parsed before the id. If the id key is missing or malformed,
                // EventKind is already set while EventId stays Guid.Empty and EventItem stays
                // null.
                EventKind = new Guid(properties[Definitions.GetExportRulePerChannelName("ExportRuleEventKind", index)]);
                EventId = new Guid(properties[Definitions.GetExportRulePerChannelName("ExportRuleEventId", index)]);

                // With ItemGetter unset, this throws and the exception is swallowed, leaving
                // EventItem null but the parsed ids in place.
                EventItem = ItemGetter(EventId, EventKind);
            }
            catch { }
            try
            {
                EventType = properties[Definitions.GetExportRulePerChannelName("ExportRuleEventType", index)];
            }
            catch { }
            try
            {
                CameraId = new Guid(properties[Definitions.GetExportRulePerChannelName("ExportRuleCameraId", index)]);
                // The camera is always looked up as Kind.Camera; no kind is stored for it.
                CameraItem = ItemGetter(CameraId, Kind.Camera);
            }
            catch { }
            try
            {
                // Non-numeric text throws, and the 5-second default is kept.
                DurationSeconds = Convert.ToInt32(properties[Definitions.GetExportRulePerChannelName("ExportRuleDurationS", index)]);
            }
            catch { }
            try
            {
                ExportType = properties[Definitions.GetExportRulePerChannelName("ExportRuleExportType", index)];
            }
            catch { }

            try
            {
                MultipleEventsConfig = (ExportMultipleEventsConfigTypes)Enum.Parse(typeof(ExportMultipleEventsConfigTypes), properties[Definitions.GetExportRulePerChannelName("ExportMultipleEventsConfig", index)]);
            }
            catch { }
        }

        public void FillContent(Item item, int index)
        {
            FillContent(item.Properties, index);
        }

        /// <summary>
        /// Assigning null to the items does not clear the ids, so the ids are reset explicitly
        /// below.
        /// </summary>
        private void InitDefaultValues()
        {
            Name = "";
            EventItem = null;
            CameraItem = null;
            EventType = null;
            ExportType = null;
            DurationSeconds = 5;

            EventId = Guid.Empty;
            EventKind = Guid.Empty;
            CameraId = Guid.Empty;
        }

        /// <summary>
        /// This compares ids and settings, not items. Name, EventKind and MultipleEventsConfig are
        /// ignored, and another must be non-null.
        /// </summary>
        public bool IsTheSame(ExportRule another)
        {
            return (EventId == another.EventId && EventType == another.EventType &&
                    CameraId == another.CameraId && DurationSeconds == another.DurationSeconds &&
                    ExportType == another.ExportType);
        }
    }
}
