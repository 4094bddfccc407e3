using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries
{
    /// <summary>
    /// This class is a helper class that makes it possible to translate an Alarm object to a SerializableItem and visa versa
    /// </summary>
    public class SerializableAlarm
    {
        /// <summary>
        /// Get a list of SerializableItem from a given List of Alarm
        /// </summary>
        /// <param name="alarms">
        /// List<AlarmLineDetail>
        /// </param>
        /// <returns>
        /// List<SerializableItem>
        /// </returns>
        public static List<SerializableItem> GetItems(IEnumerable<AlarmLineDetail> alarms)
        {
            //Loop through all given alarms and convert each item and create a new list
            return alarms.Select(GetItem).ToList();
        }
        /// <summary>
        /// Get a SerializableItem with all properties from the given alarm
        /// </summary>
        /// <returns>
        /// SerializableItem
        /// </returns>
        public static SerializableItem GetItem(AlarmLineDetail alarm)
        {

            //Create a new SerializableItem from the given alarm
            var item = new SerializableItem
            {
                Id = alarm.Id,
                Name = alarm.Name
            };
            //Set the custom type of item
            item.SetItemType(SerializableItemTypes.Alarm);


            //Add all properties to the SerializableItem
            item.Properties.Add("State", alarm.State.ToString());
            // Type, Source, Message and the other free-text fields are added as they stand, so a
            // null on the alarm becomes a null value in the property bag.
            item.Properties.Add("Type", alarm.Type);
            // The timestamp is written through TimeConverter.ToMilisecString and read back through
            // TimeConverter.FromString, so both sides must keep using that same pair.
            item.Properties.Add("Timestamp", TimeConverter.ToMilisecString(alarm.Timestamp));
            item.Properties.Add("Source", alarm.SourceName);
            item.Properties.Add("Message", alarm.Message);
            item.Properties.Add("Priority", alarm.Priority.ToString());
            // Guids are written with the default ToString format, which the Guid string
            // constructor used when reading can parse back.
            item.Properties.Add("CameraId", alarm.CameraId.ToString());
            item.Properties.Add("AssignedTo", alarm.AssignedTo);
            item.Properties.Add("Description", alarm.Description);
            item.Properties.Add("StateName", alarm.StateName);
            item.Properties.Add("PriorityName", alarm.PriorityName);
            item.Properties.Add("SourceId", alarm.SourceId.ToString());
            item.Properties.Add("MessageId", alarm.MessageId.ToString());
            //if there are related cameras then add them as well.
            if (alarm.RelatedCameras != null)
            {
                // The related cameras are put under a child folder named "RelatedCameras".
                // GetAlarmLineDetail finds them by that exact name, so both places must change
                // together.
                var itemFolder = new SerializableItem { Name = "RelatedCameras" };
                itemFolder.SetItemType(SerializableItemTypes.Folder);
                // Each camera tuple becomes one child: Item1 is used as the Id and Item2 as the
                // Name.
                itemFolder.Children.AddRange(alarm.RelatedCameras.Select(x => new SerializableItem(SerializableItemTypes.Camera) { Id = x.Item1, Name = x.Item2 }).ToList());
                item.Children.Add(itemFolder);
            }

            //Return the alarm
            return item;
        }

        /// <summary>
        /// Get a Alarm from a given SerializableItem
        /// </summary>
        /// <param name="item">
        /// SerializableItem
        /// </param>
        /// <returns>
        /// AlarmLineDetail
        /// </returns>
        public static AlarmLineDetail GetAlarmLineDetail(SerializableItem item)
        {
            //Initialize Alarm as null
            AlarmLineDetail alarm = null;



            //If item type is not Alarm reop the operation
            //Else create new alarm and set data to it.
            if (item != null && SerializableItemTypes.Alarm == item.GetItemType())
            {
                // Any key missing from the bag leaves the default value of that AlarmLineDetail
                // field in place.
                alarm = new AlarmLineDetail { Id = item.Id, Name = item.Name };

                //Make temp properties
                var properties = item.Properties;

                //Get all properties and set the right values to the alarm

                //State
                if (properties.ContainsKey("State"))
                {
                    // Convert.ToUInt16 throws on text that is not a number and on values outside 0
                    // to 65535, so a bad State aborts the whole conversion.
                    alarm.State = Convert.ToUInt16(properties["State"]);
                }
                //StateName
                if (properties.ContainsKey("StateName"))
                {
                    alarm.StateName = properties["StateName"];
                }
                //AlarmType
                if (properties.ContainsKey("Type"))
                {
                    alarm.Type = properties["Type"];
                }
                //Timestamp
                if (properties.ContainsKey("Timestamp"))
                {
                    alarm.Timestamp = TimeConverter.FromString(properties["Timestamp"]);
                }
                //Source
                if (properties.ContainsKey("Source"))
                {
                    alarm.SourceName = properties["Source"];
                }
                //Message
                if (properties.ContainsKey("Message"))
                {
                    alarm.Message = properties["Message"];
                }
                //Priority
                if (properties.ContainsKey("Priority"))
                {
                    // Priority uses the same ToUInt16 conversion as State and fails on the same
                    // input.
                    alarm.Priority = Convert.ToUInt16(properties["Priority"]);
                }
                //PriorityName
                if (properties.ContainsKey("PriorityName"))
                {
                    alarm.PriorityName = properties["PriorityName"];
                }
                //CameraId
                if (properties.ContainsKey("CameraId"))
                {
                    // new Guid throws on null or malformed text, and nothing here catches it.
                    alarm.CameraId = new Guid(properties["CameraId"]);
                }
                //AssignedTo
                if (properties.ContainsKey("AssignedTo"))
                {
                    alarm.AssignedTo = properties["AssignedTo"];
                }
                //Description
                if (properties.ContainsKey("Description"))
                {
                    alarm.Description = properties["Description"];
                }
                //SourceId
                if (properties.ContainsKey("SourceId"))
                {
                    alarm.SourceId = new Guid(properties["SourceId"]);
                }
                //MessageId
                if (properties.ContainsKey("MessageId"))
                {
                    alarm.MessageId = new Guid(properties["MessageId"]);
                }

                //RelatedCameras
                if (item.Children.Count > 0)
                {
                    // Only the first child named exactly "RelatedCameras" is used, with a
                    // case-sensitive match. Any other children are ignored.
                    var childItems = item.Children.FirstOrDefault(x => !string.IsNullOrEmpty(x.Name) && x.Name.Equals("RelatedCameras"));
                    // If children exist but none is that folder, RelatedCameras is set to null. If
                    // there are no children at all, the field is left untouched.
                    alarm.RelatedCameras = childItems != null ? childItems.Children.Select(itm => new Tuple<Guid, string>(itm.Id, itm.Name)).ToList() : null;
                }
            }

            //Return alarm
            return alarm;
        }
        /// <summary>
        /// Get a List of Alarm from the given list of SerializableItem
        /// </summary>
        /// <param name="alarms">
        /// List<SerializableItem>
        /// </param>
        /// <returns>
        /// List<Alarm>
        /// </returns>
        public static IEnumerable<AlarmLineDetail> GetAlarmLinesDetail(IEnumerable<SerializableItem> alarms)
        {
            //If alarms is null return null
            if (alarms == null) return null;
            //Loop through all alarms and convert them to Alarm and create new list of that type.
            return alarms.Select(GetAlarmLineDetail).ToList();
        }
    }
}
