using VideoOS.RemoteClient.Application.Controllers.Workroom;
using System;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Plugin.Transact.Base;
using VideoOS.RemoteClient.Plugin.Alert.Properties;


namespace VideoOS.RemoteClient.Plugin.Alert
{
	/// <summary>
	/// This content type allows viewing of a view item showing a list of alerts.
	/// </summary>
	[Serializable()]
	public class AlertContentType : ContentTypeBase, VideoOS.RemoteClient.Application.Common.Plugin.IContentTypePlugin
	{        
		#region Public variables, properties and methods		

		/// <summary>
		/// Gets the image (16x16 pixels) representing the content type associated with the <see cref="AlertContentType"/> type. 
		/// </summary>
		public override System.Drawing.Image TreeNodeImage
		{
			// The icon goes through an ImageList keyed on magenta so that magenta pixels of the
			// resource come out transparent. A new list is built on every read.
			get 
			{
				ImageList imageList1 = new ImageList();				
				imageList1.TransparentColor = Color.Magenta;
                imageList1.Images.Add(Resources.List_16_n_i8);
                return imageList1.Images[0];
			}
		}		

		/// <summary>
		/// Guid to identify the content type.
		/// </summary>
		public override Guid Id
		{
			// The same Guid is returned on every read. It identifies this content type, so it must
			// never change.
			get { return new Guid("05422533-B5FB-4f53-91BB-36B596E0BE9D"); }
		}

		/// <summary>
		/// Can content of this content type be printed in live mode?
		/// </summary>
		public override bool PrintableLive
		{
			get { return false; }
		}

		/// <summary>
		/// Can content of this content type be printed in browse mode?
		/// </summary>
		public override bool PrintableBrowse
		{
			get { return false; }
		}

		/// <summary>
		/// Can content of this content type be printed in setup mode?
		/// </summary>
		public override bool PrintableSetup
		{
			get { return false; }
		}

		/// <summary>
		/// Can the the content of this content type be exported?
		/// </summary>
		public virtual bool DatabaseExportable
		{
			get { return false; }
		}

		/// <summary>
		/// Name of content type.
		/// </summary>
		public override string TreeNodeText
		{
			get { return Resources.AlertListText; }
		}        
        
        /// <summary>
        /// The Type of a ViewItem that should be used in connection with this ConentType
        /// </summary>
        public override Type ViewItemType
        {
            // List items are plain TransactViewItem objects. CreateViewItem and the cast in
            // GeneratePropertiesControl both rely on this type.
            get { return typeof(TransactViewItem); }
        }                
        #endregion

		#region Static constructor

		static AlertContentType()
		{
		}
		#endregion		

		#region IContentTypePlugin Members

		/// <summary>
		/// Create a view item that matches this content type.
		/// </summary>
		/// <returns>The view item that was created.</returns>
		public override ViewItemBase GenerateViewItem()
		{
            return CreateViewItem();
		}

		/// <summary>
		/// Create a view item of the given identifier that matches this content type.
		/// </summary>
		public override ViewItemBase GenerateViewItem(Guid uniqueIdentifier)
		{
            return new TransactViewItem(uniqueIdentifier, "Alert ViewItem");
		}

        /// <summary>
        /// Create a view item that matches this content type.
        /// </summary>
        /// <returns>The view item that was created.</returns>
        public static ViewItemBase CreateViewItem()
        {
            // Every list item created here gets the same fixed name.
            TransactViewItem viewItem = new TransactViewItem("Alert ViewItem");

            return viewItem;
        }

		/// <summary>
		/// Create a content holder that matches this view item (content type).
		/// </summary>
		/// <returns>The reference to the newly created content holder.</returns>
		/// <param name="viewItem">The view item that the content holder should match.</param>
		/// <param name="controllerManager">The controller manager that the content holder should be registered with.</param>
		public override ContentHolderBase GenerateContentHolder(ViewItemBase viewItem, IWorkroom workroom)
		{
			// Each holder gets its own new form. The plugin instance is looked up by the
			// AlertPlugin type name, and the properties control uses the same key.
			return new AlertContentHolder(viewItem, workroom, new AlertContentForm(workroom.WindowManager.ControllerManager), TransactPluginBase.GetInstance(typeof(AlertPlugin).Name));
		}

		/// <summary>
		/// Create a property control for this content type.
		/// </summary>
		/// <returns>The reference to the newly created property holder.</returns>
		/// <param name="viewItem">The view item that the content holder should match.</param>
		/// <param name="controllerManager">The controller manager that the content holder should be registered with.</param>
		public override ContentPropertiesControlBase GeneratePropertiesControl(ViewItemBase viewItem, IWorkroom workroom)
		{
            // This throws InvalidCastException if the item is not a TransactViewItem, which is the
            // type ViewItemType declares.
            return new AlertPropertiesControl(viewItem, workroom, new AlertPropertiesControlForm((TransactViewItem)viewItem, TransactPluginBase.GetInstance(typeof(AlertPlugin).Name))); 
		}

		#endregion
	}
}
