/*
 * Fills a start-screen tab's headline, body text, campaign image and button from values the caller
 * passes in; the button's URL is stored in its label's Tag and opened in a browser on click.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace VideoOS.RemoteClient.StartScreen.Tabs {
    /// <summary>
    /// Interaction logic for Main.xaml
    /// </summary>
    partial class Main : UserControl {
        public Main() {
            InitializeComponent();
        }

        internal void SetMainText(string text) {
            _mainText.Text = text; 
        }

        /// <summary>
        /// Appends rather than replaces, so repeated calls pile up text; a space separates the
        /// plain run from the bold one.
        /// </summary>
        internal void SetMainText(string initialText, string boldText) {
            _mainText.Inlines.Add(new Run(initialText));
            _mainText.Inlines.Add(" ");
            _mainText.Inlines.Add(new Bold(new Run(boldText)));
        }

        internal void SetMainHeadline(string text) {
            _headlineText.Text = text;
        }

        internal void SetMainImage(ImageSource campaingImageSource) {
            // A null source leaves the image's visibility and source unchanged.
            if (campaingImageSource != null) {
                _campaignImage.Visibility = Visibility.Visible;
                _campaignImage.Source = campaingImageSource;
            } 
        }

        internal void SetCampaignButton(string text, string url) {
            // Null or empty text leaves the button and any stored URL untouched.
            if (!String.IsNullOrEmpty(text)) {
                _campaignButton.Visibility = Visibility.Visible;
                _campaignButtonText.Text = text;
                _campaignButtonText.Tag = url;
            }
        }

        private void CampaignButton_Click(object sender, RoutedEventArgs e) {
            String campaignButtonUrl = _campaignButtonText.Tag as String;
            // A missing or empty stored URL makes the click do nothing.
            if (!String.IsNullOrEmpty(campaignButtonUrl)) {
              StartScreen.OpenBrowser(campaignButtonUrl);
            }
        }
    }
}
