using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Package for TreeView item data
    /// </summary>
    public sealed class VideoOSTreeViewItem : INotifyPropertyChanged
    {
        /// <summary>
        /// The private icon source field to back the public IconSource property.
        /// </summary>
        private VideoOSIconSourceBase __iconSource;

        /// <summary>
        /// The private data field to back the public Data property.
        /// </summary>
        private object __data;

        /// <summary>
        /// The private isEnabled field to back the public IsEnabled property.
        /// </summary>
        private bool __isEnabled = true;

        /// <summary>
        /// The private isSelected field to back the public IsSelected property.
        /// </summary>
        private bool __isSelected;

        /// <summary>
        /// The private isExpanded field to back the public IsExpanded property.
        /// </summary>
        private bool __isExpanded;

        /// <summary>
        /// The private children field to back the public Children property.
        /// </summary>
        private ICollection<VideoOSTreeViewItem> __children;

        /// <summary>
        /// The private content template field to back the public ContentTemplate property.
        /// </summary>
        private DataTemplate __contentTemplate;

        /// <summary>
        /// The private actions field to back the public Actions property.
        /// </summary>
        private ICollection<VideoOSActionBase> __actions;

        /// <summary>
        /// The private tag field to back the public Tag property.
        /// </summary>
        private object __tag;

        /// <summary>
        /// Event triggered when a property has been changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The VideoOSIconSourceBase used when this item is shown in a VideoOSTreeView
        /// </summary>
        public VideoOSIconSourceBase IconSource 
        { 
            get => __iconSource;
            set 
            {
                // Reference comparison, since both sides are typed as the icon base class.
                // Assigning the same instance again raises no event, so bindings are not refreshed
                // needlessly.
                if ((value != __iconSource))
                {
                    __iconSource = value;
                    OnPropertyChanged("IconSource");
                }
            }
        }

        /// <summary>
        /// The object being viewed as an item in a tree view.
        /// This property is the link back to the object to access in all controls in responses.
        /// </summary>
        public object Data
        {
            get => __data;
            set
            {
                // For object-typed values this is reference equality, not Equals. Two boxed copies
                // of the same number or two equal strings built separately count as different and
                // still raise the event.
                if ((value != __data))
                {
                    __data = value;
                    OnPropertyChanged("Data");
                }
            }
        }

        /// <summary>
        /// True if this node should be enabled in the tree view.
        /// </summary>
        /// <remarks>
        /// <para>
        /// IsEnabled doesn't affect child nodes and there aren't automatic inherent behaviors.
        /// </para>
        /// </remarks>
        public bool IsEnabled
        {
            get => __isEnabled;
            set
            {
                // Setting the current value again is a no-op and raises nothing. A tree view
                // binding two ways to this flag therefore cannot loop on its own echo.
                if ((value != __isEnabled))
                {
                    __isEnabled = value;
                    OnPropertyChanged("IsEnabled");
                }
            }
        }

        /// <summary>
        /// True if this node should be selected in the tree view.
        /// </summary>
        /// <remarks>
        /// <para>
        /// IsSelected doesn't affect child nodes and there aren't automatic inherent behaviors.
        /// </para>
        /// </remarks>
        public bool IsSelected
        {
            get => __isSelected;
            set
            {
                // Only this node changes. Selecting it does not clear selection on siblings or
                // other nodes, so single selection must be enforced by the caller.
                if ((value != __isSelected))
                {
                    __isSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        /// <summary>
        /// True if this node should be expanded in the tree view.
        /// </summary>
        /// <remarks>
        /// <para>
        /// IsExpanded doesn't affect child nodes and there aren't automatic inherent behaviors.
        /// </para>
        /// </remarks>
        public bool IsExpanded
        {
            get => __isExpanded;
            set
            {
                // Expanding this node does not expand its ancestors. Each node in the path has to
                // be set separately for a deep child to become visible.
                if ((value != __isExpanded))
                {
                    __isExpanded = value;
                    OnPropertyChanged("IsExpanded");
                }
            }
        }

        /// <summary>
        /// The collection of children for this item.
        /// </summary>
        public ICollection<VideoOSTreeViewItem> Children
        {
            get => __children;
            set
            {
                // Object.Equals is used here, so a collection type that overrides Equals can
                // suppress the event even when a different instance is assigned.
                if (!Equals(value, __children))
                {
                    // The collection is stored as given. Adding or removing items later raises no
                    // event from this class, so the view sees those changes only if the collection
                    // reports them itself.
                    __children = value;
                    OnPropertyChanged("Children");
                }
            }
        }

        /// <summary>
        /// A DataTemplate used when this item is shown in a VideoOSTreeView
        /// </summary>
        public DataTemplate ContentTemplate 
        { 
            get => __contentTemplate;
            set 
            {
                // Assigning the same template instance again does nothing.
                if ((value != __contentTemplate))
                {
                    __contentTemplate = value;
                    OnPropertyChanged("ContentTemplate");
                }
            }
        }

        /// <summary>
        /// A collection of actions to display when this item is shown in a VideoOSTreeView
        /// </summary>
        public ICollection<VideoOSActionBase> Actions 
        { 
            get => __actions;
            set 
            {
                // Reference comparison, so replacing the collection with another instance holding
                // the same actions still raises the event.
                if ((value != __actions))
                {
                    __actions = value;
                    OnPropertyChanged("Actions");
                }
            }
        }

        /// <summary>
        /// Tag property to store and retrieve own data to a tree node.
        /// </summary>
        public object Tag
        {
            get => __tag;
            set
            {
                // Same reference-equality rule as Data: boxed values that are equal in content but
                // different instances count as a change.
                if ((value != __tag))
                {
                    __tag = value;
                    OnPropertyChanged("Tag");
                }
            }
        }

        /// <summary>
        /// Raises the PropertyChanged event
        /// </summary>
        /// <param name="propertyName">Name of the property that changed</param>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The name is always passed explicitly by the setters. The CallerMemberName default
            // would otherwise give the setter's property name, which would also be correct here.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
