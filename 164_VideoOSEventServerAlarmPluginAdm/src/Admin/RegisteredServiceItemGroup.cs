/*
 * A synthetic server-kind item that groups the registered services of one service type under a
 * localized name, so a picker can show them as one expandable node. It receives services already
 * filtered and grouped by the caller. It builds its own FQID around a newly generated id and
 * creates one child item per service up front.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using VideoOS.Platform;
using VideoOS.EventServer.Shared;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings;

namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin
{
    /// <summary>
    /// Item holding Registered Services by type
    /// </summary>
    public class RegisteredServiceItemGroup : Item
    {
        /// <summary>
        /// Kept as passed in. The children are built from it once, in the constructor.
        /// </summary>
        private IEnumerable<VideoOS.Platform.Configuration.ServiceURIInfo> _registeredServices;
        private List<Item> _registeredChildren;

        public RegisteredServiceItemGroup(Guid serviceType, IEnumerable<VideoOS.Platform.Configuration.ServiceURIInfo> registeredServices)
        {
            // A null sequence throws. An empty one gives a group with no children.
            if (registeredServices == null)
            {
                throw new ArgumentNullException("registeredServices");
            }

            _registeredServices = registeredServices;

            // A new random id is made on every construction, so grouping the same service type
            // twice gives different ids.
            Guid groupId = Guid.NewGuid(); // no guid from server, generate one
            // The service type Guid and the generated id are combined into a system-defined,
            // server-kind FQID with an empty name and address.
            FQID = new FQID(new ServerId(string.Empty, string.Empty, 0, groupId), groupId, serviceType, FolderType.SystemDefined, Kind.Server);
            Name = GetServiceTypeName(serviceType);

            // Children reuse the group's ServerId and ObjectId plus each service's Instance and
            // Name, as non-folder server-kind items.
            _registeredChildren = new List<Item>(_registeredServices.Select((r) => new Item(FQID.ServerId, FQID.ObjectId, r.Instance, r.Name, FolderType.No, Kind.Server)));
        }

        /// <summary>
        /// Returns the same list instance on every call, so a caller that changes it changes the
        /// group's children.
        /// </summary>
        public override List<Item> GetChildren()
        {
            return _registeredChildren;
        }

        /// <summary>
        /// The asynchronous path defers entirely to the base Item implementation.
        /// </summary>
        public override void GetChildrenAsync(AsyncItemsHandler asyncItemsHandler, Control control, object callerReference)
        {
            base.GetChildrenAsync(asyncItemsHandler, control, callerReference);
        }

        #region Private methods

        /// <summary>
        /// Maps the five known service types to localized names. Any other type is shown as its
        /// Guid string.
        /// </summary>
        private static string GetServiceTypeName(Guid serviceType)
        {
            if (serviceType == ServiceTypes.ServiceTypeServiceChannel)
            {
                return StringResources.RegisteredServiceType_ServiceChannel;
            }
            if (serviceType == ServiceTypes.ServiceTypeEventServerService)
            {
                return StringResources.RegisteredServiceType_EventServer;
            }
            if (serviceType == ServiceTypes.ServiceTypeLicensePlateRecognitionService)
            {
                return StringResources.RegisteredServiceType_LPRServer;
            }
            if (serviceType == ServiceTypes.ServiceTypeLogService)
            {
                return StringResources.RegisteredServiceType_LogServer;
            }
            if (serviceType == ServiceTypes.ServiceTypeMobileService)
            {
                return StringResources.RegisteredServiceType_MobileServer;
            }

            return serviceType.ToString();
        }

        #endregion
    }
}
