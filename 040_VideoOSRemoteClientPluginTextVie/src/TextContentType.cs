/*
 * Registers the text view item type with the client. It supplies a fixed id, a tree icon and a
 * label, reports that the type is never printable and always licensed, and acts as the factory for
 * the item, its content holder and its properties control. Creating an item for a grid position
 * opens the editor dialog first and yields null when the user does not accept it.
 */
using System;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;

namespace VideoOS.RemoteClient.Plugin.TextViewItem
{
    public class TextContentType : ContentTypeBase, IContentTypePlugin
    {
        
        /// <summary>
        /// This field is static, so every instance shares one icon source; each constructor call
        /// replaces it with a new one built from the same embedded resource.
        /// </summary>
        protected static VideoOSIconSourceBase _treeNodeIconSource;
        
        public TextContentType()
        {
            _treeNodeIconSource = new VideoOSIconUriSource
            {
                Uri = new Uri("pack://application:,,,/VideoOS.RemoteClient.Plugin.TextViewItem;component/resources/notes_tree_icon_single_16x16.png"),
            };
        }

        public override Guid Id
        {
            // A new Guid is parsed on each read, always from the same string, so the id stays the
            // same across calls and runs.
            get { return new Guid("769457D3-1F67-4C61-8529-5A428689A7CF"); }
        }

        public override bool PrintableLive
        {
            get
            {
                return false;
            }
        }

        public override bool PrintableBrowse
        {
            get
            {
                return false;
            }
        }

        public override bool PrintableSetup
        {
            get
            {
                return false;
            }
        }

        public override VideoOSIconSourceBase TreeNodeIconSource
        {
            get { return _treeNodeIconSource; }
        }

        public override string TreeNodeText
        {
            get
            {
                return resources.Strings.TreeNodeText;
            }
        }

        public override Type ViewItemType
        {
            get
            {
                return typeof(TextViewItem);
            }
        }

        /// <summary>
        /// The two overloads without a grid position create the item straight away with no editor;
        /// this one uses a fresh random Guid.
        /// </summary>
        public override ViewItemBase GenerateViewItem()
        {
            return GenerateViewItem(Guid.NewGuid());
        }

        public override ViewItemBase GenerateViewItem(Guid uniqueIdentifier)
        {
            return new TextViewItem(uniqueIdentifier);
        }

        public override bool PluginLicenseOk
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Looks up the parent view by the string form of the id and opens the editor sized to the
        /// cell at positionInGrid. A new TextViewItem is IsNew, which CreateNewText requires. Null
        /// is returned when the view is not found or the dialog is not accepted.
        /// </summary>
        public override ViewItemBase GenerateViewItem(Guid viewId, int positionInGrid)
        {
            TextViewItem textViewItem = new TextViewItem();
            var parent = Application.Application.ControllerManager.ApplicationController.Configuration.ViewGroupManager.GetView(viewId.ToString());

            if (!TextEditorLauncher.CreateNewText(textViewItem, parent, positionInGrid))
            {
                return null;
            }

            return textViewItem;
        }

        public override ContentHolderBase GenerateContentHolder(ViewItemBase viewItem, Application.Controllers.Workroom.IWorkroom workroom)
        {
            return new TextContentHolder(viewItem, workroom);
        }

        public override ContentPropertiesControlBase GeneratePropertiesControl(ViewItemBase viewItem, Application.Controllers.Workroom.IWorkroom workroom)
        {
            // The cast assumes the item was made by this type; any other view item throws
            // InvalidCastException.
            return new TextPropertiesControl((TextViewItem)viewItem, workroom);
        }
    }
}
