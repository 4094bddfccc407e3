/*
 * Export-format panel for video clips whose state lives in a VideoClipExportFormatViewModel. That
 * view model is set as DataContext before InitializeComponent, so markup bindings find it. Besides
 * passing IncludeFormat through and exposing a localized title and description, the panel handles
 * two clicks. One opens a modal editor for the text slides shown before and after the clip and, on
 * confirmation, copies the edited slides back into the format data. The other opens the selected
 * codec's configuration dialog and stores the settings it returns.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.UI.Common.WPF.Utils.Converters;
using VideoOS.UI.Common.WPF.VideoText;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using OnlineHelp = VideoOS.UI.Common.Forms.OnlineHelp;
using VideoOS.Utilities.AviManager;
namespace VideoOS.RemoteClient.Application.UI.Export.Formats
{
    internal partial class VideoClipExportFormat : UserControl, IExportFormatter
    {
        public VideoClipExportFormatViewModel ViewModel { get; private set; }

        public VideoClipExportFormat(ExportData exportData, ControllerManager controllerManager)
        {
            this.ViewModel = new VideoClipExportFormatViewModel(exportData, controllerManager);
            this.DataContext = this.ViewModel;
            InitializeComponent();
        }

        public bool IncludeFormat
        {
            get { return this.ViewModel.IncludeFormat; }
            set { this.ViewModel.IncludeFormat = value; }
        }

        public static string TitleStatic
        {
            get { return resources.Strings.AVITitle; }
        }

        public string Title
        {
            get { return TitleStatic; }
        }

        public string Description
        {
            get { return resources.Strings.AVIDescription; }
        }

        public UserControl UserControl
        {
            get { return this; }
        }

        /// <summary>
        /// The editor works on slide view models built from the current data. The model is changed
        /// only when the dialog returns true, so cancelling leaves the existing slides untouched.
        /// </summary>
        private void VideoTexts_Click(object sender, RoutedEventArgs e)
        {
            Collection<SlideViewModel> preSlide = ViewModel.BuildPreSlideViewModels();
            Collection<SlideViewModel> postSlide = ViewModel.BuildPostSlideViewModels();

            // In read-only slide edit mode the editor is opened without allowing changes.
            bool readOnly = (ViewModel.SlideEditMode == EditMode.ReadOnly);
            VideoTextWindow videoTextWindow = new VideoTextWindow(preSlide, postSlide, readOnly);
            videoTextWindow.Owner = WindowHelper.GetParentWindow(this);
            videoTextWindow.Icon = Controllers.OemResourceController.Instance.ApplicationIcon;

            videoTextWindow.HelpButtonVisible = true;
            videoTextWindow.HelpButtonClickedEvent += window_HelpButtonClickedEvent;

            Application.ControllerManager.ThemeController.AddWpfControl(videoTextWindow, true);

            bool? result = videoTextWindow.ShowDialog();

            if (result == true)
            {
                // The lists are cleared and refilled rather than merged, so slides removed in the
                // editor are also dropped from the export data.
                this.ViewModel.Model.VideoClipFormatData.PreSlides.Clear();
                foreach (SlideViewModel svm in videoTextWindow.PreSlides)
                {
                    this.ViewModel.Model.VideoClipFormatData.PreSlides.Add(svm.SlideData);
                }

                this.ViewModel.Model.VideoClipFormatData.PostSlides.Clear();
                foreach (SlideViewModel svm in videoTextWindow.PostSlides)
                {
                    this.ViewModel.Model.VideoClipFormatData.PostSlides.Add(svm.SlideData);
                }

                // Raised once, after both slide lists have been rebuilt.
                this.ViewModel.Model.FireExportSizePropertyChanged();
            }
            // Detaching the handler after the modal dialog closes removes the window's delegate
            // reference to this control.
            videoTextWindow.HelpButtonClickedEvent -= window_HelpButtonClickedEvent;
        }

        void window_HelpButtonClickedEvent(object sender, EventArgs e)
        {
            OnlineHelp.ShowHelp(1132, null, global::VideoOS.RemoteClient.Application.Common.LanguageControl.SelectedLanguage.Name);
        }

        private void CodecConfiguration_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Gets the native handle of the hosting window, which the codec dialog needs for
                // its parent window.
                Window parentWindow = Window.GetWindow(this);
                IntPtr windowHandle = (new WindowInteropHelper(parentWindow)).Handle;
                AviCodecViewModel aviCodecViewModel = ViewModel.SelectedCodecViewModel;
                // The dialog receives the codec's current configuration, and its return value
                // replaces that configuration before SaveSelectedCodec is called on the view
                // model.
                aviCodecViewModel.ConfigurationData = AviManager.ShowConfigDialog(aviCodecViewModel.FourCC, windowHandle, aviCodecViewModel.ConfigurationData);
                ViewModel.SaveSelectedCodec();
            }
            catch { }
        }
    }
}
