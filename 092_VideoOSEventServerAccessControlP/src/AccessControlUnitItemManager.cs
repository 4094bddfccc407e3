/*
 * Item manager for access control unit items; it only tells the base class which item kind to
 * report.
 */
using System;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.AccessControl.Plugin
{
    public class AccessControlUnitItemManager : AccessControlItemManager
    {
        public AccessControlUnitItemManager(IntegrationItemHandler integrationItemHandler) : base(integrationItemHandler)
        {
        }

        protected override Guid ItemKind => AccessControlKind.AccessControlUnitKind;
    }
}
