using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace VideoOS.UI.Common.WPF.MultipleSelectComboBoxControl
{
    /// <summary>
    /// A combo box whose drop-down lists its <see cref="Item"/>s with a check box each; the closed box shows
    /// the checked texts. Its items are its ItemsSource or, where none is bound, its DataContext.
    /// </summary>
    public class MultipleSelectComboBox : ComboBox
    {
        /// <summary>Raised when the user checks or clears an item.</summary>
        public event EventHandler SelectedItemsChanged = delegate { };

        /// <summary>Raised when the user picks one of the <see cref="CustomItems"/>.</summary>
        public event EventHandler<CustomItemEventArgs> CustomItemSelected = delegate { };

        private IList<CustomItem> _customItems;
        private string _customLabel;

        public MultipleSelectComboBox()
        {
            IsEditable = true;
            IsReadOnly = true;
            ItemTemplate = CreateItemTemplate();
            SetBinding(ItemsSourceProperty, new Binding());
            AddHandler(ToggleButton.ClickEvent, new RoutedEventHandler(OnItemClicked));
            Loaded += (sender, e) => Update();
        }

        public IEnumerable<Item> SelectedItems
        {
            get { return ChoiceItems.Where(item => item.IsSelected).ToList(); }
        }

        public bool IsAllItemsSelected
        {
            get { return ChoiceItems.All(item => item.IsSelected); }
        }

        /// <summary>
        /// Entries listed after the items that are no choice: picking one raises
        /// <see cref="CustomItemSelected"/> (a dialog that picks the items, for example).
        /// </summary>
        public IList<CustomItem> CustomItems
        {
            get { return _customItems; }
            set
            {
                _customItems = value;
                OnItemsSourceChanged(ItemsSource, ItemsSource);
            }
        }

        /// <summary>
        /// At least one item stays checked: clearing the last checked item checks it again.
        /// </summary>
        public bool SelectionRequired { get; set; }

        /// <summary>
        /// Shown in the closed box instead of the checked texts while set (a choice made elsewhere, for example).
        /// </summary>
        public string CustomLabel
        {
            get { return _customLabel; }
            set
            {
                _customLabel = value;
                Update();
            }
        }

        private IEnumerable<Item> ChoiceItems
        {
            get { return Items.OfType<Item>().Where(item => !(item is CustomItem)); }
        }

        /// <summary>Shows the checked texts again after the items were changed in code.</summary>
        public void Update()
        {
            Text = CustomLabel ?? (IsAllItemsSelected ? "All" : string.Join(", ", SelectedItems.Select(item => item.Text)));
        }

        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);
            if (_customItems != null && _customItems.Any() && !(newValue is CompositeCollection))
            {
                var items = new CompositeCollection();
                if (newValue != null)
                {
                    items.Add(new CollectionContainer { Collection = newValue });
                }
                items.Add(new CollectionContainer { Collection = _customItems });
                SetCurrentValue(ItemsSourceProperty, items);
            }
            Update();
        }

        private void OnItemClicked(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is CheckBox checkBox && checkBox.DataContext is CustomItem customItem)
            {
                customItem.IsSelected = false;
                IsDropDownOpen = false;
                CustomItemSelected.Invoke(this, new CustomItemEventArgs(customItem));
            }
            else if (e.OriginalSource is CheckBox clicked)
            {
                if (SelectionRequired && !SelectedItems.Any() && clicked.DataContext is Item item)
                {
                    item.IsSelected = true;
                }
                Update();
                SelectedItemsChanged.Invoke(this, EventArgs.Empty);
            }
        }

        private static DataTemplate CreateItemTemplate()
        {
            var checkBox = new FrameworkElementFactory(typeof(CheckBox));
            checkBox.SetBinding(ContentControl.ContentProperty, new Binding(nameof(Item.Text)));
            checkBox.SetBinding(ToggleButton.IsCheckedProperty, new Binding(nameof(Item.IsSelected)));
            checkBox.SetBinding(ToolTipProperty, new Binding(nameof(Item.Tooltip)));
            return new DataTemplate(typeof(Item)) { VisualTree = checkBox };
        }
    }
}
