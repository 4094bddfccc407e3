using System;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.UI.Common;

namespace VideoOS.RemoteClient.Application.UI.Content.Grid
{
    /// <summary>
    /// Class containing the ContentGridForm class events and their subclasses.
    /// </summary>
    internal partial class ContentGridForm : UIComponentFormBase
    {
        #region Grid Control Remove Event
        /// <summary>
        /// EventArgs used when the user clicks the remove icon.  This class is meant to be subclasses
        /// as needed to hold extra information if it is needed.
        /// </summary>
        public class GridControlRemoveButtonClickedEventArgs : EventArgs
        {
            /// <summary>
            /// The grid control to remove.
            /// </summary>
            protected Control _gridControl;

            /// <summary>
            /// Creates a new instance of GridControlRemoveButtonClickedEventArgs.
            /// </summary>
            /// <param name="gridControl">The grid control to remove.</param>
            public GridControlRemoveButtonClickedEventArgs(Control gridControl)
            {
                // Subclasses reach this field directly and may swap the control through the
                // virtual GridControl property, so a handler can redirect which control is
                // removed.
                _gridControl = gridControl;
            }

            /// <summary>
            /// Gets or sets the control to remove.
            /// </summary>
            public virtual Control GridControl { get { return _gridControl; } set { _gridControl = value; } }

        }
        /// <summary>
        /// Handles GridControlRemoveButtonClickedEvents.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The EventArgs.</param>
        public delegate void GridControlRemoveButtonClickedEventHandler(object sender, GridControlRemoveButtonClickedEventArgs e);

        /// <summary>
        /// Occurs when the user clicks the remove icon.
        /// </summary>
        public event GridControlRemoveButtonClickedEventHandler GridControlRemoveButtonClickedEvent;

        /// <summary>
        /// Fires the GridControlRemoveButtonClicked event.
        /// </summary>
        /// <param name="e">The EventArgs.</param>
        protected virtual void FireGridControlRemoveButtonClickedEvent(GridControlRemoveButtonClickedEventArgs e)
        {
            // Without subscribers the event is skipped, so the form never raises a remove request
            // and the click has no effect.
            if (GridControlRemoveButtonClickedEvent != null)
                GridControlRemoveButtonClickedEvent(this, e);
        }
        #endregion

        #region DragEnter Event
        /// <summary>
        /// EventArgs for when a view item will be dropped onto a grid cell.  This class is meant to be subclasses
        /// as needed to hold extra information if it is needed.
        /// </summary>
        public class DragEnterEventArgs : EventArgs
        {
            /// <summary>
            /// The grid control where the child will be dropped.
            /// </summary>
            protected Control _gridControl;
            /// <summary>
            /// The data associated with the item being dragged.
            /// </summary>
            protected object _dragData;
            /// <summary>
            /// Tells whether the grid cell is allowed to accept the item being dragged onto it.
            /// </summary>
            protected bool _allowDrop;

            /// <summary>
            /// Creates a new instance of DragEnterEventArgs.
            /// </summary>
            /// <param name="gridControl">The grid control where the child will be dropped.</param>
            /// <param name="dragData">The data of the item being dragged.</param>
            public DragEnterEventArgs(Control gridControl, object dragData)
            {
                // AllowDrop is left false here, so a drop is refused unless a DragEnterEvent
                // handler sets it to true.
                _gridControl = gridControl;
                // The payload is stored exactly as given; the form passes only non-null data,
                // taken from the first format the drag source reports.
                _dragData = dragData;
            }

            /// <summary>
            /// Gets the grid control where the child will be dropped.
            /// </summary>
            public Control GridControl { get { return _gridControl; } }
            /// <summary>
            /// Gets the data associated with the item being dragged.
            /// </summary>
            public object DragData { get { return _dragData; } }
            /// <summary>
            /// Gets or sets the value indicating whether or not the item being dragged is
            /// allowed to be dropped on this grid cell.
            /// </summary>
            public bool AllowDrop { get { return _allowDrop; } set { _allowDrop = value; } }

