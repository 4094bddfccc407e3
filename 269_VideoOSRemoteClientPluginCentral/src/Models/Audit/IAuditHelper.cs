/*
 * Declares a single call that takes a search's time range, scoped items and search definition
 * wrapper for audit logging.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Audit
{
    internal interface IAuditHelper
    {
        void AuditLogSearch(DateTime from, DateTime to, List<Item> items, ISearchDefinitionWrapper definition);
    }
}
