/*
 * Code-behind for the settings window. Each public constructor names the page to open first in its
 * own way. All of them chain into one private constructor, which builds the view model, applies
 * the chosen selection to it, and only then binds it and loads the XAML.
 */
using System.Windows;
using Microsoft.Xaml.Behaviors;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.UI.Settings
{
    /// <summary>
    /// Settings dialog
    /// </summary>
    public partial class SettingsDialog : Window
    {
        /// <summary>
        /// Settings dialog
        /// </summary>
        /// <param name="controllerManager"></param>
        public SettingsDialog([NotNull] IControllerManager controllerManager) : this(controllerManager, (System.Action<SettingsDialogViewModel>)null)
        {
            
        }

        /// <summary>
        /// Settings dialog
        /// </summary>
        /// <param name="controllerManager"></param>
        /// <param name="selectedOptionGroup"></param>
        public SettingsDialog([NotNull] IControllerManager controllerManager, VideoOS.Common.SharedComponent.Options.OptionGroup selectedOptionGroup) : this(controllerManager, viewModel => viewModel.SelectComponent(selectedOptionGroup))
        {
            
        }

        /// <summary>
        /// Settings dialog
        /// </summary>
        /// <param name="controllerManager"></param>
        /// <param name="selectedComponent"></param>
        public SettingsDialog([NotNull] IControllerManager controllerManager, IOptionsPanelWPFComponent selectedComponent): this(controllerManager, viewModel => viewModel.SelectComponent(selectedComponent))
        {
            
        }

        /// <summary>
        /// Settings dialog
        /// </summary>
        /// <param name="controllerManager"></param>
        /// <param name="pluginId"></param>
        public SettingsDialog([NotNull] IControllerManager controllerManager, System.Guid pluginId) : this(controllerManager, viewModel => viewModel.SelectComponent(pluginId))
        {
            
        }

        /// <summary>
        /// The selectComponent delegate may be null, as the first public constructor passes; the
        /// view model then keeps its default selection, which is the first loaded component.
        /// </summary>
        private SettingsDialog(IControllerManager controllerManager, System.Action<SettingsDialogViewModel> selectComponent)
        {
            FlowDirection = LanguageControl.SelectedFlowDirection;
            Owner = System.Windows.Application.Current.MainWindow;

            var vm = new SettingsDialogViewModel(controllerManager, controllerManager.ApplicationController.StateManager, controllerManager.ApplicationController.SystemInformation.ServerConfiguration);
            // Selection runs before DataContext is set, so the window's bindings first see the
            // requested page rather than switching away from the default one.
            selectComponent?.Invoke(vm);

            DataContext = vm;
            // InitializeComponent comes after DataContext is assigned, so the XAML is built
            // against a view model that already holds its components, size and selection.
            InitializeComponent();
        }
    }

}
