/*
 * A themed items control that lists servers with check boxes and raises
 * ServersInFilterChangedEvent whenever any of them is checked or unchecked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using VideoOS.Platform;


namespace VideoOS.Event.PlatformPlugin.Client.AlarmView
{

    /// <summary>
    /// Interaction logic for ServerFilterList.xaml
    /// </summary>
    public partial class ServerFilterList : ItemsControl
    {
        /// <summary>
        /// Bool dependency property registered for this control; nothing in this class sets it.
        /// </summary>
        public static readonly DependencyProperty ServersInFilterChangedProperty = DependencyProperty.Register("ServersInFilterChanged", typeof(bool), typeof(ServerFilterList));
        
        public event EventHandler ServersInFilterChangedEvent;
		
		public ServerFilterList()
        {
            ClientControl.Instance.RegisterUIControlForAutoTheming(this);
            InitializeComponent();
        }

        public bool ServersInFilterChanged
        {
            get { return (bool)GetValue(ServersInFilterChangedProperty); }
            set { SetValue(ServersInFilterChangedProperty, value); }
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            OnInFilterChanged();
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            OnInFilterChanged();
        }		
        
		/// <summary>
		/// Sends empty EventArgs, so listeners learn only that some box changed, not which one or
		/// its new state.
		/// </summary>
		private void OnInFilterChanged()
        {
            if (ServersInFilterChangedEvent != null)
            {
                ServersInFilterChangedEvent(this, new EventArgs());
            }
        }
    }
}
