/*
 * Gives each action in an action list a button whose look is picked at run time, and forwards the
 * button's click to the action it shows. ContentDataTemplateConverter builds a resource key from
 * the class name, the action's appearance and the holder's ControlSize, then looks up the matching
 * DataTemplate. The static name fields hold the key strings that such lookups are expected to
 * find. ActionControlActivated reads the action from the clicked button's DataContext and raises
 * its Activated event.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Data;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.UI.Automation.AutomationPeers;
using VideoOS.Platform.UI.Converters;
using VideoOS.Platform.UI.Extensions;

namespace VideoOS.Platform.UI.Controls.ActionLists.Internal
{
    /// <summary/>
    internal partial class ActionActivateControlHolder : IActionControlHolder
    {
        /// <summary>
        /// Each name is the class name followed by the field's own name, for example
        /// "ActionActivateControlHolderButtonPrimarySmallDataTemplateName". A key built by
        /// ContentDataTemplateConverter matches one of these only when the appearance and size
        /// render as the text between the class name and "DataTemplateName".
        /// </summary>
        public static string ButtonPrimaryExtraSmallDataTemplateName = nameof(ActionActivateControlHolder) + nameof(ButtonPrimaryExtraSmallDataTemplateName);
        public static string ButtonPrimarySmallDataTemplateName = nameof(ActionActivateControlHolder) + nameof(ButtonPrimarySmallDataTemplateName);
        public static string ButtonPrimaryMediumDataTemplateName = nameof(ActionActivateControlHolder) + nameof(ButtonPrimaryMediumDataTemplateName);

        public static string ButtonSecondaryExtraSmallDataTemplateName = nameof(ActionActivateControlHolder) + nameof(ButtonSecondaryExtraSmallDataTemplateName);
        public static string ButtonSecondarySmallDataTemplateName = nameof(ActionActivateControlHolder) + nameof(ButtonSecondarySmallDataTemplateName);
        public static string ButtonSecondaryMediumDataTemplateName = nameof(ActionActivateControlHolder) + nameof(ButtonSecondaryMediumDataTemplateName);

        public static string ButtonTertiaryExtraSmallDataTemplateName = nameof(ActionActivateControlHolder) + nameof(ButtonTertiaryExtraSmallDataTemplateName);
        public static string ButtonTertiarySmallDataTemplateName = nameof(ActionActivateControlHolder) + nameof(ButtonTertiarySmallDataTemplateName);
        public static string ButtonTertiaryMediumDataTemplateName = nameof(ActionActivateControlHolder) + nameof(ButtonTertiaryMediumDataTemplateName);

        public static string ButtonTransparentExtraSmallDataTemplateName = nameof(ActionActivateControlHolder) + nameof(ButtonTransparentExtraSmallDataTemplateName);
        public static string ButtonTransparentSmallDataTemplateName = nameof(ActionActivateControlHolder) + nameof(ButtonTransparentSmallDataTemplateName);
        public static string ButtonTransparentMediumDataTemplateName = nameof(ActionActivateControlHolder) + nameof(ButtonTransparentMediumDataTemplateName);

        public static string ButtonTextExtraSmallDataTemplateName = nameof(ActionActivateControlHolder) + nameof(ButtonTextExtraSmallDataTemplateName);
        public static string ButtonTextSmallDataTemplateName = nameof(ActionActivateControlHolder) + nameof(ButtonTextSmallDataTemplateName);
        public static string ButtonTextMediumDataTemplateName = nameof(ActionActivateControlHolder) + nameof(ButtonTextMediumDataTemplateName);

        public static string ButtonHyperlinkExtraSmallDataTemplateName = nameof(ActionActivateControlHolder) + nameof(ButtonHyperlinkExtraSmallDataTemplateName);
        public static string ButtonHyperlinkSmallDataTemplateName = nameof(ActionActivateControlHolder) + nameof(ButtonHyperlinkSmallDataTemplateName);
        public static string ButtonHyperlinkMediumDataTemplateName = nameof(ActionActivateControlHolder) + nameof(ButtonHyperlinkMediumDataTemplateName);

        public static string ButtonAccentExtraSmallDataTemplateName = nameof(ActionActivateControlHolder) + nameof(ButtonAccentExtraSmallDataTemplateName);
        public static string ButtonAccentSmallDataTemplateName = nameof(ActionActivateControlHolder) + nameof(ButtonAccentSmallDataTemplateName);
        public static string ButtonAccentMediumDataTemplateName = nameof(ActionActivateControlHolder) + nameof(ButtonAccentMediumDataTemplateName);

        public static IMultiValueConverter ContentDataTemplateConverter { get; } =
            new LambdaConverter2<ActionActivateControlHolder, VideoOSActionActivate.Appearances>((self, appearance) =>
            {
                // Enum values format as their member names, so an appearance rendering as
                // "ButtonPrimary" with ControlSize Small yields
                // "ActionActivateControlHolderButtonPrimarySmallDataTemplateName". ControlSize
                // must therefore be set before the converter runs.
                string key = $"{nameof(ActionActivateControlHolder)}{appearance}{self.ControlSize}DataTemplateName";
                // FindResource searches this element, then its ancestors, then application
                // resources. It throws when no template is registered under the key, so every
                // appearance and size pair in use needs a template.
                return (DataTemplate)self.FindResource(key);
            }, nameof(ContentDataTemplateConverter));

        /// <summary/>
        internal ActionsPresenter.ControlSizes ControlSize { get; set; }

        /// <summary/>
        public ActionActivateControlHolder()
        {
            // Loads the XAML, which is where the named templates and the button wiring live.
            InitializeComponent();
        }

        private void ActionControlActivated(object sender, RoutedEventArgs e)
        {
            // Both casts are hard casts: the sender must be a VideoOSButtonBase, and its
            // DataContext must be the VideoOSActionActivate it displays. Otherwise an
            // InvalidCastException is thrown.
            var actionActivate = (VideoOSActionActivate)((VideoOSButtonBase)sender).DataContext;
            actionActivate.RaiseActivatedEvent();
        }

        /// <summary/>
        public FrameworkElement ActionableElement => this.FindDescendant<Button>();

        /// <summary/>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // Supplies the shared action-holder peer, so UI automation sees this holder as an
            // action control.
            return new ActionControlHolderAutomationPeer(this);
        }
    }
}