            /// <summary>
            /// Handles DragEnterEvents.
            /// </summary>
            /// <param name="sender">The sender.</param>
            /// <param name="e">The EventArgs.</param>
            public delegate void DragEnterEventHandler(object sender, ContentGridForm.DragEnterEventArgs e);
        }
        /// <summary>
        /// Handles DragEnterEvents.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The EventArgs.</param>
        public delegate void DragEnterEventHandler(object sender, DragEnterEventArgs e);

        /// <summary>
        /// Occurs when a view item is dragged over the grid panel.
        /// </summary>
        public event DragEnterEventHandler DragEnterEvent;

        /// <summary>
        /// Fires the DragEnter event.
        /// </summary>
        /// <param name="e">The EventArgs.</param>
        protected virtual void FireDragEnterEvent(DragEnterEventArgs e)
        {
            // With no subscriber AllowDrop stays false, so the caller shows DragDropEffects.None
            // and every drag over a cell is refused.
            if (DragEnterEvent != null)
                DragEnterEvent(this, e);
        }
        #endregion

        #region DragDrop Event
        /// <summary>
        /// EventArgs for when a view item is dropped on this grid cell.  This class is meant to be subclasses
        /// as needed to hold extra information if it is needed.
        /// </summary>
        public class DragDropEventArgs : EventArgs
        {
            /// <summary>
            /// The grid control where the child was dropped.
            /// </summary>
            protected Control _gridControl;
            /// <summary>
            /// The data associated with the item being dropped.
            /// </summary>
            protected object _dragData;
            /// <summary>
            /// The point where the data was dropped.
            /// </summary>
            protected Point _dropPoint;

            /// <summary>
            /// Creates a new instance of DragDropEventArgs.
            /// </summary>
            /// <param name="gridControl">The grid control where the child was dropped.</param>
            /// <param name="dragData">The data of the item dropped.</param>
            /// <param name="dropPoint">The point where the item was droped on the grid control.</param>
            public DragDropEventArgs(Control gridControl, object dragData, Point dropPoint)
            {
                // The control is the cell's current content and can be null when the cell is
                // empty; handlers must check before using it.
                _gridControl = gridControl;
                // The data is never null when the form raises the event, because the form drops
                // the event whenever no data can be read.
                _dragData = dragData;
                // The point is already in the cell control's client coordinates, not screen
                // coordinates.
                _dropPoint = dropPoint;
            }

            /// <summary>
            /// Gets or sets the grid control which the item was dropped on.
            /// </summary>
            public virtual Control GridControl { get { return _gridControl; } set { _gridControl = value; } }
            /// <summary>
            /// Gets the data associated with the view item being dragged.
            /// </summary>
            public object DragData { get { return _dragData; } }
            /// <summary>
            /// Gets the point on the grid control where the view item was dropped.
            /// </summary>
            public Point DropPoint { get { return _dropPoint; } }

            /// <summary>
            /// Handles DragDrop events.
            /// </summary>
            /// <param name="sender">The sender.</param>
            /// <param name="e">The EventArgs.</param>
            public delegate void DragDropEventHandler(object sender, ContentGridForm.DragDropEventArgs e);
        }
        /// <summary>
        /// Handles DragDrop events.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The EventArgs.</param>
        public delegate void DragDropEventHandler(object sender, DragDropEventArgs e);

        /// <summary>
        /// Occurs when a view is item is being dropped on the grid panel.
        /// </summary>
        public event DragDropEventHandler DragDropEvent;

        /// <summary>
        /// Fires the DragDrop event.
        /// </summary>
        /// <param name="e">The EventArgs.</param>
        protected virtual void FireDragDropEvent(DragDropEventArgs e)
        {
            // A drop only reaches this event after a non-null payload was read, so handlers can
            // rely on DragData being set.
            if (DragDropEvent != null)
                DragDropEvent(this, e);
        }
        #endregion
    }
}
