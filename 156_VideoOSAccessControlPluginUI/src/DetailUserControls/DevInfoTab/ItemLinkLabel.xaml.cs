/*
 * Shows an access control element's name as a hyperlink and raises LinkClicked with the label
 * itself as the sender. The listener reads the element back through the AccessControlElement
 * getter.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;

namespace VideoOS.AccessControl.Plugin.UI.DetailUserControls.DevInfoTab
{
    /// <summary>
    /// Interaction logic for ItemLinkLabel.xaml
    /// </summary>
    public partial class ItemLinkLabel : UserControl
    {
        private AccessControlElement _accessControlElement;

        public event EventHandler LinkClicked;


        public ItemLinkLabel()
        {
            InitializeComponent();
        }

        public AccessControlElement AccessControlElement
        {
            get { return _accessControlElement; }
            set
            {
                // The hyperlink text is rebuilt only when a different element is assigned; a null
                // element leaves the link with no text.
                if (_accessControlElement != value)
                {
                    _accessControlElement = value;

                    _hyperLink.Inlines.Clear();
                    if (_accessControlElement != null)
                    {
                        _hyperLink.Inlines.Add(_accessControlElement.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Passes the label as the sender so a handler can tell which element was clicked.
        /// </summary>
        private void _hyperLink_Click(object sender, RoutedEventArgs e)
        {
            if(LinkClicked != null)
            {
                LinkClicked(this, new EventArgs());
            }
        }
    }
}
