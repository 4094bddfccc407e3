using System;
using System.Collections.Generic;

namespace VideoOS.Common.SharedComponent.ViewHandlingInterfaces
{
    /// <summary>
    /// The view groups at one level of the tree
    /// </summary>
    public interface IViewGroups : IEnumerable<IViewGroup>
    {
        IViewGroup this[string index] { get; }

        IViewGroup this[Guid id] { get; }

        bool Contains(string key);
    }
}
