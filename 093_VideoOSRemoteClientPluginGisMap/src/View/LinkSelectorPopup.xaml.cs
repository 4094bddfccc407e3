/*
 * A popup that asks which kind of link to place at a map point and then adds it through the map
 * model's controller. Open must be called first: it stores the model and point that
 * AddButton_Click uses and resets the choice to the first combo box entry. While the popup is open
 * it listens to the application-wide keyboard events so that Escape closes it. The subscription is
 * added in OnOpened and removed in OnClosed, so it lasts only while the popup is shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapLayers.LegacyLinks;
using VideoOS.RemoteClient.GisMapData.MapLayers.Links;
using VideoOS.RemoteClient.Plugin.GisMap.resources;

using Button = System.Windows.Controls.Button;
using ComboBox = System.Windows.Controls.ComboBox;
using Control = System.Windows.Controls.Control;

namespace VideoOS.RemoteClient.Plugin.GisMap.View
{
    /// <summary>
    /// Interaction logic for LinkSelectorPopup.xaml
    /// </summary>
    public partial class LinkSelectorPopup
    {
        private MapPoint _gisPoint;
        private IGisMapModel _model;

        public LinkSelectorPopup()
        {
            InitializeComponent();
            // The XAML binds to the popup's own properties.
            DataContext = this;
            Application.Application.ControllerManager.ThemeController.AddWpfControl(this, false);
        }

        public void Open(IGisMapModel model, MapPoint gisPoint)
        {
            _model = model;
            _gisPoint = gisPoint;

            LinkSelectorComboBox.SelectedIndex = 0;

            IsOpen = true;
        }

        private async void AddButton_Click(object sender, RoutedEventArgs e)
        {
            // The popup is closed before the item is added, so it is already gone while the await
            // runs.
            IsOpen = false;

            // The choice is identified by comparing the selected item's text with the localized
            // strings, so the combo box items must use exactly those strings. Any other text
            // throws NotImplementedException, and a selection that is not a ComboBoxItem fails
            // with a null dereference.
            var content = (LinkSelectorComboBox.SelectedValue as ComboBoxItem).Content as string;
            if (content == Strings.LinkSelectorLink)
            {
                // Links are created with the layer's default name and color. ConfigureAwait(true)
                // resumes on the captured UI context.
                await _model.ModelController.AddLinkMapItem(LinkItemsMapLayer.DefaultLinkName, _gisPoint, _model.UiContext, LinkItemsMapLayer.DefaultLinkColor).ConfigureAwait(true);
            }
            else if (content == Strings.LinkSelectorLegacyMap)
            {
                await _model.ModelController.AddLegacyLinkMapItem(LegacyLinkItemsMapLayer.DefaultLegacyLinkName, _gisPoint, _model.UiContext, LegacyLinkItemsMapLayer.DefaultLegacyLinkColor).ConfigureAwait(true);
            }
            else
                throw new NotImplementedException();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Close()
        {
            IsOpen = false;
        }

        /// <inheritdoc />
        protected override void OnOpened(EventArgs e)
        {
            Application.Application.ControllerManager.ApplicationController.KeyboardEvents.KeyDownEvent += ApplicationController_KeyDownEvent;
            base.OnOpened(e);
        }

        /// <inheritdoc />
        protected override void OnClosed(EventArgs e)
        {
            Application.Application.ControllerManager.ApplicationController.KeyboardEvents.KeyDownEvent -= ApplicationController_KeyDownEvent;
            base.OnClosed(e);
        }

        /// <summary>
        /// These are Windows Forms key events, hence the Keys.Escape comparison instead of the WPF
        /// Key enum.
        /// </summary>
        private void ApplicationController_KeyDownEvent(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }
    }
}
