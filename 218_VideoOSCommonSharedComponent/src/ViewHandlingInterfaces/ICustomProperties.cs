using System.Collections.Generic;

namespace VideoOS.Common.SharedComponent.ViewHandlingInterfaces
{
    /// <summary>
    /// The custom properties of a view group
    /// </summary>
    public interface ICustomProperties : IEnumerable<ICustomProperty>
    {
        ICustomProperty this[string index] { get; }

        bool Contains(string propertyName);
    }
}
