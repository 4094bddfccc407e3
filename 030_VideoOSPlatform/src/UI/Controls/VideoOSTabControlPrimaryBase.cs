using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using VideoOS.Platform.UI.Automation.AutomationPeers;
using VideoOS.Platform.UI.Internal;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// An abstract primary tab control base from which any primary <see cref="VideoOSTabControlBase" /> is derived.<br />
    /// This control has horizontal and vertical derivates. Both variants have a large and small size.
    /// </summary>
    public abstract class VideoOSTabControlPrimaryBase : VideoOSTabControlBase
    {
        /// <summary>
        /// Identifies the ItemIconSourcePropertyName <see cref="DependencyProperty" />.
        /// </summary>
        /// <seealso cref="ItemIconSourcePropertyName" />
        public static readonly DependencyProperty ItemIconSourcePropertyNameProperty = DependencyProperty.Register(nameof(ItemIconSourcePropertyName), typeof(string), typeof(VideoOSTabControlPrimaryBase), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the ItemActionsPropertyName <see cref="DependencyProperty" />.
        /// </summary>
        /// <seealso cref="ItemActionsPropertyName" />
        public static readonly DependencyProperty ItemActionsPropertyNameProperty = DependencyProperty.Register(nameof(ItemActionsPropertyName), typeof(string), typeof(VideoOSTabControlPrimaryBase), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the ItemAlertPropertyName <see cref="DependencyProperty" />.
        /// </summary>
        /// <seealso cref="ItemAlertPropertyName" />
        public static readonly DependencyProperty ItemAlertPropertyNameProperty = DependencyProperty.Register(nameof(ItemAlertPropertyName), typeof(string), typeof(VideoOSTabControlPrimaryBase), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the name of the property in the data object from which the tab control derives the item icon source.
        /// </summary>
        /// <seealso cref="VideoOSTabControlPrimaryItem.IconSource" />
        public string ItemIconSourcePropertyName
        {
            // Like the base class name properties, this holds a property name, not the icon
            // itself. It defaults to null.
            get { return (string)GetValue(ItemIconSourcePropertyNameProperty); }
            set { SetValue(ItemIconSourcePropertyNameProperty, value); }
        }

        /// <summary>
        /// Gets or sets the name of the property in the data object from which the tab control derives the item actions.
        /// </summary>
        /// <seealso cref="VideoOSTabControlPrimaryItem.Actions" />
        public string ItemActionsPropertyName
        {
            get { return (string)GetValue(ItemActionsPropertyNameProperty); }
            set { SetValue(ItemActionsPropertyNameProperty, value); }
        }

        /// <summary>
        /// Gets or sets the name of the property in the data object from which the tab control derives the item alert.
        /// </summary>
        /// <seealso cref="VideoOSTabControlPrimaryItem.Alert" />
        public string ItemAlertPropertyName
        {
            get { return (string)GetValue(ItemAlertPropertyNameProperty); }
            set { SetValue(ItemAlertPropertyNameProperty, value); }
        }

        internal VideoOSTabControlPrimaryBase()
        { }

        /// <summary>
        /// Supplies a dedicated automation peer for UI automation clients, in place of the default
        /// one for Control.
        /// </summary>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new VideoOSTabControlPrimaryBaseAutomationPeer(this);
        }
    }
}
