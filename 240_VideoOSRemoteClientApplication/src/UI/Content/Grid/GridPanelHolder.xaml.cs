/*
 * Wraps one grid cell's inner panel in a Border. The panel is either a Windows Forms panel inside
 * a WindowsFormsHost or a WPF panel, and it is rebuilt only when the kind of content changes.
 * Index, Selected, GlobalSelected, IsEmpty and ShowRemoveButton are cached here so they survive a
 * swap, and they are pushed to each new panel. Remove-click and drag events from the inner panel
 * are raised again with this holder as the sender. Before a panel is replaced, CloseGridPanel
 * detaches its handlers, closes it and disposes any forms host.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;

namespace VideoOS.RemoteClient.Application.UI.Content.Grid
{
    /// <summary>
    /// Interaction logic for GridPanelHolder.xaml
    /// </summary>
    public partial class GridPanelHolder : Border
    {
        /// <summary>
        /// Null until a Set...GridControl call and again after ClearGridControl or Close. Every
        /// setter checks it before forwarding a value.
        /// </summary>
        private IGridPanelControl _gridPanel = null;

        /// <summary>
        /// Non-null only while the inner panel is the Windows Forms kind. CloseGridPanel disposes
        /// it and sets it back to null.
        /// </summary>
        private WindowsFormsHost _windowsFormsHost;
        /// <summary>
        /// Each event starts with an empty handler, so it can be raised without a null check.
        /// </summary>
        public event EventHandler RemoveButtonClicked = (a, b) => { };
        public event EventHandler<DragEnterEventArgs> GridDragEnter = (a, b) => { };
        public event EventHandler<DragDropEventArgs> GridDragDrop = (a, b) => { };

        /// <summary>
        /// Starts at one unit. UpdateGridMargin ignores it while the content reports UseGridSpacer
        /// as false.
        /// </summary>
        private int __borderWidth = 1;
        private int __index;
        private bool __isEmpty;
        private bool __showRemoveButton;
        private bool __selected;
        private bool __globalSelected;

        public GridPanelHolder()
        {
            InitializeComponent();
        }

        #region Properties

        public int BorderWidth
        {
            get { return __borderWidth; }
            set
            {
                if (__borderWidth != value)
                {
                    __borderWidth = value;
                    UpdateGridMargin();
                }
            }
        }

        public int Index
        {
            get { return __index; }
            set
            {
                if (__index != value)
                {
                    __index = value;
                    if (_gridPanel != null)
                        _gridPanel.Index = value;
                }
            }
        }

        public Rectangle RelativeGridPosition { get; set; } = new Rectangle();

        /// <summary>
        /// Feeds UpdateRemovePictureBoxVisability, which hides the remove button on an empty cell
        /// even when ShowRemoveButton is true.
        /// </summary>
        public bool IsEmpty
        {
            get { return __isEmpty; }
            set
            {
                if (__isEmpty != value)
                {
                    __isEmpty = value;
                    UpdateRemovePictureBoxVisability();
                }
            }
        }

        public bool ShowRemoveButton
        {
            get { return __showRemoveButton; }
            set
            {
                if (__showRemoveButton != value)
                {
                    __showRemoveButton = value;
                    UpdateRemovePictureBoxVisability();
                }
            }
        }

        public bool Selected
        {
            get { return __selected; }
            set
            {
                if (__selected != value)
                {
                    __selected = value;
                    if (_gridPanel != null)
                        _gridPanel.Selected = value;
                }
            }
        }

        public bool GlobalSelected
        {
            get { return __globalSelected; }
            set
            {
                if (__globalSelected != value)
                {
                    __globalSelected = value;
                    if (_gridPanel != null)
                        _gridPanel.GlobalSelected = value;
                }
            }
        }

        #endregion

        public void SetFormsGridControl(ContentHolderFormBase gridControl)
        {
            // An existing forms panel is kept, and only its content is replaced. Tear-down and
            // rebuild happen only when the current panel is missing or is the WPF kind.
            GridPanelForms gpf = _gridPanel as GridPanelForms;

            if (gpf == null)
            {
                CloseGridPanel();

                // The index goes in through the constructor, and InitGridPanel sets it again
                // together with the selection state.
                _gridPanel = gpf = new GridPanelForms(Index);

                InitGridPanel();

                _windowsFormsHost = new WindowsFormsHost();
                _windowsFormsHost.Margin = new Thickness(0);
                _windowsFormsHost.FontSize = 11.33;
                _windowsFormsHost.FontFamily = new System.Windows.Media.FontFamily("Microsoft Sans Serif");
                this.Child = _windowsFormsHost;
                _windowsFormsHost.Child = gpf;
            }

            // Runs for new and reused panels alike. The remove button and the border are then
            // recomputed, because both depend on the new content and its UseGridSpacer.
            _gridPanel.GridControl = gridControl;

            UpdateRemovePictureBoxVisability();
            UpdateGridMargin();
        }

        public void SetWpfGridControl(ContentHolderWpfBase gridControl)
        {
            GridPanelWpf gpw = _gridPanel as GridPanelWpf;
            if (gpw == null)
            {
                CloseGridPanel();

                _gridPanel = gpw = new GridPanelWpf();

                InitGridPanel();

                // A WPF panel needs no host and becomes the Border's child directly.
                this.Child = gpw;
            }

            _gridPanel.GridControl = gridControl;

            UpdateRemovePictureBoxVisability();
            UpdateGridMargin();
        }

        public void ClearGridControl()
        {
            CloseGridPanel();
        }

        public IContentHolderControlBase GetGridControl()
        {
            if (_gridPanel == null)
                return null;

            return _gridPanel.GridControl;
        }

        public void Close()
        {
            CloseGridPanel();
        }

        void _gridPanel_RemoveButtonClickedEvent(object sender, EventArgs e)
        {
            RemoveButtonClicked(this, EventArgs.Empty);
        }

        private void _gridPanel_DragDrop(object sender, DragDropEventArgs e)
        {
            GridDragDrop(this, e);
        }

        private void _gridPanel_DragEnter(object sender, DragEnterEventArgs e)
        {
            GridDragEnter(this, e);
        }

        /// <summary>
        /// The border is zero only when content exists and opts out of the spacer. With no panel or
        /// no content, __borderWidth applies. For example, BorderWidth 2 with spacer-using content
        /// gives Thickness(2) on every side.
        /// </summary>
        private void UpdateGridMargin()
        {
            if (_gridPanel != null && _gridPanel.GridControl != null)
            {
                if (!_gridPanel.GridControl.UseGridSpacer)
                {
                    BorderThickness = new Thickness(0);
                    return;
                }
            }

            BorderThickness = new Thickness(__borderWidth);
        }

        private void UpdateRemovePictureBoxVisability()
        {
            // The button shows only when both conditions hold: not empty and ShowRemoveButton
            // true. For example, an empty cell with ShowRemoveButton true gets false.
            if (_gridPanel != null)
                _gridPanel.ShowRemoveButton = !IsEmpty && ShowRemoveButton;
        }

        /// <summary>
        /// Called right after a new panel is created, so the panel gets this holder's handlers and
        /// cached index and selection state. The Set methods apply the remove-button state and
        /// border afterwards.
        /// </summary>
        private void InitGridPanel()
        {
            if (_gridPanel != null)
            {
                _gridPanel.RemoveButtonClickedEvent += _gridPanel_RemoveButtonClickedEvent;
                _gridPanel.GridPanelDragEnter += _gridPanel_DragEnter;
                _gridPanel.GridPanelDragDrop += _gridPanel_DragDrop;
                _gridPanel.Index = Index;
                _gridPanel.Selected = Selected;
                _gridPanel.GlobalSelected = GlobalSelected;
            }
        }

        /// <summary>
        /// Handlers are detached first, so the closed panel can no longer raise events through this
        /// holder. The Border's child is cleared before the host's child is detached and the host
        /// is disposed.
        /// </summary>
        private void CloseGridPanel()
        {
            if (_gridPanel != null)
            {
                _gridPanel.RemoveButtonClickedEvent -= _gridPanel_RemoveButtonClickedEvent;
                _gridPanel.GridPanelDragEnter -= _gridPanel_DragEnter;
                _gridPanel.GridPanelDragDrop -= _gridPanel_DragDrop;
                _gridPanel.Close();
                _gridPanel = null;
                this.Child = null;
                if (_windowsFormsHost != null)
                {
                    _windowsFormsHost.Child = null;
                    _windowsFormsHost.Dispose();
                    _windowsFormsHost = null;
                }
            }
        }
    }
}
