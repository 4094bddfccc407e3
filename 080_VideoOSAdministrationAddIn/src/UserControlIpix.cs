/*
 * Builds a fisheye lens settings tab for the administration client as a WinForms user control. Its
 * layout, text and positions come from the class's resource file through ComponentResourceManager.
 * InitializeComponent creates the center, radius, viewpoint and preview groups and routes the
 * arrow, zoom and home buttons to one handler per group, which can tell buttons apart by their Tag
 * strings. Edits in the four text editors reach control_ValueChanged, which marks the tab dirty
 * unless _loading is set. The tab plugin overrides return fixed results: no device set is accepted
 * and saving reports false.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ServiceModel;

using VideoOS.Administration.Client;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Platform.Util;
using VideoOS.Common.Controls;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.Misc;


namespace VideoOS.Administration.AddIn
{
	/// <summary>
	/// This User Control represents the 360° lens settings tab for a device.
	/// </summary>
	public class UserControlIpix : TabPluginUserControlRecorder
	{
		/// <summary>
		/// When true, value changes in the text editors do not mark the tab dirty;
		/// control_ValueChanged is its only reader in this class.
		/// </summary>
		bool _loading;

        /// <summary>
	    /// ID of the User control
	    /// </summary>
        private const string id = "Cameras360Lens";
		/// <summary>
		/// ID of the User control
		/// </summary>
		public override string ID
		{
			get { return id; }
		}

		#region Designer generated fields
		/// <summary>
		/// Owns imageList, which is constructed with this container, so disposing the container in
		/// Dispose also releases the image list.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private Infragistics.Win.Misc.UltraGroupBox groupBox1;
	    private Infragistics.Win.UltraWinEditors.UltraTextEditor txtYCenter;
	    private Infragistics.Win.UltraWinEditors.UltraTextEditor txtXCenter;
		private Infragistics.Win.Misc.UltraButton btnYDec;
		private Infragistics.Win.Misc.UltraButton btnXDec;
	    private Infragistics.Win.UltraWinEditors.UltraTextEditor txtYRadius;
	    private Infragistics.Win.UltraWinEditors.UltraTextEditor txtXRadius;
		private Infragistics.Win.Misc.UltraButton btnRyDec;
		private Infragistics.Win.Misc.UltraButton btnRyInc;
		private Infragistics.Win.Misc.UltraButton btnRxDec;
		private Infragistics.Win.Misc.UltraButton button1;
		private Infragistics.Win.Misc.UltraButton btnRxInc;
		private Infragistics.Win.Misc.UltraButton btnDown;
		private Infragistics.Win.Misc.UltraButton btnRight;
		private Infragistics.Win.Misc.UltraButton btnLeft;
		private Infragistics.Win.Misc.UltraButton btnUp;
		private Infragistics.Win.Misc.UltraButton btnUpLeft;
		private Infragistics.Win.Misc.UltraButton btnUpRight;
		private Infragistics.Win.Misc.UltraButton btnDownLeft;
		private Infragistics.Win.Misc.UltraButton btnDownRight;
		private Infragistics.Win.Misc.UltraButton btnSetHome;
		private Infragistics.Win.Misc.UltraButton btnHome;
		private Infragistics.Win.Misc.UltraButton btnZoomIn;
		private Infragistics.Win.Misc.UltraButton btnZoomOut;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkCeilingMount;
		private Infragistics.Win.Misc.UltraButton btnXInc;
		private Infragistics.Win.Misc.UltraButton btnYInc;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox preview;
        private Infragistics.Win.Misc.UltraGroupBox groupCenter;
        private Infragistics.Win.Misc.UltraGroupBox groupRadius;
	    private ImageList imageList;
	    private UltraGroupBox gBoxConfigOrPreview;
	    private RadioButton rBtnPreview;
	    private RadioButton rBtnConfig;
	    private UltraGroupBox gBoxConfiguration;
	    private UltraGroupBox gBoxPreview;
	    private UltraGroupBox gBoxPtz;
	    private UltraButton btnCalculate;
		private Label lbX64NotSupported;
		#endregion
		#region Constructor

	    /// <summary>
	    /// Initializes a new instance of the <see cref="UserControlIpix"/> class.
	    /// </summary>
	    public UserControlIpix()
		{
			InitializeComponent();
		}

	    /// <summary>
	    /// Accepts the controls.
	    /// </summary>
	    /// <param name="devices">The devices.</param>
	    /// <param name="hardware">The hardware.</param>
	    /// <param name="recorders">The recorders.</param>
	    /// <param name="deviceGroups">The device groups.</param>
	    /// <returns>
	    /// 	<c>true</c> if controls are accepted; otherwise, <c>false</c>.
	    /// </returns>
	    public override bool AcceptControls(Device[] devices, IPHardware[] hardware, Recorder[] recorders,
	        DeviceGroup[] deviceGroups)
	    {
	        // Returns false for every combination of devices, hardware, recorders and groups
	        // without reading the arguments, so null or empty arrays give the same result.
	        return false;
	    }

	    #endregion

	    #region implementation of TabPlugInControl
	    #region public void Activate()

	    /// <summary>
	    /// Activates this instance.
	    /// </summary>
	    public override void Activate()
		{
		}
		#endregion

		#region public void Deactivate()
		/// <summary>
		/// Deactivates this instance.
		/// </summary>
		public override void Deactivate()
		{
		}
		#endregion

		#region public bool ValidateAndSave()
		/// <summary>
		/// Validates the and save.
		/// </summary>
		/// <returns></returns>
		public override bool ValidateAndSave()
		{
			// Reports false on every call without checking or storing any editor value.
			return false;
		}

		#endregion

		#region public void RefreshData()
		/// <summary>
		/// Refreshes the data.
		/// </summary>
		public override void RefreshData()
		{
		}

		#endregion
		#endregion

		#region UltraGroupBox event handling
        private void LiveStream_DataReceivedUI(object sender, LiveStreamEventArgs e)
        {
        }

		private void control_ValueChanged(object sender, EventArgs e)
		{
			// Changes made while _loading is true leave the dirty state as it is; any other change
			// calls SetDirty.
			if (_loading == false)
				SetDirty();
		}

		#endregion
		#region Ceiling mount pan and tilt

		/// <summary>
		/// Shared by the four radius buttons (Tags RxInc, RxDec, RyInc, RyDec) and the Leave event
		/// of both radius editors, so sender may be an UltraButton or an UltraTextEditor.
		/// </summary>
		private void MoveRadius(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Shared by the four center buttons (Tags XInc, XDec, YInc, YDec) and the Leave event of
		/// txtXCenter and txtYCenter, so sender may be either control type.
		/// </summary>
		private void MoveCenter(object sender, EventArgs e)
		{
		}
		#endregion

		private void chkCeilingMount_CheckedChanged(object sender, EventArgs e)
		{
		}

		private void btnSetHome_Click(object sender, EventArgs e)
		{
		}

		private void btnHome_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Receives clicks from the eight direction buttons and from ZoomIn and ZoomOut; btnHome is
		/// wired to btnHome_Click instead, even though it also carries a Tag.
		/// </summary>
		private void MoveViewpoint(object sender, EventArgs e)
		{
		}

        public override string HelpTopic => "Camera_Fisheye";

		private void btnCalculate_Click(object sender, EventArgs e)
		{
		}

		private void rBtnConfig_CheckedChanged(object sender, EventArgs e)
		{
		}

		private void rBtnPreview_CheckedChanged(object sender, EventArgs e)
		{
		}

		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Managed components are released only on an explicit dispose; when disposing is
			// false, only the base class cleanup runs.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Each BeginInit and SuspendLayout call is paired with EndInit and ResumeLayout at the
		/// end, so sizes and positions applied from resources are laid out once, after all children
		/// are added. Button icons are chosen by index into imageList. For example,
		/// appearance1.Image = 6 gives btnYDec the entry keyed "Blue Arrow Down", so reordering the
		/// SetKeyName entries changes which arrow each button shows.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
		private void InitializeComponent()
		{
		    this.components = new System.ComponentModel.Container();
		    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlIpix));
		    Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
		    Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
		    Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
		    Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
		    Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
		    Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
		    Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
		    Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
		    Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
		    Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
		    Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
		    Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
		    Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
		    Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
		    Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
		    Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
		    Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
		    Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
		    Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
		    this.groupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
		    this.preview = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
		    this.groupCenter = new Infragistics.Win.Misc.UltraGroupBox();
		    this.txtYCenter = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
		    this.txtXCenter = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
		    this.btnYDec = new Infragistics.Win.Misc.UltraButton();
		    this.imageList = new System.Windows.Forms.ImageList(this.components);
		    this.btnXInc = new Infragistics.Win.Misc.UltraButton();
		    this.btnXDec = new Infragistics.Win.Misc.UltraButton();
		    this.btnYInc = new Infragistics.Win.Misc.UltraButton();
		    this.groupRadius = new Infragistics.Win.Misc.UltraGroupBox();
		    this.btnRxInc = new Infragistics.Win.Misc.UltraButton();
		    this.txtYRadius = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
		    this.txtXRadius = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
		    this.btnRyDec = new Infragistics.Win.Misc.UltraButton();
		    this.btnRyInc = new Infragistics.Win.Misc.UltraButton();
		    this.btnRxDec = new Infragistics.Win.Misc.UltraButton();
		    this.button1 = new Infragistics.Win.Misc.UltraButton();
		    this.btnDown = new Infragistics.Win.Misc.UltraButton();
		    this.btnRight = new Infragistics.Win.Misc.UltraButton();
		    this.btnLeft = new Infragistics.Win.Misc.UltraButton();
		    this.btnUp = new Infragistics.Win.Misc.UltraButton();
		    this.btnUpLeft = new Infragistics.Win.Misc.UltraButton();
		    this.btnUpRight = new Infragistics.Win.Misc.UltraButton();
		    this.btnDownLeft = new Infragistics.Win.Misc.UltraButton();
		    this.btnDownRight = new Infragistics.Win.Misc.UltraButton();
		    this.btnSetHome = new Infragistics.Win.Misc.UltraButton();
		    this.btnHome = new Infragistics.Win.Misc.UltraButton();
		    this.btnZoomIn = new Infragistics.Win.Misc.UltraButton();
		    this.btnZoomOut = new Infragistics.Win.Misc.UltraButton();
		    this.chkCeilingMount = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
		    this.gBoxConfigOrPreview = new Infragistics.Win.Misc.UltraGroupBox();
		    this.rBtnPreview = new System.Windows.Forms.RadioButton();
		    this.rBtnConfig = new System.Windows.Forms.RadioButton();
		    this.lbX64NotSupported = new System.Windows.Forms.Label();
		    this.gBoxConfiguration = new Infragistics.Win.Misc.UltraGroupBox();
		    this.btnCalculate = new Infragistics.Win.Misc.UltraButton();
		    this.gBoxPreview = new Infragistics.Win.Misc.UltraGroupBox();
		    this.gBoxPtz = new Infragistics.Win.Misc.UltraGroupBox();
		    ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
		    this.groupBox1.SuspendLayout();
		    ((System.ComponentModel.ISupportInitialize)(this.groupCenter)).BeginInit();
		    this.groupCenter.SuspendLayout();
		    ((System.ComponentModel.ISupportInitialize)(this.txtYCenter)).BeginInit();
		    ((System.ComponentModel.ISupportInitialize)(this.txtXCenter)).BeginInit();
		    ((System.ComponentModel.ISupportInitialize)(this.groupRadius)).BeginInit();
		    this.groupRadius.SuspendLayout();
		    ((System.ComponentModel.ISupportInitialize)(this.txtYRadius)).BeginInit();
		    ((System.ComponentModel.ISupportInitialize)(this.txtXRadius)).BeginInit();
		    ((System.ComponentModel.ISupportInitialize)(this.chkCeilingMount)).BeginInit();
		    ((System.ComponentModel.ISupportInitialize)(this.gBoxConfigOrPreview)).BeginInit();
		    this.gBoxConfigOrPreview.SuspendLayout();
		    ((System.ComponentModel.ISupportInitialize)(this.gBoxConfiguration)).BeginInit();
		    this.gBoxConfiguration.SuspendLayout();
		    ((System.ComponentModel.ISupportInitialize)(this.gBoxPreview)).BeginInit();
		    this.gBoxPreview.SuspendLayout();
		    ((System.ComponentModel.ISupportInitialize)(this.gBoxPtz)).BeginInit();
		    this.gBoxPtz.SuspendLayout();
		    this.SuspendLayout();
		    // 
		    // groupBox1
		    // 
		    this.groupBox1.Controls.Add(this.preview);
		    resources.ApplyResources(this.groupBox1, "groupBox1");
		    this.groupBox1.Name = "groupBox1";
		    // 
		    // preview
		    // 
		    this.preview.BorderShadowColor = System.Drawing.Color.Empty;
		    this.preview.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
		    resources.ApplyResources(this.preview, "preview");
		    this.preview.Name = "preview";
		    // 
		    // groupCenter
		    // 
		    this.groupCenter.Controls.Add(this.txtYCenter);
		    this.groupCenter.Controls.Add(this.txtXCenter);
		    this.groupCenter.Controls.Add(this.btnYDec);
		    this.groupCenter.Controls.Add(this.btnXInc);
		    this.groupCenter.Controls.Add(this.btnXDec);
		    this.groupCenter.Controls.Add(this.btnYInc);
		    resources.ApplyResources(this.groupCenter, "groupCenter");
		    this.groupCenter.Name = "groupCenter";
		    // 
		    // txtYCenter
		    // 
		    resources.ApplyResources(this.txtYCenter, "txtYCenter");
		    this.txtYCenter.Name = "txtYCenter";
		    this.txtYCenter.Tag = "YCenter";
		    this.txtYCenter.ValueChanged += new System.EventHandler(this.control_ValueChanged);
		    this.txtYCenter.Leave += new System.EventHandler(this.MoveCenter);
		    // 
		    // txtXCenter
		    // 
		    resources.ApplyResources(this.txtXCenter, "txtXCenter");
		    this.txtXCenter.Name = "txtXCenter";
		    this.txtXCenter.Tag = "XCenter";
		    this.txtXCenter.ValueChanged += new System.EventHandler(this.control_ValueChanged);
		    this.txtXCenter.Leave += new System.EventHandler(this.MoveCenter);
		    // 
		    // btnYDec
		    // 
		    appearance1.Image = 6;
		    this.btnYDec.Appearance = appearance1;
		    this.btnYDec.ImageList = this.imageList;
		    resources.ApplyResources(this.btnYDec, "btnYDec");
		    this.btnYDec.Name = "btnYDec";
		    this.btnYDec.Tag = "YDec";
		    this.btnYDec.Click += new System.EventHandler(this.MoveCenter);
		    // 
		    // imageList
		    // 
		    this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
		    this.imageList.TransparentColor = System.Drawing.Color.Transparent;
		    this.imageList.Images.SetKeyName(0, "Zoom Out 16 n i8.ico");
		    this.imageList.Images.SetKeyName(1, "Zoom In 16 n i8.ico");
		    this.imageList.Images.SetKeyName(2, "Home 3 16 n i8.ico");
		    this.imageList.Images.SetKeyName(3, "Blue Arrow Left 16 n i8.ico");
		    this.imageList.Images.SetKeyName(4, "Blue Arrow Right 16 n i8.ico");
		    this.imageList.Images.SetKeyName(5, "Blue Arrow Up 16 n i8.ico");
		    this.imageList.Images.SetKeyName(6, "Blue Arrow Down 16 n i8.ico");
		    this.imageList.Images.SetKeyName(7, "Blue Arrow NW 16 n i8.ico");
		    this.imageList.Images.SetKeyName(8, "Blue Arrow NE 16 n i8.ico");
		    this.imageList.Images.SetKeyName(9, "Blue Arrow  SW 16 n i8.ico");
		    this.imageList.Images.SetKeyName(10, "Blue Arrow SE 16 n i8.ico");
		    // 
		    // btnXInc
		    // 
		    appearance2.Image = 4;
		    this.btnXInc.Appearance = appearance2;
		    this.btnXInc.ImageList = this.imageList;
		    resources.ApplyResources(this.btnXInc, "btnXInc");
		    this.btnXInc.Name = "btnXInc";
		    this.btnXInc.Tag = "XInc";
		    this.btnXInc.Click += new System.EventHandler(this.MoveCenter);
		    // 
		    // btnXDec
		    // 
		    appearance5.Image = 3;
		    this.btnXDec.Appearance = appearance5;
		    this.btnXDec.ImageList = this.imageList;
		    resources.ApplyResources(this.btnXDec, "btnXDec");
		    this.btnXDec.Name = "btnXDec";
		    this.btnXDec.Tag = "XDec";
		    this.btnXDec.Click += new System.EventHandler(this.MoveCenter);
		    // 
		    // btnYInc
		    // 
		    appearance6.Image = 5;
		    this.btnYInc.Appearance = appearance6;
		    this.btnYInc.ImageList = this.imageList;
		    resources.ApplyResources(this.btnYInc, "btnYInc");
		    this.btnYInc.Name = "btnYInc";
		    this.btnYInc.Tag = "YInc";
		    this.btnYInc.Click += new System.EventHandler(this.MoveCenter);
		    // 
		    // groupRadius
		    // 
		    this.groupRadius.Controls.Add(this.btnRxInc);
		    this.groupRadius.Controls.Add(this.txtYRadius);
		    this.groupRadius.Controls.Add(this.txtXRadius);
		    this.groupRadius.Controls.Add(this.btnRyDec);
		    this.groupRadius.Controls.Add(this.btnRyInc);
		    this.groupRadius.Controls.Add(this.btnRxDec);
		    resources.ApplyResources(this.groupRadius, "groupRadius");
		    this.groupRadius.Name = "groupRadius";
		    // 
		    // btnRxInc
		    // 
		    appearance7.Image = 4;
		    resources.ApplyResources(appearance7, "appearance5");
		    appearance7.ForceApplyResources = "";
		    this.btnRxInc.Appearance = appearance7;
		    this.btnRxInc.ImageList = this.imageList;
		    resources.ApplyResources(this.btnRxInc, "btnRxInc");
		    this.btnRxInc.Name = "btnRxInc";
		    this.btnRxInc.Tag = "RxInc";
		    this.btnRxInc.Click += new System.EventHandler(this.MoveRadius);
		    // 
		    // txtYRadius
		    // 
		    resources.ApplyResources(this.txtYRadius, "txtYRadius");
		    this.txtYRadius.Name = "txtYRadius";
		    this.txtYRadius.Tag = "YRadius";
		    this.txtYRadius.ValueChanged += new System.EventHandler(this.control_ValueChanged);
		    this.txtYRadius.Leave += new System.EventHandler(this.MoveRadius);
		    // 
		    // txtXRadius
		    // 
		    resources.ApplyResources(this.txtXRadius, "txtXRadius");
		    this.txtXRadius.Name = "txtXRadius";
		    this.txtXRadius.Tag = "XRadius";
		    this.txtXRadius.ValueChanged += new System.EventHandler(this.control_ValueChanged);
		    this.txtXRadius.Leave += new System.EventHandler(this.MoveRadius);
		    // 
		    // btnRyDec
		    // 
		    appearance8.Image = 6;
		    resources.ApplyResources(appearance8, "appearance6");
		    appearance8.ForceApplyResources = "";
		    this.btnRyDec.Appearance = appearance8;
		    this.btnRyDec.ImageList = this.imageList;
		    resources.ApplyResources(this.btnRyDec, "btnRyDec");
		    this.btnRyDec.Name = "btnRyDec";
		    this.btnRyDec.Tag = "RyDec";
		    this.btnRyDec.Click += new System.EventHandler(this.MoveRadius);
		    // 
		    // btnRyInc
		    // 
		    appearance3.Image = 5;
		    resources.ApplyResources(appearance3, "appearance7");
		    appearance3.ForceApplyResources = "";
		    this.btnRyInc.Appearance = appearance3;
		    this.btnRyInc.ImageList = this.imageList;
		    resources.ApplyResources(this.btnRyInc, "btnRyInc");
		    this.btnRyInc.Name = "btnRyInc";
		    this.btnRyInc.Tag = "RyInc";
		    this.btnRyInc.Click += new System.EventHandler(this.MoveRadius);
		    // 
		    // btnRxDec
		    // 
		    appearance4.Image = 3;
		    resources.ApplyResources(appearance4, "appearance8");
		    appearance4.ForceApplyResources = "";
		    this.btnRxDec.Appearance = appearance4;
		    this.btnRxDec.ImageList = this.imageList;
		    resources.ApplyResources(this.btnRxDec, "btnRxDec");
		    this.btnRxDec.Name = "btnRxDec";
		    this.btnRxDec.Tag = "RxDec";
		    this.btnRxDec.Click += new System.EventHandler(this.MoveRadius);
		    // 
		    // button1
		    // 
		    resources.ApplyResources(this.button1, "button1");
		    this.button1.Name = "button1";
		    // 
		    // btnDown
		    // 
		    appearance13.Image = 6;
		    this.btnDown.Appearance = appearance13;
		    this.btnDown.ImageList = this.imageList;
		    resources.ApplyResources(this.btnDown, "btnDown");
		    this.btnDown.Name = "btnDown";
		    this.btnDown.Tag = "Down";
		    this.btnDown.Click += new System.EventHandler(this.MoveViewpoint);
		    // 
		    // btnRight
		    // 
		    appearance14.Image = 4;
		    this.btnRight.Appearance = appearance14;
		    this.btnRight.ImageList = this.imageList;
		    resources.ApplyResources(this.btnRight, "btnRight");
		    this.btnRight.Name = "btnRight";
		    this.btnRight.Tag = "Right";
		    this.btnRight.Click += new System.EventHandler(this.MoveViewpoint);
		    // 
		    // btnLeft
		    // 
		    appearance9.Image = 3;
		    this.btnLeft.Appearance = appearance9;
		    this.btnLeft.ImageList = this.imageList;
		    resources.ApplyResources(this.btnLeft, "btnLeft");
		    this.btnLeft.Name = "btnLeft";
		    this.btnLeft.Tag = "Left";
		    this.btnLeft.Click += new System.EventHandler(this.MoveViewpoint);
		    // 
		    // btnUp
		    // 
		    appearance10.Image = 5;
		    this.btnUp.Appearance = appearance10;
		    this.btnUp.ImageList = this.imageList;
		    resources.ApplyResources(this.btnUp, "btnUp");
		    this.btnUp.Name = "btnUp";
		    this.btnUp.Tag = "Up";
		    this.btnUp.Click += new System.EventHandler(this.MoveViewpoint);
		    // 
		    // btnUpLeft
		    // 
		    appearance11.Image = 7;
		    this.btnUpLeft.Appearance = appearance11;
		    this.btnUpLeft.ImageList = this.imageList;
		    resources.ApplyResources(this.btnUpLeft, "btnUpLeft");
		    this.btnUpLeft.Name = "btnUpLeft";
		    this.btnUpLeft.Tag = "UpLeft";
		    this.btnUpLeft.Click += new System.EventHandler(this.MoveViewpoint);
		    // 
		    // btnUpRight
		    // 
		    appearance12.Image = 8;
		    this.btnUpRight.Appearance = appearance12;
		    this.btnUpRight.ImageList = this.imageList;
		    resources.ApplyResources(this.btnUpRight, "btnUpRight");
		    this.btnUpRight.Name = "btnUpRight";
		    this.btnUpRight.Tag = "UpRight";
		    this.btnUpRight.Click += new System.EventHandler(this.MoveViewpoint);
		    // 
		    // btnDownLeft
		    // 
		    appearance15.Image = 9;
		    this.btnDownLeft.Appearance = appearance15;
		    this.btnDownLeft.ImageList = this.imageList;
		    resources.ApplyResources(this.btnDownLeft, "btnDownLeft");
		    this.btnDownLeft.Name = "btnDownLeft";
		    this.btnDownLeft.Tag = "DownLeft";
		    this.btnDownLeft.Click += new System.EventHandler(this.MoveViewpoint);
		    // 
		    // btnDownRight
		    // 
		    appearance16.Image = 10;
		    this.btnDownRight.Appearance = appearance16;
		    this.btnDownRight.ImageList = this.imageList;
		    resources.ApplyResources(this.btnDownRight, "btnDownRight");
		    this.btnDownRight.Name = "btnDownRight";
		    this.btnDownRight.Tag = "DownRight";
		    this.btnDownRight.Click += new System.EventHandler(this.MoveViewpoint);
		    // 
		    // btnSetHome
		    // 
		    resources.ApplyResources(this.btnSetHome, "btnSetHome");
		    this.btnSetHome.Name = "btnSetHome";
		    this.btnSetHome.Click += new System.EventHandler(this.btnSetHome_Click);
		    // 
		    // btnHome
		    // 
		    appearance17.Image = 2;
		    this.btnHome.Appearance = appearance17;
		    this.btnHome.ImageList = this.imageList;
		    resources.ApplyResources(this.btnHome, "btnHome");
		    this.btnHome.Name = "btnHome";
		    this.btnHome.Tag = "Home";
		    this.btnHome.Click += new System.EventHandler(this.btnHome_Click);
		    // 
		    // btnZoomIn
		    // 
		    appearance18.Image = 1;
		    this.btnZoomIn.Appearance = appearance18;
		    this.btnZoomIn.ImageList = this.imageList;
		    resources.ApplyResources(this.btnZoomIn, "btnZoomIn");
		    this.btnZoomIn.Name = "btnZoomIn";
		    this.btnZoomIn.Tag = "ZoomIn";
		    this.btnZoomIn.Click += new System.EventHandler(this.MoveViewpoint);
		    // 
		    // btnZoomOut
		    // 
		    appearance19.Image = 0;
		    this.btnZoomOut.Appearance = appearance19;
		    this.btnZoomOut.ImageList = this.imageList;
		    resources.ApplyResources(this.btnZoomOut, "btnZoomOut");
		    this.btnZoomOut.Name = "btnZoomOut";
		    this.btnZoomOut.Tag = "ZoomOut";
		    this.btnZoomOut.Click += new System.EventHandler(this.MoveViewpoint);
		    // 
		    // chkCeilingMount
		    // 
		    resources.ApplyResources(this.chkCeilingMount, "chkCeilingMount");
		    this.chkCeilingMount.Name = "chkCeilingMount";
		    this.chkCeilingMount.CheckedChanged += new System.EventHandler(this.chkCeilingMount_CheckedChanged);
		    // 
		    // gBoxConfigOrPreview
		    // 
		    this.gBoxConfigOrPreview.Controls.Add(this.rBtnPreview);
		    this.gBoxConfigOrPreview.Controls.Add(this.rBtnConfig);
		    resources.ApplyResources(this.gBoxConfigOrPreview, "gBoxConfigOrPreview");
		    this.gBoxConfigOrPreview.Name = "gBoxConfigOrPreview";
		    // 
		    // rBtnPreview
		    // 
		    resources.ApplyResources(this.rBtnPreview, "rBtnPreview");
		    this.rBtnPreview.Name = "rBtnPreview";
		    this.rBtnPreview.TabStop = true;
		    this.rBtnPreview.UseVisualStyleBackColor = true;
		    this.rBtnPreview.CheckedChanged += new System.EventHandler(this.rBtnPreview_CheckedChanged);
		    // 
		    // rBtnConfig
		    // 
		    resources.ApplyResources(this.rBtnConfig, "rBtnConfig");
		    this.rBtnConfig.Name = "rBtnConfig";
		    this.rBtnConfig.TabStop = true;
		    this.rBtnConfig.UseVisualStyleBackColor = true;
		    this.rBtnConfig.CheckedChanged += new System.EventHandler(this.rBtnConfig_CheckedChanged);
		    // 
		    // lbX64NotSupported
		    // 
		    resources.ApplyResources(this.lbX64NotSupported, "lbX64NotSupported");
		    this.lbX64NotSupported.Name = "lbX64NotSupported";
		    // 
		    // gBoxConfiguration
		    // 
		    this.gBoxConfiguration.Controls.Add(this.btnCalculate);
		    this.gBoxConfiguration.Controls.Add(this.chkCeilingMount);
		    this.gBoxConfiguration.Controls.Add(this.groupRadius);
		    this.gBoxConfiguration.Controls.Add(this.groupCenter);
		    resources.ApplyResources(this.gBoxConfiguration, "gBoxConfiguration");
		    this.gBoxConfiguration.Name = "gBoxConfiguration";
		    // 
		    // btnCalculate
		    // 
		    resources.ApplyResources(this.btnCalculate, "btnCalculate");
		    this.btnCalculate.Name = "btnCalculate";
		    this.btnCalculate.Click += new System.EventHandler(this.btnCalculate_Click);
		    // 
		    // gBoxPreview
		    // 
		    this.gBoxPreview.Controls.Add(this.gBoxPtz);
		    this.gBoxPreview.Controls.Add(this.btnSetHome);
		    resources.ApplyResources(this.gBoxPreview, "gBoxPreview");
		    this.gBoxPreview.Name = "gBoxPreview";
		    // 
		    // gBoxPtz
		    // 
		    this.gBoxPtz.Controls.Add(this.btnHome);
		    this.gBoxPtz.Controls.Add(this.btnUp);
		    this.gBoxPtz.Controls.Add(this.btnLeft);
		    this.gBoxPtz.Controls.Add(this.btnRight);
		    this.gBoxPtz.Controls.Add(this.btnZoomOut);
		    this.gBoxPtz.Controls.Add(this.btnDown);
		    this.gBoxPtz.Controls.Add(this.btnZoomIn);
		    this.gBoxPtz.Controls.Add(this.btnUpLeft);
		    this.gBoxPtz.Controls.Add(this.btnUpRight);
		    this.gBoxPtz.Controls.Add(this.btnDownRight);
		    this.gBoxPtz.Controls.Add(this.btnDownLeft);
		    resources.ApplyResources(this.gBoxPtz, "gBoxPtz");
		    this.gBoxPtz.Name = "gBoxPtz";
		    // 
		    // UserControlIpix
		    // 
		    resources.ApplyResources(this, "$this");
		    this.BackColor = System.Drawing.SystemColors.Control;
		    this.Controls.Add(this.lbX64NotSupported);
		    this.Controls.Add(this.gBoxPreview);
		    this.Controls.Add(this.gBoxConfiguration);
		    this.Controls.Add(this.gBoxConfigOrPreview);
		    this.Controls.Add(this.groupBox1);
		    this.Name = "UserControlIpix";
		    ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
		    this.groupBox1.ResumeLayout(false);
		    ((System.ComponentModel.ISupportInitialize)(this.groupCenter)).EndInit();
		    this.groupCenter.ResumeLayout(false);
		    this.groupCenter.PerformLayout();
		    ((System.ComponentModel.ISupportInitialize)(this.txtYCenter)).EndInit();
		    ((System.ComponentModel.ISupportInitialize)(this.txtXCenter)).EndInit();
		    ((System.ComponentModel.ISupportInitialize)(this.groupRadius)).EndInit();
		    this.groupRadius.ResumeLayout(false);
		    this.groupRadius.PerformLayout();
		    ((System.ComponentModel.ISupportInitialize)(this.txtYRadius)).EndInit();
		    ((System.ComponentModel.ISupportInitialize)(this.txtXRadius)).EndInit();
		    ((System.ComponentModel.ISupportInitialize)(this.chkCeilingMount)).EndInit();
		    ((System.ComponentModel.ISupportInitialize)(this.gBoxConfigOrPreview)).EndInit();
		    this.gBoxConfigOrPreview.ResumeLayout(false);
		    this.gBoxConfigOrPreview.PerformLayout();
		    ((System.ComponentModel.ISupportInitialize)(this.gBoxConfiguration)).EndInit();
		    this.gBoxConfiguration.ResumeLayout(false);
		    ((System.ComponentModel.ISupportInitialize)(this.gBoxPreview)).EndInit();
		    this.gBoxPreview.ResumeLayout(false);
		    ((System.ComponentModel.ISupportInitialize)(this.gBoxPtz)).EndInit();
		    this.gBoxPtz.ResumeLayout(false);
		    this.ResumeLayout(false);

		}
		#endregion
	}
}
