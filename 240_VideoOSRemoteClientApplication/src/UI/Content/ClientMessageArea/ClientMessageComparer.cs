/*
 * Orders client messages by CreateTime with the newest first, for the panel's sorting.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.UI.Common.WPF.Utils.Threading;
using Dispatcher = System.Windows.Threading.Dispatcher;
using DispatcherPriority = System.Windows.Threading.DispatcherPriority;
using ListBox = System.Windows.Controls.ListBox;
using MessageBox = System.Windows.MessageBox;
using ToolTip = System.Windows.Controls.ToolTip;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.Application.Data.Retrievals;
using VideoOS.Utilities.Validation;
using MessageType = VideoOS.RemoteClient.Application.Controllers.MessageType;
using Strings = VideoOS.RemoteClient.Application.Data.Export.resources.Strings;

namespace VideoOS.RemoteClient.Application.UI.Content.ClientMessageArea
{
    class ClientMessageComparer<T> : System.Collections.Generic.IComparer<T> where T : IClientMessage
    {
        public int Compare(T obj1, T obj2)
        {
            // The arguments are compared in reverse order. For A at 10:00 and B at 11:00,
            // Compare(A, B) is positive, so B comes before A; equal times give 0.
            return obj2.CreateTime.CompareTo(obj1.CreateTime);
        }
    }
}
