using System;
using System.Collections.Generic;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.Controllers.WorkSpace
{
    /// <summary>
    /// Services that resolves a view into the workspace items that are used to implement it.
    /// </summary>
    public interface IViewsToWorkSpaceItemResolver : IDisposable
    {
        /// <summary>
        /// Lookups the context objects.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <returns></returns>
        [NotNull]
        IEnumerable<IWorkSpaceItem> LookupWorkSpaceItems(ConfigurationItemBase view);
    }
}
