/*
 * Maps device ids to preferred network endpoints, kept in one linked list with two indexes over
 * its nodes, one by device id and one by the endpoint's string form. Registering first removes any
 * earlier entry for the device, so each device has at most one entry, while several devices may
 * share an address.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using VideoOS.Common.Integration;

namespace VideoOS.Recorder
{
    internal sealed class PreferredAddressTable
    {
        private LinkedList<PreferredDeviceAddress> _items = new LinkedList<PreferredDeviceAddress>();
        private LinkedListIndex<Guid, PreferredDeviceAddress> _itemsByDeviceId = new LinkedListIndex<Guid, PreferredDeviceAddress>(p => p.DeviceId);  
        /// <summary>
        /// Addresses are matched by their text form, ignoring case.
        /// </summary>
        private LinkedListIndex<string, PreferredDeviceAddress> _itemsByAddress = new LinkedListIndex<string, PreferredDeviceAddress>(p => p.AddressAsString, StringComparer.OrdinalIgnoreCase);

        public void Register(Guid deviceId, IPEndPoint address)
        {
            // Replaces any previous address of this device, which keeps QueryByDevice's
            // SingleOrDefault from meeting two entries.
            Unregister(deviceId);

            var node = _items.AddLast(new PreferredDeviceAddress(deviceId, address));
            _itemsByDeviceId.AddItem(node);
            _itemsByAddress.AddItem(node);
        }

        public IPEndPoint QueryByDevice(Guid deviceId)
        {
            // Returns null when the device has no entry.
            return _itemsByDeviceId.GetItemsByKey(deviceId).Select(p => p.Value.Address).SingleOrDefault();
        }

        public bool IsAddressRegistered(IPEndPoint address)
        {
            // True when any device has registered this endpoint, compared through its ToString
            // form.
            var nodes = _itemsByAddress.GetItemsByKey(address.ToString());
            return nodes.Any();
        }

        public void Unregister(Guid deviceId)
        {
            var nodes = _itemsByDeviceId.GetItemsByKey(deviceId);

            // Each node is removed from the address index and the list before the device key is
            // dropped from its own index.
            foreach (var node in nodes)
            {
                _itemsByAddress.RemoveItem(node);
                _items.Remove(node);
            }

            _itemsByDeviceId.RemoveKey(deviceId);
        }
    }
}
