/*
 * Hosts the investigations list. After its template is applied, it attaches a multi-selection
 * behavior to the list box and binds the behavior's selected items one-way to
 * SelectedInvestigations on the data context.
 */
using System.Windows.Controls;
using VideoOS.Mobile.UI.Behaviors;
using System.Windows.Interactivity;
using System.Windows.Data;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.InvestigationsControls.InvestigationsList
{
    /// <summary>
    /// Interaction logic for InvestigationsListView.xaml
    /// </summary>
    public partial class InvestigationsListView : UserControl
    {
        /// <summary>
        /// Default c'tor
        /// </summary>
        public InvestigationsListView()
        {
            InitializeComponent();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            var multiSelectionBehavior = new MultiSelectionBehavior();
            // The source is the DataContext object present at this moment, so a later DataContext
            // change does not move this binding.
            var selectedItemsBinding = new Binding("SelectedInvestigations") { Source = this.DataContext, Mode = BindingMode.OneWay };
            BindingOperations.SetBinding(multiSelectionBehavior, MultiSelectionBehavior.SelectedItemsProperty, selectedItemsBinding);
            Interaction.GetBehaviors(InvestigationsListBox)?.Add(multiSelectionBehavior);
        }
    }
}
