using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using VideoOS.Platform.UI.ItemPicker.ViewModel;

namespace VideoOS.Platform.UI
{
    /// <summary>
    /// Window wrapper for Item Picker User Control.
    /// </summary>
    public partial class ItemPickerWpfWindow : IDisposable
    {
        #region private fields

        private readonly ItemPickerWpfUserControl _view;
        private readonly ItemPickerWindowViewModel _windowVM;
        private Action _helpLinkAction;
        private bool _isDisposed;

        #endregion

        #region Public Properties

        /// <summary>
        /// Get/Set all selectable items available in item picker
        /// </summary>
        /// <remarks>
        /// The client may not realize that the item will be a selectable item, if so there should have been a hint in the query parameter (overrideQuery).
        /// </remarks>
        public IEnumerable<Item> Items
        {
            // Write-only; the list is kept by the view model.
            set => _windowVM.Items = value;
        }

        /// <summary>
        /// Set/Get IEnumerable<Item> containing the selected Items
        /// Note: before user selects, confirms and closes the window, the only place to read out selection is this property.
        /// </summary>
        public IEnumerable<Item> SelectedItems
        {
            // Before the window closes this is the only way to read the current selection.
            get => _windowVM.SelectedItems;
            set => _windowVM.SelectedItems = value;
        }

        /// <summary>
        /// Callback function for determine if an item is valid selection target. Optional, only need to set if custom restriction exists.
        /// </summary>
        public Func<Item, bool> IsValidSelectionCallback
        {
            set => _windowVM.IsValidSelectionCallback = value;
        }

        /// <summary>
        /// Callback function for when the picker replaces a selection. Optional, only need to set if custom replacement mechanism exists.
        /// </summary>
        public Func<Item, Item> ReplaceSelectionCallback
        {
            set => _windowVM.ReplaceSelectionCallback = value;
        }
        
        /// <summary>
        /// Callback function for determine if an item is visible in the picker or not. Optional, not visible means that the item stays selected, but is impossible to deselect.
        /// </summary>
        public Func<Item, bool> IsVisibleCallback
        {
            set => _windowVM.IsVisibleCallback = value;
        }
        
        /// <summary>
        /// Obsolete, do not use
        /// </summary>
        public List<Guid> KindsFilter
        {
            get => _view.KindsFilter;
            set => _view.KindsFilter = value;
        }

        /// <summary>
        /// Sets the selection mode. See <see cref="SelectionModeOptions" /> for available options.
        /// </summary>
        public SelectionModeOptions SelectionMode
        {
            get => _windowVM.SelectionMode;
            set
            {
                _windowVM.SelectionMode = value;
                // AutoCloseOnSelect has no confirm step, so the accept and cancel buttons are
                // hidden; every other mode shows them.
                SetButtonVisibility(value != SelectionModeOptions.AutoCloseOnSelect);
                // Help link visibility also depends on the selection mode, so it is recomputed
                // whenever the mode changes.
                SetHelpLinkVisibility();
            }
        }


        /// <summary>
        /// Get/Set property for if selection of groups is allowed. Default is true.
        /// </summary>
        public bool AllowGroupSelection
        {
            get => _view.AllowGroupSelection;
            set => _view.AllowGroupSelection = value;
        }

        /// <summary>
        /// Get/Set property for if the tree structures to start out expanded. Default is true.
        /// </summary>
        public bool AutoExpand
        {
            get => _windowVM.AutoExpand;
            set => _windowVM.AutoExpand = value;
        }

        /// <summary>
        /// Get/Set property for if the search function should exist or not.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1721")]
        public bool SearchEnabled
        {
            get => _windowVM.SearchEnabled;
            set => _windowVM.SearchEnabled = value;
        }

        /// <summary>
        /// Text to be displayed in the accept button
        /// </summary>
        public string AcceptButtonText
        {
            get => OkBtn.Text;
            set => OkBtn.Text = value;
        }

        /// <summary>
        /// Text to be displayed in the cancel button
        /// </summary>
        public string CancelButtonText
        {
            get => CancelBtn.Text;
            set => CancelBtn.Text = value;
        }

        /// <summary>
        /// Custom error message displayed below the ItemPicker
        /// </summary>
        public string CustomErrorText
        {
            get => _view.ErrorText;
            set => _view.ErrorText = value;
        }

        /// <summary>
        /// Description to be displayed above the item picker
        /// </summary>
        public string Description
        {
            get => _windowVM.Description;
            set => _windowVM.Description = value;
        }

        /// <summary>
        /// Header of the item picker window
        /// </summary>
        public string Header
        {
            get => _windowVM.Header;
            set => _windowVM.Header = value;
        }

        /// <summary>
        /// Text in the header of the right side table
        /// </summary>
        public string TableHeader
        {
            get => _windowVM.TableHeader;
            set => _windowVM.TableHeader = value;
        }

        /// <summary>
        /// Placeholder text in the search text box in the right side table
        /// </summary>
        public string SearchPlaceholderText
        {
            get => _windowVM.SearchPlaceholderText;
            set => _windowVM.SearchPlaceholderText = value;
        }

