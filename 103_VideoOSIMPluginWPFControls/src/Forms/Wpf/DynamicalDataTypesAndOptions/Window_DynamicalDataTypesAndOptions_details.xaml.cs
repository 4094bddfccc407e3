/*
 * Runs a modal details dialog for a DtoDynamicalDataTypesAndOptions. The constructor passes the
 * dialog purpose and the object to the hosted detail control, then listens for that control's user
 * actions. The handler turns OK or Cancel into a DialogResult and closes the window. On OK, a
 * positive NumberOfForeignReferences turns the result into false and shows an error instead of
 * accepting.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using VideoOS.IM.Common.Dto.DtoModels;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.DynamicalDataTypesAndOptions;
using VideoOS.IM.Common.GlobalDefinitions.GeneralForms;
using VideoOS.IM.Plugin.Localization.Resources;
using VideoOS.IM.Plugin.WPFControls.CommonCode;
using VideoOS.IM.Plugin.WPFControls.CommonCode.OEM;
using VideoOS.IM.Plugin.WPFControls.ManagementClient.DynamicalDataTypesAndOptions;

namespace VideoOS.IM.Plugin.WPFControls.Forms.Wpf.DynamicalDataTypesAndOptions
{
    /// <summary>
    /// Interaction logic for Window_DynamicalDataTypesAndOptions_details.xaml
    /// </summary>
    public partial class Window_DynamicalDataTypesAndOptions_details : Window
    {
        #region Constructor

        /// <summary>
        /// Initiates the <see cref="Window_DynamicalDataTypesAndOptions_details"/> class.
        /// </summary>
        public Window_DynamicalDataTypesAndOptions_details(EDetailDialogPurpose inPurpose,
                                    DtoDynamicalDataTypesAndOptions inTypesAndOptions = null)
        {
            InitializeComponent();
            GlobalFunctionsWPFControls.UpdateWindowToCalbeviaTheme(this);
            // With no object passed in, a new empty DTO is built, so the detail control always
            // gets an instance to bind to.
            if (inTypesAndOptions == null)
            {
                inTypesAndOptions = new DtoDynamicalDataTypesAndOptions();
            }
            dynamicalDataTypesAndOptions_detail_mainControl.SetTargetObjectAndPurpose(inPurpose, inTypesAndOptions);
            // Only this subscription lets the control's OK and Cancel set DialogResult and close
            // the window.
            dynamicalDataTypesAndOptions_detail_mainControl.UserActionExecuted += DynamicalDataTypesAndOptions_detail_mainControl_UserActionExecuted;
        }
        #endregion
        #region Event Handlers
        private void DynamicalDataTypesAndOptions_detail_mainControl_UserActionExecuted(object sender, UserActionEventArguments<DtoDynamicalDataTypesAndOptions, EDetailsDynamicalDataTypesAndOptionsActionId> e)
        {
            // Events with null arguments or no selected object are ignored, and the window stays
            // open. Action IDs other than OK and Cancel are ignored too.
            if (e?.SelectedObjectInstance != null)
            {
                if (e.ActionId == EDetailsDynamicalDataTypesAndOptionsActionId.OK)
                {
                    // A null reference count becomes 0 and counts as unused. For example, null
                    // gives 0, so the result is true. A count of 3 fails the check, shows the
                    // error and gives false.
                    var numberOfReferences = e.SelectedObjectInstance.NumberOfForeignReferences.GetValueOrDefault();
                    if (numberOfReferences <= 0)
                    {
                        DialogResult = true;
                    }
                    else
                    {
                        // The error text is formatted with the product name from
                        // OemResourcesController as its first argument and the reference count as
                        // its second.
                        GlobalFunctionsWPFControls.ShowErrorMessage(string.Format(Strings.ErrorDeletingUsedProperties, OemResourcesController.Instance.SmartClientProductName, numberOfReferences), null);
                        DialogResult = false;
                    }
                    // Close runs after either branch, so an OK on a referenced entry still ends
                    // the dialog, with a false result.
                    Close();
                }
                else if (e.ActionId == EDetailsDynamicalDataTypesAndOptionsActionId.Cancel)
                {
                    DialogResult = false;
                    Close();
                }
            }
        }
        #endregion
    }
}
