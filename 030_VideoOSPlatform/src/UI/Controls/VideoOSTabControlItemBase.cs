using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// An abstract tab control item base from which any item that must derive from the <see cref="VideoOSTabControlBase.ItemsSource" /> collection given to a <see cref="VideoOSTabControlBase" />.
    /// </summary>
    public abstract class VideoOSTabControlItemBase : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields. Each setter raises PropertyChanged only when the new value differs from
        /// the stored one.
        /// </summary>
        string __text;

        /// <summary>
        /// Items start enabled.
        /// </summary>
        bool __isEnabled = true;

        string __toolTip;

        DataTemplate __contentTemplate;

        object __data;

        /// <summary>
        /// Items start non-draggable, so dragging must be opted into per item.
        /// </summary>
        bool __isDraggable;

        /// <summary>
        /// The automation id starts as an empty string rather than null.
        /// </summary>
        string __automationId = string.Empty;

        object __tag;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the text of the tab item.
        /// </summary>
        public string Text
        {
            get
            {
                return __text;
            }
            set
            {
                // For string the != operator compares by value, so assigning equal text raises no
                // notification.
                if (value != __text)
                {
                    __text = value;
                    OnPropertyChanged(nameof(Text));
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the item is enabled.<br />
        /// Defaults to true.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return __isEnabled;
            }
            set
            {
                if (value != __isEnabled)
                {
                    __isEnabled = value;
                    OnPropertyChanged(nameof(IsEnabled));
                }
            }
        }

        /// <summary>
        /// Gets or sets the tool tip of the item.
        /// </summary>
        public string ToolTip
        {
            get
            {
                return __toolTip;
            }
            set
            {
                if (value != __toolTip)
                {
                    __toolTip = value;
                    OnPropertyChanged(nameof(ToolTip));
                }
            }
        }

        /// <summary>
        /// Gets or sets the custom content template.
        /// </summary>
        public DataTemplate ContentTemplate
        {
            get
            {
                return __contentTemplate;
            }
            set
            {
                // Compared by reference, so assigning the same template instance raises no
                // notification.
                if (value != __contentTemplate)
                {
                    __contentTemplate = value;
                    OnPropertyChanged(nameof(ContentTemplate));
                }
            }
        }

        /// <summary>
        /// Gets or sets the custom content data.
        /// </summary>
        public object Data
        {
            get
            {
                return __data;
            }
            set
            {
                // Compared by reference, so mutating the current data object in place raises no
                // notification.
                if (value != __data)
                {
                    __data = value;
                    OnPropertyChanged(nameof(Data));
                }
            }
        }

        /// <summary>
        /// Gets/Sets whether the item is draggable.<br />
        /// Defaults to false.<br />
        /// The item must be draggable if this class is used with the built-in drag and drop system to perform operations such as rearranging the item order.
        /// </summary>
        public bool IsDraggable
        {
            get
            {
                return __isDraggable;
            }
            set
            {
                if (value != __isDraggable)
                {
                    __isDraggable = value;
                    OnPropertyChanged(nameof(IsDraggable));
                }
            }
        }

        /// <summary>
        /// Gets/Sets custom user data.
        /// </summary>
        public object Tag
        {
            get
            {
                return __tag;
            }
            set
            {
                if (value != __tag)
                {
                    __tag = value;
                    OnPropertyChanged(nameof(Tag));
                }
            }
        }

        /// <summary>
        /// Gets or sets the automation id of the tab item.
        /// </summary>
        public string AutomationId
        {
            get
            {
                return __automationId;
            }
            set
            {
                if (value != __automationId)
                {
                    __automationId = value;
                    OnPropertyChanged(nameof(AutomationId));
                }
            }
        }

        /// <summary>
        /// Internal, so only types in this assembly can derive from this item base.
        /// </summary>
        internal VideoOSTabControlItemBase()
        { }

        /// <summary>
        /// Callers pass the name explicitly with nameof. The CallerMemberName default only applies
        /// when no argument is given. Handlers are invoked synchronously on the calling thread.
        /// </summary>
        internal void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
