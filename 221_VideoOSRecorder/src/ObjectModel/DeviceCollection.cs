/*
 * Keyed collection of devices indexed by each device's Id, with lookups by Id and by hardware id
 * and a snapshot array copy.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Common.Integration.Definition;

namespace VideoOS.Recorder.ObjectModel
{
    /// <summary>
    /// This class contains a collection of IDevice objects, keyed by the camera id.
    /// </summary>
    internal sealed class DeviceCollection : KeyedCollection<Guid, IDevice>
    {
        public DeviceCollection()
        {
        }

        protected override Guid GetKeyForItem(IDevice item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }
            return item.Id;
        }

        public bool TryGet(Guid id, out IDevice item)
        {
            // KeyedCollection builds its lookup dictionary only when the first item is added, so
            // on a never-filled collection the lookup reports not found instead of throwing.
            if (Dictionary == null)
            {
                item = null;
                return false;
            }

            return Dictionary.TryGetValue(id, out item);
        }

        public bool TryGet(DeviceHwid hwid, out IDevice item)
        {
            if (hwid == null)
            {
                throw new ArgumentNullException(nameof(hwid));
            }
            if (Dictionary == null)
            {
                item = null;
                return false;
            }
            // Linear scan comparing the hardware id text by ordinal string equality; the first
            // match found is returned.
            foreach (Device dev in Dictionary.Values)
            {
                if (dev.DeviceHwid.Text == hwid.Text)
                {
                    item = dev;
                    return true;
                }
            }
            item = null;
            return false;
        }

        public IDevice[] ToArray()
        {
            // The items are copied into a Device array, so every stored item must be a Device; the
            // result is a snapshot unaffected by later changes.
            Device[] deviceArr = new Device[Items.Count];
            Items.CopyTo(deviceArr, 0);
            return deviceArr;
        }
    }
}
