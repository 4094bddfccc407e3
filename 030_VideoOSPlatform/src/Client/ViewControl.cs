using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Controls;

namespace VideoOS.Platform.Client
{
    /// <summary>
    /// Base class for controls used as the Live/Playback part of window layout.
    /// </summary>
    public abstract class ViewControl : UserControl
    {
        //Live property. 
        //Return true if the view works in Live mode now and false if its works in playback mode.
        public abstract bool Live { get; set; }

        //PlaybackTime
        //The time point into the past that is shown when the view works in playback mode.
        public abstract DateTime PlaybackTime { get; set; }

        //   Close the view
        //
        // Remarks:
        //   Can be used during shutdown of the window to gracefully close all kind of view control.
        public abstract void Close();

        //Item Selected/clicked
        //Whenever an item is selected the SelectedItemChanged event should be raised
        public abstract event EventHandler<ViewControlItemArgs> SelectedItemChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewControl"/> class.
        /// </summary>
        protected ViewControl(List<ViewControlItem> items, List<Rectangle> viewLayout)
        {
            // The lists are stored by reference, not copied, so changes the caller makes later
            // show up in Items and ViewLayout. Neither argument is checked for null.
            Items = items;
            // Nothing checks that ViewLayout has a rectangle for each item's IndexInViewLayout.
            // Keeping the two lists in step is left to the caller.
            ViewLayout = viewLayout;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewControl"/> class.
        /// </summary>
        protected ViewControl(List<ViewControlItem> items, List<Rectangle> viewLayout, WindowInformation windowInformation)
        {
            // ParentWindowInformation has a private setter and is assigned only here. Controls
            // built with the two-argument constructor keep it null, and no subclass can set it
            // afterwards.
            Items = items;
            ViewLayout = viewLayout;
            ParentWindowInformation = windowInformation;
            
        }

        /// <summary>
        /// The layout used by all the items in this ViewControl.
        /// </summary>
        /// <value>
        /// The layout used by all the items in this ViewControl.
        /// </value>
        public List<Rectangle> ViewLayout { get; protected set; }

        /// <summary>
        /// The list of all the items in this ViewControl.
        /// </summary>
        /// <value>
        /// The list of all the items in this ViewControl.
        /// </value>
        public List<ViewControlItem> Items { get; protected set; }

        /// <summary>
        /// The window information for the window in which the layout is placed.
        /// </summary>
        /// <value>
        /// The window information for the view.
        /// </value>
        public WindowInformation ParentWindowInformation { get; private set; }

        /// <summary>
        /// Unique ID for the window being opened.
        /// </summary>
        /// <value>
        /// Unique ID for the window being opened.
        /// </value>
        public Guid WindowId { get; protected set; }

        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        /// <value>
        /// The selected item.
        /// </value>
        public virtual ViewControlItem SelectedItem { get; set; }

        /// <summary>
        /// Whether the view items of this view show their toolbars.
        /// </summary>
        public bool EnabledViewItemToolbars { get; set; }

        /// <summary>
        /// Occurs when the data for a ViewControlItem has changed.
        /// </summary>
        public event EventHandler<ViewControlItemDataArgs> ItemDataChanged;

        /// <summary>
        /// Changes the layout and the items for this ViewControl. This method is not suported in all environments.
        /// </summary>
        /// <param name="items">The items to put in the new layout.</param>
        /// <param name="viewLayout">The new layout.</param>
        /// <returns>true if succesful. Returns false otherwise.</returns>
        public virtual bool ChangeLayout(List<ViewControlItem> items, List<Rectangle> viewLayout)
        {
            // The base always throws, so callers must know that the concrete control overrides
            // this before calling it. The documented false return only comes from an override.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Only code inside this assembly can raise ItemDataChanged, so a subclass outside it
        /// cannot fire the event directly. The data string is passed through unchanged, and null is
        /// allowed.
        /// </summary>
        internal void RaiseItemDataChanged(ViewControlItem viewControlItem, string data)
        {
            // Handlers are read once through the null-conditional, so a subscriber that detaches
            // on another thread cannot cause a null call between the check and the invoke. With no
            // subscribers nothing is raised and the args object is never built.
            ItemDataChanged?.Invoke(this, new ViewControlItemDataArgs { ViewControlItem = viewControlItem, Data = data });
        }
    }

    /// <summary>
    /// Passed in event for SelectedItemChaged events
    /// </summary>
    public class ViewControlItemArgs : EventArgs
    {
        /// <summary>
        /// The selected item.
        /// </summary>
        public ViewControlItem ViewControlItem;
    }

    /// <summary>
    /// Event args for the event ItemDataChanged.
    /// </summary>
    public class ViewControlItemDataArgs : EventArgs
    {
        /// <summary>
        /// The ViewControlItem that has changed.
        /// </summary>
        public ViewControlItem ViewControlItem;

        /// <summary>
        /// The data that has changed
        /// </summary>
        public string Data;
    }
}
