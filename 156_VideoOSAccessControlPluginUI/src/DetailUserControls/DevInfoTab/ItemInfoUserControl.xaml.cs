/*
 * Shows the details of one access control element in a grid of rows and keeps only the rows that
 * fit the element's runtime type. Each refresh first collapses every row, then expands and fills
 * the rows for each type test the element passes. Lists of related elements become ItemLinkLabel
 * controls that share one click handler. That handler re-raises AccessControlElementClicked with
 * the clicked element as the sender, so a host can move to that element. The rows are rebuilt when
 * the control loads and whenever the setter receives a different element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using VideoOS.EventServer.Communication.AccessControl;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlEvents;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;

namespace VideoOS.AccessControl.Plugin.UI.DetailUserControls.DevInfoTab
{
    using Configuration = VideoOS.Platform.Configuration;

    /// <summary>
    /// Interaction logic for ItemInfoUserControl.xaml
    /// </summary>
    public partial class ItemInfoUserControl : UserControl
    {
        /// <summary>
        /// Element whose details are shown; null leaves every row collapsed.
        /// </summary>
        private AccessControlElement _accessControlElement;


        /// <summary>
        /// Raised when a link in one of the generated lists is clicked; the sender is the linked
        /// AccessControlElement, not a control.
        /// </summary>
        public event EventHandler AccessControlElementClicked;


        public ItemInfoUserControl()
        {
            InitializeComponent();
        }

        public AccessControlElement AccessControlElement
        {
            set
            {
                // Assigning the element already shown skips the rebuild; assigning null collapses
                // all rows.
                if (_accessControlElement != value)
                {
                    _accessControlElement = value;
                    UpdateUI();
                }
            }
        }

        /// <summary>
        /// Rebuilds the rows on Loaded as well, so the grid reflects the current element whenever
        /// the control enters the visual tree.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateUI();
        }


        private void UpdateUI()
        {
            // A height of zero hides a row; each row is reset here so rows filled for a previous
            // element do not stay visible for the next one.
            _nameRow.Height = new GridLength(0);
            _elementIdRow.Height = new GridLength(0);
            _elementTypeRow.Height = new GridLength(0);
            _externalIdRow.Height = new GridLength(0);
            _stateTypesRow.Height = new GridLength(0);
            _unitTypeRow.Height = new GridLength(0);
            _externalIdRow.Height = new GridLength(0);
            _parentUnitRow.Height = new GridLength(0);
            _childUnitsRow.Height = new GridLength(0);
            _commandTypesRow.Height = new GridLength(0);
            _eventTypesRow.Height = new GridLength(0);
            _relatedSurveillanceItemsRow.Height = new GridLength(0);
            _defaultTypeCategoriesRow.Height = new GridLength(0);
            _customTypeCategoriesRow.Height = new GridLength(0);
            _resolvedTypeCategoriesRow.Height = new GridLength(0);
            _propertiesRow.Height = new GridLength(0);

            if (_accessControlElement != null)
            {
                // A height of Auto with value 1 sizes the row to its content, which makes it
                // visible again.
                _nameRow.Height = new GridLength(1, GridUnitType.Auto);
                _nameTextBlock.Text = _accessControlElement.Name;

                _elementIdRow.Height = new GridLength(1, GridUnitType.Auto);
                _elementIdTextBlock.Text = _accessControlElement.Id.ToString();

                _elementTypeRow.Height = new GridLength(1, GridUnitType.Auto);
                _elementTypeTextBlock.Text = _accessControlElement.GetType().ToString();

                _externalIdRow.Height = new GridLength(1, GridUnitType.Auto);
                _externalIdTextBlock.Text = _accessControlElement.ExternalId;

                // The type tests are independent, so one element can fill rows from several blocks
                // below.
                if (_accessControlElement is AccessControlOperationableInstance)
                {
                    _commandTypesRow.Height = new GridLength(1, GridUnitType.Auto);
                    // Each list is copied with ToArray before being wrapped in link labels.
                    _commandTypesListBox.ItemsSource = GenerateItemLinkLabelList(((AccessControlOperationableInstance)_accessControlElement).SupportedAccessControlCommandTypes.ToArray());

                    _relatedSurveillanceItemsRow.Height = new GridLength(1, GridUnitType.Auto);
                    List<string> itemLables = new List<string>();
                    // FQIDs are resolved through the platform configuration, and those that
                    // resolve to null are dropped, so three related FQIDs with one unknown show
                    // two names.
                    foreach (FQID fqid in ((AccessControlOperationableInstance)_accessControlElement).RelatedSurveillanceItems)
                    {
                        Item item = Configuration.Instance.GetItem(fqid);
                        if (item != null)
                        {
                            itemLables.Add(item.Name);
                        }
                    }
                    _relatedSurveillanceItemsListBox.ItemsSource = itemLables;
                }
                if (_accessControlElement is AccessControlUnit)
                {
                    _unitTypeRow.Height = new GridLength(1, GridUnitType.Auto);
                    // Single link labels for the unit's type and its parent; a null parent leaves
                    // that label's text empty.
                    _unitTypeItemLinkLabel.AccessControlElement = ((AccessControlUnit)_accessControlElement).AccessControlType;

                    _parentUnitRow.Height = new GridLength(1, GridUnitType.Auto);
                    _parentUnitItemLinkLabel.AccessControlElement = ((AccessControlUnit)_accessControlElement).Parent;

                    _childUnitsRow.Height = new GridLength(1, GridUnitType.Auto);
                    _childUnitsListBox.ItemsSource = GenerateItemLinkLabelList(((AccessControlUnit)_accessControlElement).Children.ToArray()); ;
                }
                if (_accessControlElement is AccessControlType)
                {
                    _defaultTypeCategoriesRow.Height = new GridLength(1, GridUnitType.Auto);
                    // Categories are shown as one comma-separated line; a null custom list shows
                    // "[not set]", while an empty list shows an empty line, which separates "no
                    // override" from "override with no categories".
                    _defaultTypeCategoriesTextBlock.Text = string.Join(", ", ((AccessControlType)_accessControlElement).DefaultCategories);
                    _customTypeCategoriesRow.Height = new GridLength(1, GridUnitType.Auto);
                    _customTypeCategoriesTextBlock.Text = ((AccessControlType)_accessControlElement).CustomCategories != null ? string.Join(", ", ((AccessControlType)_accessControlElement).CustomCategories) : "[not set]";
                    _resolvedTypeCategoriesRow.Height = new GridLength(1, GridUnitType.Auto);
                    _resolvedTypeCategoriesTextBlock.Text = string.Join(", ", ((AccessControlType)_accessControlElement).Categories);
                }
                if (_accessControlElement is AccessControlOperationableType)
                {
                    _stateTypesRow.Height = new GridLength(1, GridUnitType.Auto);
                    _stateTypesListBox.ItemsSource = GenerateItemLinkLabelList(((AccessControlOperationableType)_accessControlElement).AccessControlStateTypes.ToArray());

                    // If an element passed both this test and the operationable-instance test,
                    // this list would replace the one set for the instance, since this block runs
                    // later.
                    _commandTypesRow.Height = new GridLength(1, GridUnitType.Auto);
                    _commandTypesListBox.ItemsSource = GenerateItemLinkLabelList(((AccessControlOperationableType)_accessControlElement).AccessControlCommandTypes.ToArray());

                    _eventTypesRow.Height = new GridLength(1, GridUnitType.Auto);
                    _eventTypesListBox.ItemsSource = GenerateItemLinkLabelList(((AccessControlOperationableType)_accessControlElement).AccessControlEventTypes.ToArray());
                }

                // Configuration data
                _propertiesRow.Height = new GridLength(1, GridUnitType.Auto);
                // Every element gets its Properties bound to the data grid, whatever its type.
                _propertiesDataGrid.ItemsSource = _accessControlElement.Properties;
            }
        }

        /// <summary>
        /// Wraps each element in a new ItemLinkLabel wired to the shared click handler; an empty
        /// input yields an empty list, and a new set of labels is made on every call.
        /// </summary>
        private IEnumerable<ItemLinkLabel> GenerateItemLinkLabelList(IEnumerable<AccessControlElement> list)
        {
            List<ItemLinkLabel> localList = new List<ItemLinkLabel>();
            foreach (AccessControlElement item in list)
            {
                ItemLinkLabel itemLinkLabel = new ItemLinkLabel();
                itemLinkLabel.AccessControlElement = item;
                itemLinkLabel.LinkClicked += _itemLinkLabel_LinkClicked;
                localList.Add(itemLinkLabel);
            }
            return localList;
        }

        /// <summary>
        /// Ignores senders that are not ItemLinkLabel and does nothing when no one has subscribed.
        /// </summary>
        private void _itemLinkLabel_LinkClicked(object sender, EventArgs e)
        {
            ItemLinkLabel itemLinkLabel = sender as ItemLinkLabel;
            if (itemLinkLabel != null)
            {
                if (AccessControlElementClicked != null)
                {
                    AccessControlElementClicked(itemLinkLabel.AccessControlElement, new EventArgs());
                }
            }
        }

        
    }
}
