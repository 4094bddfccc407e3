/*
 * Converts HeartbeatResponse to and from the generic SerializableItem tree. GetItem writes the
 * scalar members as string properties of one Heartbeat-typed folder item. It writes each device id
 * as a child whose item type records which list the id came from. GetHeartbeatResponse reads the
 * same property keys and child types back, so both methods must keep those names and types in
 * step.
 */
using System;
using System.Linq;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries
{
    public class SerializableHeartBeatResponse
    {
        public static SerializableItem GetItem(HeartbeatResponse source)
        {
            var result = new SerializableItem {Name = "HeartbeatResponse", IsFolder = true };
            result.SetItemType(SerializableItemTypes.Heartbeat);
            // The result is written by enum name, which Enum.TryParse reads back on the other
            // side.
            result.Properties.Add("HeartbeatResponseResult", source.HeartbeatResult.ToString());
            result.Properties.Add("Timestamp", source.AcknowledgedTimestamp.ToMilisecString());
            result.Properties.Add("HeartbeatOnly", source.HeartbeatOnly.BoolConvertionTo());
            result.Properties.Add("HeartbeatInterval", source.HeartbeatInterval.ToString());

            // Unregistered ids become Device children and unrecognized ids become
            // UnrecognizedDevice children; both are named DeviceId, so only the item type tells
            // them apart when reading.
            foreach (SerializableItem item in source.UnregisteredDevices.Select(unregisteredDevice => new SerializableItem
                {
                    Id = unregisteredDevice,
                    Name = "DeviceId",
                    IsFolder = false
                })
                )
            {
                item.SetItemType(SerializableItemTypes.Device);
                result.Children.Add(item);
            }

            foreach (SerializableItem item in source.UnrecognizedDevices.Select(unrecognizedDevice => new SerializableItem
                {
                    Id = unrecognizedDevice,
                    Name = "DeviceId",
                    IsFolder = false
                })
                )
            {
                item.SetItemType(SerializableItemTypes.UnrecognizedDevice);
                result.Children.Add(item);
            }

            return result;
        }

        public static HeartbeatResponse GetHeartbeatResponse(SerializableItem source)
        {
            // Any Heartbeat-typed item passes this test, including one built by
            // SerializableHeartbeat.GetItem, so the caller must already know the item holds a
            // response.
            if (source == null || SerializableItemTypes.Heartbeat != source.GetItemType())
            {
                return null;
            }

            var result = new HeartbeatResponse();
            
            var p = source.Properties;
            // Each property is optional; a missing key leaves the constructor's value, so with no
            // Timestamp the AcknowledgedTimestamp stays at default DateTime.
            if (p.ContainsKey("Timestamp"))
            {
                result.AcknowledgedTimestamp = TimeConverter.FromString(p["Timestamp"]);
            }
            if (p.ContainsKey("HeartbeatResponseResult"))
            {
                HeartbeatResult heartbeatResult;
                // A name that doesn't parse leaves heartbeatResult at the enum's default value,
                // and that value is still stored.
                Enum.TryParse(p["HeartbeatResponseResult"], out heartbeatResult);
                result.HeartbeatResult = heartbeatResult;
            }
            if (p.ContainsKey("HeartbeatOnly"))
            {
                result.HeartbeatOnly = p["HeartbeatOnly"].BoolConvertion();
            }
            if (p.ContainsKey("HeartbeatInterval"))
            {
                int heartbeatInterval;
                // A non-numeric interval such as "abc" becomes 0, the same value as when the key
                // is absent.
                result.HeartbeatInterval = int.TryParse(p["HeartbeatInterval"], out heartbeatInterval) ? heartbeatInterval : 0;
            }
            // Children are picked by item type alone, in their stored order; children of any other
            // type are ignored.
            foreach (SerializableItem item in source.Children.Where(guid => SerializableItemTypes.Device == guid.GetItemType()))
            {
                result.UnregisteredDevices.Add(item.Id);
            }
            foreach (SerializableItem item in source.Children.Where(guid => SerializableItemTypes.UnrecognizedDevice == guid.GetItemType()))
            {
                result.UnrecognizedDevices.Add(item.Id);
            }
            return result;
        }
    }
}
