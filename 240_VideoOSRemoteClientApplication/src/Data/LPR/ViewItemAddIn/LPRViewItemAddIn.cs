using System;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ViewItemAddIn;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.Data.LPR.ViewItemAddIn
{
    /// <inheritdoc />
    public class LPRViewItemAddIn : ViewItemAddInBase
    {
        /// <summary>
        /// This is the add-in's fixed identity and is returned by Id. Changing it makes the add-in
        /// a different one.
        /// </summary>
        internal static Guid AddInId = new Guid("DD66185F-1150-4988-9BBE-C45C321FABEF");

        /// <summary>
        /// Constant Id value of the view item add-in. The value is equal to type guid LprViewItemAddIn.AddInId 
        /// </summary>
        public override Guid Id => AddInId;

        /// <summary>
        /// Generate control for displaying add-in content inside cell/view item.
        /// </summary>
        /// <returns></returns>
        public override ViewItemAddInContentUserControlBase GenerateViewItemAddInContentUserControl()
        {          
            // A new content control is made for each call, so every view item has its own
            // instance.
            var contentUserControl = new LPRAddInContentUserControl();

            return contentUserControl;
        }

        /// <summary>
        /// Create the user interface item for the properties dialog.
        /// Will normally be specified as a UserControl. 
        /// </summary>
        /// <param name="controllerManager">Current ControllerManager</param>
        /// <param name="viewItemAddInDefinition">Configuration information that applies to the view item add-in instance being created or modified</param>
        /// <param name="viewItem">Reference to the current view item (if applicable). Optional parameter.</param>
        /// <returns></returns>
        public override object GenerateViewItemAddInPropertiesContent([NotNull] IControllerManager controllerManager,
                                                                      ViewItemAddInDefinition viewItemAddInDefinition,
                                                                      ViewItemBase viewItem)
        {
            var lprPropertiesUserControl = new LPRAddInPropertiesUserControl();
            // Init must be called before the control is shown, because its Loaded handler reads
            // the configuration that Init parses.
            lprPropertiesUserControl.Init(viewItemAddInDefinition, viewItem);

            return lprPropertiesUserControl;
        }

        /// <summary>
        /// Creates the template that is used as view item Properties Menu Content.
        /// </summary>
        /// <returns></returns>
        public override object GenerateViewItemAddInPropertiesContentTemplate()
        {
            // Returning null means no properties-menu template is supplied.
            return null;           
        }
    }
}
