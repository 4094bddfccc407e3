/*
 * Defines tree item data that notifies bindings of some property changes, and a search text box
 * that selects all its text on the first mouse-up after gaining focus. TreeItemData holds a label,
 * icon, tag, id and a collection of child items, and raises PropertyChanged only for Icon,
 * IsSelected and IsExpanded. SelectorSearchTextBox sets a flag after its select-all and clears it
 * whenever focus or keyboard focus is lost, so the next click selects everything again while later
 * clicks only place the caret. On losing keyboard focus it also clears the map control's
 * text-entry flag and passes focus to a parent Border if there is one.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using VideoOS.RemoteClient.Common.Util;
using VideoOS.Utilities.Drawing;
using VideoOS.Utilities.Mouse;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.RemoteClient.UI.Common.WPF.Resources.Colors;
using VideoOS.UI.Common.SDK.Utilities;
using VideoOS.RemoteClient.Plugin.Map.Util;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Plugin.Map.Resources;
using VideoOS.RemoteClient.Plugin.Map.Resources.Strings;
using WF = System.Windows.Forms;
using VideoOS.Utilities;
using System.Drawing;
using System.Windows.Controls.Primitives;
using VideoOS.RemoteClient.UI.Common.WPF.ImageConversion;

namespace VideoOS.RemoteClient.Plugin.Map.Windows
{
    /// <summary>
    /// Very simple TreeVie Item data coupled with INotifyPropertyChanged
    /// </summary>
    internal class TreeItemData : INotifyPropertyChanged
    {
        private string _label;
        private ImageSource _icon;
        private object _tag;
        private bool _isSelected;
        private bool _isExpanded;
        private string _id;
        /// <summary>
        /// Starts as an empty collection, so SubItems is non-null unless a caller assigns null;
        /// replacing the collection raises no change notification.
        /// </summary>
        private ObservableCollection<TreeItemData> _subItems = new ObservableCollection<TreeItemData>();

        public event PropertyChangedEventHandler PropertyChanged;

        //Properties

        public string Label { get { return _label; } set { _label = value; } }
        /// <summary>
        /// Notifies only when a different image reference is assigned, so setting the same image
        /// again raises nothing.
        /// </summary>
        public ImageSource Icon { get { return _icon; } set { if (_icon != value) { _icon = value; NotifyPropertyChanged("Icon"); } } }
        public object Tag { get { return _tag; } set { _tag = value; } }
        /// <summary>
        /// Unlike Icon, notifies on every set, even when the value does not change.
        /// </summary>
        public bool IsSelected { get { return _isSelected; } set { _isSelected = value; NotifyPropertyChanged("IsSelected"); } }
        public bool IsExpanded { get { return _isExpanded; } set { _isExpanded = value; NotifyPropertyChanged("IsExpanded"); } }
        public string ID { get { return _id; } set { _id = value; } }

        public ObservableCollection<TreeItemData> SubItems
        {
            get
            {
                return _subItems;
            }
            set
            {
                _subItems = value;
            }
        }

        private void NotifyPropertyChanged(String propertyName)
        {
            // With no subscribers nothing is raised.
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }


    /// <summary>
    /// implemented to change behavior of Selection when MouseUp
    /// A click will not select text, but allow positioning of cursor.
    /// Ontop of that, when LostKeyboardFocus, the selection state is set to false, meaning that when clicking again, text is selected.
    /// </summary>
    internal class SelectorSearchTextBox : TextBox
    {
        /// <summary>
        /// True once the select-all for the current focus session has happened; both focus-loss
        /// overrides reset it.
        /// </summary>
        private bool _allSelectedOccurred;

        protected override void OnMouseUp(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);
            // The first mouse-up after focus selects everything; later mouse-ups leave the caret
            // where the click put it.
            if (!_allSelectedOccurred)
            {
                SelectAll();
                _allSelectedOccurred = true;
            }
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            _allSelectedOccurred = false;
            base.OnLostFocus(e);
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            _allSelectedOccurred = false;
            base.OnLostKeyboardFocus(e);
            
            // Clears the map-wide flag saying text is being typed, so it does not stay set after
            // the box loses keyboard focus.
            MapUserControl.IsEnteringTextIntoField = false;
            
            //To get consistent behavior when giving focus to grid holding TextBox.
            var border = VisualTreeHelper.GetParent(this) as System.Windows.Controls.Border;
            // Only a direct visual parent that is a Border is focused; any other parent is left
            // alone.
            if (border != null)
            {
                border.Focus();
            }
        }
    }
}
