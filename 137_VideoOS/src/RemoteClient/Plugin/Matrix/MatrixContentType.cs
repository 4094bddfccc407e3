/*
 * Registers the matrix view item kind with the client. It supplies a fixed identifier, a tree icon
 * and label, and factories for the matrix view item, its content holder and its properties
 * control. The host calls GenerateViewItem to create an item, either with a fresh random
 * identifier or with a given one. It then builds the holder and the properties control for that
 * item and a workroom. The plugin counts as licensed only while the application controller is not
 * offline, and no mode is printable.
 */
using System;
using System.Windows.Controls;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Common.Enums;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Customizations;
using VideoOS.RemoteClient.Application.Data.FilterState;
using VideoOS.RemoteClient.Application.Data.WindowManager;
using VideoOS.RemoteClient.UI.Common.WPF.Interfaces.ConvertBack;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.Matrix
{
    public class MatrixContentType : ContentTypeBase
    {
        /// <summary>
        /// Shared by every instance. Each constructor call replaces it with a new icon source
        /// pointing at the same packaged image, so the last construction wins.
        /// </summary>
        protected static VideoOSIconSourceBase _treeNodeIconSource = null;

        public MatrixContentType()
        {
            _treeNodeIconSource = new VideoOSIconUriSource
            {
                Uri = new Uri("pack://application:,,,/VideoOS.RemoteClient.Plugin.Matrix;component/resources/icn16x16_single_Matrix.png")
            };
        }

        public override Guid Id
        {
            // A new Guid is parsed on each read, but every value is equal, so the identifier stays
            // stable across calls and instances.
            get { return new Guid("7EE8D465-62C6-4839-ABD8-42A67EB53489"); }
        }

        public override bool PluginLicenseOk
        {
            get { return !Application.Application.ControllerManager.ApplicationController.IsOffline; }
        }

        public override bool PrintableLive
        {
            get { return false; }
        }

        public override bool PrintableBrowse
        {
            get { return false; }
        }

        public override bool PrintableSetup
        {
            get { return false; }
        }

        public override VideoOSIconSourceBase TreeNodeIconSource
        {
            get { return _treeNodeIconSource; }
        }

        public override string TreeNodeText 
        {
            get { return OemResourceController.Instance.MatrixProductNameString; }
        }

        public override Type ViewItemType
        {
            get 
            { 
                return typeof(MatrixViewItem);
            }
        }

        public override ViewItemBase GenerateViewItem()
        {
            // Delegates with a random identifier, so each call produces an item distinct from
            // earlier ones.
            return GenerateViewItem(Guid.NewGuid());
        }

        public override ViewItemBase GenerateViewItem(Guid uniqueIdentifier)
        {
            return new MatrixViewItem(uniqueIdentifier);
        }

        public override ContentHolderBase GenerateContentHolder(ViewItemBase viewItem, IWorkroom workroom)
        {
            return new MatrixContentHolder(viewItem, workroom);
        }

        public override ContentPropertiesControlBase GeneratePropertiesControl(ViewItemBase viewItem, IWorkroom workroom)
        {
            // The cast requires a MatrixViewItem; any other item type throws InvalidCastException
            // here.
            return new MatrixPropertiesControl((MatrixViewItem)viewItem, workroom);
        }
    }
}
