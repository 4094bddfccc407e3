/*
 * Shows the log files of one directory through a view model that starts fetching as soon as the
 * window is constructed. The window icon is built once from the tray icon resource and cached in a
 * static field shared by all instances. Closing or disposing releases the view model once, and
 * closing also clears the cached icon, so the next window rebuilds it.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using VideoOS.Event.Server.TrayController.Logs;
using VideoOS.Event.Server.TrayController.UI.ViewModels;
using VideoOS.EventServer.Util.Resources;

namespace VideoOS.Event.Server.TrayController.UI.Views
{
	/// <summary>
	/// Interaction logic for PreviewLogsWindow.xaml
	/// </summary>
	internal partial class PreviewLogsWindow : IDisposable
	{
#pragma warning disable CA1823 // False positive, the word 'element' is in the second line of the error. WPF references visual element from the xaml, you can't see any usages from code.
		private PreviewLogsViewModel _viewModel;
		private static BitmapFrame _icon;

		public PreviewLogsWindow(string directoryPath)
		{
			InitializeComponent();

			LogDirectory logDirectory = new LogDirectory(new DirectoryInfo(directoryPath));
			_viewModel = new PreviewLogsViewModel(logDirectory, this);
			_viewModel.StartLogFetching();

			DataContext = _viewModel;

			if (_icon == null)
			{
				using (MemoryStream memoryStream = new MemoryStream())
				{
					OemResources.EventServerTrayIcon.Save(memoryStream);
					memoryStream.Position = 0;
					// OnLoad decodes the whole image right away, so the memory stream can be
					// disposed when the using block ends.
					_icon = BitmapFrame.Create(memoryStream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
				}
			}

			Icon = _icon;
		}

		private void ScrollViewer_Loaded(object sender, RoutedEventArgs e)
		{
			// Starts the view at the newest, last entries.
			scrollViewer.ScrollToBottom();
		}
#pragma warning restore CA1823

		protected override void OnClosing(CancelEventArgs e)
		{
			if (_viewModel != null)
			{
				_viewModel.Dispose();
				// Setting the field to null makes a later Dispose do nothing, so the view model is
				// disposed once.
				_viewModel = null;
			}

			_icon = null;

			base.OnClosing(e);
		}

		public void Dispose()
		{
			if (_viewModel != null)
			{
				_viewModel.Dispose();
				_viewModel = null;
			}
		}
	}
}
