/*
 * Hosts a video renderer inside a WPF HwndHost and exposes a stream id and two events. The
 * renderer is held as a native pointer. The constructor only checks the toolkit factory and has it
 * load the core toolkits. If that step throws, the base host is disposed before the exception
 * leaves the constructor. Event subscription is serialized per instance, and each raise method
 * reads the handler list once before invoking it. IRenderEventHandler callers reach
 * FirstFrameRendered through RaiseFirstFrameRenderedEvent. Explicit disposal stops rendering and
 * releases the renderer before the base host cleans up.
 */
#pragma warning disable 1591

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace VideoLibNet
{
    using System;
    #region Using directives

    using VideoLib;
    using VideoOS.Toolkit;

    using System.Windows.Interop;
    using System.Windows;
    using System.Runtime.InteropServices;
    using System.Drawing;

    
    
    #endregion
    
    /// <summary>
    /// XpcoHwndHost
    /// </summary>
    public partial class XpcoHwndHost : HwndHost, IRenderEventHandler
    {
        #region Class member declarations
        
        
        /// <summary>
        /// m_clssWnd
        /// </summary>
        private static System.UInt16 m_clssWnd = default(System.UInt16);
        
        /// <summary>
        /// m_hwnd
        /// </summary>
        private unsafe HWND__* m_hwnd;
        
        /// <summary>
        /// m_hwndParent
        /// </summary>
        private unsafe HWND__* m_hwndParent;
        
        /// <summary>
        /// m_renderer
        /// </summary>
        private unsafe VideoLib.ImVideoLibRenderer* m_renderer;
        
        /// <summary>
        /// m_streamId
        /// </summary>
        private int m_streamId = default(int);

        /// <summary>
        /// m_toolkitFactory
        /// </summary>
        private VideoOS.Toolkit.IToolkitFactory m_toolkitFactory;

        /// <summary>
        /// Handlers of the CompletelyInitialized event
        /// </summary>
        private CompletelyInitializedEventHandler completelyInitialized;

        /// <summary>
        /// Handlers of the FirstFrameRendered event
        /// </summary>
        private FirstFrameRenderedEventHandler firstFrameRendered;

        /// <summary>
        /// Destroys the window that is passed to it. 
        /// </summary>
        /// <param name="hwnd"></param>
        protected override void DestroyWindowCore(HandleRef hwnd)
        {
            return;
        }
        
        /// <summary>
        /// Stops rendering and releases the renderer.
        /// </summary>
        private unsafe void Dispose2()
        {
            // Rendering is stopped before the renderer is released, and the field is then cleared
            // so it no longer holds the released pointer.
            StopRender();
            VideoLibNet.Module1.ReleaseImVideoLibRenderer2(m_renderer);
            m_renderer = null;
        }
        #endregion
        
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the XpcoHwndHost class
        /// </summary>
        public XpcoHwndHost() : 
                this(new VideoOS.Toolkit.ToolkitFactory())
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the XpcoHwndHost class
        /// </summary>
        /// <param name="toolkitFactory"></param>
        public unsafe XpcoHwndHost(VideoOS.Toolkit.IToolkitFactory toolkitFactory) : 
                base()
        {
            // Every native pointer starts as null, so a constructor that fails below leaves
            // nothing for Dispose2 to release.
            m_hwnd = null;
            m_hwndParent = null;
            m_renderer = null;
            // StreamId returns this value, which stays 0 because nothing in this class assigns it
            // again.
            m_streamId = 0;
            m_toolkitFactory = toolkitFactory;
            // The flag turns true only once every step in the try block has finished, and the
            // finally block reads it to decide whether to clean up.
            bool flag = false;
            try
            {
                // The factory is stored before this check, but with a null argument the
                // constructor throws and the flag stays false.
                if ((toolkitFactory == null))
                {
                    throw new System.ArgumentNullException("toolkitFactory");
                }
                // An exception thrown by the factory here also leaves the flag false and triggers
                // the cleanup in the finally block.
                m_toolkitFactory.EnsureCoreToolkitsLoaded();
                
                // Keeps this instance reachable until the toolkit loading has returned.
                GC.KeepAlive(this);
                flag = true;
            }
            finally
            {
                // Calls base.Dispose directly rather than this.Dispose, which skips Dispose2; the
                // renderer is still null here in any case.
                if ((!flag))
                {
                    base.Dispose(true);
                }
            }
        }
        #endregion
        
        #region Events

        /// <summary>
        /// CompletelyInitialized
        /// </summary>
        public event CompletelyInitializedEventHandler CompletelyInitialized
        {
            // Synchronized locks on the instance, so concurrent add and remove calls cannot
            // overwrite each other's changes to the combined delegate. Combine with a null list
            // returns the new handler, and removing the last handler leaves null.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.completelyInitialized = ((CompletelyInitializedEventHandler)(global::System.Delegate.Combine(this.completelyInitialized, value)));
                GC.KeepAlive(this);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.completelyInitialized = ((CompletelyInitializedEventHandler)(global::System.Delegate.Remove(this.completelyInitialized, value)));
                GC.KeepAlive(this);
            }
        }
        
        /// <summary>
        /// CompletelyInitialized
        /// </summary>
        /// <param name="sender"></param>
        [System.Runtime.CompilerServices.SpecialName()]
        protected void raise_CompletelyInitialized(object sender)
        {
            // Reads the field once into a local, so a handler removed on another thread between
            // the null check and the call cannot cause a null invocation.
            CompletelyInitializedEventHandler handler = this.completelyInitialized;
            if ((handler != null))
            {
                handler(sender);
            }
        }
        #endregion
        
        #region Events

        /// <summary>
        /// FirstFrameRendered
        /// </summary>
        public event FirstFrameRenderedEventHandler FirstFrameRendered
        {
            // Uses the same per-instance locking as CompletelyInitialized, through its own
            // delegate field.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.firstFrameRendered = ((FirstFrameRenderedEventHandler)(global::System.Delegate.Combine(this.firstFrameRendered, value)));
                GC.KeepAlive(this);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.firstFrameRendered = ((FirstFrameRenderedEventHandler)(global::System.Delegate.Remove(this.firstFrameRendered, value)));
                GC.KeepAlive(this);
            }
        }
        
        /// <summary>
        /// FirstFrameRendered
        /// </summary>
        /// <param name="sender"></param>
        [System.Runtime.CompilerServices.SpecialName()]
        protected void raise_FirstFrameRendered(object sender)
        {
            // Same single read as raise_CompletelyInitialized, so the null check and the call see
            // the same handler list.
            FirstFrameRenderedEventHandler handler = this.firstFrameRendered;
            if ((handler != null))
            {
                handler(sender);
            }
        }
        
        /// <summary>
        /// RaiseFirstFrameRenderedEvent
        /// </summary>
        public virtual void RaiseFirstFrameRenderedEvent()
        {
            // Always passes this host as the sender, whatever object calls the method through
            // IRenderEventHandler.
            this.raise_FirstFrameRendered(this);
        }
        #endregion
        
        #region Properties

        /// <summary>
        /// StreamId
        /// </summary>
        public virtual int StreamId
        {
            get
            {
                return this.m_streamId;
            }
        }
        #endregion
        
        #region Methods

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="flag"></param>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool flag)
        {
            // A flag of true means an explicit Dispose call. Only then is the renderer stopped and
            // released; false skips Dispose2.
            try
            {
                if (flag)
                {
                    this.Dispose2();
                }
            }
            finally
            {
                // Runs even if Dispose2 throws, so the base host is always disposed with the same
                // flag.
                base.Dispose(flag);
            }
        }
        #endregion
    }
}

