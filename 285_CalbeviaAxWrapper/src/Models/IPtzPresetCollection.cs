/*
 * Exposes a read-only, indexed list of IPtzPresetInfo items to COM scripts through IDispatch.
 */
namespace Calbevia.AxWrapper.Models
{
    using System.Collections;
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    [Guid("27b2ddc9-585b-4c89-b708-783dec33d57f")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IPtzPresetCollection
    {
        /// <summary>
        /// DispId 0 makes ToString the default member, which a script gets when it uses the object
        /// as a plain value.
        /// </summary>
        [DispId(0)]
        string ToString();

        [DispId(4096)]
        int Count { get; }

        [DispId(4097)]
        IPtzPresetInfo this[int index] { get; }

        [DispId(8192)]
        IPtzPresetInfo GetAt(int index);

        [DispId(8194)]
        bool Contains(IPtzPresetInfo item);

        [DispId(8195)]
        int IndexOf(IPtzPresetInfo item);

        /// <summary>
        /// DispId -4 is the COM enumerator slot, so callers can walk the presets with For Each.
        /// </summary>
        [DispId(-4)]
        IEnumerator GetEnumerator();
    }

}
