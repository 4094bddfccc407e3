/*
 * Presents speakers to COM scripts as a read-only list read by index or enumerated.
 */
namespace Calbevia.AxWrapper.Models
{
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    [Guid("712d2046-6639-48b6-84f8-4c381543d03e")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ISpeakerCollection
    {
        [DispId(0)]
        string ToString();

        [DispId(4096)]
        int Count { get; }

        [DispId(4097)]
        ISpeakerInfo this[int index] { get; }

        [DispId(8192)]
        ISpeakerInfo GetAt(int index);

        [DispId(8194)]
        bool Contains(ISpeakerInfo item);

        [DispId(8195)]
        int IndexOf(ISpeakerInfo item);

        /// <summary>
        /// Fully qualified because this file does not import System.Collections; DispId -4 lets For
        /// Each enumerate it.
        /// </summary>
        [DispId(-4)]
        System.Collections.IEnumerator GetEnumerator();
    }

}
