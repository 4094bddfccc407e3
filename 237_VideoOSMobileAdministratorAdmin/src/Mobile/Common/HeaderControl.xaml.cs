/*
 * Code-behind for the WPF header. It shows server connection text and image on the right, internet
 * access on the left, and a label for the connection channel type. Each setter can be called from
 * any thread; it re-runs itself through the control's dispatcher, and Invoke blocks the caller
 * until the UI thread has applied the update. The left group shows only when the OEM resources
 * enable it; Hidden otherwise keeps its layout space.
 */
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media.Imaging;
using VideoOS.Mobile.CommonUtilities;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.Common
{
    /// <summary>
    /// Interaction logic for HeaderControl.xaml
    /// </summary>
    public partial class HeaderControl
    {
        /// <summary>
        /// Matches any run of digits; SetStatus uses it to tell version text from a plain status
        /// message.
        /// </summary>
        private static readonly Regex _regex = new Regex(@"\d+");
        public HeaderControl()
        {
            InitializeComponent();

            var isVisible = OemResources.Instance.AbsIsEnabled ? Visibility.Visible : Visibility.Hidden;
            LabelLeftName.Visibility = isVisible;
            ImageLeft.Visibility = isVisible;
            LabelLeftStatus.Visibility = isVisible;
        }

        public void SetStatus(string state, BitmapImage image)
        {
            // Is marshalling required?
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(() => { SetStatus(state, image); });
                return;
            }

            // A state with a digit, such as 2.1, is formatted into the name label and the status
            // label collapses. Text without digits keeps the generic name and shows the text in
            // the status label.
            if (_regex.IsMatch(state))
            {
                LabelRightName.Content = string.Format(Properties.Resources.BasePanelControl_ConnectionToServerWithVersion, state);
                LabelRightStatus.Content = string.Empty;
                LabelRightStatus.Visibility = Visibility.Collapsed;
            }
            else
            {
                LabelRightName.Content = Properties.Resources.BaseControl_ConnectionToServer;
                LabelRightStatus.Visibility = Visibility.Visible;
                LabelRightStatus.Content = state;
            }
                

            ImageRight.Source = image;
        }

        public void SetInternetAccessStatus(string label, string state, BitmapImage image)
        {
            // Is marshalling required?
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(() => { SetInternetAccessStatus(label, state, image); });
                return;
            }

            LabelLeftName.Content = label;
            LabelLeftStatus.Content = state;
            ImageLeft.Source = image;
        }

        public void SetConncetionType(ChannelTypes chanelType)
        {
            // Is marshalling required?
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(() => { SetConncetionType(chanelType); });
                return;
            }

            // The label shows the description text that EnumsHelper returns for the channel type.
            lb_Secured.Content = EnumsHelper.GetDescription(chanelType);
        }
    }
}
