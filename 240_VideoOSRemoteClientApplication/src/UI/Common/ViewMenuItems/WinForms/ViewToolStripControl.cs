/*
 * Lays out one WinForms ViewItemButton for each rectangle of a view's layout and re-raises the
 * buttons' clicks with the view attached. Initialize stores the view, takes the layout rectangles
 * and calls PositionItems. PositionItems disposes the old buttons, sizes the cells with
 * VisualizedItemSizer and adds new buttons. Each button's Enabled state comes from the current
 * IViewItemButtonEnabler, so the enabler has to be set before Initialize. A click goes through
 * item_Clicked, which builds new args that carry the view, and then out through
 * ViewItemButtonClicked.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ViewLayouts;
using VideoOS.RemoteClient.Application.UI.Common.ViewMenuItems.Sizing;
using VideoOS.RemoteClient.Application.UI.Common.ViewMenuItems.ItemEnablers;
using System.Windows;
using System.Windows.Media;
using VideoOS.RemoteClient.Application.Common;
using View = VideoOS.RemoteClient.Application.Data.Configuration.View;

namespace VideoOS.RemoteClient.Application.UI.Common.ViewMenuItems.WinForms
{
    internal class ViewToolStripControl : Control
    {
        /// <summary>
        /// Starts as a ViewItemButtonEnabler and is never null, because the setter ignores null.
        /// </summary>
        private IViewItemButtonEnabler _itemButtonEnabler;

        private List<int[]> _locationIndex = new List<int[]>();
        private Rectangle[] _rectangles;
        private View _view;

        public ViewToolStripControl()
        {
            this.Padding = Padding.Empty;
            this.Margin = Padding.Empty;
            _itemButtonEnabler = new ViewItemButtonEnabler();
        }

        internal IViewItemButtonEnabler ItemButtonEnabler
        {
            get { return _itemButtonEnabler; }
            set
            {
                if (value != null)
                {
                    _itemButtonEnabler = value;
                }
            }
        }

        internal void Initialize(View view)
        {
            _view = view;
            if (_view != null)
            {
                ViewLayoutBase layoutBase = view.ViewLayout;
                _rectangles = layoutBase.ViewLayoutArray;
            }
            PositionItems();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unhooks and disposes all child buttons before the base disposal.
                ClearItems();
            }
            base.Dispose(disposing);
        }

        internal event ViewItemButtonClickedEventHandler ViewItemButtonClicked;

        private void OnViewItemButtonClicked(ViewItemButtonClickedEventArgs e)
        {
            if (ViewItemButtonClicked != null)
            {
                ViewItemButtonClicked(this, e);
            }
        }

        private void ClearItems()
        {
            // Children are copied out and unhooked first, then removed in one Controls.Clear call,
            // then disposed, so the collection is not changed while it is being enumerated.
            List<Control> oldControls = new List<Control>();
            foreach (Control control in Controls)
            {
                oldControls.Add(control);
                ViewItemButton toolStripItem = control as ViewItemButton;
                if (toolStripItem != null)
                {
                    toolStripItem.Clicked -= item_Clicked;
                }
            }
            Controls.Clear();
            foreach (Control control in oldControls)
            {
                control.Dispose();
            }
        }

        private void PositionItems()
        {
            ClearItems();
            if (_rectangles != null)
            {
                // Minimum cell width is the width of "0000" in 10-point Arial at the main window's
                // DPI, so numbers up to four digits fit; the other limits keep the sizer's
                // defaults.
                double pixelsPerDip = VisualTreeHelper.GetDpi(System.Windows.Application.Current.MainWindow).PixelsPerDip;
                FormattedText formattedText = new FormattedText("0000", 
                    LanguageControl.SelectedLanguage, System.Windows.FlowDirection.LeftToRight, new Typeface("Arial"), 10,
                    System.Windows.Media.Brushes.Black, pixelsPerDip);
                VisualizedItemSizer itemSizer = new VisualizedItemSizer();
                VisualizedItemSizer.ResizingLimits resizingLimits = new VisualizedItemSizer.ResizingLimits();
                resizingLimits.MinItemDisplayWidth = (float)formattedText.Width; 
                VisualizedItemSizer.ResizingResult resizingResult = itemSizer.ResizeAndPosition(_rectangles, resizingLimits);

                // The control takes the total size the sizer computed for the whole layout.
                Size = resizingResult.Size;
                for (int i = 0; i < _rectangles.Length; ++i)
                {
                    // Button numbers are one-based, so the rectangle at index 0 shows 1.
                    ViewItemButton viewItemButton = new ViewItemButton(i + 1);
                    // Index i is used for both the layout rectangles and _view.ViewItems, so the
                    // view needs at least as many items as its layout has rectangles. With no
                    // view, every button is disabled.
                    viewItemButton.Enabled = _view != null && _itemButtonEnabler.ItemIsEnabled(_view.ViewItems[i] as ViewItemBase);
                    viewItemButton.Size = resizingResult.Items[i].Size;
                    viewItemButton.Location = resizingResult.Items[i].Location;
                    viewItemButton.Clicked += item_Clicked;
                    Controls.Add(viewItemButton);
                }
            }
        }

        private void item_Clicked(object sender, ViewItemButtonClickedEventArgs e)
        {
            // Only the number is kept from the button's args. The two-argument constructor adds
            // the view and reads the selected workroom at click time.
            OnViewItemButtonClicked(new ViewItemButtonClickedEventArgs(e.Number, _view));
        }
    }
}
