/*
 * Builds one page of the options dialog for a single option group. The first call to
 * GetOptionsUserControl fetches the group's options from the option manager and wraps each visible
 * option in a setting model chosen by its runtime type. It then returns a grid with one or two
 * title columns, chosen by how many titles the first visible option has. TrySaveChanges hands
 * every loaded option, hidden ones included, back to the option manager. CloseOptionsUserControl
 * only marks the page as unloaded, so the next request fetches and wraps the options again.
 * OptionGridHelpTopic turns named topics into the int help id that ShowHelp passes on.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Managers.OptionManagers;
using VideoOS.RemoteClient.Application.UI.Settings.resources;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.UI.Settings
{
    /// <summary>
    /// Each topic reuses the matching help id, so a topic casts straight to the int
    /// help id. None (-1) is the default when no topic is given.
    /// </summary>
    public enum OptionGridHelpTopic
    {
        /// <summary>
        /// Cast to int this gives -1, which ShowHelp passes on unchanged when a page was built
        /// without a topic.
        /// </summary>
        None = -1,
        // The client's general, playback and system topics (HelpIdentifier, which stands nowhere) take the help ids of the
        // pages of the same meaning: application, timeline and advanced options.
        General = (int)Options.OptionGridHelpTopic.Application,
        /// <summary>
        /// Playback and System share their values with Timeline and Advanced below, so the enum
        /// holds duplicate values, and Enum.ToString on such a value may return either name.
        /// </summary>
        Playback = (int)Options.OptionGridHelpTopic.Timeline,
        System = (int)Options.OptionGridHelpTopic.Advanced,
        // The option groups' topics that the settings dialog names, with the help ids of the options dialog's
        // topics of the same names (UI.Options.OptionGridHelpTopic).
        Application = (int)Options.OptionGridHelpTopic.Application,
        Panes = (int)Options.OptionGridHelpTopic.Panes,
        Functions = (int)Options.OptionGridHelpTopic.Functions,
        Advanced = (int)Options.OptionGridHelpTopic.Advanced,
        Timeline = (int)Options.OptionGridHelpTopic.Timeline,
        Export = (int)Options.OptionGridHelpTopic.Export,
        // this build's own: the help's topic number is not in the tree
        SmartMap = 627,
        // this build's own: the help's topic number is not in the tree
        Search = 628,
    }

    /// <summary>
    /// One instance serves one option group and keeps the loaded options and their setting models
    /// for as long as its page stays open.
    /// </summary>
    public class OptionGridComponentModel : IOptionsPanelWPFComponent, IAutomationTestVisible, IComponentIdentity
    {
        private readonly VideoOS.Common.SharedComponent.Options.OptionGroup _optionGroup;
        [NotNull]
        private readonly IControllerManager _controllerManager;
        /// <summary>
        /// Set at the end of LoadOptions and cleared by CloseOptionsUserControl; while it is false,
        /// TrySaveChanges saves nothing.
        /// </summary>
        private bool _userControlInitialized;
        private int _helpId;
        /// <summary>
        /// Null until the first LoadOptions; each load replaces it with a new list.
        /// </summary>
        private IList<SettingModelBase> _optionSettings;
        /// <summary>
        /// Keyed by int, so the values come out in ascending key order, and that order decides
        /// which option ShowExtendedGrid looks at first; GetOptions may replace this with null,
        /// which the readers check.
        /// </summary>
        private SortedList<int, OptionBase> _options = new SortedList<int, OptionBase>();

        public OptionGridComponentModel([NotNull] IControllerManager controllerManager, OptionGroup optionGroup, int helpId)
        {
            controllerManager.NullCheck(nameof(controllerManager));

            // A fresh Guid for each instance, so two models built for the same group still have
            // different identities.
            Id = Guid.NewGuid();
            _controllerManager = controllerManager;
            _optionGroup       = optionGroup;
            _helpId            = helpId;
            // The automation id is the option group's enum name, for example the text of the group
            // value itself.
            AutomationId       = optionGroup.ToString();
        }

        /// <summary>
        /// Casts the topic straight to its int value, which is why every topic carries a help id.
        /// </summary>
        public OptionGridComponentModel([NotNull] IControllerManager controllerManager, OptionGroup optionGroup, OptionGridHelpTopic helpTopic )
            : this(controllerManager, optionGroup, (int)helpTopic)
        {
        }

        /// <summary>
        /// With no topic the help id becomes -1 through OptionGridHelpTopic.None.
        /// </summary>
        public OptionGridComponentModel([NotNull] IControllerManager controllerManager, OptionGroup optionGroup)
            : this(controllerManager, optionGroup, OptionGridHelpTopic.None)
        {
        }

        public Guid Id { get; private set; }
        public bool OptionsEnabled => true;
        public OptionGroup OptionsGroup => _optionGroup;
        /// <summary>
        /// Looked up again on every read rather than cached.
        /// </summary>
        public string OptionsTitle => OptionManager.GetOptionGroupDisplayTitle(_optionGroup);
        public string AutomationId { get; private set; }

        /// <summary>
        /// Loads the options once per open page, but builds a new control on every call; each
        /// control binds to this same model and its OptionSettings list.
        /// </summary>
        public UserControl GetOptionsUserControl()
        {
            if (!_userControlInitialized)
                LoadOptions();

            // Must run after LoadOptions, because ShowExtendedGrid reads the loaded _options.
            if (ShowExtendedGrid)
                return new OptionGridComponentTwoTitles(this, _controllerManager.ThemeController);
            else
                return new OptionGridComponentOneTitle(this, _controllerManager.ThemeController);
        }

        /// <summary>
        /// Reports success when there is nothing to save, and fails with a localized message only
        /// when the option manager's Save returns false.
        /// </summary>
        public bool TrySaveChanges(out string errorMessage)
        {
            bool sucess = true;
            errorMessage = string.Empty;
            // A page that was never opened, or a group with no options, counts as saved.
            if (!_userControlInitialized || _options == null)
                return sucess;

            // Passes all options of the group, including those hidden from the dialog, and not
            // only the wrapped ones.
            if (!_controllerManager.ApplicationController.OptionManager.Save(_options.Values, true))
            {
                sucess = false;
                errorMessage = Strings.OptionGridComponentSaveError;
            }

            return sucess;
        }

        /// <summary>
        /// Nothing is discarded here; the next GetOptionsUserControl calls LoadOptions again and
        /// rebuilds the setting models.
        /// </summary>
        public void CloseOptionsUserControl()
        {
            _userControlInitialized = false;
        }

        /// <summary>
        /// Always reports that help was shown, whatever ShowHelp does with the id.
        /// </summary>
        public bool ShowHelp()
        {
            ApplicationController.ShowHelp(_helpId);
            return true;
        }

        /// <summary>
        /// Null until the page is first loaded.
        /// </summary>
        public IList<SettingModelBase> OptionSettings => _optionSettings;

        /// <summary>
        /// True when the first visible option in key order has at least two display titles; for
        /// example {"Name","Detail"} gives true and {"Name"} gives false, and it is also false when
        /// there are no options or all of them are hidden.
        /// </summary>
        public bool ShowExtendedGrid
        {
            get
            {
                if ((_options != null) && (_options.Count > 0))
                {
                    OptionBase temp1 = null;
                    foreach (OptionBase optionBase1 in _options.Values)
                    {
                        if (!optionBase1.HideInOptionsDialog)
                        {
                            temp1 = optionBase1;
                            break;
                        }
                    }
                    if (temp1 != null)
                        return temp1.DisplayTitle.Length > 1;
                }
                return false;
            }
        }

        /// <summary>
        /// Read again on every access; visible only when the master server's options report a
        /// client profile, and the grid controls read it once to drop their follow-server column.
        /// </summary>
        public Visibility FollowServerVisibility => _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetMasterServerOptions().ClientProfile ? Visibility.Visible : Visibility.Collapsed;

        /// <summary>
        /// The type checks run in this order and the first match wins; a visible option of any
        /// other type gets no setting model and does not appear in the grid.
        /// </summary>
        private void LoadOptions()
        {
            _optionSettings = new List<SettingModelBase>();

            _options = _controllerManager.ApplicationController.OptionManager.GetOptions(_optionGroup);

            if ((_options != null) && (_options.Count > 0))
            {
                foreach (OptionBase option in _options.Values)
                {
                    if (!option.HideInOptionsDialog)
                    {
                        if (option is EnumOption enumOption)
                            OptionSettings.Add(new SettingModelEnum(enumOption));
                        else if (option is IntegerOption intOption)
                            OptionSettings.Add(new SettingModelInteger(intOption));
                        else if (option is StringOption stringOption)
                            OptionSettings.Add(new SettingModelString(stringOption));
                        else if (option is CustomTimeZoneOption timeZoneOption)
                            OptionSettings.Add(new SettingModelTimeZone(timeZoneOption));
                        else if (option is CustomOption customOption)
                            OptionSettings.Add(new SettingModelCustom(customOption));
                        else if (option is SecretStringOption secretStringOption)
                            OptionSettings.Add(new SettingModelSecretString(secretStringOption));
                    }
                }
            }

            // Set even when the group returned no options, so a later save goes through the null
            // and empty checks instead of loading again.
            _userControlInitialized = true;
        }
    }
}
