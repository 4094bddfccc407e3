/*
 * Gives COM scripts read-only, indexed access to a set of servers, typed as IServerInfo.
 */
namespace Calbevia.AxWrapper.Models
{
    using System.Collections;
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    [Guid("759585b2-110a-406a-a3f7-7a04d2fe36e2")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IServerCollection
    {
        [DispId(0)]
        string ToString();

        [DispId(4096)]
        int Count { get; }

        [DispId(4097)]
        IServerInfo this[int index] { get; }

        [DispId(8192)]
        IServerInfo GetAt(int index);

        [DispId(8194)]
        bool Contains(IServerInfo item);

        [DispId(8195)]
        int IndexOf(IServerInfo item);

        /// <summary>
        /// DispId -4 is the standard COM enumerator id; without it For Each over the collection
        /// would fail.
        /// </summary>
        [DispId(-4)]
        IEnumerator GetEnumerator();
    }
}
