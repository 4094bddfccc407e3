/*
 * Declares the IDispatch callbacks for a video control: one general event carrying an id string
 * and untyped data, plus focus, click, mouse and key notifications. Every callback passes the
 * control as sender. Late-bound clients reach each method by its DispId, so changing a number
 * changes which handler is called.
 */
using System;
using System.Runtime.InteropServices;
namespace Calbevia.AxWrapper {
    [ComVisible(true)]
    [Guid("68b323ba-331d-4895-8be9-a4d6748fe28d")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ICalbeviaVideoEvents {
        
        /// <summary>
        /// This is the only callback that takes an event id and a data object; the others take a
        /// single argument object.
        /// </summary>
        [DispId(0x1)]
        void CalbeviaVideoEvent(ICalbeviaVideo sender, string eventId, object data);

        /// <summary>
        /// args is marshaled as a plain interface pointer rather than a VARIANT, so the client
        /// receives an object reference whose concrete type this signature does not fix.
        /// </summary>
        [DispId(0x2)]
        void GotFocus(ICalbeviaVideo sender, [MarshalAs(UnmanagedType.Interface)] object args);

        [DispId(0x3)]
        void LostFocus(ICalbeviaVideo sender, [MarshalAs(UnmanagedType.Interface)] object args);

        [DispId(0x4)]
        void Clicked(ICalbeviaVideo sender, [MarshalAs(UnmanagedType.Interface)] object args);

        [DispId(0x5)]
        void DoubleClicked(ICalbeviaVideo sender, [MarshalAs(UnmanagedType.Interface)] object args);

        [DispId(0x6)]
        void MouseDown(ICalbeviaVideo sender, [MarshalAs(UnmanagedType.Interface)] object args);

        [DispId(0x7)]
        void MouseUp(ICalbeviaVideo sender, [MarshalAs(UnmanagedType.Interface)] object args);

        [DispId(0x8)]
        void KeyDown(ICalbeviaVideo sender, [MarshalAs(UnmanagedType.Interface)] object args);

        [DispId(0x9)]
        void KeyUp(ICalbeviaVideo sender, [MarshalAs(UnmanagedType.Interface)] object args);
    }
}