        /// <summary>
        /// Text displayed over the X to remove selection of item
        /// </summary>
        public string RemoveActionTooltipText
        {
            get => _windowVM.RemoveActionTooltip;
            set => _windowVM.RemoveActionTooltip = value;
        }

        /// <summary>
        /// Text displayed in middle of the right side table when no item is selected
        /// </summary>
        public string EmptyListOverlayText
        {
            get => _windowVM.EmptyListOverlayText;
            set => _windowVM.EmptyListOverlayText = value;
        }
        
        #endregion
        
        #region Constructor
        /// <summary>
        /// Create a new Item Picker Window. Default window value is to close the window on select.
        /// </summary>
        public ItemPickerWpfWindow()
        {
            _windowVM = new ItemPickerWindowViewModel();
            DataContext = _windowVM;
            _view = new ItemPickerWpfUserControl();
            // The window view model is handed the control's own view model, so both share one
            // selection state; this needs the control built first.
            _windowVM.Initialize((ItemPickerViewModel)_view.DataContext);
            // InitializeComponent must run before OkBtn, CancelBtn and ItemPickerContent are
            // touched, since they are created from the XAML.
            InitializeComponent();
            ItemPickerContent.Content = _view;
            // Subscribed after Initialize, so no selection change raised while wiring up reaches a
            // window whose buttons do not exist yet.
            _windowVM.SelectedItemChanged += HandleSelectedItemChanged;
            // Default button texts are set after the view is built; AcceptButtonText and
            // CancelButtonText can replace them later.
            OkBtn.Text = Platform.UI.Resources.Strings.ItemPickerWindow_DefaultAcceptBtnContent;
            CancelBtn.Text = Platform.UI.Resources.Strings.ItemPickerWindow_DefaultCancelBtnContent;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Enable and display help link
        /// </summary>
        /// <param name="linkText">Text to be dislpayed in link</param>
        /// <param name="linkAction">Method being invoked when link clicked</param>
        public void EnableHelpLink(string linkText, Action linkAction)
        {
            // The link is only shown when both a non-empty text and an action are given; passing
            // null or an empty text hides it again.
            HelpBtn.Text = linkText;
            _helpLinkAction = linkAction;
            SetHelpLinkVisibility();
        }

        #endregion

        #region Event handling
        private void HandleSelectedItemChanged(object sender, EventArgs args)
        {
            // When the view model asks to close, the dialog result is true only if something is
            // selected, so cancelling or confirming an empty selection returns false or null to
            // the caller.
            if(_windowVM.Close)
            {
                if (_windowVM.SelectedItems.Any())
                {
                    DialogResult = true;
                }
                Close();
            }
            else if(_windowVM.SelectedItems.Any() && _windowVM.AutoCloseOnSelectModeReady && _windowVM.SelectionMode == SelectionModeOptions.AutoCloseOnSelect)
            {
                DialogResult = true;
                Close();
            }
        }
        #endregion Event handling

        #region Private Methods

        #region Disposing

        /// <summary>
        /// use the protected method
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Guarded so a second Dispose call does nothing; the handler is detached before
            // disposing the view model so no late event reaches this window.
            if (!_isDisposed && disposing)
            {
                _windowVM.SelectedItemChanged -= HandleSelectedItemChanged;
                _windowVM.Dispose();
                // The window owns the control it created in the constructor and disposes it with
                // its own view model.
                _view.Dispose();
                _isDisposed = true;
            }
        }

        /// <summary>
        /// do not make this method virtual use the protected method
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Window handling
        /// <summary>
        /// Sets visibility of window buttons 
        /// </summary>
        private void SetButtonVisibility(bool visible)
        {
            OkBtn.IsVisible = visible;
            CancelBtn.IsVisible = visible;
        }

        private void SetHelpLinkVisibility()
        {
            // The link stays hidden in AutoCloseOnSelect mode even when enabled, matching the
            // hidden buttons in that row.
            HelpBtn.IsEnabled = !string.IsNullOrEmpty(HelpBtn.Text) && _helpLinkAction != null;
            HelpBtn.IsVisible = !string.IsNullOrEmpty(HelpBtn.Text) && _helpLinkAction != null && SelectionMode != SelectionModeOptions.AutoCloseOnSelect;
        }
        #endregion Window handling
        #region Button Handling

        /// <summary>
        /// Help button clicked event handler
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "sender")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "e")]
        private void HelpButton_Click(object sender, EventArgs e)
        {
            // Reachable only while the link is enabled, which requires a non-null action.
            _helpLinkAction.Invoke();
        }
        /// <summary>
        /// Accept button clicked event handler
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "sender")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "e")]
        private void AcceptButton_Click(object sender, EventArgs e)
        {
            _windowVM.OkCommand.Execute(null);
        }

        /// <summary>
        /// Cancel button clicked event handler
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "sender")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "e")]
        private void CancelButton_Click(object sender, EventArgs e)
        {
            _windowVM.CancelCommand.Execute(null);
        }

        #endregion Button handling

        #endregion
    }
}
