/*
 * Edits a caller-owned collection of plate list ids, where a lone Guid.Empty means every list and
 * any other content means a chosen subset. Show binds the collection and either builds the list
 * rows at once from a cached id-to-name dictionary passed as state, or queues LoadListsAsync. That
 * method fetches the items on a worker thread and then builds the rows. Hide cancels any pending
 * load and returns the dictionary, so the caller can pass it back on the next Show and skip the
 * fetch. The radio buttons, row changes and the space key all update SelectedLists and raise
 * SelectedListsChanged after each actual change.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using VideoOS.LPR.Plugin.Resources;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Util;


namespace VideoOS.LPR.Plugin.Admin.Controls
{
    /// <summary>
    /// Interaction logic for SelectListsUserControl.xaml
    /// </summary>
    public partial class SelectListsUserControl : UserControl
    {
        /// <summary>
        /// Created in Show when a load is needed, and cancelled, disposed and nulled by Hide, so a
        /// load started for an earlier Show stops touching the control.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Maps list id to display name. Null means the lists must be fetched, and it stays null
        /// after a failed load so the next Show retries.
        /// </summary>
        private Dictionary<Guid, string> _availablelists;
        /// <summary>
        /// Starts with an empty delegate so it can be raised without a null check.
        /// </summary>
        public event EventHandler SelectedListsChanged = delegate { };

        public SelectListsUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Holds the caller's collection itself, not a copy, so every Clear, Add and Remove here is
        /// seen by the caller.
        /// </summary>
        public Collection<Guid> SelectedLists { get; private set; }

        public void Init()
        {
        }

        public void Show(Collection<Guid> selectedLists, object state)
        {
            SelectedLists = selectedLists;
            if (state is Dictionary<Guid, string>)
                _availablelists = (Dictionary<Guid, string>)state;

            // Guid.Empty anywhere in the collection selects all-lists mode; any other content,
            // including an empty collection, selects subset mode.
            if (SelectedLists.Contains(Guid.Empty))
                _allListsRadioButton.IsChecked = true;
            else
                _selectedListsRadioButton.IsChecked = true;

            if (_availablelists == null)
            {
                _cancellationTokenSource = new CancellationTokenSource();
                // The load is queued rather than called directly, so Show returns first; the check
                // inside skips the load if Hide has already run and nulled the source.
                Dispatcher.BeginInvoke(
                    DispatcherPriority.Normal,
                    new ThreadStart(
                        () =>
                        {
                            if (_cancellationTokenSource != null && !_cancellationTokenSource.IsCancellationRequested)
                                LoadListsAsync(_cancellationTokenSource.Token);
                        }));
            }
            else
            {
                // Names cached from an earlier Hide let the rows be rebuilt without fetching.
                UpdateListsList();
            }
        }

        /// <summary>
        /// The returned cache may be null after a failed or cancelled load, which makes the next
        /// Show fetch again.
        /// </summary>
        public object Hide()
        {
            CloseCancellationToken();
            return _availablelists;
        }

        /// <summary>
        /// All-lists mode replaces the collection's content with the single Guid.Empty marker.
        /// Subset mode replaces the marker with the ids of the currently ticked rows. The event is
        /// raised only when the marker is added or removed.
        /// </summary>
        private void _selectRadioButton_OnCheckedChanged(object sender, RoutedEventArgs e)
        {
            if (_allListsRadioButton.IsChecked.GetValueOrDefault(false))
            {
                _listsListView.IsEnabled = false;
                if (!SelectedLists.Contains(Guid.Empty))
                {
                    SelectedLists.Clear();
                    SelectedLists.Add(Guid.Empty);
                    SelectedListsChanged(this, new EventArgs());
                }
            }
            else
            {
                _listsListView.IsEnabled = true;
                if (SelectedLists.Contains(Guid.Empty))
                {
                    SelectedLists.Clear();

                    // ItemsSource is not yet set before the lists have loaded, so switching to
                    // subset mode then leaves the collection empty.
                    if (_listsListView.ItemsSource is List<ListItemModel>)
                    {
                        foreach (ListItemModel itemModel in (List<ListItemModel>)_listsListView.ItemsSource)
                        {
                            if (itemModel.Selected)
                                SelectedLists.Add(itemModel.Id);
                        }
                    }

                    SelectedListsChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Space toggles the Selected flag of the current row; marking the key handled stops the
        /// list view from also acting on it.
        /// </summary>
        private void _listsListView_OnPreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (_listsListView.SelectedItem is ListItemModel && e.Key == Key.Space)
            {
                ((ListItemModel)_listsListView.SelectedItem).Selected = !((ListItemModel)_listsListView.SelectedItem).Selected;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Acts only on Selected changes: it focuses the row's container, then adds or removes the
        /// id. The Contains checks prevent duplicate ids and raise SelectedListsChanged only on a
        /// real change.
        /// </summary>
        private void listItemModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Selected")
            {
                ListItemModel listItemModel = sender as ListItemModel;

                if (_listsListView != null)
                {
                    ListViewItem item = _listsListView.ItemContainerGenerator.ContainerFromItem(listItemModel) as ListViewItem;
                    if (item != null)
                        item.Focus();
                }

                if (listItemModel.Selected)
                {
                    if (!SelectedLists.Contains(listItemModel.Id))
                    {
                        SelectedLists.Add(listItemModel.Id);
                        SelectedListsChanged(this, new EventArgs());
                    }
                }
                else
                {
                    if (SelectedLists.Contains(listItemModel.Id))
                    {
                        SelectedLists.Remove(listItemModel.Id);
                        SelectedListsChanged(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Row model bound to the list view; each setter raises PropertyChanged only when the value
        /// differs, so assigning the same value triggers nothing.
        /// </summary>
        private class ListItemModel : INotifyPropertyChanged
        {
            private Guid _id;
            private string _name;
            private bool _selected;

            public event PropertyChangedEventHandler PropertyChanged = delegate { };

            public Guid Id
            {
                get { return _id; }
                set
                {
                    if (_id != value)
                    {
                        _id = value;
                        PropertyChanged(this, new PropertyChangedEventArgs("Id"));
                    }
                }
            }

            public string Name
            {
                get { return _name; }
                set
                {
                    if (_name != value)
                    {
                        _name = value;
                        PropertyChanged(this, new PropertyChangedEventArgs("Name"));
                    }
                }
            }

            public bool Selected
            {
                get { return _selected; }
                set
                {
                    if (_selected != value)
                    {
                        _selected = value;
                        PropertyChanged(this, new PropertyChangedEventArgs("Selected"));
                    }
                }
            }
        }

        /// <summary>
        /// Started from the dispatcher on the UI thread; only the item fetch runs on a worker
        /// thread. Because it is async void, failures are shown in the progress text rather than
        /// passed to any caller.
        /// </summary>
        private async void LoadListsAsync(CancellationToken cancellationToken)
        {
            _progressBarStackPanel.Visibility = Visibility.Visible;
            _progressTextBlock.Text = Strings.ControlSelectLists_ProgressTextLoadingLists;
            _progressBar.IsIndeterminate = true;
            // Removes a red foreground left by a previous failed load.
            _progressBar.ClearValue(ForegroundProperty);
            _listsGrid.Visibility = Visibility.Collapsed;

            // clear available lists to force reload if load fails
            _availablelists = null;

            try
            {
                DateTime startTime = DateTime.Now;

                List<Item> plateItems = null;

                // plateItems stays null when the item node or its manager is missing, and that is
                // later shown as a failed load.
                await Task.Factory.StartNew(() =>
                    {
                        ItemNode itemNode = PluginManager.GetItemNode(Constants.PlateListKind);
                        if (itemNode != null && itemNode.ItemManager != null)
                        {
                            plateItems = itemNode.ItemManager.GetItems();
                        }
                    });


                // Hide may have cancelled during the fetch; returning here builds no rows and
                // leaves the progress display as it is.
                if (cancellationToken.IsCancellationRequested) return;

                // Example: a fetch that took 0.5 seconds waits a further 1.5 seconds, while one
                // that took 3 seconds does not wait.
                DateTime stopTime = DateTime.Now;

                // show progress bar for at least 2 seconds
                if (stopTime - startTime < TimeSpan.FromSeconds(2))
                    await Task.Delay(TimeSpan.FromSeconds(2) - (stopTime - startTime));

                if (cancellationToken.IsCancellationRequested) return;

                _progressBar.IsIndeterminate = false;

                // An empty result is handled like a failure and leaves the cache null.
                if (plateItems == null || !plateItems.Any())
                {
                    _progressTextBlock.Text = Strings.ControlSelectLists_ProgressTextLoadListsFailed;
                    _progressBar.SetValue(ForegroundProperty, new SolidColorBrush(Colors.Red));
                    return;
                }

                // available lists
                _availablelists = new Dictionary<Guid, string>();
                // Dictionary.Add throws on a repeated ObjectId, which lands in the catch and shows
                // the failure text.
                foreach (Item item in plateItems)
                    _availablelists.Add(item.FQID.ObjectId, item.Name);

                await Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(UpdateListsList));
            }
            catch (Exception)
            {
                _progressTextBlock.Text = Strings.ControlSelectLists_ProgressTextLoadListsFailed;
                _progressBar.IsIndeterminate = false;
                _progressBar.SetValue(ForegroundProperty, new SolidColorBrush(Colors.Red));
            }
        }

        /// <summary>
        /// Builds one row per cached list and ticks those whose id is in SelectedLists.
        /// </summary>
        private void UpdateListsList()
        {
            _progressBarStackPanel.Visibility = Visibility.Collapsed;

            List<ListItemModel> listItemModels = new List<ListItemModel>();

            _listsGrid.Visibility = Visibility.Visible;

            foreach (KeyValuePair<Guid, string> availableList in _availablelists)
            {
                // Selected is set in the initializer before the handler is attached, so building
                // the rows raises no SelectedListsChanged.
                ListItemModel listItemModel = new ListItemModel
                {
                    Id = availableList.Key, Name = availableList.Value,
                    Selected = SelectedLists.ToList().Exists(x => (x == availableList.Key))
                };
                listItemModel.PropertyChanged += listItemModel_PropertyChanged;
                listItemModels.Add(listItemModel);
            }

            _listsListView.ItemsSource = listItemModels;
        }

        /// <summary>
        /// Show's queued load checks for this null, so a Hide that runs before the queued call
        /// prevents the load.
        /// </summary>
        private void CloseCancellationToken()
        {
            if (_cancellationTokenSource != null)
            {
                _cancellationTokenSource.Cancel();
                _cancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }
        }
    }
}
