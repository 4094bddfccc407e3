using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Windows;
using System.Windows.Documents.Serialization;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.Platform;
using VideoOS.Platform.UI.Controls;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;
using VideoOS.RemoteClient.Application.Data.ContentTypes.UnknownContentType;
using VideoOS.RemoteClient.Common.Util;

namespace VideoOS.RemoteClient.Application.DRARIVEL
{
    /// <summary>
    /// This class defines the content type "Platform".
    /// As such it will work as a factory class for creating instances of 
    /// specialized child classes for this content type. 
    /// </summary>
    public class PlatformContentType : ContentTypeBase
    {
        private ViewItemPlugin _viewItemPlugin;

        /// <summary>
        /// Create an instance of this content type.
        /// </summary>
        /// <param name="viewItemPlugin"></param>
        public PlatformContentType(ViewItemPlugin viewItemPlugin)
        {
            // The assembly name is read but not used further.
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            string name = assembly.GetName().Name;
            
            _viewItemPlugin = viewItemPlugin;
        }

        #region IContentType

        /// <summary>
        /// A unique identifier of this content type.
        /// </summary>
        public override Guid Id
        {
            get
            {
                // The content type shares its id with the view item plugin, so each plugin gives
                // one distinct content type; _viewItemPlugin must not be null here, unlike in the
                // Printable checks.
                return _viewItemPlugin.Id;
            }
        }

        /// <summary>
        /// Check whether its allowed to print content of this type when in Live mode.
        /// </summary>
        public override bool PrintableLive
        {
            get
            {
                // Printing is allowed only when a plugin is present and enables it; the same rule
                // applies in Live, Browse and Setup.
                return _viewItemPlugin != null && _viewItemPlugin.IsPrintEnabled;
            }
        }

        /// <summary>
        /// Check whether its allowed to print content of this type when in Browse mode.
        /// </summary>
        public override bool PrintableBrowse
        {
            get
            {
                return _viewItemPlugin != null && _viewItemPlugin.IsPrintEnabled;
            }
        }

        /// <summary>
        /// Check whether its allowed to print content of this type when in Setup mode.
        /// </summary>
        public override bool PrintableSetup
        {
            get
            {
                return _viewItemPlugin != null && _viewItemPlugin.IsPrintEnabled;
            }
        }

        /// <summary>
        /// Icon to be used in the Content Tree Browser
        /// </summary>
        public override VideoOSIconSourceBase TreeNodeIconSource
        {
            get
            {
                return _viewItemPlugin.IconSource;
            }
        }

        /// <summary>
        /// Text to be used in the Content Tree Browser.
        /// </summary>
        public override string TreeNodeText
        {
            get
            {
                return _viewItemPlugin.Name;
            }
        }

        /// <summary>
        /// Return the Type of the ViewItemPlugin-controlled ViewItem.
        /// </summary>
        public override Type ViewItemType
        {
            get
            {
                return typeof(PlatformViewItem);
            }
        }

        /// <summary>
        /// Generate a ViewItem instance of this content type.
        /// </summary>
        /// <returns></returns>
        public override ViewItemBase GenerateViewItem()
        {
            // Each call gets a fresh identifier, so generated items never share one.
            return GenerateViewItem(Guid.NewGuid());
        }

        /// <summary>
        /// Generate a ViewItem instance of this content type.
        /// </summary>
        /// <param name="uniqueIdentifier">The unique identifier to be used with this content instance.</param>
        /// <returns></returns>
        public override ViewItemBase GenerateViewItem(Guid uniqueIdentifier)
        {
            ViewItemBase viewItem = new PlatformViewItem(uniqueIdentifier, _viewItemPlugin.Id);
            viewItem.Initialize();
            return viewItem;
        }

        /// <summary>
        /// Generate a view item for the specific view and position.
        /// </summary>
        /// <param name="viewId"></param>
        /// <param name="positionInGrid"></param>
        /// <returns></returns>
        public override ViewItemBase GenerateViewItem(Guid viewId, int positionInGrid)
        {
            // The plugin id identifies what to host, while viewId and positionInGrid place the
            // item in its view; the true flag is passed on to Initialize.
            ViewItemBase viewItem = new PlatformViewItem(_viewItemPlugin.Id);
            viewItem.Initialize(viewId, positionInGrid, true);
            return viewItem;
        }

        /// <summary>
        /// Generate a ContentHolder for content of this content type.
        /// </summary>
        /// <param name="viewItem">The view item this content is to be presented in.</param>
        /// <param name="workroom">The workroom this content should live inside.</param>
        /// <returns></returns>
        public override ContentHolderBase GenerateContentHolder(ViewItemBase viewItem, IWorkroom workroom)
        {
            PlatformViewItem platformViewItem = viewItem as PlatformViewItem;
            // Falls back to the unknown-content holder when the item is not a plugin item or its
            // plugin is not available, so the view still shows a placeholder rather than failing.
            if (platformViewItem != null && platformViewItem.DRARIVELPluginAvailable)
            {
                return new PlatformContentHolder(viewItem, workroom);
            }
            else
            {
                return new UnknownContentHolder(viewItem, workroom);
            }
        }

        /// <summary>
        /// Generate properties UI for this content type.
        /// </summary>
        /// <param name="viewItem">The view item the content is to be presented in.</param>
        /// <param name="workroom">The workroom this content should live inside.</param>
        /// <returns></returns>
        public override ContentPropertiesControlBase GeneratePropertiesControl(ViewItemBase viewItem, IWorkroom workroom)
        {
            // No properties UI is offered for plugin content; callers must handle null.
            return null;
        }

        /// <summary>
        /// Allow external processing of this class.
        /// </summary>
        /// <param name="visitor">The visitor in control of the processing.</param>
        /// <returns>Status of the processing.</returns>
        public override object AcceptVisitor(IContentTypeVisitor visitor)
        {
            return visitor.Visit(this);
        }

        #endregion IContentType
    }
}
