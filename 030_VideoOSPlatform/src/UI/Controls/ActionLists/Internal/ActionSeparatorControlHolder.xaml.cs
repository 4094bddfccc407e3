/*
 * Hosts a separator between actions in an action list. Unlike the hold and select holders, its
 * ControlSize is a dependency property with a default of ExtraSmall, so it can be bound or styled
 * and reports its changes.
 */
namespace VideoOS.Platform.UI.Controls.ActionLists.Internal
{
    using Automation.AutomationPeers;
    using Markup;
    using System.Windows;
    using System.Windows.Automation.Peers;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for ActionSeparatorControlHolder.xaml.
    /// </summary>
    internal partial class ActionSeparatorControlHolder
    {
        /// <summary>
        /// The control size dependency property.
        /// </summary>
        internal static readonly DependencyProperty ControlSizeProperty = DependencyProperty.Register("ControlSize", typeof(ActionsPresenter.ControlSizes), typeof(ActionSeparatorControlHolder), new PropertyMetadata(ActionsPresenter.ControlSizes.ExtraSmall));

        /// <summary>
        /// This wrapper only reads and writes ControlSizeProperty. Bindings and styles set the
        /// dependency property directly and do not go through this wrapper.
        /// </summary>
        internal ActionsPresenter.ControlSizes ControlSize
        {
            get
            {
                return (ActionsPresenter.ControlSizes)this.GetValue(ControlSizeProperty);
            }
            set
            {
                this.SetValue(ControlSizeProperty, value);
            }
        }

        public ActionSeparatorControlHolder()
        {
            // Loads the companion XAML for the separator.
            this.InitializeComponent();
        }

        /// <summary>
        /// Creates an AutomationPeer for the holder.
        /// </summary>
        /// <returns>
        /// A new <see cref="ActionControlHolderAutomationPeer" />.
        /// </returns>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // Uses the same peer type as the other holders, built around the separator holder
            // itself.
            return new ActionControlHolderAutomationPeer(this);
        }
    }
}
