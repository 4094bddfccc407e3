using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries
{
    /// <summary>
    /// This class is a helper class that makes it possible to translate an AlarmDataSettingsDetail object to a list of SerializableItem and visa versa
    /// </summary>
    public class SerializableAlarmDataSettings
    {
        /// <summary>
        /// Get a list of SerializableItem from the given alarm data settings
        /// </summary>
        /// <param name="alarmDataSettings">
        /// AlarmDataSettingsDetail
        /// </param>
        /// <returns>
        /// List<SerializableItem>
        /// </returns>
        public static List<SerializableItem> GetItems(AlarmDataSettingsDetail alarmDataSettings)
        {
            // Only non-empty collections add an entry, so the list can hold zero, one or two
            // items.
            var items = new List<SerializableItem>();

            //States
            ConvertLevelNameSettingsToItem(alarmDataSettings.States, ref items, "States");
            //Priorities
            ConvertLevelNameSettingsToItem(alarmDataSettings.Priorities, ref items, "Priorities");

            return items;
        }

        /// <summary>
        /// Get the alarm data settings from the given list of SerializableItem
        /// </summary>
        /// <param name="items">
        /// List<SerializableItem>
        /// </param>
        /// <returns>
        /// AlarmDataSettingsDetail
        /// </returns>
        public static AlarmDataSettingsDetail GetAlarmDataSettings(IEnumerable<SerializableItem> items)
        {
            var dataSettings = new AlarmDataSettingsDetail();

            //If items is null return empty settings
            if (items == null) return dataSettings;

            //Loop through all items and convert them to level name settings
            foreach (var item in items)
            {
                // Items are matched by name only, and any name other than these two is skipped. If
                // two items share a name, their entries are appended to the same list.
                switch (item.Name)
                {
                    case "States":
                        dataSettings.States.AddRange(ConvertItemToLevelNameSettings(item));
                        break;
                    case "Priorities":
                        dataSettings.Priorities.AddRange(ConvertItemToLevelNameSettings(item));
                        break;
                }
            }

            return dataSettings;
        }
        static List<AlarmLevelNameDetail> ConvertItemToLevelNameSettings(SerializableItem item)
        {
            // Every child must have Id, Level and Name keys. A missing key, or an Id or Level that
            // cannot be parsed, throws and aborts the whole settings conversion.
            return item.Children.Select(itm => new AlarmLevelNameDetail {Id = new Guid(itm.Properties["Id"]), Level = int.Parse(itm.Properties["Level"]), Name = itm.Properties["Name"]}).ToList();
        }

        static void ConvertLevelNameSettingsToItem(List<AlarmLevelNameDetail> collection, ref List<SerializableItem> items, string name)
        {
            // A null or empty collection produces no item at all. When reading back, that shows up
            // as an empty list, not null.
            if (collection == null || collection.Count == 0) return;
            // The children carry no item type or Id. They exist only as the Id, Level and Name
            // properties that ConvertItemToLevelNameSettings reads.
            var item = new SerializableItem { Name = name, Children = collection.Select(levelName => new SerializableItem
            {
                Properties = { { "Id", levelName.Id.ToString()} , { "Level", levelName.Level.ToString()} , { "Name", levelName.Name } }
            }).ToList() };
            //Set the custom type of item
            item.SetItemType(SerializableItemTypes.AlarmDataSetting);
            items.Add(item);
        }
    }
}
