/*
 * Reads and writes links between a device and its related devices through a data component that
 * the request context creates for each call. Links can be followed in either direction: from a
 * device to the devices it links to, or from a linked device back to the devices that link to it.
 * Each write is followed by a server notification once the data component has been disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Pairs one device id with the ids of its related devices; the static methods below return
    /// plain Guid arrays and do not build these objects.
    /// </summary>
    public class DeviceLink
    {
        internal Guid DeviceId { get; set; }
        internal Guid[] RelatedDeviceIdList { get; set; }

        internal DeviceLink(Guid deviceId, Guid[] relatedDeviceIdList)
        {
            this.DeviceId = deviceId;
            this.RelatedDeviceIdList = relatedDeviceIdList;
        }

        /// <summary>
        /// Follows links forward: for a link row (A, B), QueryDeviceLink("A") returns [B].
        /// </summary>
        internal static Guid[] QueryDeviceLink(IGeminiRequestContext requestContext, string deviceIdString)
        {
            // The rows are copied into a list inside the using block, so a lazily evaluated
            // sequence is fully read before the component is disposed.
            using (IDeviceLinkDataComponent dc = requestContext.CreateDeviceLinkDataComponent())
            {
                IEnumerable<DeviceLinkData> dataList = dc.QueryDeviceLinksFromId(deviceIdString);
                List<Guid> retval = new List<Guid>();
                foreach (DeviceLinkData d in dataList)
                {
                    retval.Add(d.IdDeviceLink);
                }
                return retval.ToArray();
            }
        }

        /// <summary>
        /// Follows links backward: for the same row (A, B), QueryRelatedDeviceLink("B") returns
        /// [A].
        /// </summary>
        internal static Guid[] QueryRelatedDeviceLink(IGeminiRequestContext requestContext, string relatedIdString)
        {
            using (IDeviceLinkDataComponent dc = requestContext.CreateDeviceLinkDataComponent())
            {
                IEnumerable<DeviceLinkData> dataList = dc.QueryDeviceLinksFromLinkedId(relatedIdString);
                List<Guid> retval = new List<Guid>();
                foreach (DeviceLinkData d in dataList)
                {
                    retval.Add(d.IdDevice);
                }
                return retval.ToArray();
            }
        }

        /// <summary>
        /// The notification runs only after the write has returned and the component has been
        /// disposed, so a failed write sends none.
        /// </summary>
        internal static void AddDeviceLink(IGeminiRequestContext requestContext, string deviceId, string relatedDeviceId)
        {
            using (IDeviceLinkDataComponent dc = requestContext.CreateDeviceLinkDataComponent())
            {
                dc.AddDeviceLink(deviceId, relatedDeviceId);
            }

            Integration.TryNotifyServerAsync();
        }

        internal static void RemoveDeviceLink(IGeminiRequestContext requestContext, string deviceId, string relatedDeviceId)
        {
            using (IDeviceLinkDataComponent dc = requestContext.CreateDeviceLinkDataComponent())
            {
                dc.RemoveDeviceLink(deviceId, relatedDeviceId);
            }

            Integration.TryNotifyServerAsync();
        }
    }
}
