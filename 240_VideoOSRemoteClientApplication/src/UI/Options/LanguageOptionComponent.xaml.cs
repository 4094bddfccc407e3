/*
 * Provides the options page where the application language is chosen. GetOptionsUserControl fills
 * the combo box once per open: either every supported culture sorted by display name and then the
 * default language, or only the forced language, locked. The _userControlInitialized flag blocks
 * refilling until CloseOptionsUserControl clears the items. Changing the selection toggles a
 * restart notice. SaveOptionsChanges writes the chosen culture name to the application settings
 * only when it differs from the stored one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.UI.Options.resources;
using VideoOS.UI.Common.Forms;

namespace VideoOS.RemoteClient.Application.UI.Options
{
    /// <summary>
    /// Interaction logic for LanguageOptionComponent.xaml
    /// </summary>
    public partial class LanguageOptionComponent : UserControl, IOptionsDialogWPFComponent
    {
        /// <summary>
        /// Set once the combo box is filled. SaveOptionsChanges ignores the page while it is false,
        /// and CloseOptionsUserControl resets it so the next open rebuilds the list.
        /// </summary>
        private bool _userControlInitialized;

        public LanguageOptionComponent()
        {
            InitializeComponent();
            Application.ControllerManager.ThemeController.AddWpfControl(this, true);
        }

        #region IOptionsDialogWPFComponent Members
        public bool OptionsEnabled
        {
            get { return true; }
        }

        public Image OptionsIcon
        {
            get { return null; }
        }

        public string OptionsTitle
        {
            get { return Strings.LanguageOptionComponentTitle; }
        }

        public string OptionsDescription
        {
            get { return Strings.LanguageOptionComponentDescription; }
        }

        public UserControl GetOptionsUserControl()
        {
            if (_userControlInitialized)
            {
                return this;
            }

            if (LanguageControl.ForcedLanguage == null)
            {
                // Preselection prefers the stored setting and falls back to the language in use
                // when none is stored.
                CultureInfo selectedLanguage = LanguageControl.SettingsLanguage ?? LanguageControl.SelectedLanguage;
                AppLanguage displayedLanguage = null;

                SortedList<string, AppLanguage> sortedList = new SortedList<string, AppLanguage>();
                foreach (CultureInfo cultureInfo in LanguageControl.SupportedLanguages)
                {
                    AppLanguage appLanguage = new AppLanguage(cultureInfo);
                    // Keyed by display name so the list comes out alphabetical; two cultures with
                    // the same display name would make Add throw ArgumentException.
                    sortedList.Add(appLanguage.ToString(), appLanguage);
                    if (cultureInfo.Name == selectedLanguage.Name)
                    {
                        displayedLanguage = appLanguage;
                    }
                }

                // Add the sorted languages to the combo box
                foreach (AppLanguage appLanguage in sortedList.Values)
                {
                    _languageComboBox.Items.Add(appLanguage);
                }

                // Appended after the sorted entries, so the default language is always last and is
                // never preselected, because the matching above covers only supported cultures.
                _languageComboBox.Items.Add(new AppLanguage(LanguageControl.DefaultLanguage));

                // Select the requested language
                if (displayedLanguage != null)
                {
                    // IndexOf finds the very instance created above, because AppLanguage does not
                    // override Equals. When no supported culture matched, the index stays -1 and
                    // nothing is selected.
                    _languageComboBox.SelectedIndex = _languageComboBox.Items.IndexOf(displayedLanguage);
                }
            }
            else
            {
                _languageComboBox.Items.Add(new AppLanguage(LanguageControl.ForcedLanguage));
                _languageComboBox.SelectedIndex = 0;
                _languageComboBox.IsEnabled = false;
            }

            // ShowRestartWarning indexes Items with SelectedIndex, so it must not run at -1.
            if (_languageComboBox.SelectedIndex != -1)
            {
                ShowRestartWarning();
            }

            _userControlInitialized = true;
            return this;
        }

        public bool SaveOptionsChanges()
        {
            if (!_userControlInitialized)
            {
                // The page was never opened, so there is nothing to save and success is reported.
                return true;
            }

            if (_languageComboBox.SelectedIndex != -1)
            {
                CultureInfo selectedLanguage = LanguageControl.SettingsLanguage ?? LanguageControl.SelectedLanguage;
                AppLanguage selectedAppLanguage = _languageComboBox.Items[_languageComboBox.SelectedIndex] as AppLanguage;
                CultureInfo newLanguage = selectedAppLanguage.AppCultureInfo;

                // Re-selecting the stored language writes nothing. Every path returns true, so
                // this page never reports a save failure.
                if (newLanguage.Name == selectedLanguage.Name)
                {
                    return true;
                }

                ApplicationSettings.ApplicationLanguage = newLanguage.Name;
            }

            return true;
        }

        public void CloseOptionsUserControl()
        {
            if (_userControlInitialized)
            {
                // Clearing the items lets the next GetOptionsUserControl call repopulate the list
                // without duplicates.
                _languageComboBox.Items.Clear();
                _userControlInitialized = false;
            }
        }

        public bool ShowHelp()
        {
            OnlineHelp.ShowHelp(641, LanguageControl.SelectedLanguage.Name);
            return true;
        }

        public bool ManageOptionsSaveError(out string lastOptionsSaveError)
        {
            lastOptionsSaveError = string.Empty;
            return false;
        }
        #endregion

        private class AppLanguage
        {
            public CultureInfo AppCultureInfo { get; private set; }

            private AppLanguage()
            {
            }

            public AppLanguage(CultureInfo cultureInfo)
            {
                AppCultureInfo = cultureInfo;
            }

            public override string ToString()
            {
                // The display name serves both as the sort key and as the combo box text; an empty
                // string is returned when there is no culture.
                if (AppCultureInfo != null)
                {
                    return AppCultureInfo.DisplayName;
                }
                return string.Empty;
            }
        }

        private void _languageComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_languageComboBox.SelectedIndex != -1)
            {
                ShowRestartWarning();
            }
        }

        private void ShowRestartWarning()
        {
            // The comparison uses the language currently running, not the stored setting. For
            // example, while running English, picking German shows the notice and picking English
            // again hides it.
            CultureInfo selectedLanguage = LanguageControl.SelectedLanguage;
            AppLanguage selectedAppLanguage = _languageComboBox.Items[_languageComboBox.SelectedIndex] as AppLanguage;
            CultureInfo newLanguage = selectedAppLanguage.AppCultureInfo;

            if (newLanguage.Name != selectedLanguage.Name)
            {
                _restartMessage.Visibility = Visibility.Visible;
            }
            else
            {
                _restartMessage.Visibility = Visibility.Collapsed;
            }
        }
    }
}
