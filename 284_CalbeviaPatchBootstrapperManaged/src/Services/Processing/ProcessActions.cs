/*
 * Maps each of six products to one shared IProcessAction instance, created once when the class is
 * first used, for lookup by ProductName.
 */
using System.Collections.Generic;

namespace Calbevia.Patch.Bootstrapper.ManagedApplication.Services.Processing
{
    public static class ProcessActions
    {
        private static readonly Dictionary<ProductName, IProcessAction> ProductProcessActions =
            new Dictionary<ProductName, IProcessAction>
            {
                {ProductName.ManagementServer, new ManagementServerProcessAction()},
                {ProductName.RecordingServer, new RecorderServiceProcessAction()},
                {ProductName.ManagementClient, new ManagementClientProcessAction()},
                {ProductName.EventServer, new EventServerProcessAction()},
                {ProductName.SmartClientX64, new SmartClientProcessAction()},
                {ProductName.MobileServer, new MobileServerProcessAction()},
            };

        /// <summary>
        /// Returns null for a product without an entry, so callers must check before invoking its
        /// actions.
        /// </summary>
        public static IProcessAction GetByName(ProductName name)
        {
            ProductProcessActions.TryGetValue(name, out IProcessAction processAction);

            return processAction; // can return null
        }
    }
}
