using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using VideoOS.Platform.UI.ItemPicker.View;
using VideoOS.Platform.UI.ItemPicker.ViewModel;
using VideoOS.Platform.UI.ItemPicker.Utilities;

namespace VideoOS.Platform.UI.ItemPicker
{
    ///<summary> Interaction logic for ItemPickerWindow.xaml </summary>
    internal partial class ItemPickerWindow : IDisposable
    {
        /// <summary>
        /// Add all the items to a list that should be used in the tree
        /// </summary>
        public IEnumerable<Item> Items { set { _windowVM.Items = value; } }

        /// <summary>
        /// Get all the selected Items
        /// </summary>
        public IEnumerable<Item> SelectedItems { get { return _view.SelectedItems.Select(x => x); } }

        /// <summary>
        /// Used to filter what items should be displayed in the UserControl
        /// </summary>
        public List<Guid> KindFilter { get { return _view.KindFilter; } set { _view.KindFilter = value; } }

        /// <summary>
        /// Specifies how the ItemPicker handles selecting items.
        /// </summary>
        public SelectionModeOptions SelectionMode
        {
            get { return _windowVM.SelectionMode; }
            set { _windowVM.SelectionMode = value; }
        }

        /// <summary>
        /// Text for the Accept Button
        /// </summary>
        public string AcceptButtonText { get { return _windowVM.AcceptButtonText; } set { _windowVM.AcceptButtonText = value; } }

        /// <summary>
        /// Text for the Cancel Button
        /// </summary>
        public string CancelButtonText { get { return _windowVM.CancelButtonText; } set { _windowVM.CancelButtonText = value; } }

        /// <summary>
        /// Text under <see cref="Header"/> 
        /// </summary>
        public string Description { get { return _windowVM.Description; } set { _windowVM.Description = value; } }

        /// <summary>
        /// Main heading in the Dialog
        /// </summary>
        public string Header { get { return _windowVM.Header; } set { _windowVM.Header = value; } }

        /// <summary>
        /// String above the selected item list.
        /// </summary>
        public string TableHeader { get { return _windowVM.TableHeader; } set { _windowVM.TableHeader = value; } }

        private readonly ItemPickerView _view;
        private readonly ItemPickerWindowViewModel _windowVM;
        private bool _isDisposed;

        public ItemPickerWindow()
        {
            _windowVM = new ItemPickerWindowViewModel();
            // The DataContext is set before InitializeComponent so bindings in the XAML resolve
            // against this view model when they are first created.
            DataContext = _windowVM;

            _view = new ItemPickerView();
            // The window view model is tied to the inner view's own view model; this relies on
            // ItemPickerView setting its DataContext in its constructor.
            _windowVM.Initialize((ItemPickerViewModel)_view.DataContext);

            InitializeComponent();

            // The view is created in code and placed into the named ContentControl, which only
            // exists after InitializeComponent.
            ItemPickerContent.Content = _view;
            _windowVM.SelectedItemChanged += HandleSelectedItemChanged;
        }

        private void HandleSelectedItemChanged(object sender, EventArgs args)
        {
            // Clearing the selection also raises this event, so an empty selection is ignored and
            // the window closes only when something was actually picked.
            if (_windowVM.SelectedItems.Any())
            {
                if (_windowVM.SelectionMode == SelectionModeOptions.AutoCloseOnSelect)
                    Close();
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // Cleanup runs once; the event is detached before the view models are disposed so no
            // late event reaches a disposed window.
            if (!_isDisposed && disposing)
            {
                _windowVM.SelectedItemChanged -= HandleSelectedItemChanged;
                _windowVM.Dispose();
                _view.Dispose();
                _isDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
