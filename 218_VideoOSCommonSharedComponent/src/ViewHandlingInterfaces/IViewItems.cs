using System.Collections.Generic;

namespace VideoOS.Common.SharedComponent.ViewHandlingInterfaces
{
    /// <summary>
    /// The items of a view
    /// </summary>
    public interface IViewItems : IEnumerable<IViewItem>
    {
        IViewItem this[string index] { get; }
    }
}
