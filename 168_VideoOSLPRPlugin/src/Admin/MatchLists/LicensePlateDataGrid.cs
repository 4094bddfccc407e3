/*
 * Shows license plate list entries in a WPF grid whose columns are built in code: an item-type
 * column, a plate column with a length-limited editor, then one text column per custom field.
 * CustomFieldDefinitions should be set before CreateColumnsInGrid runs, because column building
 * and the new-row handler both read it, and each orders the definitions by DisplayOrder so columns
 * and new rows line up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VideoOS.LPR.ClientResources;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Admin.MatchLists.Converters;

namespace VideoOS.LPR.Plugin.Admin.MatchLists
{
    internal class LicensePlateDataGrid : DataGrid
    {
        /// <summary>
        /// Returned instead of null, so the definitions can be enumerated without a null check.
        /// </summary>
        private static readonly LicensePlatePropertyDefinition[] EmptyPropertyDefinitions = new LicensePlatePropertyDefinition[0];

        private IList<LicensePlatePropertyDefinition> _customFieldDefinitions;

        public LicensePlateDataGrid()
        {
            HeadersVisibility = DataGridHeadersVisibility.Column;
            
            // A resource reference rather than a direct Style, so the style is resolved from the
            // resource tree at run time and follows changes to that resource.
            this.SetResourceReference(StyleProperty, "ScDataGridStyle");

            AutoGenerateColumns = false;
            AddingNewItem += LicensePlateDataGrid_AddingNewItem;
        }

        public IList<LicensePlatePropertyDefinition> CustomFieldDefinitions
        {
            get
            {
                return _customFieldDefinitions ?? EmptyPropertyDefinitions;
            }
            set
            {
                _customFieldDefinitions = value;
            }
        }

        /// <summary>
        /// Clearing first lets this run again after the definitions change without duplicating
        /// columns; columns appear in the order they are added.
        /// </summary>
        public void CreateColumnsInGrid()
        {
            Columns.Clear();

            AddMatchItemTypeColumn();

            AddRegistrationNumberColumn();

            AddCustomFieldColumns();

        }

        private void AddCustomFieldColumns()
        {
            foreach (var propDef in CustomFieldDefinitions.OrderBy(prop => prop.DisplayOrder))
            {
                // The binding uses the DisplayOrder value as the array index, so DisplayOrder 2
                // shows Properties[2].Value; DisplayOrder values must match positions in each
                // row's Properties array.
                DataGridColumn column = new DataGridTextColumn
                {
                    Header = propDef.Name,
                    Binding = new System.Windows.Data.Binding($"Properties[{propDef.DisplayOrder}].Value")
                };
                Columns.Add(column);
            }
        }

        private void AddRegistrationNumberColumn()
        {
            Style style = new Style(typeof(TextBox));
            // Limits typing in the edit box to 20 characters; values set through the binding are
            // not cut.
            style.Setters.Add(new Setter(TextBox.MaxLengthProperty, 20));

            DataGridColumn colPlateNo = new DataGridTextColumn
                                            {
                                                Header = ClientStrings.PlateListLicensePlatesManagementUserControl_LicensePlateColumnName,
                                                Binding = new System.Windows.Data.Binding("DisplayValue"),
                                                EditingElementStyle = style
                                            };
            Columns.Add(colPlateNo);
        }

        private void AddMatchItemTypeColumn()
        {
            DataGridColumn colPlateNo = new DataGridTextColumn
            {
                Header = ClientStrings.PlateListLicensePlatesManagementUserControl_ValueTypeColumnName,
                Binding = new System.Windows.Data.Binding("MatchListItemType")
                {
                    Converter = new MatchListItemTypeToTextConverter()
                }
            };
            Columns.Add(colPlateNo);
        }

        /// <summary>
        /// Builds the row object the grid inserts, with one empty property per definition so the
        /// custom-field columns have entries to bind to.
        /// </summary>
        private void LicensePlateDataGrid_AddingNewItem(object sender, AddingNewItemEventArgs e)
        {
            var properties = new List<LicensePlateProperty>();
            foreach (var propertyDef in CustomFieldDefinitions.OrderBy(prop => prop.DisplayOrder))
            {
                // Only ColumnIndex is set; the value starts empty. Entries follow DisplayOrder, to
                // match the column bindings.
                properties.Add(new LicensePlateProperty
                               {
                                   ColumnIndex = propertyDef.ColumnIndex
                               }
                              );
            }
            // With no definitions, Properties is an empty array, not null.
            e.NewItem = new LicensePlateInfo
            {
                LicensePlate = new LicensePlate(),
                Properties = properties.ToArray()
            };
        }
    }
}
