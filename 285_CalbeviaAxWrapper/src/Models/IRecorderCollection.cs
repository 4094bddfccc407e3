/*
 * Publishes recorders to COM as an indexed, enumerable collection while also typing it as a
 * generic ICollection for .NET callers.
 */
namespace Calbevia.AxWrapper.Models
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    [Guid("67940622-b472-49f8-81aa-535d03b9ee50")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]

    public interface IRecorderCollection : ICollection<IRecorderInfo>, IEnumerable<IRecorderInfo>, IEnumerable
    {
        // Methods

        [DispId(0)]
        string ToString();

        // Properties

        [DispId(4096)]
        int Count { get; }

        [DispId(4097)]
        IRecorderInfo this[int index] { get; }

        [DispId(8192)]
        IRecorderInfo GetAt(int index);

        [DispId(8194)]
        bool Contains(IRecorderInfo item);

        [DispId(8195)]
        int IndexOf(IRecorderInfo item);

        /// <summary>
        /// Redeclared here with DispId -4 because COM does not expose the inherited generic
        /// members; this is the member For Each binds to.
        /// </summary>
        [DispId(-4)]
        IEnumerator GetEnumerator();
    }

}
