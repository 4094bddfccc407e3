/*
 * Wraps a list of CentralDevice items as a read-only collection, so callers can read and enumerate
 * entries but cannot add, remove or replace them.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.SDK.Proxy.Central
{
    /// <summary>
    /// List of Central Devices
    /// </summary>
    public class CentralDeviceCollection : ReadOnlyCollection<CentralDevice>
    {
        /// <summary>
        /// Only code in this assembly can build one. ReadOnlyCollection wraps the given list rather
        /// than copying it, so later changes to that list show through.
        /// </summary>
        internal CentralDeviceCollection(IList<CentralDevice> list) : base(list)
        {
        }

        /// <summary>
        /// List items
        /// </summary>
        /// <returns></returns>
        public new IEnumerator<CentralDevice> GetEnumerator()
        {
            return base.GetEnumerator();
        }
    }
}
