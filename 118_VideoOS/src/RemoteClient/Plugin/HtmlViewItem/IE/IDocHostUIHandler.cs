/*
 * A COM interop declaration of the host UI handler that an Internet Explorer document calls on its
 * host. With InterfaceIsIUnknown the methods must keep exactly this order, since COM calls them by
 * their position in the interface table. PreserveSig makes each method return its HRESULT as an
 * int instead of turning failures into exceptions. Pointer arguments are passed as IntPtr, so an
 * implementer reads or fills those native structures itself.
 */
using System;
using System.Runtime.InteropServices;

namespace VideoOS.RemoteClient.Plugin.HtmlViewItem.IE
{
    /// <summary>
    /// The host's UI handler of an Internet Explorer document (the Windows SDK's IDocHostUIHandler);
    /// the view item implements it to hand the page its window.external.
    /// </summary>
    [ComImport]
    [Guid("BD3F23C0-D43E-11CF-893B-00AA00BDCE1A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDocHostUIHandler
    {
        [PreserveSig] int ShowContextMenu(int dwID, IntPtr ppt, [MarshalAs(UnmanagedType.IUnknown)] object pcmdtReserved, [MarshalAs(UnmanagedType.IDispatch)] object pdispReserved);
        [PreserveSig] int GetHostInfo(IntPtr pInfo);
        [PreserveSig] int ShowUI(int dwID, IntPtr pActiveObject, IntPtr pCommandTarget, IntPtr pFrame, IntPtr pDoc);
        [PreserveSig] int HideUI();
        [PreserveSig] int UpdateUI();
        [PreserveSig] int EnableModeless(int fEnable);
        [PreserveSig] int OnDocWindowActivate(int fActivate);
        [PreserveSig] int OnFrameWindowActivate(int fActivate);
        [PreserveSig] int ResizeBorder(IntPtr prcBorder, IntPtr pUIWindow, int fRameWindow);
        [PreserveSig] int TranslateAccelerator(IntPtr lpMsg, ref Guid pguidCmdGroup, int nCmdID);
        [PreserveSig] int GetOptionKeyPath([MarshalAs(UnmanagedType.LPWStr)] out string pchKey, int dw);
        [PreserveSig] int GetDropTarget(IntPtr pDropTarget, out IntPtr ppDropTarget);
        /// <summary>
        /// Returns the IDispatch object the page sees as window.external; it is marshalled as
        /// IDispatch so script can call it late-bound.
        /// </summary>
        [PreserveSig] int GetExternal([MarshalAs(UnmanagedType.IDispatch)] out object ppDispatch);
        [PreserveSig] int TranslateUrl(int dwTranslate, [MarshalAs(UnmanagedType.LPWStr)] string pchURLIn, out IntPtr ppchURLOut);
        [PreserveSig] int FilterDataObject(IntPtr pDO, out IntPtr ppDORet);
    }
}
