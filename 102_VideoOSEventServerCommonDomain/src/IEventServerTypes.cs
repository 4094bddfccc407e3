using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;

namespace VideoOS.EventServer.Common.Domain
{
    /// <summary>
    /// Interface containing all event server available types.
    /// </summary>
    public interface IEventServerTypes
    {
        /// <summary>
        /// All available event server types available inside program library.
        /// </summary>
        ReadOnlyDictionary<string, Type> KnownTypesFullName { get; }
    }
}
