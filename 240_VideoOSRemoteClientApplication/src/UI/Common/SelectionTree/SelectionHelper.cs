/*
 * Abstract contract for a selection tree: subclasses decide which view items and device ids are
 * allowed, and build SelectionItem objects either from a view item or from export settings.
 */
using System;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.Export;

namespace VideoOS.RemoteClient.Application.UI.Common.SelectionTree
{
    public abstract class SelectionHelper
    {
        #region Public methods

        public abstract bool IsViewItemAllowed(ViewItemBase viewItem);

        public abstract bool IsDeviceAllowed(Guid deviceId);

        public abstract SelectionItem Create(ViewItemBase viewItem, bool currentView);

        public abstract SelectionItem Create(ExportSettings settings);

        #endregion Public methods
    }
}
