/*
 * Holds an item that could not be loaded as a known type, so it can stay in collections without
 * breaking them. It can be built empty or from its contract through the base constructor alone; no
 * property map is registered, unlike the point items. It cannot be turned back into a contract:
 * WcfObject throws InvalidOperationException. Its audit logging writes nothing.
 */
using System;
using System.Threading.Tasks;
using VideoOS.EventServer.GisMap.Interface;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.EventServer.GisMap.BusinessObjects.Interfaces;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Item;
using VideoOS.GisMapSharedData.Utilities;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Items
{
    /// <summary>
    /// Class to hold item which failed to load (due to miscellaneous software problems)
    /// </summary>
    [Datagram(typeof(UnknownMapItemData))]
    public class UnknownItem : Item, IUnknownObject
    {
        public UnknownItem()
        {
        }

        public UnknownItem(UnknownMapItemData unknownMapItem) : base(unknownMapItem)
        {
        }

        /// <summary>
        /// Code that converts items for clients must filter out IUnknownObject items first, or this
        /// getter throws.
        /// </summary>
        public override MapItemData WcfObject
        {
            get
            {
                throw new InvalidOperationException("This method should never be called, never return an unknown item to a client");
            }
        }

        public override Task AuditLogAsync(IServiceContainer serviceContainer, UserId[] userIds, BusinessObjects.Logger.AuditAction auditAction, ItemAuditParameters parameters)
        {
            // Unknown item cannot be audit logged
            return Task.FromResult(true);
        }
    }
}
