/*
 * Hosts one hold-type action in an action list. The button's pressed state is copied to the bound
 * VideoOSActionHold's IsHeld property, so the action counts as held only while the button is
 * pressed. ContentDataTemplateConverter picks the button's look: it builds a resource key from the
 * action's appearance and this holder's ControlSize, then looks up the matching DataTemplate.
 * ActionableElement returns the Button that FindDescendant locates under the holder, so it depends
 * on the content that template produced.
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
    using System.Windows.Data;

    /// <summary>
    /// Interaction logic for ActionHoldControlHolder.xaml.
    /// </summary>
    internal partial class ActionHoldControlHolder : IActionControlHolder
    {
        /// <summary>
        /// A plain property with no change notification. The converter reads its value each time it
        /// runs and uses it as the size part of the template key, matching the ExtraSmall, Small
        /// and Medium parts of the names below.
        /// </summary>
        internal ActionsPresenter.ControlSizes ControlSize { get; set; }

        /// <summary>
        /// Standard control.
        /// </summary>
        public FrameworkElement ActionableElement => this.FindDescendant<Button>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionHoldControlHolder" /> class.
        /// </summary>
        public ActionHoldControlHolder()
        {
            // Loads the companion XAML. The converter and ActionableElement both work on the
            // element tree and resources that this call creates.
            this.InitializeComponent();
        }

        /// <summary>
        /// Both casts assume the sender is a VideoOSButtonBase whose DataContext is a
        /// VideoOSActionHold; any other type throws InvalidCastException. Pressing sets IsHeld to
        /// true and releasing sets it back to false, so the two values stay in step.
        /// </summary>
        private void ActionControl_OnIsPressedChanged(object sender, RoutedEventArgs e)
        {
            VideoOSButtonBase actionControl = (VideoOSButtonBase)sender;
            ((VideoOSActionHold)actionControl.DataContext).IsHeld = actionControl.IsPressed;
        }

        /// <summary>
        /// Creates an AutomationPeer for the holder.
        /// </summary>
        /// <returns>
        /// A new <see cref="ActionControlHolderAutomationPeer" />.
        /// </returns>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // The peer is built around the holder itself, not around the inner button.
            return new ActionControlHolderAutomationPeer(this);
        }

        //
        // ActionHold
        //
        public static string ButtonPrimaryExtraSmallDataTemplateName = "ActionHoldControlHolderButtonPrimaryExtraSmallDataTemplateName";
        /// <summary>
        /// Each value follows the key pattern the converter builds. For example, an appearance that
        /// formats as "ButtonPrimary" with size Small gives "ActionHoldControlHolder" +
        /// "ButtonPrimary" + "Small" + "DataTemplateName", which is this field's value.
        /// </summary>
        public static string ButtonPrimarySmallDataTemplateName = "ActionHoldControlHolderButtonPrimarySmallDataTemplateName";
        public static string ButtonPrimaryMediumDataTemplateName = "ActionHoldControlHolderButtonPrimaryMediumDataTemplateName";
        public static string ButtonSecondaryExtraSmallDataTemplateName = "ActionHoldControlHolderButtonSecondaryExtraSmallDataTemplateName";
        public static string ButtonSecondarySmallDataTemplateName = "ActionHoldControlHolderButtonSecondarySmallDataTemplateName";
        public static string ButtonSecondaryMediumDataTemplateName = "ActionHoldControlHolderButtonSecondaryMediumDataTemplateName";
        public static string ButtonTertiaryExtraSmallDataTemplateName = "ActionHoldControlHolderButtonTertiaryExtraSmallDataTemplateName";
        public static string ButtonTertiarySmallDataTemplateName = "ActionHoldControlHolderButtonTertiarySmallDataTemplateName";
        public static string ButtonTertiaryMediumDataTemplateName = "ActionHoldControlHolderButtonTertiaryMediumDataTemplateName";
        public static string ButtonTransparentExtraSmallDataTemplateName = "ActionHoldControlHolderButtonTransparentExtraSmallDataTemplateName";
        public static string ButtonTransparentSmallDataTemplateName = "ActionHoldControlHolderButtonTransparentSmallDataTemplateName";
        public static string ButtonTransparentMediumDataTemplateName = "ActionHoldControlHolderButtonTransparentMediumDataTemplateName";
        public static string ButtonTextExtraSmallDataTemplateName = "ActionHoldControlHolderButtonTextExtraSmallDataTemplateName";
        public static string ButtonTextSmallDataTemplateName = "ActionHoldControlHolderButtonTextSmallDataTemplateName";
        public static string ButtonTextMediumDataTemplateName = "ActionHoldControlHolderButtonTextMediumDataTemplateName";
        public static string ButtonHyperlinkExtraSmallDataTemplateName = "ActionHoldControlHolderButtonHyperlinkExtraSmallDataTemplateName";
        public static string ButtonHyperlinkSmallDataTemplateName = "ActionHoldControlHolderButtonHyperlinkSmallDataTemplateName";
        public static string ButtonHyperlinkMediumDataTemplateName = "ActionHoldControlHolderButtonHyperlinkMediumDataTemplateName";
        public static string ButtonAccentExtraSmallDataTemplateName = "ActionHoldControlHolderButtonAccentExtraSmallDataTemplateName";
        public static string ButtonAccentSmallDataTemplateName = "ActionHoldControlHolderButtonAccentSmallDataTemplateName";
        public static string ButtonAccentMediumDataTemplateName = "ActionHoldControlHolderButtonAccentMediumDataTemplateName";

        /// <summary>
        /// A two-input converter that receives the holder itself and the action's appearance, and
        /// returns the DataTemplate to use for the content.
        /// </summary>
        public static IMultiValueConverter ContentDataTemplateConverter { get; } =
            new LambdaConverter2<ActionHoldControlHolder, VideoOSActionHold.Appearances>(
                (self, appearance) =>
                {
                    // Find the template based on appearance and control size
                    var name = string.Format("{0}{1}{2}DataTemplateName", 
                        "ActionHoldControlHolder", appearance, self.ControlSize);

                    // FindResource throws if no resource has this key, so every appearance and
                    // size pair that can occur needs a matching resource. The cast also throws if
                    // the resource found is not a DataTemplate.
                    var element = (DataTemplate) self.FindResource(name);

                    return element;
                },
                name: "ContentDataTemplateConverter");
    }
}
