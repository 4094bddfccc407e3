/*
 * Fills {0} in a URL template with the selected language name, and {1} with the server's IdmID in
 * the second method, returning the template unchanged when formatting fails.
 */
using System;
using System.Windows;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.StartScreen {
    internal class UrlBuilder {        

        public virtual string BuildUrlWithLanguageParameter(string input) {
            try {
                return string.Format(input, LanguageControl.SelectedLanguage.Name);
            } catch (FormatException) {
                return input;
            } catch (ArgumentNullException) {
                return input;
            }
        }
           
        public virtual string BuildUrlWithLanguageAndServerInfoParameters(string input, ServerProductInfo serverInfo) {
            try {
                return string.Format(input, LanguageControl.SelectedLanguage.Name, serverInfo.IdmID);
            } catch (FormatException) {
                return input;
            } catch (ArgumentNullException) {
                return input;
            }
        }
    }
}
