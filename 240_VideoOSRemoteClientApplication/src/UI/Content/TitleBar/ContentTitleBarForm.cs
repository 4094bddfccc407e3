/*
 * Builds a title bar panel with a hide/show pane button, a version label and a views drop-down
 * tree, all painted from images that are loaded once from embedded resources and shared by every
 * instance. The button is a PictureBox that picks a plain, mouseover or pressed image from the
 * current hide/show flag on each mouse event. A click flips that flag and raises either the hide
 * or the show event. Choosing a node in the views tree raises a selection event only when that
 * node has a Tag.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.ViewItemManagers;
using VideoOS.RemoteClient.Application.UI.Common;

namespace VideoOS.RemoteClient.Application.UI.Content.TitleBar
{
	internal class ContentTitleBarForm : UIComponentFormBase
	{
		/// <summary>
		/// Owns the tooltip, which is created with this container, so Dispose releases the tooltip
		/// along with the container.
		/// </summary>
		private IContainer components=null;
		private PictureBox _paneHideShowPictureBox;
		private ToolTip _toolTip;
		/// <summary>
		/// True means the button offers to hide the pane. The constructor's initial hide-plain
		/// image has to agree with this default.
		/// </summary>
		private bool _hideShowPanelButtonStateHide = true;
		private DropDownTreeControl _viewsDropDownTreeControl;
		private Label _versionLabel;
		private static Image _staticBackgroundImage;
		private static Image _staticPaneHidePlainImage;
		private static Image _staticPaneHideMouseoverImage;
		private static Image _staticPaneHideActiveImage;
		private static Image _staticPaneShowPlainImage;
		private static Image _staticPaneShowMouseoverImage;
		private static Image _staticPaneShowActiveImage;
		public static Image TreeImageViewGroupClosed;
		public static Image TreeImageViewGroupOpen;
		public static Image TreeImageGroupClosed;
		public static Image TreeImageGroupOpen;
		
		/// <summary>
		/// Runs once, before the first instance or static member is used, so every title bar shares
		/// these Image objects. If a resource name does not match, GetManifestResourceStream
		/// returns null and Image.FromStream throws. Inside a static constructor that surfaces as a
		/// TypeInitializationException, and the type then stays unusable for the rest of the
		/// process.
		/// </summary>
		static ContentTitleBarForm()
		{
			//background images
			Assembly thisAssembly = System.Reflection.Assembly.GetExecutingAssembly();
			// Manifest resource names are the assembly name followed by the folder path, so this
			// prefix keeps the lookups working if the assembly is renamed.
			string assemblyName = thisAssembly.GetName().Name;

			_staticBackgroundImage = Image.FromStream(thisAssembly.GetManifestResourceStream(assemblyName+".UI.Content.TitleBar.resources.title.gif"));

			_staticPaneHidePlainImage = Image.FromStream(thisAssembly.GetManifestResourceStream(assemblyName+".UI.Content.TitleBar.resources.pane_hide_plain.gif"));
			_staticPaneHideMouseoverImage = Image.FromStream(thisAssembly.GetManifestResourceStream(assemblyName+".UI.Content.TitleBar.resources.pane_hide_mouseover.gif"));
			_staticPaneHideActiveImage = Image.FromStream(thisAssembly.GetManifestResourceStream(assemblyName+".UI.Content.TitleBar.resources.pane_hide_active.gif"));

			_staticPaneShowPlainImage = Image.FromStream(thisAssembly.GetManifestResourceStream(assemblyName+".UI.Content.TitleBar.resources.pane_show_plain.gif"));
			_staticPaneShowMouseoverImage = Image.FromStream(thisAssembly.GetManifestResourceStream(assemblyName+".UI.Content.TitleBar.resources.pane_show_mouseover.gif"));
			_staticPaneShowActiveImage = Image.FromStream(thisAssembly.GetManifestResourceStream(assemblyName+".UI.Content.TitleBar.resources.pane_show_active.gif"));

			// These tree images are public, unlike the button images, so other code can reach
			// them; they are loaded the same way as the rest.
			TreeImageViewGroupClosed= Image.FromStream(thisAssembly.GetManifestResourceStream(assemblyName+".UI.Content.TitleBar.resources.View group closed 16 n p.png"));
			TreeImageViewGroupOpen = Image.FromStream(thisAssembly.GetManifestResourceStream(assemblyName+".UI.Content.TitleBar.resources.View group open 16 n p.png"));
			TreeImageGroupClosed = Image.FromStream(thisAssembly.GetManifestResourceStream(assemblyName+".UI.Content.TitleBar.resources.Folder Closed Flat 16 n p.png"));
			TreeImageGroupOpen = Image.FromStream(thisAssembly.GetManifestResourceStream(assemblyName+".UI.Content.TitleBar.resources.Folder Open Flat 16 n p.png"));
		}

		public ContentTitleBarForm() : base(new System.Resources.ResourceManager(Assembly.GetExecutingAssembly().GetName().Name+".UI.Content.TitleBar.resources.Strings", Assembly.GetExecutingAssembly()))
		{
			InitializeComponent();
			// These assignments must come after InitializeComponent, because the designer code
			// creates the controls and sets DefaultText to null.
			BackgroundImage = _staticBackgroundImage;
			_paneHideShowPictureBox.Image = _staticPaneHidePlainImage;
			_viewsDropDownTreeControl.DefaultText = _stringResourceManager.GetString("SelectView");
		}

		/// <summary>
		/// Only the container is disposed here; the shared static images are left alone because
		/// other instances may still be using them.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

        #region Component Designer generated code 
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContentTitleBarForm));
            this._paneHideShowPictureBox = new System.Windows.Forms.PictureBox();
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this._versionLabel = new System.Windows.Forms.Label();
            this._viewsDropDownTreeControl = new VideoOS.RemoteClient.Application.UI.Common.DropDownTreeControl();
            ((System.ComponentModel.ISupportInitialize)(this._paneHideShowPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // _paneHideShowPictureBox
            // 
            this._paneHideShowPictureBox.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._paneHideShowPictureBox, "_paneHideShowPictureBox");
            this._paneHideShowPictureBox.Name = "_paneHideShowPictureBox";
            this._paneHideShowPictureBox.TabStop = false;
            this._toolTip.SetToolTip(this._paneHideShowPictureBox, resources.GetString("_paneHideShowPictureBox.ToolTip"));
            this._paneHideShowPictureBox.MouseLeave += new System.EventHandler(this._paneHideShowPictureBox_MouseLeave);
            this._paneHideShowPictureBox.Click += new System.EventHandler(this._paneHideShowPictureBox_Click);
            this._paneHideShowPictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this._paneHideShowPictureBox_MouseDown);
            this._paneHideShowPictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this._paneHideShowPictureBox_MouseUp);
            this._paneHideShowPictureBox.MouseEnter += new System.EventHandler(this._paneHideShowPictureBox_MouseEnter);
            // 
            // _versionLabel
            // 
            resources.ApplyResources(this._versionLabel, "_versionLabel");
            this._versionLabel.BackColor = System.Drawing.Color.Transparent;
            this._versionLabel.ForeColor = System.Drawing.Color.DarkGray;
            this._versionLabel.Name = "_versionLabel";
            // 
            // _viewsDropDownTreeControl
            // 
            this._viewsDropDownTreeControl.DefaultText = null;
            resources.ApplyResources(this._viewsDropDownTreeControl, "_viewsDropDownTreeControl");
            this._viewsDropDownTreeControl.Name = "_viewsDropDownTreeControl";
            this._viewsDropDownTreeControl.TreeSortType = Infragistics.Win.UltraWinTree.SortType.None;
            this._viewsDropDownTreeControl.NodeSelectionChangedEvent += new System.EventHandler(this._viewsDropDownTreeControl_NodeSelectionChangedEvent);
            this._viewsDropDownTreeControl.Font = System.Windows.Forms.Control.DefaultFont;
            // 
            // ContentTitleBarForm
            // 
            this.Controls.Add(this._viewsDropDownTreeControl);
            this.Controls.Add(this._versionLabel);
            this.Controls.Add(this._paneHideShowPictureBox);
            this.Name = "ContentTitleBarForm";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this._paneHideShowPictureBox)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
		public event EventHandler HidePanelEvent;
		/// <summary>
		/// Notifies subscribers.
		/// </summary>
		protected virtual void FireHidePanelEvent()
		{
			if(HidePanelEvent != null)
			{
				// Handlers receive a fresh, empty EventArgs; the event carries no data beyond the
				// sender.
				HidePanelEvent(this, new EventArgs());
			}
		}

		public event EventHandler ShowPanelEvent;
		/// <summary>
		/// Notifies subscribers.
		/// </summary>
		protected virtual void FireShowPanelEvent()
		{
			if(ShowPanelEvent != null)
			{
				ShowPanelEvent(this, new EventArgs());
			}
		}

		public event DrawItemEventHandler DrawViewsItemEvent;
		/// <summary>
		/// Notifies subscribers.
		/// </summary>
		protected virtual void FireDrawViewsItemEvent(System.Windows.Forms.DrawItemEventArgs e)
		{
			if(DrawViewsItemEvent != null)
			{
				// Forwards the caller's DrawItemEventArgs unchanged, with this form as the sender.
				DrawViewsItemEvent(this, e);
			}
		}

		public event EventHandler ViewsItemSelectedEvent;
		/// <summary>
		/// Notifies subscribers.
		/// </summary>
		protected virtual void FireViewsItemSelectedEvent(System.EventArgs e)
		{
			if(ViewsItemSelectedEvent != null)
			{
				ViewsItemSelectedEvent(this, e);
			}
		}

		/// <summary>
		/// Gets the preferred size of the panel.
		/// </summary>
		public static Size PreferredSize
		{
			get
			{
				// Static, so it can be read without an instance. The width is 0 and only the
				// 38-pixel height carries a value.
				return new Size(0, 38);
			}
		}

		/// <summary>
		/// Gets or sets the hide/show state of the Hide/Show button.
		/// </summary>
		[Browsable(true)]
		public bool HideShowPanelButtonStateHide
		{
			get{return _hideShowPanelButtonStateHide;}
			set 
			{
				// Always sets the plain image, even if the pointer is over the button or pressing
				// it; the next mouse event brings in the matching hover or pressed image.
				_hideShowPanelButtonStateHide=value;
				if(value)
				{
					_paneHideShowPictureBox.Image = _staticPaneHidePlainImage;
				}
				else
				{
					_paneHideShowPictureBox.Image = _staticPaneShowPlainImage;
				}
			}
		}

		/// <summary>
		/// Returns the views dropdown tree control.
		/// </summary>
		public DropDownTreeControl ViewsDropDownTreeControl
		{
			get
			{
				return _viewsDropDownTreeControl;
			}
		}

		/// <summary>
		/// Gets or sets the version text.
		/// </summary>
		public String VersionText
		{
			set 
			{
				_versionLabel.Text = value;
			}
			get
			{
				return _versionLabel.Text;
			}
		}
	
		/// <summary>
		/// Initiation of the task of hiding or showing the homeFrame
		/// </summary>
		private void _paneHideShowPictureBox_Click(object sender, System.EventArgs e)
		{
			// The image is not changed here. In WinForms, MouseUp follows Click, so the new
			// state's image appears there. Example: with the flag true, a click sets it to false
			// and raises HidePanelEvent, then MouseUp shows pane_show_mouseover.
			if(_hideShowPanelButtonStateHide)
			{
				_hideShowPanelButtonStateHide=false;
				FireHidePanelEvent();
			}
			else
			{
				_hideShowPanelButtonStateHide=true;
				FireShowPanelEvent();
			}
		}

		/// <summary>
		/// Mouse is over button; will set different image
		/// </summary>
		private void _paneHideShowPictureBox_MouseEnter(object sender, System.EventArgs e)
		{
			// Each mouse handler uses the same two-way switch: the flag picks the hide or show
			// image set, and the event picks plain, mouseover or active.
			if(_hideShowPanelButtonStateHide)
			{
				_paneHideShowPictureBox.Image = _staticPaneHideMouseoverImage;
			}
			else
			{
				_paneHideShowPictureBox.Image = _staticPaneShowMouseoverImage;
			}
		}

		/// <summary>
		/// Mouse button is pressed; will set different image
		/// </summary>
		private void _paneHideShowPictureBox_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(_hideShowPanelButtonStateHide)
			{
				_paneHideShowPictureBox.Image = _staticPaneHideActiveImage;
			}
			else
			{
				_paneHideShowPictureBox.Image = _staticPaneShowActiveImage;
			}
		}

		/// <summary>
		/// The mouse pointer left the PictureBox; will set plain image
		/// </summary>
		private void _paneHideShowPictureBox_MouseLeave(object sender, System.EventArgs e)
		{
			if(_hideShowPanelButtonStateHide)
			{
				_paneHideShowPictureBox.Image = _staticPaneHidePlainImage;
			}
			else
			{
				_paneHideShowPictureBox.Image = _staticPaneShowPlainImage;
			}
		}

		/// <summary>
		/// The mouse button is released; will set mouseover image
		/// </summary>
		private void _paneHideShowPictureBox_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Releasing the button leaves the pointer over it, so the mouseover image is used
			// rather than the plain one.
			if(_hideShowPanelButtonStateHide)
			{
				_paneHideShowPictureBox.Image = _staticPaneHideMouseoverImage;
			}
			else
			{
				_paneHideShowPictureBox.Image = _staticPaneShowMouseoverImage;
			}
		}
		
		/// <summary>
		/// The selected node has changed. Notify subscribers if the node carries a view.
		/// </summary>
		private void _viewsDropDownTreeControl_NodeSelectionChangedEvent(object sender, System.EventArgs e)
		{
            // Subscribers get empty EventArgs, so they must read the choice through
            // ViewsDropDownTreeControl.SelectedNode.
            Infragistics.Win.UltraWinTree.UltraTreeNode node = _viewsDropDownTreeControl.SelectedNode;
            // A cleared selection or a node without a Tag raises nothing, so subscribers only hear
            // about nodes that carry a Tag.
            if(node!=null && node.Tag!=null)
            {
                FireViewsItemSelectedEvent(new EventArgs());
            }
		}
    }
}
