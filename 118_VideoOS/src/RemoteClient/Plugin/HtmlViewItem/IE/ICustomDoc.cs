using System.Runtime.InteropServices;

namespace VideoOS.RemoteClient.Plugin.HtmlViewItem.IE
{
    /// <summary>
    /// The Internet Explorer document's hook for a host's UI handler (the Windows SDK's ICustomDoc).
    /// </summary>
    [ComImport]
    [Guid("3050F3F0-98B5-11CF-BB82-00AA00BDCE0B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICustomDoc
    {
        void SetUIHandler(IDocHostUIHandler pUIHandler);
    }
}
