/*
 * Hosts the toggle element of an action entry and picks its look from a data template found by
 * resource key. The static converter joins the requested appearance and the holder's ControlSize
 * into a key and resolves it with FindResource, which searches the holder's own resources, then
 * its ancestors' resources, then the application's. ActionableElement then finds the ToggleButton
 * inside whatever template was applied.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using VideoOS.Platform.UI.Automation.AutomationPeers;
using VideoOS.Platform.UI.Converters;
using VideoOS.Platform.UI.Extensions;
using static VideoOS.Platform.UI.Controls.ActionLists.Internal.ActionsPresenter;

namespace VideoOS.Platform.UI.Controls.ActionLists.Internal
{
    /// <summary>
    /// Interaction logic for ActionToggleControlHolder.xaml
    /// 
    /// This control holds the actionable element. It knows which element is the actionable element.
    /// </summary>
    internal partial class ActionToggleControlHolder : IActionControlHolder
    {
        /// <summary>
        /// Read by the content converter as part of the resource key, so it must be set before the
        /// template binding is evaluated.
        /// </summary>
        internal ControlSizes ControlSize { get; set; }

        public ActionToggleControlHolder()
        {
            InitializeComponent();
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // Replaces the default WPF peer, so automation clients see this holder through the
            // shared action control holder peer.
            return new ActionControlHolderAutomationPeer(this);
        }

        /// <summary>
        /// Each value follows the key pattern the converter builds (class name, appearance, size,
        /// then DataTemplateName), so each must match a resource key declared in XAML.
        /// </summary>
        public static string CheckBoxExtraSmallDataTemplateName = "ActionToggleControlHolderCheckBoxExtraSmallDataTemplateName";
        public static string CheckBoxSmallDataTemplateName = "ActionToggleControlHolderCheckBoxSmallDataTemplateName";
        public static string CheckBoxMediumDataTemplateName = "ActionToggleControlHolderCheckBoxMediumDataTemplateName";
        public static string ToggleButtonIconExtraSmallDataTemplateName = "ActionToggleControlHolderToggleButtonIconExtraSmallDataTemplateName";
        public static string ToggleButtonIconSmallDataTemplateName = "ActionToggleControlHolderToggleButtonIconSmallDataTemplateName";
        public static string ToggleButtonIconMediumDataTemplateName = "ActionToggleControlHolderToggleButtonIconMediumDataTemplateName";
        public static string ToggleButtonSwitchExtraSmallDataTemplateName = "ActionToggleControlHolderToggleButtonSwitchExtraSmallDataTemplateName";
        public static string ToggleButtonSwitchSmallDataTemplateName = "ActionToggleControlHolderToggleButtonSwitchSmallDataTemplateName";
        public static string ToggleButtonSwitchMediumDataTemplateName = "ActionToggleControlHolderToggleButtonSwitchMediumDataTemplateName";

        public static IMultiValueConverter ContentDataTemplateConverter { get; } = new LambdaConverter2<ActionToggleControlHolder, VideoOSActionSelect.Appearances>(
                                                                                                      (self, appearance) =>
                                                                                                      {
                                                                                                          // For example, appearance ToggleButtonIcon with
                                                                                                          // ControlSize Small gives
                                                                                                          // ActionToggleControlHolderToggleButtonIconSmallDataTemplateName,
                                                                                                          // the value of
                                                                                                          // ToggleButtonIconSmallDataTemplateName.
                                                                                                          string fullName = $"{nameof(ActionToggleControlHolder)}{appearance}{self.ControlSize}DataTemplateName";
                                                                                                          // FindResource throws when no resource has this key,
                                                                                                          // and the cast throws if the resource is not a
                                                                                                          // DataTemplate, so each appearance and size
                                                                                                          // combination needs a matching template.
                                                                                                          DataTemplate actionControlIconTemplate = (DataTemplate)self.FindResource(fullName);
                                                                                                          return actionControlIconTemplate;
                                                                                                      }, nameof(ContentDataTemplateConverter));

        /// <remarks>
        /// Must be internal, or indirect through internal. Internal types should not have public members, see FxCop rule: 'Types that are not externally visible should not have public members'. Avoid declaring any new public members on internal types.
        /// </remarks>
        public FrameworkElement ActionableElement => this.FindDescendant<ToggleButton>();
    }
}
