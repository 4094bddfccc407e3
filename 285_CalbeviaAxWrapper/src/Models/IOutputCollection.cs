/*
 * Exposes a read-only, indexed list of IOutputInfo items to COM clients through IDispatch.
 */
namespace Calbevia.AxWrapper.Models
{
    using System.Collections;
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    [Guid("ca25665b-5c73-4b67-9264-d02f76692f62")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IOutputCollection
    {
        [DispId(0)]
        string ToString();

        [DispId(4096)]
        int Count { get; }

        [DispId(4097)]
        IOutputInfo this[int index] { get; }

        [DispId(8192)]
        IOutputInfo GetAt(int index);

        [DispId(8194)]
        bool Contains(IOutputInfo item);

        [DispId(8195)]
        int IndexOf(IOutputInfo item);

        /// <summary>
        /// DispId -4 marks this as the COM enumerator, which lets script and VB callers walk the
        /// collection with For Each.
        /// </summary>
        [DispId(-4)]
        IEnumerator GetEnumerator();
    }

}
