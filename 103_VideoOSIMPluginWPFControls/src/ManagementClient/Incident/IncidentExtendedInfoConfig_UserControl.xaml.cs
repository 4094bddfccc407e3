/*
 * Edits the extended incident configuration held in the global manager options and puts context
 * help links next to its explanatory texts. The constructor first checks read and write
 * permissions, then loads the options through the DAL with non-null fallbacks. It then binds the
 * view to itself and sets up a help controller whose topics open from Learn more links. Edits in
 * check boxes and text boxes are forwarded as ConfigurationChangedByUser so the host can react.
 * SaveChangesToDb saves the options and publishes them to the shared global settings manager.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using VideoOS.Common.Help.UI;
using VideoOS.IM.Common.GlobalDefinitions.Configuration;
using VideoOS.IM.Common.Service.Abstractions;
using VideoOS.IM.Common.Service.Common;
using VideoOS.IM.Plugin.Localization.Resources;
using VideoOS.IM.Plugin.Service.Properties;
using VideoOS.IM.Plugin.WPFControls.CommonCode;
using VideoOS.IM.Plugin.WPFControls.CommonCode.OEM;
using VideoOS.IM.Plugin.WPFControls.ManagementClient.Help;
using VideoOS.IM.Plugin.WPFControls.ManagementClient.Topics;
using VideoOS.Platform;
using VideoOS.Utilities.Validation;

namespace VideoOS.IM.Plugin.WPFControls.ManagementClient.Incident
{
    /// <summary>
    /// Interaction logic for IncidentExtendedInfoConfig_UserControl.xaml
    /// </summary>
    public partial class IncidentExtendedInfoConfig_UserControl : UserControl, INotifyPropertyChanged
    {
        #region Class members
        [NotNull]
        private readonly IHelpController _helpController;
        private ADtoDAL _dtoDAL;
        /// <summary>
        /// Starts with an empty handler, so it can be raised without a null check even when nobody
        /// has subscribed.
        /// </summary>
        public event EventHandler ConfigurationChangedByUser = (a, d) => { };

        public event PropertyChangedEventHandler PropertyChanged;

        private ManagerOptions _managerOptions;

        #endregion Class members

        #region Properties

        public ManagerOptions ManagerOptions
        {
            get => _managerOptions;
            set
            {
                if (_managerOptions != value)
                {
                    _managerOptions = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Get-only and set once in the constructor, so the permission results stay fixed for the
        /// control's lifetime and raise no change notifications.
        /// </summary>
        public bool CanManageIncidentProperties { get; }

        public bool IsGridIncidentConfigurationVisible { get; }

        /// <summary>
        /// Derived as the negation of the read-permission result, so the two visibility flags are
        /// never both true or both false.
        /// </summary>
        public bool IsGridInformationUnavailableVisible => !IsGridIncidentConfigurationVisible;

        #endregion Properties

        #region Init.

        public IncidentExtendedInfoConfig_UserControl()
        {
            // Both checks use the same security identifier: write access sets
            // CanManageIncidentProperties and read access sets whether the configuration grid is
            // visible.
            CanManageIncidentProperties = GlobalFunctionsWPFControls.CheckPermission(
                "77FA1106-FA1D-4C52-A945-B6F87F89DEEC", "GENERIC_WRITE");
            IsGridIncidentConfigurationVisible = GlobalFunctionsWPFControls.CheckPermission(
                "77FA1106-FA1D-4C52-A945-B6F87F89DEEC", "GENERIC_READ");
            InitializeComponent();
            LoadGlobalSettingsFromDb();

            // Set after loading, so bindings start with the loaded or defaulted options.
            DataContext = this;

            _helpController = new HelpController(new HelpManager(HelpDisplayer.Instance.Value, HelpUriChecker.Instance.Value), OemResourcesController.Instance,
                new TopicProvider(), new OfflineHelpDialog());
            // Initialized here, before any Learn more link can be clicked, because ShowHelpTopic
            // relies on the configured manager.
            _helpController.Initialize();

            UpdateHelpTextUI();
        }

        private void UpdateHelpTextUI()
        {
            SetHelpBlockTitle(txtBlockAddIncidentCategoryValuesHelp,
                GlobalFunctionsWPFControls.FormatStringSmartClientProductName(Strings.AddIncidentCategoryValuesHelp),
                "IM_IncidentCategory");
            SetHelpBlockTitle(txtBlockAddIncidentCategoryDataValuesHelp,
                GlobalFunctionsWPFControls.FormatStringSmartClientProductName(
                    Strings.AddIncidentCategoryDataValuesHelp), "IM_IncidentData");
        }

        /// <summary>
        /// Replaces the block's content with the title, a space and a Learn more hyperlink. Each
        /// click opens the captured topic through the help controller.
        /// </summary>
        private void SetHelpBlockTitle([NotNull] TextBlock textBlock, [NotNull] string blockTitle,
            [NotNull] string topic)
        {
            blockTitle.NullCheck(nameof(blockTitle));
            topic.NullCheck(nameof(topic));
            
            textBlock.Text = blockTitle;
            var textRun = new Run(blockTitle + " ");

            var link = new Hyperlink(new Run(Strings.LearnMore));

            link.Click += (inSender, inArgs) => { _helpController.ShowHelpTopic(topic); };

            // Inlines are rebuilt from scratch, so calling this again on the same block does not
            // add duplicate links.
            textBlock.Inlines.Clear();
            textBlock.Inlines.Add(textRun);
            textBlock.Inlines.Add(link);
        }

        private void LoadGlobalSettingsFromDb()
        {
            // Leaves ManagerOptions unchanged when no DAL implementation is available, and the
            // fallbacks below then supply defaults.
            _dtoDAL = GlobalWpfControlsDALInstanceSelector.GetDtoDALImplementation?.Invoke();
            if (_dtoDAL != null)
            {
                ManagerOptions = ADtoDAL.GlobalSettingsManager?.ManagerOptionInstance;
            }

            // Guarantees non-null options and incident properties, so bindings to nested incident
            // settings never meet a null object.
            ManagerOptions = ManagerOptions ?? new ManagerOptions();

            ManagerOptions.IncidentExtendedPropsConfig =
                ManagerOptions.IncidentExtendedPropsConfig ?? new IncidentProperties();
        }

        /// <summary>
        /// Returns false without saving when the DAL, the global manager or the options are
        /// missing, and also returns false when the DAL reports a failed save.
        /// </summary>
        public bool SaveChangesToDb()
        {
            if (_dtoDAL == null ||
                ADtoDAL.GlobalSettingsManager == null ||
                ManagerOptions == null)
            {
                return false;
            }

            if (!_dtoDAL.SaveChangedGlobalSettingsToDb(ManagerOptions))
            {
                return false;
            }

            // On success the shared global manager points at this control's options, so later
            // readers of ManagerOptionInstance see the saved values.
            ADtoDAL.GlobalSettingsManager.ManagerOptionInstance = ManagerOptions;

            return true;
        }
        #endregion

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Both handlers report any user edit the same way and pass the originating control as
        /// sender.
        /// </summary>
        private void CheckBox_Clicked(object sender, RoutedEventArgs e)
        {
            ConfigurationChangedByUser(sender, EventArgs.Empty);
        }

        private void TextBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            ConfigurationChangedByUser(sender, EventArgs.Empty);
        }
    }
}