/// <summary>
/// tagWNDCLASSEXW
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=80)]
[NativeCppClass()]
internal struct tagWNDCLASSEXW {
    
    /// <summary>
    /// The Size setting fixes this opaque value type at 80 bytes, so its size does not follow from
    /// the lone 8-byte field. That private field is never read.
    /// </summary>
    private long _dummy;
}

/// <summary>
/// HINSTANCE__
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=4)]
[NativeCppClass()]
internal struct HINSTANCE__ {
    
    private int _dummy;
}

/// <summary>
/// HWND__
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=4)]
[NativeCppClass()]
internal struct HWND__ {
    
    /// <summary>
    /// m_hwnd and m_hwndParent point to this type, so only its address is used and its 4-byte
    /// content never is.
    /// </summary>
    private int _dummy;
}

/// <summary>
/// tagRECT
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=16)]
[NativeCppClass()]
[UnsafeValueType()]
internal struct tagRECT {
    
    /// <summary>
    /// Size fixes the struct at 16 bytes even though the one field holds 4 bytes.
    /// </summary>
    private int _dummy;
}

/// <summary>
/// HMENU__
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=4)]
[NativeCppClass()]
internal struct HMENU__ {
    
    private int _dummy;
}

namespace VideoLibNet {
    
    
    /// <summary>
    /// CmRenderEventHandler
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size=16)]
    [NativeCppClass()]
    internal struct CmRenderEventHandler {
        
        /// <summary>
        /// Opaque 16-byte value; the single field gives it content but is never accessed.
        /// </summary>
        private long _dummy;
    }
}

namespace VideoLib {
    
    
    /// <summary>
    /// ImVideoLibRenderer
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size=8)]
    [NativeCppClass()]
    internal struct ImVideoLibRenderer {
        
        /// <summary>
        /// m_renderer points to this 8-byte opaque type. The host stores the pointer and hands it
        /// to the release call in Dispose2 without reading the struct.
        /// </summary>
        private long _dummy;
    }
    
    /// <summary>
    /// ImRenderEventHandler
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size=8)]
    [NativeCppClass()]
    internal struct ImRenderEventHandler {
        
        /// <summary>
        /// Opaque 8-byte value laid out like ImVideoLibRenderer, with a private field that nothing
        /// reads.
        /// </summary>
        private long _dummy;
    }
}
#pragma warning restore 1591
