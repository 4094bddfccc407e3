/*
 * Builds the support tab's list of five link bullets and binds it to the _bullets items control.
 * Each bullet pairs a localized label from the StartScreen string resources with a URL from the
 * OEM resource controller, passed through BuildUrlWithLanguageParameter. Navigation requests from
 * the links are handed to StartScreen.OpenBrowser as absolute URI strings.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Controllers;

namespace VideoOS.RemoteClient.StartScreen.Tabs
{
    /// <summary>
    /// Interaction logic for Support.xaml
    /// </summary>
    internal partial class Support : UserControl
    {
        public Support()
        {
            // This must run first, because the named _bullets element used below is only assigned
            // while the XAML is loaded.
            InitializeComponent();

            UrlBuilder builder = new UrlBuilder();
            OemResourceController oemResourceController = ControllerManager.OemResourceController;

            // The order of the Add calls sets the order in which the bullets are shown.
            List<BulletData> bullets = new List<BulletData>();
            bullets.Add(new BulletData(VideoOS.RemoteClient.StartScreen.resources.Strings.SupportBulletGuides, builder.BuildUrlWithLanguageParameter(oemResourceController.CustomStartScreenUrl_SupportBulletGuides)));
            bullets.Add(new BulletData(VideoOS.RemoteClient.StartScreen.resources.Strings.SupportBulletVideoTutorials, builder.BuildUrlWithLanguageParameter(oemResourceController.CustomStartScreenUrl_SupportBulletVideoTutorials)));
            bullets.Add(new BulletData(VideoOS.RemoteClient.StartScreen.resources.Strings.SupportBulletAnswersQuestions, builder.BuildUrlWithLanguageParameter(oemResourceController.CustomStartScreenUrl_SupportBulletAnswersQuestions)));
            bullets.Add(new BulletData(VideoOS.RemoteClient.StartScreen.resources.Strings.SupportBulletUserDiscussionForum, builder.BuildUrlWithLanguageParameter(oemResourceController.CustomStartScreenUrl_SupportBulletUserDiscussionForum)));
            bullets.Add(new BulletData(VideoOS.RemoteClient.StartScreen.resources.Strings.SupportBulletSupportedDevices, builder.BuildUrlWithLanguageParameter(oemResourceController.CustomStartScreenUrl_SupportBulletSupportedDevices)));
           
            // The list is fully built before it is assigned, because a plain List raises no change
            // notifications and later additions would not refresh the view.
            _bullets.ItemsSource = bullets;
                

        }
        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // A request with a null Uri is ignored, so OpenBrowser never receives a missing
            // address.
            if (e.Uri != null)
                StartScreen.OpenBrowser(e.Uri.AbsoluteUri);
        }

        /// <summary>
        /// Holds one bullet's label and URL; its setters raise no change notification, so edits
        /// made after binding are not shown.
        /// </summary>
        private class BulletData
        {
            private string _text;
            private string _url;
                
            public string Text 
            { 
                get { return _text; }
                set { _text = value; }
            }

            public string Url
            {
                get { return _url; }
                set { _url = value; }
            }

            public BulletData(string text, string url)
            {
                _text = text;
                _url = url;
            }
        }
    }
}
