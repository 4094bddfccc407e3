/*
 * A WPF data grid for editing license plates, with columns built in code from custom field
 * definitions. After CustomFieldDefinitions is set, CreateColumnsInGrid rebuilds the columns. The
 * registration number comes first, then one text column per definition in display order, each
 * bound to a Properties array slot by column index. Rows the user adds get a Properties array
 * shaped to match those bindings.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using VideoOS.LPR.ClientResources;
using VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.LPR.Plugin.Admin.PlateList
{
    internal class LicensePlateDataGrid : DataGrid
    {
        #region Private fields

        private static readonly LicensePlatePropertyDefinition[] EmptyPropertyDefinitions = new LicensePlatePropertyDefinition[0];

        private IList<LicensePlatePropertyDefinition> _customFieldDefinitions;

        #endregion

        #region Public constructors

        public LicensePlateDataGrid()
            : base()
        {
            HeadersVisibility = DataGridHeadersVisibility.Column;
            SetResourceReference(StyleProperty, "ScDataGridStyle");
            // Columns come only from CreateColumnsInGrid, not from the item properties.
            AutoGenerateColumns = false;
            AddingNewItem += LicensePlateDataGrid_AddingNewItem;
        }

        #endregion

        #region Public properties

        public IList<LicensePlatePropertyDefinition> CustomFieldDefinitions
        {
            get
            {
                // Returning an empty array lets column building and new-row creation count and
                // iterate without null checks.
                return _customFieldDefinitions ?? EmptyPropertyDefinitions;
            }
            set
            {
                _customFieldDefinitions = value;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Call this again after changing CustomFieldDefinitions, because the columns are not
        /// rebuilt automatically. Clearing first prevents duplicate columns.
        /// </summary>
        public void CreateColumnsInGrid()
        {
            this.Columns.Clear();

            AddRegistrationNumberColumn();
            AddCustomFieldColumns();
        }

        #endregion

        private void AddCustomFieldColumns()
        {
            var propDefArray = CustomFieldDefinitions.OrderBy(prop => prop.DisplayOrder).ToArray();
            foreach (var prop in propDefArray)
            {
                var column = new DataGridTextColumn
                {
                    Header = prop.Name,
                    Binding = new Binding(string.Format(CultureInfo.InvariantCulture, "Properties[{0}].Value", prop.ColumnIndex)),
                };

                Columns.Add(column);
            }
        }

        private void AddRegistrationNumberColumn()
        {
            Style editingTextBoxStyle = new Style(typeof(TextBox));
            // Mirrors the CSV parser, which skips registration numbers longer than 20 characters.
            editingTextBoxStyle.Setters.Add(new Setter(TextBox.MaxLengthProperty, 20 /* Maximum length of registration number is 20 */));

            var registrationNumberColumn = new DataGridTextColumn
            {
                Header = ClientStrings.PlateListLicensePlatesManagementUserControl_LicensePlateColumnName,
                Binding = new Binding("LicensePlate.RegistrationNumber"),
                EditingElementStyle = editingTextBoxStyle
            };

            Columns.Add(registrationNumberColumn);
        }


        private void LicensePlateDataGrid_AddingNewItem(object sender, AddingNewItemEventArgs e)
        {
            var licensePlatePropertyArray = new List<LicensePlateProperty>();
            for (int index = 0; index < CustomFieldDefinitions.Count; ++index)
            {
                // Setting ColumnIndex equal to the array position keeps the Properties[n] bindings
                // on the right property for new rows. An empty definition list gives an empty
                // array.
                licensePlatePropertyArray.Add(new LicensePlateProperty { ColumnIndex = index });
            }
            e.NewItem = new LicensePlateInfo
            {
                LicensePlate = new LicensePlate(),
                Properties = licensePlatePropertyArray.ToArray(),
            };
        }
    }
}
