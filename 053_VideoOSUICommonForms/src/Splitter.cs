using System;
using System.ComponentModel;
using System.Collections.Generic;

namespace VideoOS.UI.Common.Forms
{
    /// <summary>
    /// PATCH: Added setter for SplitPosition to ensure that we are not loosing received messages.
    /// Represents a splitter control that enables the user to resize docked controls.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.ComponentModel.DefaultProperty("Dock")]
    [System.ComponentModel.Designer("System.Windows.Forms.Design.SplitterDesigner, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    [System.ComponentModel.DefaultEvent("SplitterMoved")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
    [System.ComponentModel.Description("Represents a splitter control that enables the user to resize docked controls.")]
    public class Splitter : System.Windows.Forms.Splitter
    {

        /// <summary>
        /// PATCH: Added setter for SplitPosition to ensure that we are not loosing received messages.
        /// The position of the Splitter relative to the edges of the parent control so that resizing may occur.
        /// </summary>
        [System.ComponentModel.Category("CatLayout")]
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.Description("SplitterSplitPositionDescr")]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public int SplitPosition
        {
            // Only the setter is guarded. This property hides the base one rather than overriding
            // it, so code that holds a System.Windows.Forms.Splitter reference reaches the base
            // setter without protection.
            get => base.SplitPosition;
            set
            {
                // Messages pending before the base setter runs are drained first and then reposted
                // when the scope ends.
                using (var m = new MessageQueueProtection())
                    base.SplitPosition = value;
            }
        }

        /// <summary>
        /// PATCH: Ensure that we are not loosing received messages.
        /// </summary>
        protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            // Each input handler runs inside the same drain-and-repost scope as the setter.
            using (var m = new MessageQueueProtection())
                base.OnKeyDown(e);
        }

        /// <summary>
        /// PATCH: Ensure that we are not loosing received messages.
        /// </summary>
        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            using (var m = new MessageQueueProtection())
                base.OnMouseDown(e);
        }

        /// <summary>
        /// PATCH: Ensure that we are not loosing received messages.
        /// </summary>
        protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            using (var m = new MessageQueueProtection())
                base.OnMouseMove(e);
        }

        /// <summary>
        /// PATCH: Ensure that we are not loosing received messages.
        /// </summary>
        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            using (var m = new MessageQueueProtection())
                base.OnMouseUp(e);
        }


        internal class MessageQueueProtection : IDisposable
        {
            #region PATCH: Ensure that we are not loosing received messages
            // A bug in System.Windows.Forms.Splitter can cause the splitter to swallow Windows OnEnable messages 
            // OnEnable message are eating during calls to the SplitPosition setter  by its default implementation internal to the Splitter.
            // Therefore, the SplitPosition setter is overridden here to make sure no Windows messages are loss. 

            internal static System.Runtime.InteropServices.HandleRef NullHandleRef = new System.Runtime.InteropServices.HandleRef(null, IntPtr.Zero);
            /// <summary>
            /// A FIFO queue keeps the drained messages in their original order when they are
            /// reposted.
            /// </summary>
            private Queue<Msg> queue;

            [Serializable]
            internal struct Msg
            {
                /// <summary>
                /// Fields mirror the Win32 MSG layout in sequence. PeekMessage fills them by
                /// position, so their order and types must not change.
                /// </summary>
                public IntPtr hwnd;
                public int message;
                public IntPtr wParam;
                public IntPtr lParam;
                public int time;
                public int pt_x;
                public int pt_y;
            }

            [System.Runtime.InteropServices.DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            internal static extern bool PeekMessage([System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out] ref Splitter.MessageQueueProtection.Msg msg, System.Runtime.InteropServices.HandleRef hwnd, int msgMin, int msgMax, int remove);

            [System.Runtime.InteropServices.DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            internal static extern bool PostMessage(System.Runtime.InteropServices.HandleRef hwnd, int msg, IntPtr wparam, IntPtr lparam);


            public MessageQueueProtection()
            {
                queue = new Queue<Msg>();
                Msg m = default(Msg);
                // A null window with a 0..0 range matches any message for any window of this
                // thread. The value 1 removes each message it reads.
                while (PeekMessage(ref m, NullHandleRef, 0, 0, 1))
                {
                    // Draining stops at the first WM_PAINT, which is not added to the queue.
                    if (m.message == 0x0F) //WM_PAINT
                        break;
                    queue.Enqueue(m);
                }
            }

            public void Dispose()
            {
                while (queue.Count > 0)
                {
                    Msg m = queue.Dequeue();
                    // Reposting restores only window, message and parameters; time and cursor
                    // point are not restored. The messages land behind anything posted during the
                    // guarded call.
                    PostMessage(new System.Runtime.InteropServices.HandleRef(null, m.hwnd), m.message, m.wParam, m.lParam);
                }
            }
            #endregion
        }
    }
}
