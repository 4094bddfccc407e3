/*
 * Describes one event type as a row for data binding. It holds a comma-separated list of source
 * type names, a Selected flag, and one checkable Item for each possible category. Selected starts
 * true unless the event type carries the ignore category, and that category is left out of the
 * checkable items. Only Selected raises PropertyChanged, and nothing here writes choices back to
 * the event type.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using VideoOS.AccessControl.Plugin.UI.MultipleSelectComboBoxControl;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.Util;

namespace VideoOS.AccessControl.Plugin.UI.DetailUserControls.EventMappingTab
{
    /// <summary>
    /// Class used for databinding the available events
    /// </summary>
    public class EventMappingInfo : INotifyPropertyChanged
    {
        public AccessControlEventType AccessControlEventType { get; private set; }
        /// <summary>
        /// Filled by the constructor from the event sources; empty when none are given.
        /// </summary>
        public string SourceTypes { get; set; } = "";

        private bool _selected;
        public bool Selected
        {
            get { return _selected; }
            set
            {
                if (_selected != value)
                {
                    _selected = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Selected"));
                }
            }
        }

        /// <summary>
        /// Joins the names of the checked categories with no separator, in name order because
        /// CategoryItems is built sorted; for example, checked "Alarm" and "Door" give "AlarmDoor".
        /// </summary>
        public string SortValue
        {
            get
            {
                return string.Concat(CategoryItems.Where(ci => ci.IsSelected).Select(i => i.Text));
            }
        }

        public ObservableCollection<Item> CategoryItems { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public EventMappingInfo(AccessControlEventType accessControlEventType, IEnumerable<AccessControlOperationableType> eventSources)
        {
            AccessControlEventType = accessControlEventType;
            SourceTypes = FormatEventSources(eventSources);
            // The ignore category is shown through this flag rather than as a checkable category.
            Selected = !AccessControlEventType.Categories.Contains(CategoryHandler.CategoryEventTypeIgnore);

            CategoryItems = new ObservableCollection<Item>();
            foreach (Category category in AccessControlEventType.PossibleCategories.OrderBy(category => category.Name))
            {
                if (category.Equals(CategoryHandler.CategoryEventTypeIgnore))
                {
                    continue;
                }
                Item item = new Item()
                {
                    IsEnabled = true,
                    IsVisible = true,
                    Text = category.Name,
                    Tooltip = category.Name,
                    Tag = category
                };
                // Each item starts checked if the event type currently has that category.
                item.IsSelected = AccessControlEventType.Categories.ToList().Contains(category);
                CategoryItems.Add(item);
            }
        }

        /// <summary>
        /// Starts with an empty handler, so raising the event works even with no subscribers.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        private string FormatEventSources(IEnumerable<AccessControlOperationableType> eventSources)
        {
            if (eventSources == null)
            {
                return string.Empty;
            }

            // Names are sorted before joining; for example, sources named "Reader" and "Door" give
            // "Door, Reader".
            return string.Join(", ", eventSources.Select(source => source.Name).OrderBy(name => name));
        }
    }
}
