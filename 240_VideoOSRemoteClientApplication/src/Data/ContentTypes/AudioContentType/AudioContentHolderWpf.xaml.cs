/*
 * Backs the audio content view. A static constructor loads an embedded audio image once, and each
 * instance shows that image or hides it if loading failed. Mouse presses are raised as either
 * ClickEvent or DoubleClickEvent. ShowAudioNotAvailable switches the view to a message grid with a
 * theme-matched watermark, and only its first call takes effect.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.ContentTypes.AudioContentType.resources;
using VideoOS.UI.Common.WPF.Utils.Converters;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.AudioContentType {
    /// <summary>
    /// Interaction logic for AudioContentHolderWPF.xaml
    /// </summary>
    public partial class AudioContentHolderWpf {
        #region events

        /// <summary>
        /// Holder click event
        /// </summary>
        public event EventHandler ClickEvent;

        /// <summary>
        /// Holder double-click event
        /// </summary>
        public event EventHandler DoubleClickEvent;

        #endregion

        #region fields

        /// <summary>
        /// Stays null when the embedded image could not be loaded.
        /// </summary>
        private static readonly ImageSource _audioAvailableImageSource;

        #endregion

        #region constructors


        static AudioContentHolderWpf() {
            try {
                Assembly thisExe = System.Reflection.Assembly.GetExecutingAssembly();
                AssemblyName assemblyName = thisExe.GetName();
                // The resource name is the assembly's simple name plus the folder path. A missing
                // resource makes creation fail; the catch swallows the error and leaves the field
                // null.
                _audioAvailableImageSource = BitmapFrame.Create(thisExe.GetManifestResourceStream(assemblyName.Name + ".Data.ContentTypes.AudioContentType.resources.audio.png"));
            } catch (Exception) {
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public AudioContentHolderWpf() {
            InitializeComponent();

            // Null means the static load failed, so the image element is hidden instead of left
            // empty.
            if (_audioAvailableImageSource != null)
                ImageAudioAvailable.Source = _audioAvailableImageSource;
            else
                ImageAudioAvailable.Visibility = Visibility.Hidden;
        }
        #endregion

        #region methods

        private void AudioContentHolderWpf_OnMouseDown(object sender, MouseButtonEventArgs e) {
            // ClickCount counts presses in a quick sequence. A double-click raises ClickEvent on
            // the first press, then DoubleClickEvent on the second, and a third press raises
            // DoubleClickEvent again.
            if (e.ClickCount > 1)
                DoubleClickEvent?.Invoke(this, EventArgs.Empty);
            else
                ClickEvent?.Invoke(this, EventArgs.Empty);
        }


        internal void ShowAudioNotAvailable(string message) {
            // Once the grid is visible, later calls do nothing, so the first message shown stays.
            if (GridAudioNotAvailable.Visibility != Visibility.Visible) {
                TextAudioNotAvailable.Text = message;

                // A theme other than Dark or Light leaves the watermark image unset.
                switch (Application.ControllerManager.ThemeController.Theme) {
                    case Controllers.Theme.ThemeType.Dark:
                        ImageAudioNotAvailable.Source = (ImageSource)BitmapConverter.ConvertImageToBitmapSource(OemResourceController.Instance.UnknownViewItemWatermarkImageDark);
                        break;
                    case Controllers.Theme.ThemeType.Light:
                        ImageAudioNotAvailable.Source = (ImageSource)BitmapConverter.ConvertImageToBitmapSource(OemResourceController.Instance.UnknownViewItemWatermarkImageLight);
                        break;
                }

                // Hides the available-audio image so it does not show alongside the not-available
                // message.
                ImageAudioAvailable.Visibility = Visibility.Hidden;
                GridAudioNotAvailable.Visibility = Visibility.Visible;
            }
        }

        #endregion

    }
}
