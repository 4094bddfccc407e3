using System;
using System.Collections.Generic;

namespace VideoOS.Common.SharedComponent.ViewHandlingInterfaces
{
    /// <summary>
    /// The views of a view group
    /// </summary>
    public interface IViews : IEnumerable<IView>
    {
        IView this[string viewName] { get; }

        IView this[Guid id] { get; }

        bool Contains(string viewName);
    }
}
