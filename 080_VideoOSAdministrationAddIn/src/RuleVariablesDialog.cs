/*
 * Shows the offline configuration's rule variables in an editable grid and writes the edited rows
 * back when OK is clicked. The rows are loaded once, on the dialog's first layout pass. Add puts
 * in a row with a fresh Guid, and Delete removes selected rows from the grid only. On OK the
 * configuration's collection is made to match the grid: ids no longer in the grid are removed,
 * existing variables are updated and new ids are added. Cancel writes nothing, since only the OK
 * handler touches the collection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using VideoOS.Administration.Client;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Summary description for RuleVariablesDialog.
    /// </summary>
    public class RuleVariablesDialog : HelpForm
    {
        /// <summary>
        /// Column keys used by the data source, the grid band and every row access. They must equal
        /// the keys given to the columns in InitializeComponent, or the lookups will not find the
        /// columns.
        /// </summary>
        private static class ColumnNames
        {
            public const string Id = "Id";
            public const string Reset = "Reset";
            public const string Name = "Name";
            public const string Value = "Value";
        }

        #region Designer

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components;
        private Infragistics.Win.UltraWinDataSource.UltraDataSource dataSourceVariables;
        private Infragistics.Win.UltraWinGrid.UltraGrid gridVariables;
        private Infragistics.Win.Misc.UltraButton btnCancel;
        private Infragistics.Win.Misc.UltraButton btnOk;
        private Infragistics.Win.Misc.UltraButton btnAdd;
        private Infragistics.Win.Misc.UltraButton btnDelete;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public RuleVariablesDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on the first Layout event only, so the rows are cleared and built from the offline
        /// configuration once, and later layout passes keep any edits not yet saved.
        /// </summary>
        void RuleVariablesDialog_Layout(object sender, LayoutEventArgs e)
        {
            this.Layout -= this.RuleVariablesDialog_Layout;
            // BeginUpdate and EndUpdate keep the grid from repainting while each variable is added
            // as a row.
            gridVariables.BeginUpdate();
            dataSourceVariables.Rows.Clear();

            var variables = ((IServerConfiguration)StaticApp.App.ServerManager).OfflineConfigurationManager.RuleVariables.Values;
            foreach (RuleVariable variable in variables)
            {
                var row = dataSourceVariables.Rows.Add();
                row[ColumnNames.Id] = variable.ID;
                row[ColumnNames.Name] = variable.Name;
                row[ColumnNames.Value] = variable.Value;
                // Loaded rows start with Reset set to false and an editable check box. Rows made
                // by Add differ: their Reset stays DBNull and cannot be edited.
                row[ColumnNames.Reset] = false;
            }
            gridVariables.EndUpdate();
        }

        private void btnAdd_Click(object sender, System.EventArgs e)
        {
            UltraGridRow currentRow = gridVariables.Rows.Band.AddNew();
            // A new Guid keeps the row apart from every existing variable, so the OK handler adds
            // it instead of updating one.
            currentRow.Cells[ColumnNames.Id].Value = Guid.NewGuid();
            currentRow.Cells[ColumnNames.Reset].Value = DBNull.Value;
            currentRow.Cells[ColumnNames.Reset].Activation = Activation.NoEdit;
        }

        private void btnDelete_Click(object sender, System.EventArgs e)
        {
            // Rows leave only the grid here; the configuration loses them when OK finds their ids
            // missing.
            gridVariables.DeleteSelectedRows(false);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Commits an edit still open in a cell to the data source, so the last typed value is
            // there when the rows are read below.
            gridVariables.UpdateData();

            // The next three loops form a set difference: configuration ids minus ids still in the
            // grid. For example, with configuration A, B and grid rows A, C, the set ends as {B},
            // so B is removed, then A is updated and C is added.
            RuleVariables ruleVariables = ((IServerConfiguration)StaticApp.App.ServerManager).OfflineConfigurationManager.RuleVariables;
            
            // Collect existing ids
            HashSet<Guid> ids = new HashSet<Guid>();
            foreach (RuleVariable v in ruleVariables.Values)
            {
                ids.Add(v.ID);
            }

            // Remove ids that are still set
            foreach (UltraDataRow row in dataSourceVariables.Rows)
            {
                ids.Remove((Guid)row[ColumnNames.Id]);
            }

            // Delete any remaining ids from the collection
            foreach (Guid id in ids)
            {
                ruleVariables.Remove(id);
            }

            // Pump all rows from the grid to the Rule Variables
            foreach (UltraDataRow row in dataSourceVariables.Rows)
            {
                Guid id = (Guid)row[ColumnNames.Id];
                // An empty Name or Value cell left as DBNull is read as an empty string.
                string name = Convert.ToString(row[ColumnNames.Name]).Trim();
                string value = Convert.ToString(row[ColumnNames.Value]).Trim();
                // Rows made by Add carry DBNull in Reset and are read as false.
                bool reset = false;
                if (row[ColumnNames.Reset] != DBNull.Value)
                {
                    reset = (bool)row[ColumnNames.Reset];
                }

                if (ruleVariables.Contains(id))
                {
                    RuleVariable variable = ruleVariables[id];
                    // Name and Value are assigned only when they differ, so an unchanged variable
                    // is not written.
                    if (variable.Name != name)
                    {
                        variable.Name = name;
                    }
                    if (variable.Value != value)
                    {
                        variable.Value = value;
                    }

                    // Reset is only ever set to true here; an unchecked box leaves the variable's
                    // existing Reset value alone.
                    if (reset)
                    {
                        variable.Reset = reset;
                    }
                }
                else
                {
                    // Ids missing from the collection come from Add, so reset is false here; the
                    // third argument is passed as an empty string.
                    ruleVariables.Add(id, name, string.Empty, value, reset);
                }
            }
        }

        private void gridVariables_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Header captions come from localized resources and are set through the same column
            // keys.
            e.Layout.Bands[0].Columns[ColumnNames.Id].Header.Caption = Forms.DialogRuleVariableIdHeaderCaption;
            e.Layout.Bands[0].Columns[ColumnNames.Name].Header.Caption = Forms.DialogRuleVariableNameHeaderCaption;
            e.Layout.Bands[0].Columns[ColumnNames.Value].Header.Caption = Forms.DialogRuleVariableValueHeaderCaption;
            e.Layout.Bands[0].Columns[ColumnNames.Reset].Header.Caption = Forms.DialogRuleVariableResetHeaderCaption;
        }


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn1 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Id");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn3 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Name");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn4 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Value");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn2 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Reset");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RuleVariablesDialog));
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            UltraGridBand ultraGridBand1 = new UltraGridBand("Band 0", -1);
            UltraGridColumn ultraGridColumn1 = new UltraGridColumn("Id");
            UltraGridColumn ultraGridColumn3 = new UltraGridColumn("Name", -1, null, 0, SortIndicator.Ascending, false);
            UltraGridColumn ultraGridColumn4 = new UltraGridColumn("Value");
            UltraGridColumn ultraGridColumn2 = new UltraGridColumn("Reset");
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            this.dataSourceVariables = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            this.gridVariables = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.btnCancel = new Infragistics.Win.Misc.UltraButton();
            this.btnOk = new Infragistics.Win.Misc.UltraButton();
            this.btnAdd = new Infragistics.Win.Misc.UltraButton();
            this.btnDelete = new Infragistics.Win.Misc.UltraButton();
            ((System.ComponentModel.ISupportInitialize)(this.dataSourceVariables)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridVariables)).BeginInit();
            this.SuspendLayout();
            // 
            // dataSourceVariables
            // 
            ultraDataColumn1.DataType = typeof(System.Guid);
            ultraDataColumn2.DataType = typeof(bool);
            this.dataSourceVariables.Band.Columns.AddRange(new object[] {
            ultraDataColumn1,
            ultraDataColumn3,
            ultraDataColumn4,
            ultraDataColumn2});
            // 
            // gridVariables
            // 
            resources.ApplyResources(this.gridVariables, "gridVariables");
            this.gridVariables.DataSource = this.dataSourceVariables;
            appearance13.BackColor = System.Drawing.SystemColors.Window;
            appearance13.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            resources.ApplyResources(appearance13.FontData, "appearance13.FontData");
            resources.ApplyResources(appearance13, "appearance13");
            appearance13.ForceApplyResources = "FontData|";            
            this.gridVariables.DisplayLayout.Appearance = appearance13;
            this.gridVariables.DisplayLayout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;
            ultraGridColumn1.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn1.Hidden = true;
            ultraGridColumn1.RowLayoutColumnInfo.OriginX = 0;
            ultraGridColumn1.RowLayoutColumnInfo.OriginY = 0;
            ultraGridColumn1.RowLayoutColumnInfo.SpanX = 2;
            ultraGridColumn1.RowLayoutColumnInfo.SpanY = 2;
            ultraGridColumn3.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn3.Header.VisiblePosition = 1;
            ultraGridColumn3.RowLayoutColumnInfo.OriginX = 2;
            ultraGridColumn3.RowLayoutColumnInfo.OriginY = 0;
            ultraGridColumn3.RowLayoutColumnInfo.PreferredCellSize = new System.Drawing.Size(123, 0);
            ultraGridColumn3.RowLayoutColumnInfo.SpanX = 2;
            ultraGridColumn3.RowLayoutColumnInfo.SpanY = 2;
            ultraGridColumn4.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn4.Header.VisiblePosition = 2;
            ultraGridColumn4.RowLayoutColumnInfo.OriginX = 4;
            ultraGridColumn4.RowLayoutColumnInfo.OriginY = 0;
            ultraGridColumn4.RowLayoutColumnInfo.SpanX = 2;
            ultraGridColumn4.RowLayoutColumnInfo.SpanY = 2;
            ultraGridColumn2.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn2.Header.Fixed = true;
            ultraGridColumn2.Header.VisiblePosition = 3;
            ultraGridColumn2.RowLayoutColumnInfo.OriginX = 0;
            ultraGridColumn2.RowLayoutColumnInfo.OriginY = 0;
            ultraGridColumn2.RowLayoutColumnInfo.PreferredCellSize = new System.Drawing.Size(56, 0);
            ultraGridColumn2.RowLayoutColumnInfo.SpanX = 2;
            ultraGridColumn2.RowLayoutColumnInfo.SpanY = 2;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn3,
            ultraGridColumn4,
            ultraGridColumn2});
            ultraGridBand1.Override.AllowRowLayoutLabelSizing = Infragistics.Win.UltraWinGrid.RowLayoutSizing.Vertical;
            ultraGridBand1.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.SeparateElement;
            ultraGridBand1.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            ultraGridBand1.RowLayoutStyle = Infragistics.Win.UltraWinGrid.RowLayoutStyle.ColumnLayout;
            this.gridVariables.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.gridVariables.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridVariables.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance14.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance14.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance14.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance14.BorderColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance14.FontData, "appearance14.FontData");
            resources.ApplyResources(appearance14, "appearance14");
            appearance14.ForceApplyResources = "FontData|";            
            this.gridVariables.DisplayLayout.GroupByBox.Appearance = appearance14;
            appearance15.ForeColor = System.Drawing.SystemColors.GrayText;
            resources.ApplyResources(appearance15.FontData, "appearance15.FontData");
            resources.ApplyResources(appearance15, "appearance15");
            appearance15.ForceApplyResources = "FontData|";            
            this.gridVariables.DisplayLayout.GroupByBox.BandLabelAppearance = appearance15;
            this.gridVariables.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridVariables.DisplayLayout.GroupByBox.Hidden = true;
            appearance16.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance16.BackColor2 = System.Drawing.SystemColors.Control;
            appearance16.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance16.ForeColor = System.Drawing.SystemColors.GrayText;
            resources.ApplyResources(appearance16.FontData, "appearance16.FontData");
            resources.ApplyResources(appearance16, "appearance16");
            appearance16.ForceApplyResources = "FontData|";            
            this.gridVariables.DisplayLayout.GroupByBox.PromptAppearance = appearance16;
            this.gridVariables.DisplayLayout.MaxColScrollRegions = 1;
            this.gridVariables.DisplayLayout.MaxRowScrollRegions = 1;
            appearance17.BackColor = System.Drawing.SystemColors.Window;
            appearance17.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(appearance17.FontData, "appearance17.FontData");
            resources.ApplyResources(appearance17, "appearance17");
            appearance17.ForceApplyResources = "FontData|";            
            this.gridVariables.DisplayLayout.Override.ActiveCellAppearance = appearance17;
            this.gridVariables.DisplayLayout.Override.BorderStyleCell = UIElementBorderStyle.Dotted;
            this.gridVariables.DisplayLayout.Override.BorderStyleRow = UIElementBorderStyle.Dotted;
            appearance19.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance19.FontData, "appearance19.FontData");
            resources.ApplyResources(appearance19, "appearance19");
            appearance19.ForceApplyResources = "FontData|";            
            this.gridVariables.DisplayLayout.Override.CardAreaAppearance = appearance19;
            appearance20.BorderColor = System.Drawing.Color.Silver;
            appearance20.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            resources.ApplyResources(appearance20.FontData, "appearance20.FontData");
            resources.ApplyResources(appearance20, "appearance20");
            appearance20.ForceApplyResources = "FontData|";            
            this.gridVariables.DisplayLayout.Override.CellAppearance = appearance20;
            this.gridVariables.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.gridVariables.DisplayLayout.Override.CellPadding = 0;
            appearance21.BackColor = System.Drawing.SystemColors.Control;
            appearance21.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance21.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance21.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance21.BorderColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance21.FontData, "appearance21.FontData");
            resources.ApplyResources(appearance21, "appearance21");
            appearance21.ForceApplyResources = "FontData|";            
            this.gridVariables.DisplayLayout.Override.GroupByRowAppearance = appearance21;
            resources.ApplyResources(appearance22, "appearance22");
            resources.ApplyResources(appearance22.FontData, "appearance22.FontData");
            appearance22.ForceApplyResources = "|FontData";
            this.gridVariables.DisplayLayout.Override.HeaderAppearance = appearance22;
            this.gridVariables.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
            this.gridVariables.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance23.BackColor = System.Drawing.SystemColors.Window;
            appearance23.BorderColor = System.Drawing.Color.Silver;
            resources.ApplyResources(appearance23.FontData, "appearance23.FontData");
            resources.ApplyResources(appearance23, "appearance23");
            appearance23.ForceApplyResources = "FontData|";            
            this.gridVariables.DisplayLayout.Override.RowAppearance = appearance23;
            this.gridVariables.DisplayLayout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.SeparateElement;
            this.gridVariables.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            this.gridVariables.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.Fixed;
            this.gridVariables.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.gridVariables.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.gridVariables.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            appearance24.BackColor = System.Drawing.SystemColors.ControlLight;
            resources.ApplyResources(appearance24.FontData, "appearance24.FontData");
            resources.ApplyResources(appearance24, "appearance24");
            appearance24.ForceApplyResources = "FontData|";        
            this.gridVariables.DisplayLayout.Override.TemplateAddRowAppearance = appearance24;
            this.gridVariables.DisplayLayout.ScrollBounds = ScrollBounds.ScrollToFill;
            this.gridVariables.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.gridVariables.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.gridVariables.Name = "gridVariables";
            this.gridVariables.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(gridVariables_InitializeLayout);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // RuleVariablesDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.gridVariables);
            this.MinimizeBox = false;
            this.Name = "RuleVariablesDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.RuleVariablesDialog_Layout);
            ((System.ComponentModel.ISupportInitialize)(this.dataSourceVariables)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridVariables)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #endregion
    }
}
