using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Data;
using VideoOS.Platform.UI.Controls.InfoControls.Internal;
using VideoOS.Platform.UI.Converters;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Base of the actions shown by the action lists and menu buttons: inline as a control, or as a
    /// context menu item when there is no room or when <see cref="OverflowOrder"/> puts it in the
    /// overflow menu. Icon, text, enabled state and tag come from the data action base.
    /// </summary>
    public abstract class VideoOSActionBase : Data.VideoOSActionBase
    {
        private bool __isVisible = true;
        private int __overflowOrder = 1;
        private string __automationId;
        private string __toolTip;

        internal VideoOSActionBase()
        {
        }

        /// <summary>
        /// A hidden action takes no room inline and is left out of the overflow menu.
        /// </summary>
        public bool IsVisible
        {
            get => __isVisible;
            set
            {
                if (__isVisible != value)
                {
                    __isVisible = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Zero or less keeps the action in the overflow menu. Among inline actions, the lowest
        /// order moves to the overflow menu first when the list runs out of room.
        /// </summary>
        public int OverflowOrder
        {
            get => __overflowOrder;
            set
            {
                if (__overflowOrder != value)
                {
                    __overflowOrder = value;
                    OnPropertyChanged();
                }
            }
        }

        public string AutomationId
        {
            get => __automationId;
            set
            {
                if (__automationId != value)
                {
                    __automationId = value;
                    OnPropertyChanged();
                }
            }
        }

        public string ToolTip
        {
            get => __toolTip;
            set
            {
                if (__toolTip != value)
                {
                    __toolTip = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Builds the element that shows this action in a context menu: a
        /// <see cref="VideoOSContextMenuItem"/> that is hidden while the action is, unless a derived
        /// action builds something else.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        internal virtual object AsContextMenuItem()
        {
            var menuItem = base.AsContextMenuItem();
            menuItem.ToolTip = ActionToolTip.Get(Text, ToolTip);
            AutomationProperties.SetAutomationId(menuItem, AutomationId ?? string.Empty);
            menuItem.SetBinding(UIElement.VisibilityProperty, new Binding(nameof(IsVisible)) { Mode = BindingMode.OneWay, Source = this, Converter = new BoolToVisibilityConverter() });
            return menuItem;
        }
    }
}
