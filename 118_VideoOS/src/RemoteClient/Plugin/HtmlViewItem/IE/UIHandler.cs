using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace VideoOS.RemoteClient.Plugin.HtmlViewItem.IE
{
    /// <summary>
    /// The HTML view item's UI handler of its Internet Explorer document: the page's window.external
    /// is the view item's script bridge, the browser's own context menu is not shown, and keys go
    /// to the view item's form first. Everything else is left to the browser (S_FALSE or E_NOTIMPL).
    /// </summary>
    [ComVisible(true)]
    public class UIHandler : IDocHostUIHandler
    {
        private const int S_OK = 0;
        private const int S_FALSE = 1;
        private const int E_NOTIMPL = unchecked((int)0x80004001);

        private readonly IExternal _external;
        private readonly Control _host;

        public UIHandler(IExternal external, Control host)
        {
            _external = external;
            _host = host;
        }

        public int ShowContextMenu(int dwID, IntPtr ppt, object pcmdtReserved, object pdispReserved) => S_OK;

        public int GetHostInfo(IntPtr pInfo) => E_NOTIMPL;

        public int ShowUI(int dwID, IntPtr pActiveObject, IntPtr pCommandTarget, IntPtr pFrame, IntPtr pDoc) => S_FALSE;

        public int HideUI() => S_OK;

        public int UpdateUI() => S_OK;

        public int EnableModeless(int fEnable) => S_OK;

        public int OnDocWindowActivate(int fActivate) => S_OK;

        public int OnFrameWindowActivate(int fActivate) => S_OK;

        public int ResizeBorder(IntPtr prcBorder, IntPtr pUIWindow, int fRameWindow) => S_OK;

        public int TranslateAccelerator(IntPtr lpMsg, ref Guid pguidCmdGroup, int nCmdID)
        {
            // A key that the view item's form handles is not passed on to the page.
            Message message = ((MSG)Marshal.PtrToStructure(lpMsg, typeof(MSG))).ToMessage();
            return _host != null && _host.PreProcessMessage(ref message) ? S_OK : S_FALSE;
        }

        public int GetOptionKeyPath(out string pchKey, int dw)
        {
            pchKey = null;
            return S_FALSE;
        }

        public int GetDropTarget(IntPtr pDropTarget, out IntPtr ppDropTarget)
        {
            ppDropTarget = IntPtr.Zero;
            return E_NOTIMPL;
        }

        public int GetExternal(out object ppDispatch)
        {
            ppDispatch = _external;
            return S_OK;
        }

        public int TranslateUrl(int dwTranslate, string pchURLIn, out IntPtr ppchURLOut)
        {
            ppchURLOut = IntPtr.Zero;
            return S_FALSE;
        }

        public int FilterDataObject(IntPtr pDO, out IntPtr ppDORet)
        {
            ppDORet = IntPtr.Zero;
            return S_FALSE;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct MSG
        {
            public IntPtr hwnd;
            public int message;
            public IntPtr wParam;
            public IntPtr lParam;
            public int time;
            public int x;
            public int y;

            public Message ToMessage() => Message.Create(hwnd, message, wParam, lParam);
        }
    }
}
