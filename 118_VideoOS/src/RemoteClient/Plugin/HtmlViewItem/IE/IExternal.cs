using System.Runtime.InteropServices;

namespace VideoOS.RemoteClient.Plugin.HtmlViewItem.IE
{
    /// <summary>
    /// The page's window.external: the script that the view item adds calls Do and Do2 with an
    /// action's name and its parameters as a script array.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IExternal
    {
        object Do(string method, object args);

        object Do2(string method, object args);
    }
}
