/*
 * A WPF detail panel for one license plate event. It shows the plate number, country, time, date
 * and list name, an embedded camera view, and list properties that load asynchronously.
 * SetLPREventLiveViewModel stores the event's view model and refreshes every field. The add and
 * remove buttons raise events that carry the current view model. Whether those buttons are visible
 * depends on list write access for the event's site and on whether the event is on the unlisted
 * list. The theme is applied when the panel loads and again whenever ThemeChanged is called. Close
 * and Dispose both close the embedded camera control.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using VideoOS.LPR.Plugin.Client.LPRWorkspace.ViewModels;
using VideoOS.LPR.Plugin.Utils;
using VideoOS.LPR.Common.Utils;

namespace VideoOS.LPR.Plugin.Client.LPRWorkspace.LPREventDetailsControl
{
    /// <summary>
    /// Interaction logic for LPREventDetails.xaml
    /// </summary>
    public partial class LPREventDetails : IDisposable
    {
        /// <summary>
        /// Each event starts with an empty handler, so Invoke can be called without a null check
        /// even when nothing has subscribed.
        /// </summary>
        public event EventHandler<LPREventLineEventArgs> AddLicensePlateToList =
            (param0, param1) => { };

        public event EventHandler<LPREventLineEventArgs> RemoveLicensePlateFromList =
            (param0, param1) => { };

        private LPREventLineViewModel _lprEventLineViewModel;

        public LPREventDetails()
        {
            InitializeComponent();
        }

        internal void SetLPREventLiveViewModel(LPREventLineViewModel lprEventLineViewModel)
        {
            _lprEventLineViewModel = lprEventLineViewModel;
            UpdateUI();
        }

        internal void Close()
        {
            _cameraUserControlNew.Close();
        }

        internal void ThemeChanged()
        {
            ApplyTheme();
        }

        private void LPREventDetails_OnLoaded(object sender, RoutedEventArgs e)
        {
            ApplyTheme();
        }

        private void _cameraGrid_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Keeps the camera area at a 4:3 ratio, so a width of 400 gives a height of 300.
            _cameraGrid.Height = _cameraGrid.ActualWidth * (0.75);
        }

        private void _addToListButton_OnClick(object sender, RoutedEventArgs e)
        {
            if (_lprEventLineViewModel != null)
            {
                AddLicensePlateToList.Invoke(this,
                    new LPREventLineEventArgs {LprEventLineViewModel = _lprEventLineViewModel});
            }
        }

        private void _removeFromListButton_OnClick(object sender, RoutedEventArgs e)
        {
            if (_lprEventLineViewModel != null)
            {
                RemoveLicensePlateFromList.Invoke(this,
                    new LPREventLineEventArgs {LprEventLineViewModel = _lprEventLineViewModel});
            }
        }

        private void UpdateUI()
        {           
            // A null view model hides the whole panel and returns early, so the text fields keep
            // the values of the previous event.
            if (_lprEventLineViewModel == null)
            {
                Visibility = Visibility.Hidden;
                return;
            }
            
            _numberTextBlock.Text = _lprEventLineViewModel.Number;
            _countryTextBlock.Text = LPRWorkspaceViewModel.TrimCountryCodeForUI(_lprEventLineViewModel.Country);
            _timeTextBlock.Text = DateTimeFormatter.ToLongTime(_lprEventLineViewModel.Timestamp);
            _dateTextBlock.Text = DateTimeFormatter.ToLongDate(_lprEventLineViewModel.Timestamp);
            _listTextBlock.Text = _lprEventLineViewModel.List;

            // Only users who can write lists for the event's site see a button. An event on the
            // unlisted list can be added to a list, and any other event can be removed from its
            // list.
            if (LPRPluginDefinition.HasListsWriteAccess(_lprEventLineViewModel.SiteId))
            {
                if (_lprEventLineViewModel.OnUnlistedList)
                {
                    _addToListButton.Visibility = Visibility.Visible;
                    _removeFromListButton.Visibility = Visibility.Hidden;
                }
                else
                {
                    _addToListButton.Visibility = Visibility.Hidden;
                    _removeFromListButton.Visibility = Visibility.Visible;
                }
            }
            else
            {
                //Not allowed to change lists
                _removeFromListButton.Visibility = Visibility.Hidden;
                _addToListButton.Visibility = Visibility.Hidden;
            }

            Visibility = Visibility.Visible;

            _cameraUserControlNew.UpdateUI(_lprEventLineViewModel);
            
            // Clears the previous event's properties, so old rows are not shown while the new ones
            // load.
            _propertiesListView.ItemsSource = null;

            // The plate number is captured here so the continuation can tell whether a different
            // event was selected before the fetch finished.
            var registrationNumber = _lprEventLineViewModel.Number;
            var listProperties = _lprEventLineViewModel.GetListPropertiesAsync();
            listProperties.ContinueWith(t =>
            {
                // The continuation may run off the UI thread, so the list view is only updated
                // through the dispatcher.
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(() =>
                {
                    // The result is applied only if the panel still has an event, the result is
                    // non-null, and the plate number is unchanged.
                    if (_lprEventLineViewModel != null && t.Result != null && registrationNumber == _lprEventLineViewModel.Number)
                    {
                        _propertiesListView.ItemsSource = t.Result;
                    }
                }));
            });
        }

        private void ApplyTheme()
        {
            // Chooses the number border brush from the client theme. Both resource keys must be
            // defined, because FindResource throws when a key is missing.
            if (VideoOS.Platform.ClientControl.Instance.Theme.ThemeType == VideoOS.Platform.Client.ThemeType.Dark)
            {
                _numberBorder.Background = (System.Windows.Media.Brush)FindResource("NumberBorderBackgroundDark");
                
            }
            else
            {
                _numberBorder.Background = (System.Windows.Media.Brush)FindResource("NumberBorderBackgroundLight");
                
            }
        }

        #region IDisposable
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Closes the camera control only when called from Dispose(true); nothing is done when
        /// disposing is false.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _cameraUserControlNew.Close();
            }
        }
        #endregion
    }
}
