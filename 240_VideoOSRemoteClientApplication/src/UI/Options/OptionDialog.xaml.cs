/*
 * Hosts the options window: a list box with one page per option component, and a presenter that
 * shows the selected page's user control. On load, _optionDialogComponents is built in a fixed
 * order: built-in option grids, licensed plugin components of both interfaces, option groups
 * resolved from the container, platform plugin options, then Advanced and Language. One list box
 * item is then created per component, tagged with it. OK asks each component to save and keeps the
 * window open on the first failure, selecting that page. Closing stores the window size and closes
 * each component's user control.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.DRARIVEL;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.RemoteClient.Application.Helpers;
using VideoOS.RemoteClient.Application.Instrumentation;
using VideoOS.CommonUtility.Plugin;
using VideoOS.UI.Common.Managers;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.Platform.Client;
using VideoOS.Platform.Util;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.Options
{
    /// <summary>
    /// Interaction logic for OptionWindow.xaml
    /// </summary>
    public partial class OptionDialog : Window
    {
        /// <summary>
        /// Kept from the constructor and handed to every option grid model created when the window
        /// loads.
        /// </summary>
        ControllerManager _controllerManager;

        /// <summary>
        /// Page to preselect when a constructor supplied one; when set, SelectIOptionComponent uses
        /// it instead of _defaultSelectedOptionGroup.
        /// </summary>
        IOptionsDialogWPFComponent _defaultSelectedOptionsDialogComponent = null;
        /// <summary>
        /// Group preselected when no component is given; Application unless a constructor overrides
        /// it.
        /// </summary>
        VideoOS.Common.SharedComponent.Options.OptionGroup _defaultSelectedOptionGroup = VideoOS.Common.SharedComponent.Options.OptionGroup.Application;
        /// <summary>
        /// Component whose user control is on screen, so selecting the same page again does not
        /// rebuild or re-theme it.
        /// </summary>
        IOptionsDialogWPFComponent _selectedOptionsDialogComponent = null;

        public OptionDialog(ControllerManager controllerManager, IOptionsDialogComponent defaultSelection)
            : this(controllerManager)
        {
            // This wrapper is a new instance that never appears in the list, so
            // SelectIOptionComponent unwraps it and compares the wrapped component by reference
            // instead.
            _defaultSelectedOptionsDialogComponent = new OptionDialogComponentWrapper(defaultSelection);
        }

        /// <summary>
        /// Matched by reference against list item tags, so only the same instance the plugin
        /// manager returned on load will be preselected.
        /// </summary>
        public OptionDialog(ControllerManager controllerManager, IOptionsDialogWPFComponent defaultSelection)
            : this(controllerManager)
        {
            _defaultSelectedOptionsDialogComponent = defaultSelection;
        }

        /// <summary>
        /// Preselects the first built-in or container grid page whose OptionsGroup equals this
        /// group.
        /// </summary>
        public OptionDialog(ControllerManager controllerManager, VideoOS.Common.SharedComponent.Options.OptionGroup defaultSelection)
            : this(controllerManager)
        {
            _defaultSelectedOptionGroup = defaultSelection;
        }

        /// <summary>
        /// All pages in list box order: entry i is the Tag of list item i, which Button_OK relies
        /// on when it turns a failed save into a selected index.
        /// </summary>
        List<IOptionsDialogWPFComponent> _optionDialogComponents = new List<IOptionsDialogWPFComponent>();

        /// <summary>
        /// The other constructors chain here first and set their preselection afterwards.
        /// </summary>
        public OptionDialog(ControllerManager controllerManager)
        {
            InitializeComponent();
            Application.ControllerManager.ThemeController.AddWpfControl(this, false);
            // Runs after InitializeComponent so a stored size overrides the size from the markup.
            LoadWindowStates();
            _controllerManager = controllerManager;
            Owner = System.Windows.Application.Current.MainWindow;
        }

        /// <summary>
        /// Builds the page list and list box only when the window loads, then preselects a page,
        /// which in turn shows that page's user control.
        /// </summary>
        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            _optionDialogComponents.Add(new OptionGridComponentModel(_controllerManager, VideoOS.Common.SharedComponent.Options.OptionGroup.Application, OptionGridHelpTopic.Application));
            _optionDialogComponents.Add(new OptionGridComponentModel(_controllerManager, VideoOS.Common.SharedComponent.Options.OptionGroup.Panes, OptionGridHelpTopic.Panes));
            _optionDialogComponents.Add(new OptionGridComponentModel(_controllerManager, VideoOS.Common.SharedComponent.Options.OptionGroup.Functions, OptionGridHelpTopic.Functions));
            _optionDialogComponents.Add(new OptionGridComponentModel(_controllerManager, VideoOS.Common.SharedComponent.Options.OptionGroup.Timeline, OptionGridHelpTopic.Timeline));
            _optionDialogComponents.Add(new OptionGridComponentModel(_controllerManager, VideoOS.Common.SharedComponent.Options.OptionGroup.Export, OptionGridHelpTopic.Export));

            // Components that do not implement IExtensionPlugin are always added; those that do
            // are added only when their license check passes.
            foreach (IOptionsDialogComponent optionsDialogComponent in VideoOS.CommonUtility.Plugin.PluginManager.GetPluginsOfType(typeof(IOptionsDialogComponent), false))
            {
                IExtensionPlugin extensionPlugin = optionsDialogComponent as IExtensionPlugin;
                if (extensionPlugin == null || extensionPlugin.PluginLicenseOk)
                {
                    _optionDialogComponents.Add(new OptionDialogComponentWrapper(optionsDialogComponent));
                }
            }

            // Normal - for WPF - implementations:
            foreach (IOptionsDialogWPFComponent optionsDialogWPFComponent in VideoOS.CommonUtility.Plugin.PluginManager.GetPluginsOfType(typeof(IOptionsDialogWPFComponent), false))
            {
                IExtensionPlugin extensionPlugin = optionsDialogWPFComponent as IExtensionPlugin;
                if (extensionPlugin == null || extensionPlugin.PluginLicenseOk)
                {
                    _optionDialogComponents.Add(optionsDialogWPFComponent);
                }
            }

            // Each registered IOptionGroup becomes a grid page built from its Id and HelpId,
            // placed after the plugin pages.
            TinyIoC.TinyIoCContainer.Current.ResolveAll<IOptionGroup>().ForEach(p => _optionDialogComponents.Add(new OptionGridComponentModel(_controllerManager, p.Id, p.HelpId)));

            foreach (VideoOS.Platform.PluginDefinition pluginDefinition in VideoOS.Platform.Util.PluginManager.GetPluginDefinitions())
            {
                List<OptionsDialogPlugin> optionsDialogPluginList = pluginDefinition.OptionsDialogPlugins;
                // Plugin definitions with option dialog plugins are added only when the feature
                // flag check passes; each one is wrapped twice to fit the WPF component interface.
                if (optionsDialogPluginList != null && ((DRARIVEL.Manager.SCEnvironmentManager)VideoOS.Platform.EnvironmentManager.Instance).CheckFeatureFlag(pluginDefinition))
                {
                    foreach (OptionsDialogPlugin optionsDialogPlugin in optionsDialogPluginList)
                    {
                        _optionDialogComponents.Add(new OptionDialogComponentWrapper(new PlatformOptionsDialogPlugin(optionsDialogPlugin)));
                    }
                }
            }

            // Advanced and Language are added after all plugin and container pages, so they are
            // the last two items.
            _optionDialogComponents.Add(new OptionGridComponentModel(_controllerManager, VideoOS.Common.SharedComponent.Options.OptionGroup.Advanced, OptionGridHelpTopic.Advanced));
            _optionDialogComponents.Add(new LanguageOptionComponent());

            foreach (IOptionsDialogWPFComponent optionDialogComponent in _optionDialogComponents)
            {
                ListBoxItem listBoxItem = new ListBoxItem();
                listBoxItem.Content = optionDialogComponent.OptionsTitle;
                listBoxItem.Tag = optionDialogComponent;
                // A page reporting OptionsEnabled false stays in the list but the user cannot pick
                // it.
                listBoxItem.IsEnabled = optionDialogComponent.OptionsEnabled;
                _listBox.Items.Add(listBoxItem);
            }

            // Needs the list box items to exist, since preselection searches them by index.
            SelectIOptionComponent();
        }

        /// <summary>
        /// Runs on every close, including the one OK starts after a successful save, and persists
        /// the current size before each component releases its user control.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            SaveStates(true);

            foreach (IOptionsDialogWPFComponent optionDialogComponent in _optionDialogComponents)
            {
                optionDialogComponent.CloseOptionsUserControl();
            }
        }

        /// <summary>
        /// Saves every page, not just the visible one, and shows a wait cursor that the finally
        /// block puts back however the method exits.
        /// </summary>
        private void Button_OK(object sender, RoutedEventArgs e)
        {
            System.Windows.Input.Cursor overrideCursor = System.Windows.Input.Mouse.OverrideCursor;
            try
            {
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

                // List indices of pages whose save returned false; a page that fails does not stop
                // later pages from saving.
                List<int> savedFailed = new List<int>();

                int listBoxItemCount = 0;
                foreach (IOptionsDialogWPFComponent optionDialogComponent in _optionDialogComponents)
                {
                    if (!optionDialogComponent.SaveOptionsChanges())
                    {
                        savedFailed.Add(listBoxItemCount);
                    }
                    ++listBoxItemCount;
                }

                if (savedFailed.Count > 0)
                {
                    // Only the first failing page is reported; setting SelectedIndex raises
                    // SelectionChanged, which shows that page before its error is handled.
                    _listBox.SelectedIndex = savedFailed[0];
                    IOptionsDialogWPFComponent optionsDialogWPFComponent = (_listBox.SelectedItem as ListBoxItem).Tag as IOptionsDialogWPFComponent;
                    if (optionsDialogWPFComponent != null)
                    {
                        // Puts the normal cursor back before any message box appears.
                        System.Windows.Input.Mouse.OverrideCursor = overrideCursor;

                        String errorMessage;
                        // The component may handle the error itself; when it returns false, a
                        // generic warning names the page title and its message.
                        if (!optionsDialogWPFComponent.ManageOptionsSaveError(out errorMessage))
                        {
                            if (errorMessage == null)
                            {
                                errorMessage = String.Empty;
                            }
                            VideoOS.UI.Common.WPF.Utils.MessageBox.WpfMessageBox.Show(this,
                                                              String.Format(Options.resources.Strings.OptionsDialogSaveFailedErrorMessage, optionsDialogWPFComponent.OptionsTitle, errorMessage),
                                                              Options.resources.Strings.OptionsDialogSaveFailedErrorMessageTitle,
                                                              VideoOS.UI.Common.WPF.Utils.MessageBox.WpfMessageBoxButton.OK,
                                                              VideoOS.Common.Definition.WpfMessageBoxImage.Warning);
                        }
                    }
                }
                else
                {
                    // Closing only after every page saved keeps the window open for correction
                    // otherwise.
                    Close();
                }
            }
            finally
            {
                System.Windows.Input.Mouse.OverrideCursor = overrideCursor;
            }
        }

        /// <summary>
        /// Shows the selected page's help if it has its own, else the general help at topic 0 in
        /// the selected language.
        /// </summary>
        private void Button_Help(object sender, RoutedEventArgs e)
        {
            if (!HandleHelp())
            {
                global::VideoOS.UI.Common.Forms.OnlineHelp.ShowHelp(0, null, LanguageControl.SelectedLanguage.Name);
            }
        }

        /// <summary>
        /// Marks the command handled only when the default help was shown; when the page showed its
        /// own help, Handled is left false.
        /// </summary>
        private void CommandBinding_ExecutedHelp(object sender, ExecutedRoutedEventArgs e)
        {
            if (!HandleHelp())
            {
                //If the current IOptionDialogWPFComponent item didn't handle the help, the default handling is used.
                VideoOS.UI.Common.Forms.OnlineHelp.ShowHelp(0, null, LanguageControl.SelectedLanguage.Name);
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Loads the selected page's user control into the presenter; if the control is null, the
        /// previous page and _selectedOptionsDialogComponent stay as they were.
        /// </summary>
        private void _listBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Guards the cast below, including when the selection is cleared and SelectedItem is
            // null.
            if (_listBox.Items.Count > 0 && _listBox.SelectedItem != null)
            {
                IOptionsDialogWPFComponent optionsDialogWPFComponent = (_listBox.SelectedItem as ListBoxItem).Tag as IOptionsDialogWPFComponent;
                if (optionsDialogWPFComponent != null)
                {
                    if (_selectedOptionsDialogComponent != null && ReferenceEquals(_selectedOptionsDialogComponent, optionsDialogWPFComponent))
                    {
                        return;
                    }
                    System.Windows.Controls.UserControl userControl = optionsDialogWPFComponent.GetOptionsUserControl();
                    if (userControl != null)
                    {
                        // Theming is applied before the control is shown, once per switch to a new
                        // page.
                        Application.ControllerManager.ThemeController.AddWpfControl(userControl, false);
                        _optionDialogComponentPresenter.Content = userControl;
                        _selectedOptionsDialogComponent = optionsDialogWPFComponent;
                    }
                }
            }
        }

        #region Help handling

        /// <summary>
        /// Returns true only when a page is selected and that page reports it showed its own help.
        /// </summary>
        private bool HandleHelp()
        {
            bool returnValue = false;
            // With the selection cleared there is no page, and the default help is shown.
            IOptionsDialogWPFComponent optionsDialogWPFComponent = (_listBox.SelectedItem as ListBoxItem)?.Tag as IOptionsDialogWPFComponent;
            if (optionsDialogWPFComponent != null)
            {
                returnValue = optionsDialogWPFComponent.ShowHelp();
            }
            return returnValue;
        }

        #endregion Help handling

        #region Preselect specified tab handling

        /// <summary>
        /// Picks the starting page; offset stays 0, the first item, when nothing matches. With a
        /// group, the loop has no break, so the last matching item wins; for Timeline with only
        /// built-in grids matching, the result is index 3, after Application, Panes and Functions.
        /// </summary>
        private void SelectIOptionComponent()
        {
            int offset = 0;
            if (_listBox.Items != null)
            {
                if (_defaultSelectedOptionsDialogComponent != null)
                {
                    IOptionsDialogComponent searchIOptionsDialogComponent = null;
                    OptionDialogComponentWrapper optionDialogComponentWrapper = _defaultSelectedOptionsDialogComponent as OptionDialogComponentWrapper;
                    if (optionDialogComponentWrapper != null)
                    {
                        // A wrapped default is searched by the component inside it, because
                        // wrappers created on load are different instances.
                        searchIOptionsDialogComponent = optionDialogComponentWrapper.GetOptionsDialogComponent();
                    }
                    for (int itemNumber = 0; itemNumber < _listBox.Items.Count; ++itemNumber)
                    {
                        ListBoxItem listBoxItem = _listBox.Items[itemNumber] as ListBoxItem;
                        // While searching a wrapped component, each item either matches and breaks
                        // or is skipped, so the direct tag comparison below runs only for an
                        // unwrapped default.
                        if (searchIOptionsDialogComponent != null)
                        {
                            OptionDialogComponentWrapper optionDialogComponentWrapper2 = listBoxItem.Tag as OptionDialogComponentWrapper;
                            if (optionDialogComponentWrapper2 == null)
                            {
                                continue;
                            }
                            IOptionsDialogComponent iOptionsDialogComponent = optionDialogComponentWrapper2.GetOptionsDialogComponent();
                            if (!ReferenceEquals(iOptionsDialogComponent, searchIOptionsDialogComponent))
                            {
                                continue;
                            }
                            offset = itemNumber;
                            break;
                        }
                        if (ReferenceEquals(listBoxItem.Tag, _defaultSelectedOptionsDialogComponent))
                        {
                            offset = itemNumber;
                            break;
                        }
                    }
                }
                else
                {
                    for(int itemNumber = 0; itemNumber < _listBox.Items.Count; ++itemNumber)
                    {
                        ListBoxItem listBoxItem = _listBox.Items[itemNumber] as ListBoxItem;
                        OptionGridComponentModel optionGridComponentModel = listBoxItem.Tag as OptionGridComponentModel;
                        if (optionGridComponentModel != null && optionGridComponentModel.OptionsGroup == _defaultSelectedOptionGroup)
                        {
                            offset = itemNumber;
                        }
                    }
                }
            }
            // Setting the index raises SelectionChanged, which puts the chosen page on screen.
            _listBox.SelectedIndex = offset;
        }

        #endregion PRselect specified tab handling

        #region State handling

        /// <summary>
        /// A stored width or height of 0 counts as no stored size, and the markup size is kept;
        /// stored values are truncated, so 812.6 becomes 812.
        /// </summary>
        private void LoadWindowStates()
        {
            DialogState state = Application.ControllerManager.ApplicationController.StateManager.GetState(StateTypes.OptionDialogState) as DialogState;
            if (state != null)
            {
                if (state.WindowSize.Height != 0 && state.WindowSize.Width != 0)
                {
                    Width = (int)state.WindowSize.Width;
                    Height = (int)state.WindowSize.Height;
                }
            }
        }

        /// <summary>
        /// Writes the current rendered size into the stored state. With allowSaving true the state
        /// is set normally; with false it is updated but marked as not dirty.
        /// </summary>
        private void SaveStates(bool allowSaving)
        {
            var stateManager = Application.ControllerManager.ApplicationController.StateManager;
            DialogState state = stateManager.GetState(StateTypes.OptionDialogState) as DialogState;
            if (state != null)
            {
                state.WindowSize = new System.Windows.Size(ActualWidth, ActualHeight);

                if (allowSaving)
                    stateManager.SetState(state);
                else
                    stateManager.SetStateAsNonDirty(state);
            }
        }

        /// <summary>
        /// Records the first rendered size without marking the state dirty, so only Window_Closing
        /// sets it as a change.
        /// </summary>
        private void Window_ContentRendered(object sender, System.EventArgs e)
        {
            SaveStates(false);
        }

        #endregion State handling
    }
}
