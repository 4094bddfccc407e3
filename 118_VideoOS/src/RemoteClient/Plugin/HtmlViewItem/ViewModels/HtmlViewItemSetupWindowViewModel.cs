/*
 * Drives the HTML setup window for one HtmlViewItem. The window edits a working URL, and only OK
 * or a picked file writes it into the item and closes the window with DialogResult true. With the
 * InternetExplorer engine, OK accepts any text and stores it as typed. With other engines, the
 * text must pass IsValidHttpOrHttpsUri, and the normalized URI is stored; otherwise an error
 * message is shown. Cancel restores the working URL from the item.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using Microsoft.Win32;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Plugin.HtmlViewItem.resources;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Plugin.HtmlViewItem.ViewModels
{
    /// <summary>
    /// Provides data for the HtmlViewItemSetupWindow.
    /// </summary>
    /// ComVisible has to be set on all WPF classes that was previously
    /// for legacy reasons used by the WPF/WinForms interop layer.
    [ComVisible(false)]
    public class HtmlViewItemSetupWindowViewModel : ViewModelBase
    {
        private readonly HtmlViewItem _viewItem;
        private string _url;
        private string _errorMessage;
        /// <summary>
        /// Created once per view model, so repeated browses reuse the same dialog instance.
        /// </summary>
        private readonly OpenFileDialog _openFileDialog;

        private DelegateCommand _okClickCommand;
        private DelegateCommand _requestHelpCommand;
        private DelegateCommand _browseFileCommand;

        public HtmlViewItemSetupWindowViewModel(HtmlViewItem viewItem)
        {
            if (viewItem == null)
            {
                throw new ArgumentNullException("viewItem");
            }
            _viewItem = viewItem;
            _url = viewItem.Url;
            _openFileDialog = new OpenFileDialog();
        }

        /// <summary>
        /// URL to the location of the HTML
        /// </summary>
        public string URL
        {
            get { return _url; }
            set { SetProperty(ref _url, value, nameof(URL)); }
        }

        /// <summary>
        /// Assigns the field directly, so no change notification is raised for URL.
        /// </summary>
        public void Cancel()
        {
            _url = _viewItem.Url;
        }

        /// <summary>
        /// Commands are created on first access and then cached. The parameter must be the hosting
        /// Window, because both OKButtonClick and BrowseFile set its DialogResult and close it.
        /// </summary>
        public DelegateCommand OKClickCommand =>
            _okClickCommand ?? (_okClickCommand = new DelegateCommand(
                param =>
                {
                    OKButtonClick(param as Window);
                }));

        public DelegateCommand RequestHelpCommand =>
            _requestHelpCommand ?? (_requestHelpCommand = new DelegateCommand(
                param =>
                {
                    ApplicationController.ShowHelp(17);
                }));

        public DelegateCommand BrowseFileCommand =>
            _browseFileCommand ?? (_browseFileCommand = new DelegateCommand(
                param =>
                {
                    BrowseFile(param as Window);
                }));

        /// <summary>
        /// File browsing is offered only for the InternetExplorer engine, in line with OK accepting
        /// unvalidated text for that engine.
        /// </summary>
        public bool BrowseFileEnabled => _viewItem.RenderingEngine == BrowserRenderingEngine.InternetExplorer;

        private void OKButtonClick(Window window)
        {
            // Check if the URI or File path is valid
            if (HtmlViewItem.IsValidHttpOrHttpsUri(_url, out bool IsLocalFile, out Uri URI) || _viewItem.RenderingEngine == BrowserRenderingEngine.InternetExplorer)
            {
                ErrorMessage = "";
                _viewItem.Url = _viewItem.RenderingEngine == BrowserRenderingEngine.InternetExplorer ? _url : URI.ToString();
                window.DialogResult = true;
                window.Close();
            }
            else
            {
                ErrorMessage = Strings.htmlHttpErrorMessage;
            }
        }

        /// <summary>
        /// Placeholder for error messages, this error message should be bind to the "OK" button, not shown unless save failed
        /// </summary>
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { SetProperty(ref _errorMessage, value, nameof(ErrorMessage)); }
        }

        private void BrowseFile(Window window)
        {
            // A dialog that returns null counts as cancel.
            if (_openFileDialog.ShowDialog().GetValueOrDefault())
            {
                // Stores the chosen file path in both the working URL and the item, with no URI
                // validation.
                URL = _viewItem.Url = _openFileDialog.FileName;
                window.DialogResult = true;
                window.Close();
            }
        }
    }
}
