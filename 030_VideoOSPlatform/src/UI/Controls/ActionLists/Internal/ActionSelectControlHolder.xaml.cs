/*
 * Hosts one select-type action in an action list, shown as a check box, an icon toggle button or a
 * switch toggle button. ContentDataTemplateConverter builds a resource key from the action's
 * appearance and this holder's ControlSize and returns the DataTemplate with that key.
 * ActionableElement returns the ToggleButton that FindDescendant locates under the holder.
 */
namespace VideoOS.Platform.UI.Controls.ActionLists.Internal
{
    using Automation.AutomationPeers;
    using Converters;
    using Extensions;
    using Markup;
    using System.Windows;
    using System.Windows.Automation.Peers;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;

    /// <summary>
    /// Interaction logic for ActionSelectControlHolder.xaml.
    /// </summary>
    internal partial class ActionSelectControlHolder : IActionControlHolder
    {
        /// <summary>
        /// A plain property with no change notification. The converter reads it when it runs and
        /// uses it as the size part of the template key.
        /// </summary>
        internal ActionsPresenter.ControlSizes ControlSize { get; set; }

        /// <summary>
        /// Standard control.
        /// </summary>
        public FrameworkElement ActionableElement => this.FindDescendant<ToggleButton>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionSelectControlHolder" /> class.
        /// </summary>
        public ActionSelectControlHolder()
        {
            // Loads the companion XAML that provides the resources the converter looks up.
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
            return new ActionControlHolderAutomationPeer(this);
        }

        //
        // ActionSelect
        //
        public static string CheckBoxExtraSmallDataTemplateName = "ActionSelectControlHolderCheckBoxExtraSmallDataTemplateName";
        /// <summary>
        /// These values match the keys the converter builds. For example, an appearance that
        /// formats as "CheckBox" with size Small gives "ActionSelectControlHolder" + "CheckBox" +
        /// "Small" + "DataTemplateName".
        /// </summary>
        public static string CheckBoxSmallDataTemplateName = "ActionSelectControlHolderCheckBoxSmallDataTemplateName";
        public static string CheckBoxMediumDataTemplateName = "ActionSelectControlHolderCheckBoxMediumDataTemplateName";
        public static string ToggleButtonIconExtraSmallDataTemplateName = "ActionSelectControlHolderToggleButtonIconExtraSmallDataTemplateName";
        public static string ToggleButtonIconSmallDataTemplateName = "ActionSelectControlHolderToggleButtonIconSmallDataTemplateName";
        public static string ToggleButtonIconMediumDataTemplateName = "ActionSelectControlHolderToggleButtonIconMediumDataTemplateName";
        public static string ToggleButtonSwitchExtraSmallDataTemplateName = "ActionSelectControlHolderToggleButtonSwitchExtraSmallDataTemplateName";
        public static string ToggleButtonSwitchSmallDataTemplateName = "ActionSelectControlHolderToggleButtonSwitchSmallDataTemplateName";
        public static string ToggleButtonSwitchMediumDataTemplateName = "ActionSelectControlHolderToggleButtonSwitchMediumDataTemplateName";

        /// <summary>
        /// Receives the holder and a VideoOSActionSelect appearance. Both values are turned into
        /// text with their default formatting to build the key.
        /// </summary>
        public static IMultiValueConverter ContentDataTemplateConverter { get; } =
            new LambdaConverter2<ActionSelectControlHolder, VideoOSActionSelect.Appearances>(
                (self, appearance) =>
                {
                    // Find the template based on appearance and control size
                    var name = string.Format("{0}{1}{2}DataTemplateName", 
                        "ActionSelectControlHolder", appearance, self.ControlSize);

                    // Throws if the key has no resource or if the resource is not a DataTemplate.
                    // Any new appearance or size therefore needs a matching template resource.
                    var element = (DataTemplate) self.FindResource(name);

                    return element;
                },
                name: "ContentDataTemplateConverter");
    }
}
