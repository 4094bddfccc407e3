/*
 * Describes a grid panel that holds a content control at an index and tracks both its own and
 * global selection. It can show a remove button and raises events for the remove click and for
 * drag enter and drop.
 */
using System;
using System.Windows.Automation;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ImageViewer;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace VideoOS.RemoteClient.Application.UI.Content.Grid
{
    /// <summary>
    /// Implemented by <see cref="GridPanelWpf"/>.
    /// </summary>
    public interface IGridPanelControl
    {
        int Index { get; set; }

        bool Selected { get; set; }

        bool GlobalSelected { get; set; }

        IContentHolderControlBase GridControl { get; set; }

        bool ShowRemoveButton { get; set; }

        event EventHandler RemoveButtonClickedEvent;

        event EventHandler<DragDropEventArgs> GridPanelDragDrop;

        event EventHandler<DragEnterEventArgs> GridPanelDragEnter;

        void Close();
    }
}
