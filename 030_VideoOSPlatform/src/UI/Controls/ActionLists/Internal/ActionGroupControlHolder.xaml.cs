/*
 * Gives each action group in an action list a menu button whose look is picked at run time, and
 * tracks whether that menu is open. ContentDataTemplateConverter builds a resource key from the
 * class name, the group's appearance and ControlSize, then looks up the matching DataTemplate. The
 * constructor creates MenuButtonOpenedClosedCommand, which the XAML can bind to. When the command
 * runs, it copies the menu button's open state into IsOpen, and IsOpenChanged tells listeners
 * about real changes.
 */
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Data;
using VideoOS.Platform.UI.Automation.AutomationPeers;
using VideoOS.Platform.UI.Commands;
using VideoOS.Platform.UI.Converters;
using VideoOS.Platform.UI.Extensions;
using DelegateCommand = VideoOS.Platform.UI.Commands.DelegateCommand;

namespace VideoOS.Platform.UI.Controls.ActionLists.Internal
{
    /// <summary/>
    internal partial class ActionGroupControlHolder : IActionControlHolder
    {
        /// <summary/>
        public bool __isOpen;

        /// <summary/>
        public event EventHandler IsOpenChanged;

        /// <summary/>
        public static string MenuButtonIconExtraSmallDataTemplateName = nameof(ActionGroupControlHolder) + nameof(MenuButtonIconExtraSmallDataTemplateName);
        /// <summary/>
        public static string MenuButtonIconSmallDataTemplateName = nameof(ActionGroupControlHolder) + nameof(MenuButtonIconSmallDataTemplateName);
        /// <summary/>
        public static string MenuButtonIconMediumDataTemplateName = nameof(ActionGroupControlHolder) + nameof(MenuButtonIconMediumDataTemplateName);

        /// <summary/>
        public static string MenuButtonTextExtraSmallDataTemplateName = nameof(ActionGroupControlHolder) + nameof(MenuButtonTextExtraSmallDataTemplateName);
        /// <summary/>
        public static string MenuButtonTextSmallDataTemplateName = nameof(ActionGroupControlHolder) + nameof(MenuButtonTextSmallDataTemplateName);
        /// <summary/>
        public static string MenuButtonTextMediumDataTemplateName = nameof(ActionGroupControlHolder) + nameof(MenuButtonTextMediumDataTemplateName);

        /// <summary/>
        public static string MenuButtonPrimaryExtraSmallDataTemplateName = nameof(ActionGroupControlHolder) + nameof(MenuButtonPrimaryExtraSmallDataTemplateName);
        /// <summary/>
        public static string MenuButtonPrimarySmallDataTemplateName = nameof(ActionGroupControlHolder) + nameof(MenuButtonPrimarySmallDataTemplateName);
        /// <summary/>
        public static string MenuButtonPrimaryMediumDataTemplateName = nameof(ActionGroupControlHolder) + nameof(MenuButtonPrimaryMediumDataTemplateName);

        /// <summary/>
        public static string MenuButtonSecondaryExtraSmallDataTemplateName = nameof(ActionGroupControlHolder) + nameof(MenuButtonSecondaryExtraSmallDataTemplateName);
        /// <summary/>
        public static string MenuButtonSecondarySmallDataTemplateName = nameof(ActionGroupControlHolder) + nameof(MenuButtonSecondarySmallDataTemplateName);
        /// <summary/>
        public static string MenuButtonSecondaryMediumDataTemplateName = nameof(ActionGroupControlHolder) + nameof(MenuButtonSecondaryMediumDataTemplateName);

        /// <summary/>
        public static string MenuButtonTertiaryExtraSmallDataTemplateName = nameof(ActionGroupControlHolder) + nameof(MenuButtonTertiaryExtraSmallDataTemplateName);
        /// <summary/>
        public static string MenuButtonTertiarySmallDataTemplateName = nameof(ActionGroupControlHolder) + nameof(MenuButtonTertiarySmallDataTemplateName);
        /// <summary/>
        public static string MenuButtonTertiaryMediumDataTemplateName = nameof(ActionGroupControlHolder) + nameof(MenuButtonTertiaryMediumDataTemplateName);

