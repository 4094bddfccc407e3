/*
 * Code-behind for the export job details dialog. On Loaded it reads its view model from
 * DataContext, shows the restore button if the view model allows it, and expands the details area
 * only when the export had errors, warnings or important info. The details button switches that
 * area between shown and hidden and updates its chevron and text to match. The restore button
 * closes the dialog only when the view model's delegate returns true.
 */
using System;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.UI.Export.resources;

namespace VideoOS.RemoteClient.Application.UI.Export
{
	public partial class ExportJobDetailsWindow : VideoOSDialog    {
		private ExportJobDetailsViewModel _viewModel;
		readonly VideoOSIconBuiltInSource _expanderShowIcon = new VideoOSIconBuiltInSource {
			Icon = VideoOSIconBuiltInSource.Icons.Chevron_Down
		};
		readonly VideoOSIconBuiltInSource _expanderHideIcon = new VideoOSIconBuiltInSource {
			Icon = VideoOSIconBuiltInSource.Icons.Chevron_Up
		};

		
		public ExportJobDetailsWindow() {
			Icon = OemResourceController.Instance.ApplicationIcon;
			InitializeComponent();
			// Caps the height so that expanding the details can't push the dialog past the screen;
			// on a 1080-pixel primary screen the limit is 918.
			MaxHeight = System.Windows.SystemParameters.PrimaryScreenHeight * 0.85; //Expander - fixes the the window height if expander button is showed
		}

		private void RestoreExportListButton_Click(object sender, System.EventArgs eventArgs) {
			
			// _viewModel stays null until Loaded has run with a matching DataContext, and until
			// then the button does nothing.
			if (_viewModel is { RestoreExportListFunc: not null }) {
				if (_viewModel.RestoreExportListFunc.Invoke()) {
					this.Close();
				}
			}
		}
		
		private void CloseButton_Click(object sender, System.EventArgs e) {
			this.Close();
		}
		
		private void DetailsButton_OnClick(object sender, System.EventArgs e) {
			// The shown or hidden state is read from the scroll viewer's Visibility, so Hidden is
			// handled like Visible and switches to Collapsed.
			if (this.VideoOsScrollViewer.Visibility == System.Windows.Visibility.Collapsed) {
				ExportActionDetailsButton.IconSource = _expanderHideIcon;
				ExportActionDetailsButton.Text = Strings.DetailsExpanderHideText;
				this.VideoOsScrollViewer.Visibility = System.Windows.Visibility.Visible;
			} else {
				ExportActionDetailsButton.IconSource = _expanderShowIcon;
				ExportActionDetailsButton.Text = Strings.DetailsExpanderText;
				this.VideoOsScrollViewer.Visibility = System.Windows.Visibility.Collapsed;
			}
		}
		
		private void ExportJobDetailsWindow_OnLoaded(object sender, System.Windows.RoutedEventArgs e) {
			// If DataContext isn't an ExportJobDetailsViewModel, the buttons and details area keep
			// whatever the XAML sets.
			_viewModel = DataContext as ExportJobDetailsViewModel;
			if (_viewModel != null) {
				RestoreExportListButton.IsVisible = _viewModel.ShowRestoreExportList;
				this.VideoOsScrollViewer.Visibility = _viewModel.ExportHasErrorsOrWarningsOrImportantInfo ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
				if (this.VideoOsScrollViewer.Visibility == System.Windows.Visibility.Visible) {
					ExportActionDetailsButton.IconSource = _expanderHideIcon;
					ExportActionDetailsButton.Text = Strings.DetailsExpanderHideText;
				} else {
					ExportActionDetailsButton.IconSource = _expanderShowIcon;
					ExportActionDetailsButton.Text = Strings.DetailsExpanderText;
				}
			}
		}
	}
}
