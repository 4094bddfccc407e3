/*
 * View model for the settings window. It builds the ordered list of settings pages from built-in
 * option groups, licensed plugins and platform plugin definitions, tracks which page is selected,
 * and persists the window size through the state manager. The window code picks a starting page
 * through the SelectComponent overloads before binding. The behavior calls SaveDialogState,
 * TrySaveChanges and Help during the window's life, and calls Close on unload to release plugin
 * panels and empty the list. Only the selected page is asked to save or show help.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VideoOS.CommonUtility.Plugin;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Util;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.RemoteClient.Application.Managers.StateManagers;
using VideoOS.RemoteClient.Application.DRARIVEL;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Primitives;
using VideoOS.Utilities.Validation;
using VideoOS.RemoteClient.Application.Managers;

namespace VideoOS.RemoteClient.Application.UI.Settings
{
    /// <summary>
    /// Settings dialog's viewmodel
    /// </summary>
    internal class SettingsDialogViewModel : ViewModelBase, IPersistableComponent
    {
        [NotNull]
        private readonly IControllerManager _controllerManager;

        [NotNull]
        private readonly IStateManager _stateManager;

        [NotNull]
        private readonly IServerConfiguration _serverConfiguration;

        /// <summary>
        /// Backing field for the selected page. Close sets it to null, and Help and TrySaveChanges
        /// dereference it directly, so both must run before Close.
        /// </summary>
        private IOptionsPanelWPFComponent _selectedComponent;
        private double _height;
        private double _width;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="controllerManager"></param>
        /// <param name="stateManager"></param>
        /// <param name="serverConfiguration"></param>
        public SettingsDialogViewModel([NotNull] IControllerManager controllerManager, [NotNull] IStateManager stateManager, [NotNull] IServerConfiguration serverConfiguration)
        {
            controllerManager.NullCheck(nameof(controllerManager));
            stateManager.NullCheck(nameof(stateManager));
            serverConfiguration.NullCheck(nameof(serverConfiguration));

            _controllerManager = controllerManager;
            _stateManager = stateManager;
            _serverConfiguration = serverConfiguration;

            // The saved dialog state supplies the starting Height and Width, so the last size
            // written by SaveDialogState is restored here.
            var dialogState = (DialogState)stateManager.GetState(StateTypes.SettingsDialogState);
            var windowSize = dialogState.WindowSize;

            Height = windowSize.Height;
            Width = windowSize.Width;

            LoadComponents();
            // At least one enabled page must be left at this point, since First throws
            // InvalidOperationException on an empty list; the window constructor may replace this
            // default selection right afterwards.
            _selectedComponent = Components.First();

            HelpCommand = new DelegateCommand(_ => Help());
            // The command parameter must be the Window to close; closing it raises Closing, where
            // the behavior attempts the save.
            CloseCommand = new DelegateCommand(window => ((Window)window).Close());
        }

        /// <summary>
        /// Components
        /// </summary>
        public ObservableCollection<IOptionsPanelWPFComponent> Components { get; set; }

        /// <summary>
        /// Gets or sets the selected component
        /// </summary>
        public IOptionsPanelWPFComponent SelectedComponent
        {
            get => _selectedComponent;
            set
            {
                // The outgoing page's user control is closed before the field changes; the null
                // check covers the state after Close.
                _selectedComponent?.CloseOptionsUserControl();
                SetProperty(ref _selectedComponent, value);
                // SelectedComponentUserControl has no field of its own, so its change is raised by
                // hand to make bindings call GetOptionsUserControl on the new page.
                OnPropertyChanged(nameof(SelectedComponentUserControl));
            }
        }

        /// <summary>
        /// Gets the selected component's UI
        /// </summary>
        public UserControl SelectedComponentUserControl => _selectedComponent?.GetOptionsUserControl();

        /// <summary>
        /// Gets the help command
        /// </summary>
        public DelegateCommand HelpCommand { get; }

        /// <summary>
        /// Gets the close command
        /// </summary>
        public DelegateCommand CloseCommand { get; }

        /// <summary>
        /// Gets or sets the height
        /// </summary>
        public double Height
        {
            get => _height;
            set => SetProperty(ref _height, value);
        }

        /// <summary>
        /// Gets or sets the width
        /// </summary>
        public double Width
        {
            get => _width;
            set => SetProperty(ref _width, value);
        }

        /// <summary>
        /// Set the selected component
        /// </summary>
        /// <param name="componentId"></param>
        public void SetSelectedComponent(System.Guid componentId)
        {
            // Skips the work when the id already matches, so the current page's control is not
            // closed and reopened; an unknown id leaves the selection unchanged.
            if (_selectedComponent == null || _selectedComponent.Id != componentId)
            {
                var component = Components.FirstOrDefault(c => c.Id == componentId);
                if (component != null)
                {
                    SelectedComponent = component;
                }
            }
        }

        /// <summary>
        /// Save the dialog state
        /// </summary>
        /// <param name="allowSaving">Allow save</param>
        public void SaveDialogState(bool allowSaving)
        {
            var dialogState = (DialogState)_stateManager.GetState(StateTypes.SettingsDialogState);

            // The size is built from Width then Height, the order System.Windows.Size expects; for
            // example, 800 wide by 600 high becomes Size(800, 600).
            dialogState.WindowSize = new System.Windows.Size(Width, Height);

            // With allowSaving true, SetState records a real change; with false, used right after
            // the first render, the size is stored while the state stays marked as not dirty.
            if (allowSaving)
            {
                _stateManager.SetState(dialogState);
            }
            else
            {
                _stateManager.SetStateAsNonDirty(dialogState);
            }
        }

        /// <summary>
        /// Select component
        /// </summary>
        /// <param name="optionGroup">Option group</param>
        public void SelectComponent(OptionGroup optionGroup)
        {
            // Only built-in option grid pages carry an OptionGroup, so plugin pages never match;
            // no match keeps the current selection.
            var component = Components.FirstOrDefault(c =>
                c is OptionGridComponentModel model && model.OptionsGroup == optionGroup);

            if (component != null)
            {
                SelectedComponent = component;
            }
        }

        /// <summary>
        /// Select component
        /// </summary>
        /// <param name="component">Component</param>
        public void SelectComponent(IOptionsPanelWPFComponent component)
        {
            // Using == on interface references compares identity, so the exact instance from
            // Components must be passed; an equal but different object is ignored.
            var selected = Components.FirstOrDefault(vc => vc == component);
            if (selected != null)
            {
                SelectedComponent = selected;
            }
        }

        /// <summary>
        /// Select component
        /// </summary>
        /// <param name="pluginId">Plugin Id</param>
        public void SelectComponent(System.Guid pluginId)
        {
            // Matches by the page Id, so plugin pages can be selected by their plugin Guid; if ids
            // repeat, the first match wins.
            var component = Components.FirstOrDefault(c => c.Id == pluginId);
            if (component != null)
            {
                SelectedComponent = component;
            }
        }

        /// <summary>
        /// Help
        /// </summary>
        public void Help()
        {
            // The selected page shows its own help when it can; a false return falls back to the
            // application-wide help.
            if (!_selectedComponent.ShowHelp())
            {
                ApplicationController.ShowHelp();
            }
        }

        /// <summary>
        /// Try save changes
        /// </summary>
        /// <param name="errorMessage"></param>
        public bool TrySaveChanges(out string errorMessage)
        {
            // Only the currently selected page is asked to save; its error message is passed
            // through to the caller unchanged.
            return _selectedComponent.TrySaveChanges(out errorMessage);
        }

        private bool IsSearchTabEnabled()
        {
            var option = _controllerManager.ApplicationController.OptionManager.GetOption(OptionId.SearchEnabled) as EnumOption;
            // Returns true only when the option exists as an EnumOption whose value is
            // OptionAvailable.Available; a missing option, or any other type or value, leaves out
            // the Search page.
            return option is { Value: OptionAvailable optionAvailable } && optionAvailable == OptionAvailable.Available;
        }

        private void LoadComponents()
        {
            // Built-in pages come first in this fixed order. Optional built-ins, then plugin
            // pages, then Advanced and Language are appended after them, and the final list keeps
            // this order.
            var entries = new List<IOptionsPanelWPFComponent>
            {
                new OptionGridComponentModel(_controllerManager, OptionGroup.Application, OptionGridHelpTopic.Application),
                new OptionGridComponentModel(_controllerManager, OptionGroup.Panes, OptionGridHelpTopic.Panes),
                new OptionGridComponentModel(_controllerManager, OptionGroup.Functions, OptionGridHelpTopic.Functions),
                new OptionGridComponentModel(_controllerManager, OptionGroup.Timeline, OptionGridHelpTopic.Timeline),
                new OptionGridComponentModel(_controllerManager, OptionGroup.Export, OptionGridHelpTopic.Export)
            };

            var masterServerOptions = _serverConfiguration.GetMasterServerOptions();
            // The Smart Map page is added only when the master server options enable it.
            if (masterServerOptions.SmartMap)
            {
                entries.Add(new OptionGridComponentModel(_controllerManager, OptionGroup.GisMap, OptionGridHelpTopic.SmartMap));
            }

            if (IsSearchTabEnabled())
            {
                entries.Add(new OptionGridComponentModel(_controllerManager, OptionGroup.Search, OptionGridHelpTopic.Search));
            }

            // Get plugins
            var optionDialogComponents = VideoOS.CommonUtility.Plugin.PluginManager.GetPluginsOfType(typeof(IOptionsPanelComponent), false);
            // Filter by plugin feature license
            var optionDialogComponentsFilteredByLicense = optionDialogComponents.Cast<object>().Where(lb => (lb as IExtensionPlugin) == null || ((IExtensionPlugin)lb).PluginLicenseOk).ToList();
            // Convert and add to list
            optionDialogComponentsFilteredByLicense.ForEach(p => entries.Add(new OptionDialogComponentWrapper(p as IOptionsPanelComponent)));


            // Get plugins
            var optionDialogComponentsV2 = VideoOS.CommonUtility.Plugin.PluginManager.GetPluginsOfType(typeof(IOptionsPanelWPFComponent), false);
            // Filter by plugin feature license
            var optionDialogComponentsV2FilteredByLicense = optionDialogComponentsV2.Cast<object>().Where(lb => (lb as IExtensionPlugin) == null || ((IExtensionPlugin)lb).PluginLicenseOk).ToList();
            // Convert and add to list
            optionDialogComponentsV2FilteredByLicense.ForEach(p => entries.Add(p as IOptionsPanelWPFComponent));


            // Platform plugins
            foreach (VideoOS.Platform.PluginDefinition pluginDefinition in VideoOS.Platform.Util.PluginManager.GetPluginDefinitions())
            {
                #region OptionsDialogPlugins
                // Each platform plugin definition contributes options-dialog plugins and
                // settings-panel plugins separately. Each kind is gated by the same feature-flag
                // check and skipped when its list is null.
                var optionsDialogPlugins = pluginDefinition.OptionsDialogPlugins;
                if (optionsDialogPlugins != null && ((SCEnvironmentManager)EnvironmentManager.Instance).CheckFeatureFlag(pluginDefinition))
                {
                    foreach (var optionsDialogPlugin in optionsDialogPlugins)
                    {
                        var pluginWrapper = new PlatformOptionsPanelPlugin(optionsDialogPlugin);
                        // Each wrapper is initialised as it is created, before it is wrapped for
                        // the list; Close later calls CloseOptionDialogPlugin on these same
                        // wrappers.
                        pluginWrapper.InitOptionDialogPlugin();

                        var optionsDialogComponent = new OptionDialogComponentWrapper(pluginWrapper);
                        entries.Add(optionsDialogComponent);
                    }
                }
                #endregion

                #region SettingsPanelPlugins
                var settingsPanelPlugins = pluginDefinition.SettingsPanelPlugins;
                if (settingsPanelPlugins != null && ((SCEnvironmentManager)EnvironmentManager.Instance).CheckFeatureFlag(pluginDefinition))
                {
                    foreach (var settingsPanelPlugin in settingsPanelPlugins)
                    {
                        var platformSettingsPanel = new PlatformSettingsPanel(settingsPanelPlugin);

                        entries.Add(platformSettingsPanel);
                    }
                }
                #endregion
            }
            // Advanced and Language are added last, so they end the list after every plugin page,
            // before disabled pages are removed.
            entries.Add(new OptionGridComponentModel(_controllerManager, OptionGroup.Advanced, OptionGridHelpTopic.Advanced));
            entries.Add(new LanguageOptionComponentViewModel());

            // Remove all disabled options
            entries.RemoveAll(c => !c.OptionsEnabled);

            // Set options
            Components = new ObservableCollection<IOptionsPanelWPFComponent>();
            // Pages whose OptionsEnabled is false have already been removed, so disabled pages
            // never reach Components and never become the default first selection.
            entries.ForEach(c => Components.Add(c));
        }

        /// <summary>
        /// Close
        /// </summary>
        public void Close()
        {
            // Platform settings panels and wrapped platform options-dialog plugins get an explicit
            // close; other pages are released only by clearing the list.
            Components.OfType<PlatformSettingsPanel>().ForEach(c => c.Close());

            Components.OfType<OptionDialogComponentWrapper>().ForEach(c => {
                if (c.GetOptionsDialogComponent() is PlatformOptionsPanelPlugin platformSettingsPanel)
                {
                    platformSettingsPanel.CloseOptionDialogPlugin();
                }
            });

            // The selected page's control is closed, then the field is cleared, so a later
            // SelectedComponent set does not close it twice.
            _selectedComponent.CloseOptionsUserControl();
            _selectedComponent = null;

            Components.Clear();
            // After this Components is null, so SetSelectedComponent and the SelectComponent
            // overloads must not be called on a closed view model.
            Components = null;
        }
    }
}