        /// <summary/>
        public static string MenuButtonTransparentExtraSmallDataTemplateName = nameof(ActionGroupControlHolder) + nameof(MenuButtonTransparentExtraSmallDataTemplateName);
        /// <summary/>
        public static string MenuButtonTransparentSmallDataTemplateName = nameof(ActionGroupControlHolder) + nameof(MenuButtonTransparentSmallDataTemplateName);
        /// <summary/>
        public static string MenuButtonTransparentMediumDataTemplateName = nameof(ActionGroupControlHolder) + nameof(MenuButtonTransparentMediumDataTemplateName);

        /// <summary/>
        public static IMultiValueConverter ContentDataTemplateConverter { get; } =
            new LambdaConverter2<ActionGroupControlHolder, VideoOSActionGroup.Appearances>((self, appearance) =>
            {
                // Same scheme as the static names above: an appearance rendering as
                // "MenuButtonIcon" with size Medium gives
                // "ActionGroupControlHolderMenuButtonIconMediumDataTemplateName".
                string key = $"{nameof(ActionGroupControlHolder)}{appearance}{self.ControlSize}DataTemplateName";
                // Throws when no resource has that key, so each appearance and size pair in use
                // needs a template.
                return (DataTemplate)self.FindResource(key);
            }, nameof(ContentDataTemplateConverter));

        /// <summary>
        /// Part of the template key, so it must be set before the converter is evaluated.
        /// </summary>
        internal ActionsPresenter.ControlSizes ControlSize { get; set; }

        /// <summary>
        /// Registered as a dependency property so XAML bindings are notified when the constructor
        /// assigns the command. It holds null until then.
        /// </summary>
        internal static readonly DependencyProperty MenuButtonOpenedClosedCommandProperty = DependencyProperty.Register(
            nameof(MenuButtonOpenedClosedCommand),
            typeof(DelegateCommand),
            typeof(ActionGroupControlHolder),
            new PropertyMetadata(null));
        internal DelegateCommand MenuButtonOpenedClosedCommand
        {
            get => (DelegateCommand)GetValue(MenuButtonOpenedClosedCommandProperty);
            // The setter is private, so the only command the code sets is the one created in the
            // constructor.
            private set => SetValue(MenuButtonOpenedClosedCommandProperty, value);
        }

        /// <summary/>
        public ActionGroupControlHolder()
        {
            InitializeComponent();

            // Assigned after InitializeComponent. Bindings created while loading the XAML first
            // see null and then pick up the command through property-change notification.
            MenuButtonOpenedClosedCommand = new DelegateCommand(MenuButtonOpenedClosedCommandFunction);
        }

        /// <summary/>
        public bool IsOpen
        {
            get
            {
                return __isOpen;
            }

            set
            {
                // The early return means IsOpenChanged fires only on an actual transition. Setting
                // true twice raises it once.
                if (__isOpen == value)
                {
                    return;
                }

                __isOpen = value;
                // Raised after the field is updated, so handlers reading IsOpen see the new value.
                IsOpenChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void MenuButtonOpenedClosedCommandFunction(object args)
        {
            // The command parameter must be an EventsToCommandMappingArgs, and its Sender must be
            // a VideoOSMenuButtonBase. Both casts throw otherwise.
            var eventsToCommandMappingArgs = (EventsToCommandMappingArgs)args;
            // The same handler serves opening and closing. It mirrors the menu button's current
            // IsOpen rather than toggling, so repeated events cannot drift out of step.
            IsOpen = ((VideoOSMenuButtonBase)eventsToCommandMappingArgs.Sender).IsOpen;
        }

        /// <summary/>
        public FrameworkElement ActionableElement => this.FindDescendant<Button>();

        /// <summary/>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // Supplies the shared action-holder peer for UI automation.
            return new ActionControlHolderAutomationPeer(this);
        }
    }
}
