/*
 * Edits a search filter's value in a separate modal window. ConfigureDialogViewModel exposes a
 * command that wraps the edit control in a DialogAttributeEditorHost, owned by the window that
 * contains the owner element. The command initializes the control and shows the dialog, then
 * closes the control and detaches its handlers when the dialog returns. While the dialog is open,
 * application activation and deactivation switch its Topmost flag. Summary is announced again
 * whenever the filter value raises Changed. The DialogAttributeEditor user control itself only
 * loads its XAML.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterValues;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.Controls.DialogAttributeEditor
{
    /// <summary>
    /// Interaction logic for DialogAttributeEditor.xaml
    /// </summary>
    public partial class DialogAttributeEditor : UserControl
    {
        public DialogAttributeEditor()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// The public constructor is the one to use, since the protected one leaves the owner, filter
    /// and value unset.
    /// </summary>
    public class ConfigureDialogViewModel : ViewModelBase
    {
        private readonly UIElement _owner;
        private readonly SearchFilter _searchFilter;
        private readonly FilterValueBase _filterValue;
        private bool _isDialogOpen;
        [VideoOS.UI.Common.WPF.Annotations.CanBeNull]
        private Window _editDialog;

        /// <summary>
        /// Computed on every read; FilterValueOnChanged raises the change notification that makes
        /// bindings read it again.
        /// </summary>
        public string Summary => _searchFilter.GetDisplayValue(_filterValue);

        public DelegateCommand ConfigureCommand { get; }

        public SearchFilterEditControl EditControl { get; set; }

        /// <summary>
        /// True from the start of ConfigureCommand until its finally block runs; only the command
        /// changes it.
        /// </summary>
        public bool IsDialogOpen
        {
            get => _isDialogOpen;
            private set => SetProperty(ref _isDialogOpen, value);
        }

        protected ConfigureDialogViewModel()
        {
            // ShowDialog blocks until the dialog closes, so the finally block runs once the user
            // is done, or after any exception thrown while building or initializing the dialog.
            ConfigureCommand = new DelegateCommand(o =>
            {
                try
                {
                    IsDialogOpen = true;

                    _editDialog = new DialogAttributeEditorHost(EditControl, _searchFilter.Name)
                    {
                        Owner = Window.GetWindow(_owner)
                    };

                    EditControl.Init();

                    // Keeps the dialog above other windows while the application is active and
                    // lets it drop back when the user switches to another application.
                    System.Windows.Application.Current.Activated += ApplicationOnActivated;
                    System.Windows.Application.Current.Deactivated += ApplicationOnDeactivated;

                    _editDialog.ShowDialog();
                }
                finally
                {
                    // Runs on every exit, so the handlers never stay attached to Application after
                    // the dialog ends, and IsDialogOpen returns to false even if showing the
                    // dialog failed.
                    EditControl.Close();
                    _editDialog = null;
                    System.Windows.Application.Current.Activated -= ApplicationOnActivated;
                    System.Windows.Application.Current.Deactivated -= ApplicationOnDeactivated;
                    IsDialogOpen = false;
                }
            });
        }

        private void ApplicationOnActivated(object sender, EventArgs e)
        {
            // Relies on _editDialog being set, which holds while these handlers are attached.
            _editDialog.Topmost = true;
        }

        private void ApplicationOnDeactivated(object sender, EventArgs e)
        {
            _editDialog.Topmost = false;
        }

        /// <summary>
        /// Chains to this() first so ConfigureCommand exists, then rejects any null argument with
        /// ArgumentNullException.
        /// </summary>
        public ConfigureDialogViewModel(
            [VideoOS.UI.Common.WPF.Annotations.NotNull] UIElement owner,
            [VideoOS.UI.Common.WPF.Annotations.NotNull] SearchFilter searchFilter,
            [VideoOS.UI.Common.WPF.Annotations.NotNull] FilterValueBase filterValue,
            [VideoOS.UI.Common.WPF.Annotations.NotNull] SearchFilterEditControl editControl)
            : this()
        {
            _owner = owner ?? throw new ArgumentNullException(nameof(owner));
            _searchFilter = searchFilter ?? throw new ArgumentNullException(nameof(searchFilter));
            _filterValue = filterValue ?? throw new ArgumentNullException(nameof(filterValue));
            EditControl = editControl ?? throw new ArgumentNullException(nameof(editControl));

            // Weak subscription: the filter value keeps no strong reference to this view model, so
            // the view model can be collected without unsubscribing.
            WeakEventManager<FilterValueBase, EventArgs>.AddHandler(_filterValue, nameof(_filterValue.Changed), FilterValueOnChanged);
        }

        private void FilterValueOnChanged(object sender, EventArgs e)
        {
            OnPropertyChanged(nameof(Summary));
        }
    }
}
