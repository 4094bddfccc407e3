/*
 * Registers the access control add-in for view items. It reports a fixed Id and builds a new
 * content control, or a new initialized properties control, on each request. It supplies no
 * properties template.
 */
using System;
using System.Windows;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Metadata;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ViewItemAddIn;
using VideoOS.RemoteClient.Application.Data.AccessControl.ViewItemAddIn.Resources;
using VideoOS.RemoteClient.AccessControl;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.Data.AccessControl.ViewItemAddIn
{
    public class ACViewItemAddIn: ViewItemAddInBase
    {
        // Note: Must be the same as given in VideoOS.RemoteClient.Application/Data/Configuration/ViewItemAssignment.cs
        internal static Guid AddInId = new Guid("673F95CA-3701-4068-8BB1-FE95DCF87F2D");

        public override Guid Id
        {
            get { return AddInId; }
        }

        public override ViewItemAddInContentUserControlBase GenerateViewItemAddInContentUserControl()
        {
            // Each call returns a new instance, so two view items never share one content control.
            return new ACAddInContentUserControl();
        }

        /// <summary>
        /// The view item must be a CameraViewItem, since Init casts it.
        /// </summary>
        public override object GenerateViewItemAddInPropertiesContent([NotNull]IControllerManager controllerManager, ViewItemAddInDefinition viewItemAddInDefinition, ViewItemBase viewItem)
        {
            ACAddInPropertiesUserControl result = new ACAddInPropertiesUserControl();
            result.Init(viewItemAddInDefinition, viewItem);
            return result;
        }

        public override object GenerateViewItemAddInPropertiesContentTemplate()
        {
            // Only the control built by GenerateViewItemAddInPropertiesContent is offered; no
            // template object is supplied.
            return null;
        }
    }
}
