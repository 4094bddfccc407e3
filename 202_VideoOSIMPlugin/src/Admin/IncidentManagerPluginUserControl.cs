/*
 * Provides an admin panel in which WPF editors, hosted in Windows Forms tabs, maintain the option
 * lists used for incident types, statuses and five categories, plus an extended-info configuration
 * editor. The constructor loads every option record once through the DAL and hands that same list
 * to seven editors, then builds the layout, gives each editor a scope filter, and localizes the
 * tab titles. All seven editors raise user actions into one handler. That handler opens a modal
 * detail dialog, calls Create, Delete or Update on the DAL, and mirrors a successful result back
 * into the editor that raised the action. Saving the extended-info editor goes through
 * ValidateAndSaveUserControl, and its change notifications are re-raised as
 * ConfigurationChangedByUser.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.DynamicalDataTypesAndOptions;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentExtendedInfoConfiguration;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.UserAccessManagement;
using VideoOS.IM.Common.Dto.DtoRequestObjectModels.Paging;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.DynamicalDataTypesAndOptions;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.UserAccessManagement;
using VideoOS.IM.Common.GlobalDefinitions.GeneralForms;
using VideoOS.IM.Common.GlobalDefinitions.UserAccessManagement;
using VideoOS.IM.Common.Service.Abstractions;
using VideoOS.IM.Plugin.Localization.Resources;
using VideoOS.IM.Plugin.WPFControls.CommonCode;
using VideoOS.IM.Plugin.WPFControls.Forms.Wpf.DynamicalDataTypesAndOptions;
using VideoOS.IM.Plugin.WPFControls.ManagementClient.DynamicalDataTypesAndOptions;
using VideoOS.IM.Plugin.WPFControls.ManagementClient.Incident;
using VideoOS.Platform;

namespace VideoOS.IM.Plugin.Admin
{
    public class IncidentManagerPluginUserControl : UserControl
    {
        /// <summary>
        /// May be null when no DAL factory is registered; loading then falls back to an empty list.
        /// </summary>
        private readonly ADtoDAL _dtoDAL;

        /// <summary>
        /// One editor per tab; DynamicalTypesInitialization assigns each its own scope string, so
        /// each shows and creates only records of that scope.
        /// </summary>
        private ManageDynamicalDataTypesAndOptions _manageDynamicalDataTypesAndOptions_TypeOfIncident;
        private ManageDynamicalDataTypesAndOptions _manageDynamicalDataTypesAndOptions_Status;
        private ManageDynamicalDataTypesAndOptions _manageDynamicalDataTypesAndOptions_Category1;
        private ManageDynamicalDataTypesAndOptions _manageDynamicalDataTypesAndOptions_Category2;
        private ManageDynamicalDataTypesAndOptions _manageDynamicalDataTypesAndOptions_Category3;
        private ManageDynamicalDataTypesAndOptions _manageDynamicalDataTypesAndOptions_Category4;
        private ManageDynamicalDataTypesAndOptions _manageDynamicalDataTypesAndOptions_Category5;

        private IContainer components;
        private TableLayoutPanel tableLayoutPanel_main;
        private TabControl tabControl_main;
        private TableLayoutPanel tableLayoutPanel_bottom;
        private ElementHost elementHost_incidentManager;
        private TabControl tabControl_DynamicTypes_allTypes;
        private TabPage tabPage_dynamicTypes_typeOfIncident;
        private TabPage tabPage_dynamicTypes_category2;
        private TabPage tabPage_dynamicTypes_typeOfStatusOfIncident;
        private TabPage tabPage_dynamicTypes_category1;
        private TabPage tabPage_dynamicTypes_category3;
        private TabPage tabPage_dynamicTypes_category4;
        private TabPage tabPage_dynamicTypes_category5;
        private ElementHost elementHost1;
        private ElementHost elementHost2;
        private ElementHost elementHost6;
        private ElementHost elementHost7;
        private ElementHost elementHost8;
        private ElementHost elementHost9;
        private ElementHost elementHost10;
        private TabPage tabPage_dynamic_IncidentExtendedPropsConfig;
        private ElementHost elementHost_incidentExtendedInfoConfig;
        private IncidentExtendedInfoConfig_UserControl incidentExtendedInfoConfig_UserControl1;


        /// <summary>
        /// Holds every loaded option record regardless of scope; this same list instance is passed
        /// to all seven editors.
        /// </summary>
        private List<DtoDynamicalDataTypesAndOptions> _dtoDynamicalDataTypesAndOptions = new List<DtoDynamicalDataTypesAndOptions>();


        /// <summary>
        /// Starts with an empty delegate so the Invoke in the forwarding handler needs no null
        /// check when nobody has subscribed.
        /// </summary>
        internal event EventHandler ConfigurationChangedByUser = delegate{ };

        public IncidentManagerPluginUserControl()
        {
            // The null-conditional Invoke yields null when the selector has no implementation set.
            _dtoDAL =  GlobalIncidentManagerPluginDtoDALInstanceSelector.GetDtoDALImplementation?.Invoke();
            // Must run before InitializeComponent, because InitializeComponent assigns these
            // editor fields as ElementHost children; in the other order every host would get a
            // null child.
            LoadTabManageDynamicalDataTypesAndOptionsContent();
            InitializeComponent();
            DynamicalTypesInitialization();
            SetLocalizedStrings();

            // Subscribed after InitializeComponent, which is where this control is created.
            incidentExtendedInfoConfig_UserControl1.ConfigurationChangedByUser += IncidentExtendedInfoConfig_UserControl1OnConfigurationChangedByUser;

        }

        /// <summary>
        /// Returns whatever SaveChangesToDb reports; if it throws, the error is logged, a localized
        /// message is shown and false is returned, so the caller sees false for both a reported
        /// failure and an exception.
        /// </summary>
        internal bool ValidateAndSaveUserControl()
        {
            try
            {
              return   incidentExtendedInfoConfig_UserControl1.SaveChangesToDb();
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.Log(nameof(IncidentManagerPluginUserControl), true, nameof(ValidateAndSaveUserControl), "Error saving configuration", e);
                GlobalFunctionsWPFControls.ShowErrorMessage(Strings.ErrorSavingConfigFailed, null);
            }

            return false;
        }
        
        /// <summary>
        /// Loads the tab content
        /// </summary>
        private void LoadTabManageDynamicalDataTypesAndOptionsContent()
        {
            // Each step of the chain is null-guarded and GetList receives null as its paging
            // argument; any null along the way yields an empty list, so the editors never receive
            // null.
            _dtoDynamicalDataTypesAndOptions = _dtoDAL?.GetDynamicalDataTypesAndOptionsDAL()?.GetList(null)?.Value?.ToList() ?? new List<DtoDynamicalDataTypesAndOptions>();

            _manageDynamicalDataTypesAndOptions_TypeOfIncident = new ManageDynamicalDataTypesAndOptions(_dtoDynamicalDataTypesAndOptions);
            _manageDynamicalDataTypesAndOptions_Status = new ManageDynamicalDataTypesAndOptions(_dtoDynamicalDataTypesAndOptions);

            _manageDynamicalDataTypesAndOptions_Category1 = new ManageDynamicalDataTypesAndOptions(_dtoDynamicalDataTypesAndOptions);
            _manageDynamicalDataTypesAndOptions_Category2 = new ManageDynamicalDataTypesAndOptions(_dtoDynamicalDataTypesAndOptions);
            _manageDynamicalDataTypesAndOptions_Category3 = new ManageDynamicalDataTypesAndOptions(_dtoDynamicalDataTypesAndOptions);
            _manageDynamicalDataTypesAndOptions_Category4 = new ManageDynamicalDataTypesAndOptions(_dtoDynamicalDataTypesAndOptions);
            _manageDynamicalDataTypesAndOptions_Category5 = new ManageDynamicalDataTypesAndOptions(_dtoDynamicalDataTypesAndOptions);

        }

        /// <summary>
        /// Re-raises the inner control's change with this control as sender and empty arguments, so
        /// subscribers see the outer panel as the source.
        /// </summary>
        private void IncidentExtendedInfoConfig_UserControl1OnConfigurationChangedByUser(object sender, EventArgs e)
        {
            ConfigurationChangedByUser.Invoke(this, EventArgs.Empty);
        }


        /// <summary>
        /// Replaces the English Text values hard-coded in InitializeComponent, so it must run after
        /// it; category tabs get their number appended, for example the third becomes
        /// Strings.Category followed by " 3".
        /// </summary>
        private void SetLocalizedStrings()
        {
            tabPage_dynamicTypes_typeOfIncident.Text = Strings.Types;
            tabPage_dynamic_IncidentExtendedPropsConfig.Text = Strings.Categories;
            tabPage_dynamicTypes_typeOfStatusOfIncident.Text = Strings.Statuses;

            //Category
            tabPage_dynamicTypes_category1.Text = $"{Strings.Category} 1";
            tabPage_dynamicTypes_category2.Text = $"{Strings.Category} 2";
            tabPage_dynamicTypes_category3.Text = $"{Strings.Category} 3";
            tabPage_dynamicTypes_category4.Text = $"{Strings.Category} 4";
            tabPage_dynamicTypes_category5.Text = $"{Strings.Category} 5";
        }


        /// <summary>
        /// All seven editors share one handler, which tells them apart by sender. The scope string
        /// also becomes PropertyScopeStr of newly created records, so a record added on a tab
        /// belongs to that tab's scope.
        /// </summary>
        private void DynamicalTypesInitialization()
        {
            //****************************Subscribe to events

            //TypeOfIncident
            _manageDynamicalDataTypesAndOptions_TypeOfIncident.ScopeFilterString = DynamicalTypesAndOptionsScopeStrings.IncidentDetails_Type;
            _manageDynamicalDataTypesAndOptions_TypeOfIncident.UserActionExecuted += ManageDynamicalDataTypesAndOptions_UserActionExecuted;

            //Status
            _manageDynamicalDataTypesAndOptions_Status.ScopeFilterString = DynamicalTypesAndOptionsScopeStrings.IncidentDetails_Status;
            _manageDynamicalDataTypesAndOptions_Status.UserActionExecuted += ManageDynamicalDataTypesAndOptions_UserActionExecuted;

            //Category1
            _manageDynamicalDataTypesAndOptions_Category1.ScopeFilterString = DynamicalTypesAndOptionsScopeStrings.IncidentDetails_Category1;
            _manageDynamicalDataTypesAndOptions_Category1.UserActionExecuted += ManageDynamicalDataTypesAndOptions_UserActionExecuted;
            //Category2
            _manageDynamicalDataTypesAndOptions_Category2.ScopeFilterString = DynamicalTypesAndOptionsScopeStrings.IncidentDetails_Category2;
            _manageDynamicalDataTypesAndOptions_Category2.UserActionExecuted += ManageDynamicalDataTypesAndOptions_UserActionExecuted;
            //Category3
            _manageDynamicalDataTypesAndOptions_Category3.ScopeFilterString = DynamicalTypesAndOptionsScopeStrings.IncidentDetails_Category3;
            _manageDynamicalDataTypesAndOptions_Category3.UserActionExecuted += ManageDynamicalDataTypesAndOptions_UserActionExecuted;
            //Category4
            _manageDynamicalDataTypesAndOptions_Category4.ScopeFilterString = DynamicalTypesAndOptionsScopeStrings.IncidentDetails_Category4;
            _manageDynamicalDataTypesAndOptions_Category4.UserActionExecuted += ManageDynamicalDataTypesAndOptions_UserActionExecuted;
            //Category5
            _manageDynamicalDataTypesAndOptions_Category5.ScopeFilterString = DynamicalTypesAndOptionsScopeStrings.IncidentDetails_Category5;
            _manageDynamicalDataTypesAndOptions_Category5.UserActionExecuted += ManageDynamicalDataTypesAndOptions_UserActionExecuted;
        }

        /// <summary>
        /// A null argument is ignored. In each case, only a dialog result of true leads to a DAL
        /// call; false or null leaves everything unchanged and shows nothing. A successful DAL
        /// result updates the editor and returns early, while a failed one falls through to an
        /// error message.
        /// </summary>
        private void ExecuteActionsOnManageDynamicalDataTypesAndOptions(
         UserActionEventArguments<DtoDynamicalDataTypesAndOptions,EManageDynamicalDataTypesAndOptionsActionId> e,
         ManageDynamicalDataTypesAndOptions inTargetControl
         )
        {
            if (e is null)
                return;

            switch (e.ActionId)
            {
                case EManageDynamicalDataTypesAndOptionsActionId.CreateNew:
                {
                    // The new record takes the target editor's scope, so a record created on
                    // "Category 2" is stored under that tab's scope string.
                    DtoDynamicalDataTypesAndOptions dtoDynamicalDataTypesAndOptions = new DtoDynamicalDataTypesAndOptions{
                        PropertyScopeStr = inTargetControl.ScopeFilterString
                    };
                
                    // The dialog gets the same object that is later passed to Create, so whatever
                    // the dialog writes into it is what gets created.
                    Window_DynamicalDataTypesAndOptions_details wDynamicalDataTypesAndOptions_details = new Window_DynamicalDataTypesAndOptions_details(EDetailDialogPurpose.AddNew, dtoDynamicalDataTypesAndOptions);

                    // ShowDialog returns a nullable bool, and only an explicit true counts as
                    // confirmation.
                    bool? dialogResult =  wDynamicalDataTypesAndOptions_details.ShowDialog();

                    if (dialogResult == true)
                    {
                        DtoDynamicalDataTypesAndOptionsResponse addResult = _dtoDAL.GetDynamicalDataTypesAndOptionsDAL()?.Create(dtoDynamicalDataTypesAndOptions);

                        // Success requires a server-assigned Id above zero, and the returned
                        // Value, not the local object, is added to the editor.
                        if (addResult is not null && addResult.Success && addResult.Value is not null && addResult.Value.Id > 0)
                        {
                            inTargetControl.AddNewObjectToList(addResult.Value);

                            return;
                        }

                        // Reached only after a confirmed dialog whose create failed; the server
                        // message is used, falling back to a localized generic text.
                        GlobalFunctionsWPFControls.ShowErrorMessage(addResult?.Message ?? Strings.CannotPerformThisAction, addResult?.Caption);
                    }

                    break;
                    }

                case EManageDynamicalDataTypesAndOptionsActionId.Delete:
                {
                    DtoDynamicalDataTypesAndOptions selectedRowValue = inTargetControl.CurentSelectedDynamicalDataTypesAndOptions;
                    // Nothing selected, or a record with Id 0 or below, ends the case silently
                    // without opening the dialog.
                    if (selectedRowValue is not null && selectedRowValue.Id > 0)
                    {
                        Window_DynamicalDataTypesAndOptions_details wDynamicalDataTypesAndOptions_details = new Window_DynamicalDataTypesAndOptions_details(EDetailDialogPurpose.Delete, selectedRowValue);

                        bool? dialogResult = wDynamicalDataTypesAndOptions_details.ShowDialog();

                        if (dialogResult == true)
                        {
                            DtoDynamicalDataTypesAndOptionsResponse deleteResult = _dtoDAL.GetDynamicalDataTypesAndOptionsDAL()?.Delete(selectedRowValue.Id);

                            if (deleteResult is not null && deleteResult.Success)
                            {
                                // Removes the locally selected instance, the one that was passed
                                // to the dialog and whose Id was deleted.
                                inTargetControl.RemoveObjectFromList(selectedRowValue);

                                return;
                            }

                            GlobalFunctionsWPFControls.ShowErrorMessage(deleteResult?.Message ?? Strings.CannotPerformThisAction, deleteResult?.Caption);
                        }
                    }

                    break;
                }

                case EManageDynamicalDataTypesAndOptionsActionId.Edit:
                {
                    DtoDynamicalDataTypesAndOptions selectedRowValue = inTargetControl.CurentSelectedDynamicalDataTypesAndOptions;

                    if (selectedRowValue is not null)
                    {
                        // The dialog edits the ShallowCopy result instead of the listed row; the
                        // original reference is kept so ReplaceObjectInList can find it
                        // afterwards.
                        DtoDynamicalDataTypesAndOptions selectedRowValueShallowCopyToEdit = (DtoDynamicalDataTypesAndOptions)selectedRowValue.ShallowCopy();

                        if (selectedRowValueShallowCopyToEdit is not null && selectedRowValueShallowCopyToEdit.Id > 0)
                        {
                            Window_DynamicalDataTypesAndOptions_details wDynamicalDataTypesAndOptions_details = new Window_DynamicalDataTypesAndOptions_details(EDetailDialogPurpose.Edit, selectedRowValueShallowCopyToEdit);

                            bool? dialogResult = wDynamicalDataTypesAndOptions_details.ShowDialog();

                            if (dialogResult == true)
                            {
                                var editResult = _dtoDAL.GetDynamicalDataTypesAndOptionsDAL()?.Update(selectedRowValueShallowCopyToEdit);

                                if (editResult is not null && editResult.Success && editResult.Value is not null)
                                {
                                    // Swaps the original listed row for the object returned by
                                    // Update, so the editor shows the server's version.
                                    inTargetControl.ReplaceObjectInList(editResult.Value, selectedRowValue);

                                    return;
                                }

                                GlobalFunctionsWPFControls.ShowErrorMessage(editResult?.Message ?? Strings.CannotPerformThisAction, editResult?.Caption);
                            }

                        }
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// The target editor comes from sender, which is how one handler serves all seven editors.
        /// </summary>
        private void ManageDynamicalDataTypesAndOptions_UserActionExecuted(object sender,
            global::VideoOS.IM.Plugin.WPFControls.CommonCode.UserActionEventArguments<global::VideoOS.IM.Common.Dto.DtoModels.Implementations.DynamicalDataTypesAndOptions.DtoDynamicalDataTypesAndOptions, global::VideoOS.IM.Plugin.WPFControls.ManagementClient.DynamicalDataTypesAndOptions.EManageDynamicalDataTypesAndOptionsActionId> e
        )
        {
            ExecuteActionsOnManageDynamicalDataTypesAndOptions(e, sender as ManageDynamicalDataTypesAndOptions);
        }

        /// <summary>
        /// Disposes the designer component container, when one exists, before base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a two-row table: the tab control fills the 100 percent top row and an auto-sized
        /// panel sits below it. Each of the eight tab pages holds one fill-docked ElementHost whose
        /// Child is a WPF control already created by the constructor. Tabs appear in Controls.Add
        /// order: types, statuses, extended-info configuration, then categories 1 to 5. Layout is
        /// suspended while controls are added and resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel_main = new TableLayoutPanel();
            this.tabControl_main = new TabControl();
            this.tabControl_DynamicTypes_allTypes = new TabControl();
            this.tabPage_dynamicTypes_typeOfIncident = new TabPage();
            this.elementHost1 = new ElementHost();
            this.tabPage_dynamicTypes_typeOfStatusOfIncident = new TabPage();
            this.elementHost6 = new ElementHost();
            this.tabPage_dynamic_IncidentExtendedPropsConfig = new TabPage();
            this.elementHost_incidentExtendedInfoConfig = new ElementHost();
            this.incidentExtendedInfoConfig_UserControl1 = new IncidentExtendedInfoConfig_UserControl();
            this.tabPage_dynamicTypes_category1 = new TabPage();
            this.elementHost7 = new ElementHost();
            this.tabPage_dynamicTypes_category2 = new TabPage();
            this.elementHost2 = new ElementHost();
            this.tabPage_dynamicTypes_category3 = new TabPage();
            this.elementHost8 = new ElementHost();
            this.tabPage_dynamicTypes_category4 = new TabPage();
            this.elementHost9 = new ElementHost();
            this.tabPage_dynamicTypes_category5 = new TabPage();
            this.elementHost10 = new ElementHost();
            this.tableLayoutPanel_bottom = new TableLayoutPanel();
            this.elementHost_incidentManager = new ElementHost();
            this.tableLayoutPanel_main.SuspendLayout();
            this.tabControl_main.SuspendLayout();
            this.tabControl_DynamicTypes_allTypes.SuspendLayout();
            this.tabPage_dynamicTypes_typeOfIncident.SuspendLayout();
            this.tabPage_dynamicTypes_typeOfStatusOfIncident.SuspendLayout();
            this.tabPage_dynamic_IncidentExtendedPropsConfig.SuspendLayout();
            this.tabPage_dynamicTypes_category1.SuspendLayout();
            this.tabPage_dynamicTypes_category2.SuspendLayout();
            this.tabPage_dynamicTypes_category3.SuspendLayout();
            this.tabPage_dynamicTypes_category4.SuspendLayout();
            this.tabPage_dynamicTypes_category5.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel_main
            // 
            this.tableLayoutPanel_main.ColumnCount = 1;
            this.tableLayoutPanel_main.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel_main.Controls.Add(this.tabControl_main, 0, 0);
            this.tableLayoutPanel_main.Controls.Add(this.tableLayoutPanel_bottom, 0, 1);
            this.tableLayoutPanel_main.Dock = DockStyle.Fill;
            this.tableLayoutPanel_main.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel_main.Name = "tableLayoutPanel_main";
            this.tableLayoutPanel_main.RowCount = 2;
            this.tableLayoutPanel_main.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel_main.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel_main.Size = new System.Drawing.Size(730, 540);
            this.tableLayoutPanel_main.TabIndex = 3;
            // 
            // tabControl_main
            // 
            this.tabControl_main.Location = new System.Drawing.Point(3, 3);
            this.tabControl_main.Name = "tabControl_main";
            this.tabControl_main.SelectedIndex = 0;
            this.tabControl_main.Size = new System.Drawing.Size(724, 528);
            this.tabControl_main.TabIndex = 0;
            this.tabControl_main.Controls.Add(this.tabPage_dynamicTypes_typeOfIncident);
            this.tabControl_main.Controls.Add(this.tabPage_dynamicTypes_typeOfStatusOfIncident);
            this.tabControl_main.Controls.Add(this.tabPage_dynamic_IncidentExtendedPropsConfig);
            this.tabControl_main.Controls.Add(this.tabPage_dynamicTypes_category1);
            this.tabControl_main.Controls.Add(this.tabPage_dynamicTypes_category2);
            this.tabControl_main.Controls.Add(this.tabPage_dynamicTypes_category3);
            this.tabControl_main.Controls.Add(this.tabPage_dynamicTypes_category4);
            this.tabControl_main.Controls.Add(this.tabPage_dynamicTypes_category5);
            this.tabControl_main.Dock = DockStyle.Fill;
            this.tabControl_main.Multiline = true;
            // 
            // tabPage_dynamicTypes_typeOfIncident
            // 
            this.tabPage_dynamicTypes_typeOfIncident.Controls.Add(this.elementHost1);
            this.tabPage_dynamicTypes_typeOfIncident.Location = new System.Drawing.Point(4, 22);
            this.tabPage_dynamicTypes_typeOfIncident.Name = "tabPage_dynamicTypes_typeOfIncident";
            this.tabPage_dynamicTypes_typeOfIncident.Size = new System.Drawing.Size(708, 476);
            this.tabPage_dynamicTypes_typeOfIncident.TabIndex = 0;
            this.tabPage_dynamicTypes_typeOfIncident.Text = "Types";
            this.tabPage_dynamicTypes_typeOfIncident.UseVisualStyleBackColor = true;
            // 
            // elementHost1
            // 
            this.elementHost1.Dock = DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(0, 0);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(708, 476);
            this.elementHost1.TabIndex = 0;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = this._manageDynamicalDataTypesAndOptions_TypeOfIncident;
            // 
            // tabPage_dynamicTypes_typeOfStatusOfIncident
            // 
            this.tabPage_dynamicTypes_typeOfStatusOfIncident.Controls.Add(this.elementHost6);
            this.tabPage_dynamicTypes_typeOfStatusOfIncident.Location = new System.Drawing.Point(4, 22);
            this.tabPage_dynamicTypes_typeOfStatusOfIncident.Name = "tabPage_dynamicTypes_typeOfStatusOfIncident";
            this.tabPage_dynamicTypes_typeOfStatusOfIncident.Size = new System.Drawing.Size(708, 447);
            this.tabPage_dynamicTypes_typeOfStatusOfIncident.TabIndex = 5;
            this.tabPage_dynamicTypes_typeOfStatusOfIncident.Text = "Statuses";
            this.tabPage_dynamicTypes_typeOfStatusOfIncident.UseVisualStyleBackColor = true;
            // 
            // elementHost6
            // 
            this.elementHost6.Dock = DockStyle.Fill;
            this.elementHost6.Location = new System.Drawing.Point(0, 0);
            this.elementHost6.Name = "elementHost6";
            this.elementHost6.Size = new System.Drawing.Size(708, 447);
            this.elementHost6.TabIndex = 5;
            this.elementHost6.Text = "elementHost6";
            this.elementHost6.Child = this._manageDynamicalDataTypesAndOptions_Status;
            // 
            // tabPage_dynamic_IncidentExtendedPropsConfig
            // 
            this.tabPage_dynamic_IncidentExtendedPropsConfig.Controls.Add(this.elementHost_incidentExtendedInfoConfig);
            this.tabPage_dynamic_IncidentExtendedPropsConfig.Location = new System.Drawing.Point(4, 22);
            this.tabPage_dynamic_IncidentExtendedPropsConfig.Name = "tabPage_dynamic_IncidentExtendedPropsConfig";
            this.tabPage_dynamic_IncidentExtendedPropsConfig.Size = new System.Drawing.Size(708, 447);
            this.tabPage_dynamic_IncidentExtendedPropsConfig.TabIndex = 11;
            this.tabPage_dynamic_IncidentExtendedPropsConfig.Text = "Categories";
            this.tabPage_dynamic_IncidentExtendedPropsConfig.UseVisualStyleBackColor = true;
            // 
            // elementHost_incidentExtendedInfoConfig
            // 
            this.elementHost_incidentExtendedInfoConfig.Dock = DockStyle.Fill;
            this.elementHost_incidentExtendedInfoConfig.Location = new System.Drawing.Point(0, 0);
            this.elementHost_incidentExtendedInfoConfig.Name = "elementHost_incidentExtendedInfoConfig";
            this.elementHost_incidentExtendedInfoConfig.Size = new System.Drawing.Size(708, 447);
            this.elementHost_incidentExtendedInfoConfig.TabIndex = 0;
            this.elementHost_incidentExtendedInfoConfig.Text = "elementHost12";
            this.elementHost_incidentExtendedInfoConfig.Child = this.incidentExtendedInfoConfig_UserControl1;
            // 
            // tabPage_dynamicTypes_category1
            // 
            this.tabPage_dynamicTypes_category1.Controls.Add(this.elementHost7);
            this.tabPage_dynamicTypes_category1.Location = new System.Drawing.Point(4, 22);
            this.tabPage_dynamicTypes_category1.Name = "tabPage_dynamicTypes_category1";
            this.tabPage_dynamicTypes_category1.Size = new System.Drawing.Size(708, 447);
            this.tabPage_dynamicTypes_category1.TabIndex = 6;
            this.tabPage_dynamicTypes_category1.Text = "Category 1";
            this.tabPage_dynamicTypes_category1.UseVisualStyleBackColor = true;
            // 
            // elementHost7
            // 
            this.elementHost7.Dock = DockStyle.Fill;
            this.elementHost7.Location = new System.Drawing.Point(0, 0);
            this.elementHost7.Name = "elementHost7";
            this.elementHost7.Size = new System.Drawing.Size(708, 447);
            this.elementHost7.TabIndex = 6;
            this.elementHost7.Text = "elementHost7";
            this.elementHost7.Child = this._manageDynamicalDataTypesAndOptions_Category1;
            // 
            // tabPage_dynamicTypes_category2
            // 
            this.tabPage_dynamicTypes_category2.Controls.Add(this.elementHost2);
            this.tabPage_dynamicTypes_category2.Location = new System.Drawing.Point(4, 22);
            this.tabPage_dynamicTypes_category2.Name = "tabPage_dynamicTypes_category2";
            this.tabPage_dynamicTypes_category2.Size = new System.Drawing.Size(708, 447);
            this.tabPage_dynamicTypes_category2.TabIndex = 1;
            this.tabPage_dynamicTypes_category2.Text = "Category 2";
            this.tabPage_dynamicTypes_category2.UseVisualStyleBackColor = true;
            // 
            // elementHost2
            // 
            this.elementHost2.Dock = DockStyle.Fill;
            this.elementHost2.Location = new System.Drawing.Point(0, 0);
            this.elementHost2.Name = "elementHost2";
            this.elementHost2.Size = new System.Drawing.Size(708, 447);
            this.elementHost2.TabIndex = 1;
            this.elementHost2.Text = "elementHost2";
            this.elementHost2.Child = this._manageDynamicalDataTypesAndOptions_Category2;
            // 
            // tabPage_dynamicTypes_category3
            // 
            this.tabPage_dynamicTypes_category3.Controls.Add(this.elementHost8);
            this.tabPage_dynamicTypes_category3.Location = new System.Drawing.Point(4, 22);
            this.tabPage_dynamicTypes_category3.Name = "tabPage_dynamicTypes_category3";
            this.tabPage_dynamicTypes_category3.Size = new System.Drawing.Size(708, 447);
            this.tabPage_dynamicTypes_category3.TabIndex = 7;
            this.tabPage_dynamicTypes_category3.Text = "Category 3";
            this.tabPage_dynamicTypes_category3.UseVisualStyleBackColor = true;
            // 
            // elementHost8
            // 
            this.elementHost8.Dock = DockStyle.Fill;
            this.elementHost8.Location = new System.Drawing.Point(0, 0);
            this.elementHost8.Name = "elementHost8";
            this.elementHost8.Size = new System.Drawing.Size(708, 447);
            this.elementHost8.TabIndex = 1;
            this.elementHost8.Text = "elementHost8";
            this.elementHost8.Child = this._manageDynamicalDataTypesAndOptions_Category3;
            // 
            // tabPage_dynamicTypes_category4
            // 
            this.tabPage_dynamicTypes_category4.Controls.Add(this.elementHost9);
            this.tabPage_dynamicTypes_category4.Location = new System.Drawing.Point(4, 22);
            this.tabPage_dynamicTypes_category4.Name = "tabPage_dynamicTypes_category4";
            this.tabPage_dynamicTypes_category4.Size = new System.Drawing.Size(708, 447);
            this.tabPage_dynamicTypes_category4.TabIndex = 8;
            this.tabPage_dynamicTypes_category4.Text = "Category 4";
            this.tabPage_dynamicTypes_category4.UseVisualStyleBackColor = true;
            // 
            // elementHost9
            // 
            this.elementHost9.Dock = DockStyle.Fill;
            this.elementHost9.Location = new System.Drawing.Point(0, 0);
            this.elementHost9.Name = "elementHost9";
            this.elementHost9.Size = new System.Drawing.Size(708, 447);
            this.elementHost9.TabIndex = 2;
            this.elementHost9.Text = "elementHost9";
            this.elementHost9.Child = this._manageDynamicalDataTypesAndOptions_Category4;
            // 
            // tabPage_dynamicTypes_category5
            // 
            this.tabPage_dynamicTypes_category5.Controls.Add(this.elementHost10);
            this.tabPage_dynamicTypes_category5.Location = new System.Drawing.Point(4, 22);
            this.tabPage_dynamicTypes_category5.Name = "tabPage_dynamicTypes_category5";
            this.tabPage_dynamicTypes_category5.Size = new System.Drawing.Size(708, 447);
            this.tabPage_dynamicTypes_category5.TabIndex = 9;
            this.tabPage_dynamicTypes_category5.Text = "Category 5";
            this.tabPage_dynamicTypes_category5.UseVisualStyleBackColor = true;
            // 
            // elementHost10
            // 
            this.elementHost10.Dock = DockStyle.Fill;
            this.elementHost10.Location = new System.Drawing.Point(0, 0);
            this.elementHost10.Name = "elementHost10";
            this.elementHost10.Size = new System.Drawing.Size(708, 447);
            this.elementHost10.TabIndex = 3;
            this.elementHost10.Text = "elementHost10";
            this.elementHost10.Child = this._manageDynamicalDataTypesAndOptions_Category5;
            // 
            // tableLayoutPanel_bottom
            // 
            this.tableLayoutPanel_bottom.AutoSize = true;
            this.tableLayoutPanel_bottom.ColumnCount = 2;
            this.tableLayoutPanel_bottom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel_bottom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel_bottom.Dock = DockStyle.Fill;
            this.tableLayoutPanel_bottom.Location = new System.Drawing.Point(3, 537);
            this.tableLayoutPanel_bottom.Name = "tableLayoutPanel_bottom";
            this.tableLayoutPanel_bottom.RowCount = 1;
            this.tableLayoutPanel_bottom.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel_bottom.Size = new System.Drawing.Size(724, 1);
            this.tableLayoutPanel_bottom.TabIndex = 1;
            // 
            // elementHost_incidentManager
            // 
            this.elementHost_incidentManager.Location = new System.Drawing.Point(0, 0);
            this.elementHost_incidentManager.Name = "elementHost_incidentManager";
            this.elementHost_incidentManager.Size = new System.Drawing.Size(200, 100);
            this.elementHost_incidentManager.TabIndex = 0;
            this.elementHost_incidentManager.Child = null;
            // 
            // IncidentManagerPluginUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Controls.Add(this.tableLayoutPanel_main);
            this.Name = "IncidentManagerPluginUserControl";
            this.Size = new System.Drawing.Size(730, 540);
            this.tableLayoutPanel_main.ResumeLayout(false);
            this.tableLayoutPanel_main.PerformLayout();
            this.tabControl_main.ResumeLayout(false);
            this.tabControl_DynamicTypes_allTypes.ResumeLayout(false);
            this.tabPage_dynamicTypes_typeOfIncident.ResumeLayout(false);
            this.tabPage_dynamicTypes_typeOfStatusOfIncident.ResumeLayout(false);
            this.tabPage_dynamic_IncidentExtendedPropsConfig.ResumeLayout(false);
            this.tabPage_dynamicTypes_category1.ResumeLayout(false);
            this.tabPage_dynamicTypes_category2.ResumeLayout(false);
            this.tabPage_dynamicTypes_category3.ResumeLayout(false);
            this.tabPage_dynamicTypes_category4.ResumeLayout(false);
            this.tabPage_dynamicTypes_category5.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }

}
