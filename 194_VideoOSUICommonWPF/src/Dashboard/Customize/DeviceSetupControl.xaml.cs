using System.Windows;
using System.Windows.Controls;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.UI.Common.WPF.Dashboard.Customize
{
    /// <summary>
    /// Interaction logic for DeviceSetupControl.xaml
    /// </summary>
    public partial class DeviceSetupControl : UserControl
    {
        public DeviceSetupControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Hands the closed drop-down to the view model's DropDownClosedCommand, which re-applies an entry that needs
        /// picking.
        /// </summary>
        private void TopBox_DropDownClosed(object sender, System.EventArgs e)
        {
            (DataContext as IDeviceSetupControlViewModel)?.DropDownClosedCommand?.Execute(TopBox);
        }
    }

    /// <summary>
    /// Uses one template for the item shown in the closed ComboBox and another for entries in the
    /// open drop-down list.
    /// </summary>
    class ComboTemplateSelector : Utils.MvvmHelpers.DataTemplateSelector
    {
        public DataTemplate CollapsedTemplate { get; set; }
        public DataTemplate ExpandedTemplate { get; set; }
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            ContentPresenter presenter = (ContentPresenter)container;
            // The selected item's presenter has the ComboBox as templated parent; drop-down items
            // do not.
            return (presenter.TemplatedParent is ComboBox) ? CollapsedTemplate : ExpandedTemplate;
        }
    }
}
