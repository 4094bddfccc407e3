/*
 * Code-behind for a modeless evidence-lock dialog. ShowSingleInstance reuses the instance recorded
 * in a static field, which is set on Loaded and cleared on Unloaded. On first load, the dialog
 * resolves the evidence-lock, server-configuration and time-zone services, builds its view model,
 * and picks the table column that matches the saved sort target. Table marks and selections are
 * mirrored into each other and pushed to the view model. Activation and the refresh button refresh
 * the view model, and closing the parent window closes the dialog.
 */
namespace VideoOS.RemoteClient.Application.UI.GlobalTools.EvidenceLock
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Input;
    using Controllers.ApplicationController;
    using Controllers.Workroom;
    using Platform.UI.Controls;
    using RemoteClient.UI.Common.WPF.Properties.Annotations;
    using VideoOS.RemoteClient.Application.UI.GlobalTools.EvidenceLock.UI;
    using VideoOS.UI.Common.IoC.DoNotUse;
    using VideoOS.UI.Common.Managers;
    using Utilities.Validation;
    using VideoOS.Shared.ServerAPI;

    public partial class EvidenceLockDialog : VideoOSDialog, INotifyPropertyChanged
    {
        /// <summary>
        /// This field is set only after Loaded, so ShowSingleInstance cannot see a dialog that has
        /// been created but not yet loaded.
        /// </summary>
        private static EvidenceLockDialog _shownDialogSingleInstance;
        private EvidenceLockDialogViewModel _viewModel;
        [NotNull]
        private IWorkroom _workroom;
        private VideoOSTableColumnBase _sortColumn;

        /// <summary>
        /// Opens an instance of the <see cref="EvidenceLockDialog"/> that works with the specified workroom.
        /// If a previous instance is opened, this instance will be brought to focus and a new instance will not be opened.
        /// </summary>
        /// <param name="parentWindow">The window whose closing also closes the dialog.</param>
        /// <param name="workroom">The workroom the dialog works with.</param>
        public static void ShowSingleInstance([NotNull] Window parentWindow, [NotNull] IWorkroom workroom)
        {
            // Both arguments are checked before any dialog state changes.
            parentWindow.NullCheck();
            workroom.NullCheck();
            
            // only instance of EvidenceLockDialog that exists through the entire application
            if (_shownDialogSingleInstance == null)
            {
                var dialog = new EvidenceLockDialog(parentWindow, workroom);
                dialog.Show();
            }
            else // else focus app
            {
                // Only the field is replaced; the camera picker reads it later. A view model that
                // has already been built is not rebuilt.
                _shownDialogSingleInstance.SetWorkroom(workroom);
                // A minimized window is restored first so that focusing it makes it visible.
                if (_shownDialogSingleInstance.WindowState == WindowState.Minimized)
                {
                    _shownDialogSingleInstance.WindowState = WindowState.Normal;
                }

                _shownDialogSingleInstance.Focus();
                _shownDialogSingleInstance.BringIntoView();
            }
        }

        private EvidenceLockDialog(Window parentWindow, IWorkroom workroom)
        {
            InitializeComponent();
            
            SetWorkroom(workroom);

            // Registration waits for Loaded. Unloaded undoes both steps, so the parent keeps no
            // handler to a closed dialog and the next ShowSingleInstance call creates a fresh one.
            Loaded += (sender, args) =>
            {
                _shownDialogSingleInstance = this;
                parentWindow.Closing += ParentWindow_Closing;

            };

            Unloaded += (sender, args) =>
            {
                parentWindow.Closing -= ParentWindow_Closing;
                _shownDialogSingleInstance = null;
            };
        }

        private void SetWorkroom(IWorkroom workroom) => _workroom = workroom;

        private void ParentWindow_Closing(object sender, CancelEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The DataContext null check means setup runs only once, even if Loaded fires again.
        /// </summary>
        private void EvidenceLockDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (DataContext == null)
            {
                var evidenceLockManager = NotRecommendedIoCUtils.ResolveDependency<IEvidenceLockManager>(true);
                var serverConfigurationFactory = NotRecommendedIoCUtils.ResolveDependency<IServerConfigurationFactory>(true);
                var timeZoneManager = NotRecommendedIoCUtils.ResolveDependency<ITimeZoneManager>(true);

                _viewModel = new EvidenceLockDialogViewModel(this, Dispatcher, _workroom, evidenceLockManager, serverConfigurationFactory, timeZoneManager);

                // Takes the first column whose sort property matches the saved target. The
                // SortColumn setter writes the target back only when the window is active.
                foreach (var column in EvidenceLockTable.Columns)
                {
                    if (column.ItemSortPropertyName == _viewModel.SortTarget)
                    {
                        SortColumn = column;
                        break;
                    }
                }

                DataContext = _viewModel;
            }
        }

        private void EvidenceLockDialog_OnActivated(object sender, EventArgs eventArgs)
        {
            // The view model stays null until the first load finishes, so activation before then
            // does nothing.
            _viewModel?.Refresh();
        }

        private void EvidenceLockDialog_OnUnloaded(object sender, EventArgs eventArgs)
        {
            // Releases the view model when the dialog leaves the visual tree.
            _viewModel?.Dispose();
        }

        private void Close_OnClick(object sender, EventArgs e)
        {
            Close();
        }

        private void Help_OnClick(object sender, EventArgs e)
        {
            HandleHelp();
        }

        private void CommandBinding_ExecutedHelp(object sender, ExecutedRoutedEventArgs e)
        {
            HandleHelp();
            e.Handled = true;
        }

        private void HandleHelp()
        {
            ApplicationController.ShowHelp(33);
        }

        /// <summary>
        /// Marking and selection are kept identical: a mark change selects the same items, and a
        /// selection change marks them. Both handlers then pass the marked items to the view model.
        /// </summary>
        private void Table_MarkedItemsChanged(object sender, RoutedEventArgs e)
        {
            var table = (VideoOSTable)sender;
            table.Select(table.MarkedItems);

            UpdateViewModelFromMarkedItems();
        }

        private void Table_SelectionChanged(object sender, RoutedEventArgs e)
        {
            var table = (VideoOSTable)sender;
            table.Mark(table.SelectedItems);

            UpdateViewModelFromMarkedItems();
        }

        private void Refresh_OnClick(object sender, RoutedEventArgs e)
        {
            _viewModel?.Refresh();
        }

        private void UpdateViewModelFromMarkedItems()
        {
            // With nothing marked this list stays empty, so the view model receives an empty list
            // rather than null.
            IEnumerable<MarkedDataViewModel> markedDataViewModels = new List<MarkedDataViewModel>();
            if (EvidenceLockTable.MarkedItems != null)
            {
                // Marked items must be MarkedDataViewModel; Cast fails on any other type when
                // ToList runs.
                markedDataViewModels = EvidenceLockTable.MarkedItems.Cast<MarkedDataViewModel>();
            }

            ((EvidenceLockDialogViewModel)DataContext).SelectedMarkedDataViewModels = markedDataViewModels.ToList();
        }

        private void DeviceDropDown_OnSelectedItemChanged(object sender, RoutedEventArgs e)
        {
            var viewModel = (EvidenceLockDialogViewModel)DataContext;

            var comboBox = sender as VideoOSDropDownBorderlessSmall;

            // Choosing the drop-down's device-select item opens the camera picker, seeded with the
            // current search devices. A null or empty result keeps the previous devices.
            if (comboBox != null && comboBox.SelectedItem != null && viewModel.DeviceSelectComboBoxItem.Equals(comboBox.SelectedItem))
            {
                var results = SelectCamerasDialog.DoShowDialog(viewModel.SearchDevices, GetWindow(this), _workroom);

                if (results != null && results.Any())
                {
                    viewModel.SearchDevices = results.ToList();
                }
            }
        }

        private void Table_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click opens details only when the command allows it.
            if (_viewModel.DetailsCommand.CanExecute(null))
            {
                _viewModel.DetailsCommand.Execute(null);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// PropertyChanged is raised only when the column actually changes.
        /// </summary>
        public VideoOSTableColumnBase SortColumn
        {
            get => _sortColumn;
            set
            {
                if (value != _sortColumn)
                {
                    _sortColumn = value;
                    OnPropertyChanged();

                    // when set while the dialog is active, the change usually stems from the column being
                    // clicked by the user, which means we want to save the change
                    if (IsActive)
                    {
                        _viewModel.SortTarget = _sortColumn.ItemSortPropertyName;
                    }
                }
            }
        }
    }
}
