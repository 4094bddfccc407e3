using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Threading;
using Microsoft.Win32;
using VideoOS.Common.Utilities.DateTimeHelper;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.Application.Managers.TimeZone;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.UI.Common.Forms;
using VideoOS.UI.Common.WPF.Tween;

namespace VideoOS.RemoteClient.Application.UI.TitleBar
{
	/// <summary>
	/// Title bar form.
	/// </summary>
	internal class TitleBarForm : UIComponentFormBase
    {
        /// <summary>
        /// The updates per second (Hz) for the tween animation.
        /// </summary>
        private const short _tweenFps = 60;

        #region Controls

        /// <summary>
        /// Designer components container.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The label showing the product name.
        /// </summary>
        private TitleBarLabel _productNameLabel;

        /// <summary>
        /// The minimize button picture box.
        /// </summary>
        private PictureBox _minimizePictureBox;

        /// <summary>
        /// The maximize button picture box.
        /// </summary>
        private PictureBox _maximizePictureBox;

        /// <summary>
        /// The close button picture box.
        /// </summary>
        private PictureBox _closePictureBox;

        /// <summary>
        /// The tool tip for the buttons.
        /// </summary>
        private ToolTip _toolTip;

        /// <summary>
        /// The label showing date and time.
        /// </summary>
        private TitleBarLabel _dateTimeLabel;

        /// <summary>
        /// The timer updating the date and time.
        /// </summary>
        private System.Windows.Forms.Timer _updateDateTimeTimer;

        /// <summary>
        /// The gradient panel holding the title bar controls.
        /// </summary>
        private GradientPanel _titleCenterPanel;

        /// <summary>
        /// The layout panel holding the labels.
        /// </summary>
        private TableLayoutPanel tableLayoutPanel1;

        #endregion Controls

        #region Private fields

        /// <summary>
        /// Indicates whether the form is still starting up.
        /// </summary>
        private bool _isStarting = true;

        /// <summary>
        /// Time span to use for the tween
        /// </summary>
        private readonly TimeSpan _tweenSpan = TimeSpan.FromMilliseconds(300);

        /// <summary>
        /// Minimize button event enabled.
        /// </summary>
        private bool _enabledMinimizeButton = true;

        /// <summary>
        /// Maximize button event enabled.
        /// </summary>
        private bool _enabledMaximizeButton = true;

        /// <summary>
        /// close button event enabled.
        /// </summary>
        private bool _enabledCloseButton = true;

        /// <summary>
        /// Show date and time in the title bar.
        /// </summary>
        protected bool _showDateTime = true;

        /// <summary>
        /// Show/hide maximize and minimize buttons.
        /// </summary>
        private bool _showMaximizeMinimizeButtons = true;

        /// <summary>
        /// Variable tracking the number of registry checks left.
        /// The first time the UI is displayed, we do check, but subsequent UI's show that information.  
        /// </summary>
        private int _registryCheckCount = int.MaxValue;

        /// <summary>
        /// The theme controller.
        /// </summary>
        private ThemeController _themeController;

        /// <summary>
        /// The tween used to show and hide the title bar.
        /// </summary>
        private BidirectionalTween _showTween;

        /// <summary>
        /// The screen area in which the title bar stays shown.
        /// </summary>
        private Rectangle _popOutArea;

        /// <summary>
        /// The screen area in which the title bar pops out.
        /// </summary>
        private Rectangle _popInArea;

        /// <summary>
        /// The time zone manager.
        /// </summary>
        private TimeZoneManager _timeZoneManager;

        #endregion Private fields

        #region Static Fields

        /// <summary>
        /// The close button plain image (dark theme).
        /// </summary>
        private static Image _staticCloseButtonSolitaryPlainImageDark;

        /// <summary>
        /// The close button mouse over image (dark theme).
        /// </summary>
        private static Image _staticCloseButtonSolitaryMouseoverImageDark;

        /// <summary>
        /// The close button active image (dark theme).
        /// </summary>
        private static Image _staticCloseButtonSolitaryActiveImageDark;

        /// <summary>
        /// The close button plain image (dark theme).
        /// </summary>
        private static Image _staticCloseButtonNonSolitaryPlainImageDark;

        /// <summary>
        /// The close button mouse over image (dark theme).
        /// </summary>
        private static Image _staticCloseButtonNonSolitaryMouseoverImageDark;

        /// <summary>
        /// The close button active image (dark theme).
        /// </summary>
        private static Image _staticCloseButtonNonSolitaryActiveImageDark;

        /// <summary>
        /// The close button disabled image (dark theme).
        /// </summary>
        private static Image _staticCloseButtonNonSolitaryDisabledImageDark;

        /// <summary>
        /// The maximize button plain image (dark theme).
        /// </summary>
        private static Image _staticMaximizeButtonPlainImageDark;

        /// <summary>
        /// The maximize button mouse over image (dark theme).
        /// </summary>
        private static Image _staticMaximizeButtonMouseoverImageDark;

        /// <summary>
        /// The maximize button active image (dark theme).
        /// </summary>
        private static Image _staticMaximizeButtonActiveImageDark;

        /// <summary>
        /// The maximize button disabled image (dark theme).
        /// </summary>
        private static Image _staticMaximizeButtonDisabledImageDark;

        /// <summary>
        /// The minimize button plain image (dark theme).
        /// </summary>
        private static Image _staticMinimizeButtonPlainImageDark;

        /// <summary>
        /// The minimize button mouse over image (dark theme).
        /// </summary>
        private static Image _staticMinimizeButtonMouseoverImageDark;

        /// <summary>
        /// The minimize button active image (dark theme).
        /// </summary>
        private static Image _staticMinimizeButtonActiveImageDark;

        /// <summary>
        /// The minimize button disabled image (dark theme).
        /// </summary>
        private static Image _staticMinimizeButtonDisabledImageDark;

        /// <summary>
        /// The restore button plain image (dark theme).
        /// </summary>
        private static Image _staticRestoreButtonPlainImageDark;

        /// <summary>
        /// The restore button mouse over image (dark theme).
        /// </summary>
        private static Image _staticRestoreButtonMouseoverImageDark;

        /// <summary>
        /// The restore button active image (dark theme).
        /// </summary>
        private static Image _staticRestoreButtonActiveImageDark;

        /// <summary>
        /// The restore button disabled image (dark theme).
        /// </summary>
        private static Image _staticRestoreButtonDisabledImageDark;


        /// <summary>
        /// The close button plain image (light theme).
        /// </summary>
        private static Image _staticCloseButtonSolitaryPlainImageLight;

        /// <summary>
        /// The close button mouse over image (light theme).
        /// </summary>
        private static Image _staticCloseButtonSolitaryMouseoverImageLight;

        /// <summary>
        /// The close button active image (light theme).
        /// </summary>
        private static Image _staticCloseButtonSolitaryActiveImageLight;

        /// <summary>
        /// The close button plain image (light theme).
        /// </summary>
        private static Image _staticCloseButtonNonSolitaryPlainImageLight;

        /// <summary>
        /// The close button mouse over image (light theme).
        /// </summary>
        private static Image _staticCloseButtonNonSolitaryMouseoverImageLight;

        /// <summary>
        /// The close button active image (light theme).
        /// </summary>
        private static Image _staticCloseButtonNonSolitaryActiveImageLight;

        /// <summary>
        /// The close button disabled image (light theme).
        /// </summary>
        private static Image _staticCloseButtonNonSolitaryDisabledImageLight;

        /// <summary>
        /// The maximize button plain image (light theme).
        /// </summary>
        private static Image _staticMaximizeButtonPlainImageLight;

        /// <summary>
        /// The maximize button mouse over image (light theme).
        /// </summary>
        private static Image _staticMaximizeButtonMouseoverImageLight;

        /// <summary>
        /// The maximize button active image (light theme).
        /// </summary>
        private static Image _staticMaximizeButtonActiveImageLight;

        /// <summary>
        /// The maximize button disabled image (light theme).
        /// </summary>
        private static Image _staticMaximizeButtonDisabledImageLight;

        /// <summary>
        /// The minimize button plain image (light theme).
        /// </summary>
        private static Image _staticMinimizeButtonPlainImageLight;

        /// <summary>
        /// The minimize button mouse over image (light theme).
        /// </summary>
        private static Image _staticMinimizeButtonMouseoverImageLight;

        /// <summary>
        /// The minimize button active image (light theme).
        /// </summary>
        private static Image _staticMinimizeButtonActiveImageLight;

        /// <summary>
        /// The minimize button disabled image (light theme).
        /// </summary>
        private static Image _staticMinimizeButtonDisabledImageLight;

        /// <summary>
        /// The restore button plain image (light theme).
        /// </summary>
        private static Image _staticRestoreButtonPlainImageLight;

        /// <summary>
        /// The restore button mouse over image (light theme).
        /// </summary>
        private static Image _staticRestoreButtonMouseoverImageLight;

        /// <summary>
        /// The restore button active image (light theme).
        /// </summary>
        private static Image _staticRestoreButtonActiveImageLight;

        /// <summary>
        /// The restore button disabled image (light theme).
        /// </summary>
        private static Image _staticRestoreButtonDisabledImageLight;


        #endregion Static Fields

        #region Private fields

        /// <summary>
        /// The close button plain image, used for the close button picture box.
        /// </summary>
        private Image _closeButtonPlainImage;

        /// <summary>
        /// The close button mouse over image, used for the close button picture box.
        /// </summary>
        private Image _closeButtonMouseoverImage;

        /// <summary>
        /// The close button active image, used for the close button picture box.
        /// </summary>
        private Image _closeButtonActiveImage;

        /// <summary>
        /// Auto hide enabled true/false.<br />
        /// If true then the TitleBarForm will position it self at the top of Viewer window, show it self 
        /// when mouse is positioned close to the top of the Viewer window and auto hide it self 
        /// when the mouse is positioned away from the TitleBarForm.
        /// </summary>
        protected bool _autoHideEnabled;

        /// <summary>
        /// The logo picture box, holds the app icon.
        /// </summary>
        private PictureBox _logoPictureBox;

        /// <summary>
        /// Store the z-order, before autohide is enabled, this value is retrieved and stored.
        /// </summary>
        private int _savedZOrder;

        /// <summary>
        /// Determine if the form is maximized or not.
        /// </summary>
        protected bool _maximized;

        /// <summary>
        /// Mouse event handlers are set.
        /// </summary>
        private bool _handlersSet;

        /// <summary>
        /// Show focussed control.
        /// </summary>
        private bool _showFocussedControl;

        #endregion
        
        #region Static

        /// <summary>
        /// Initializes static members of the <see cref="TitleBarForm" /> class.
        /// </summary>
        static TitleBarForm()
        {
            // Cache all images.
            System.Reflection.Assembly utilitymodule = System.Reflection.Assembly.GetAssembly(typeof(VideoOS.Common.UIThemes.WinFormThemeTool));
            // All resource names below start with this assembly name. GetManifestResourceStream
            // returns null for a name that does not match, and Image.FromStream then throws, so a
            // renamed file makes the type initializer fail.
            string rootnamespace = utilitymodule.GetName().Name;

            // Dark Theme images
            _staticCloseButtonSolitaryPlainImageDark = Image.FromStream(utilitymodule.GetManifestResourceStream(rootnamespace + ".Themes.Dark.Images.WinForm.MinMaxButton.Exit-Normal - For scondary screens.png"));
            // The "Solitary" images are used when the close button is shown without minimize and
            // maximize.
            _staticCloseButtonSolitaryMouseoverImageDark = Image.FromStream(utilitymodule.GetManifestResourceStream(rootnamespace + ".Themes.Dark.Images.WinForm.MinMaxButton.Exit-MouseOver - For scondary screens.png"));
            _staticCloseButtonSolitaryActiveImageDark = Image.FromStream(utilitymodule.GetManifestResourceStream(rootnamespace + ".Themes.Dark.Images.WinForm.MinMaxButton.Exit-Clicked - For scondary screens.png"));

            _staticCloseButtonNonSolitaryPlainImageDark = Image.FromStream(utilitymodule.GetManifestResourceStream(rootnamespace + ".Themes.Dark.Images.WinForm.MinMaxButton.Exit-Normal.png"));
            _staticCloseButtonNonSolitaryMouseoverImageDark = Image.FromStream(utilitymodule.GetManifestResourceStream(rootnamespace + ".Themes.Dark.Images.WinForm.MinMaxButton.Exit-MouseOver.png"));
            _staticCloseButtonNonSolitaryActiveImageDark = Image.FromStream(utilitymodule.GetManifestResourceStream(rootnamespace + ".Themes.Dark.Images.WinForm.MinMaxButton.Exit-Clicked.png"));
            _staticCloseButtonNonSolitaryDisabledImageDark = Image.FromStream(utilitymodule.GetManifestResourceStream(rootnamespace + ".Themes.Dark.Images.WinForm.MinMaxButton.Exit-Disabled.png"));

            _staticMaximizeButtonPlainImageDark = Image.FromStream(utilitymodule.GetManifestResourceStream(rootnamespace + ".Themes.Dark.Images.WinForm.MinMaxButton.Maximize-Normal.png"));
            _staticMaximizeButtonMouseoverImageDark = Image.FromStream(utilitymodule.GetManifestResourceStream(rootnamespace + ".Themes.Dark.Images.WinForm.MinMaxButton.Maximize-MouseOver.png"));
            _staticMaximizeButtonActiveImageDark = Image.FromStream(utilitymodule.GetManifestResourceStream(rootnamespace + ".Themes.Dark.Images.WinForm.MinMaxButton.Maximize-Clicked.png"));
            _staticMaximizeButtonDisabledImageDark = Image.FromStream(utilitymodule.GetManifestResourceStream(rootnamespace + ".Themes.Dark.Images.WinForm.MinMaxButton.Maximize-Disabled.png"));

            _staticMinimizeButtonPlainImageDark = Image.FromStream(utilitymodule.GetManifestResourceStream(rootnamespace + ".Themes.Dark.Images.WinForm.MinMaxButton.Minimize-Normal.png"));
            _staticMinimizeButtonMouseoverImageDark = Image.FromStream(utilitymodule.GetManifestResourceStream(rootnamespace + ".Themes.Dark.Images.WinForm.MinMaxButton.Minimize-MouseOver.png"));
            _staticMinimizeButtonActiveImageDark = Image.FromStream(utilitymodule.GetManifestResourceStream(rootnamespace + ".Themes.Dark.Images.WinForm.MinMaxButton.Minimize-Clicked.png"));
            _staticMinimizeButtonDisabledImageDark = Image.FromStream(utilitymodule.GetManifestResourceStream(rootnamespace + ".Themes.Dark.Images.WinForm.MinMaxButton.Minimize-Disabled.png"));

            _staticRestoreButtonPlainImageDark = Image.FromStream(utilitymodule.GetManifestResourceStream(rootnamespace + ".Themes.Dark.Images.WinForm.MinMaxButton.MaximizeToWindow-Normal.png"));
            _staticRestoreButtonMouseoverImageDark = Image.FromStream(utilitymodule.GetManifestResourceStream(rootnamespace + ".Themes.Dark.Images.WinForm.MinMaxButton.MaximizeToWindow-MouseOver.png"));
            _staticRestoreButtonActiveImageDark = Image.FromStream(utilitymodule.GetManifestResourceStream(rootnamespace + ".Themes.Dark.Images.WinForm.MinMaxButton.MaximizeToWindow-Clicked.png"));
            _staticRestoreButtonDisabledImageDark = Image.FromStream(utilitymodule.GetManifestResourceStream(rootnamespace + ".Themes.Dark.Images.WinForm.MinMaxButton.MaximizeToWindow-Disabled.png"));


            // Light Theme images
            _staticCloseButtonSolitaryPlainImageLight = Image.FromStream(utilitymodule.GetManifestResourceStream(rootnamespace + ".Themes.Light.Images.WinForm.MinMaxButton.Exit-Normal - For scondary screens.png"));
            _staticCloseButtonSolitaryMouseoverImageLight = Image.FromStream(utilitymodule.GetManifestResourceStream(rootnamespace + ".Themes.Light.Images.WinForm.MinMaxButton.Exit-MouseOver - For scondary screens.png"));
            _staticCloseButtonSolitaryActiveImageLight = Image.FromStream(utilitymodule.GetManifestResourceStream(rootnamespace + ".Themes.Light.Images.WinForm.MinMaxButton.Exit-Clicked - For scondary screens.png"));

            _staticCloseButtonNonSolitaryPlainImageLight = Image.FromStream(utilitymodule.GetManifestResourceStream(rootnamespace + ".Themes.Light.Images.WinForm.MinMaxButton.Exit-Normal.png"));
            _staticCloseButtonNonSolitaryMouseoverImageLight = Image.FromStream(utilitymodule.GetManifestResourceStream(rootnamespace + ".Themes.Light.Images.WinForm.MinMaxButton.Exit-MouseOver.png"));
            _staticCloseButtonNonSolitaryActiveImageLight = Image.FromStream(utilitymodule.GetManifestResourceStream(rootnamespace + ".Themes.Light.Images.WinForm.MinMaxButton.Exit-Clicked.png"));
            _staticCloseButtonNonSolitaryDisabledImageLight = Image.FromStream(utilitymodule.GetManifestResourceStream(rootnamespace + ".Themes.Light.Images.WinForm.MinMaxButton.Exit-Disabled.png"));

            _staticMaximizeButtonPlainImageLight = Image.FromStream(utilitymodule.GetManifestResourceStream(rootnamespace + ".Themes.Light.Images.WinForm.MinMaxButton.Maximize-Normal.png"));
            _staticMaximizeButtonMouseoverImageLight = Image.FromStream(utilitymodule.GetManifestResourceStream(rootnamespace + ".Themes.Light.Images.WinForm.MinMaxButton.Maximize-MouseOver.png"));
            _staticMaximizeButtonActiveImageLight = Image.FromStream(utilitymodule.GetManifestResourceStream(rootnamespace + ".Themes.Light.Images.WinForm.MinMaxButton.Maximize-Clicked.png"));
            _staticMaximizeButtonDisabledImageLight = Image.FromStream(utilitymodule.GetManifestResourceStream(rootnamespace + ".Themes.Light.Images.WinForm.MinMaxButton.Maximize-Disabled.png"));

            _staticMinimizeButtonPlainImageLight = Image.FromStream(utilitymodule.GetManifestResourceStream(rootnamespace + ".Themes.Light.Images.WinForm.MinMaxButton.Minimize-Normal.png"));
            _staticMinimizeButtonMouseoverImageLight = Image.FromStream(utilitymodule.GetManifestResourceStream(rootnamespace + ".Themes.Light.Images.WinForm.MinMaxButton.Minimize-MouseOver.png"));
            _staticMinimizeButtonActiveImageLight = Image.FromStream(utilitymodule.GetManifestResourceStream(rootnamespace + ".Themes.Light.Images.WinForm.MinMaxButton.Minimize-Clicked.png"));
            _staticMinimizeButtonDisabledImageLight = Image.FromStream(utilitymodule.GetManifestResourceStream(rootnamespace + ".Themes.Light.Images.WinForm.MinMaxButton.Minimize-Disabled.png"));

            _staticRestoreButtonPlainImageLight = Image.FromStream(utilitymodule.GetManifestResourceStream(rootnamespace + ".Themes.Light.Images.WinForm.MinMaxButton.MaximizeToWindow-Normal.png"));
            _staticRestoreButtonMouseoverImageLight = Image.FromStream(utilitymodule.GetManifestResourceStream(rootnamespace + ".Themes.Light.Images.WinForm.MinMaxButton.MaximizeToWindow-MouseOver.png"));
            _staticRestoreButtonActiveImageLight = Image.FromStream(utilitymodule.GetManifestResourceStream(rootnamespace + ".Themes.Light.Images.WinForm.MinMaxButton.MaximizeToWindow-Clicked.png"));
            _staticRestoreButtonDisabledImageLight = Image.FromStream(utilitymodule.GetManifestResourceStream(rootnamespace + ".Themes.Light.Images.WinForm.MinMaxButton.MaximizeToWindow-Disabled.png"));
        }

        #endregion Static

        #region Constructor 

        /// <summary>
        /// Initializes a new instance of the <see cref="TitleBarForm"/> class.
        /// </summary>
        public TitleBarForm()
            : base(new System.Resources.ResourceManager(System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ".UI.TitleBar.resources.Strings",  // Name of resource
                System.Reflection.Assembly.GetExecutingAssembly())) // assembly
		{
            // Required for Windows.Forms Class Designer support
            InitializeComponent();
            
            // Double buffering together with painting only in WM_PAINT stops the gradient and
            // labels from flickering during the slide animation.
            this.SetStyle(ControlStyles.DoubleBuffer, true); // reduce flickering while repainting
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            _themeController = Application.ControllerManager.ThemeController;
            // The subscription is made in the constructor. Any theme change re-applies colours and
            // button images for as long as this instance is subscribed.
            _themeController.ThemeChangedEvent += _themeController_ThemeChangedEvent;
            _logoPictureBox.BackColor = Color.Transparent;
            // ToBitmap creates a new bitmap that the picture box keeps.
            _logoPictureBox.Image = Controllers.OemResourceController.Instance.ApplicationIcon.ToBitmap();

            _timeZoneManager = Application.ControllerManager.ApplicationController.TimeZoneManager;
			// Applies the current theme right away, since the designer colours are only defaults.
			UpdateTheme();
        }

        #endregion Constructor

        #region Event handlers

        /// <summary>
        /// Occurs when the theme is changed.
        /// </summary>
        /// <param name="sender">The instance that raised the event.</param>
        /// <param name="e">The <see cref="VideoOS.RemoteClient.Application.Controllers.Theme.ThemeChangedEventArgs"/> instance containing the event data.</param>
        private void _themeController_ThemeChangedEvent(object sender, VideoOS.RemoteClient.Application.Controllers.Theme.ThemeChangedEventArgs e)
        {
            UpdateTheme();
        }

        #endregion

        #region Methods
        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control"/> and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Handlers are detached only when disposing. The finalizer path must not touch other
            // managed objects.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                // Remove any added mouse handlers.
                RemoveHandlers();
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
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(TitleBarForm));
            _dateTimeLabel = new VideoOS.RemoteClient.Application.UI.TitleBar.TitleBarLabel();
            _productNameLabel = new VideoOS.RemoteClient.Application.UI.TitleBar.TitleBarLabel();
            _minimizePictureBox = new System.Windows.Forms.PictureBox();
            _closePictureBox = new System.Windows.Forms.PictureBox();
            _maximizePictureBox = new System.Windows.Forms.PictureBox();
            _toolTip = new System.Windows.Forms.ToolTip(components);
            _updateDateTimeTimer = new System.Windows.Forms.Timer(components);
            _titleCenterPanel = new VideoOS.RemoteClient.Application.UI.Common.GradientPanel();
            _logoPictureBox = new System.Windows.Forms.PictureBox();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(_minimizePictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_closePictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_maximizePictureBox)).BeginInit();
            _titleCenterPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(_logoPictureBox)).BeginInit();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // _dateTimeLabel
            // 
            resources.ApplyResources(_dateTimeLabel, "_dateTimeLabel");
            _dateTimeLabel.BackColor = System.Drawing.Color.Transparent;
            _dateTimeLabel.ForeColor = System.Drawing.Color.White;
            _dateTimeLabel.Name = "_dateTimeLabel";
            _dateTimeLabel.DoubleClick += new System.EventHandler(_titleBar_DoubleClick);
            _dateTimeLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(_titleBar_MouseDown);
            _dateTimeLabel.MouseMove += new System.Windows.Forms.MouseEventHandler(_titleBar_MouseMove);
            _dateTimeLabel.MouseUp += new System.Windows.Forms.MouseEventHandler(_titleBar_MouseUp);
            // 
            // _productNameLabel
            // 
            _productNameLabel.AutoEllipsis = true;
            _productNameLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(_productNameLabel, "_productNameLabel");
            _productNameLabel.ForeColor = System.Drawing.Color.White;
            _productNameLabel.Name = "_productNameLabel";
            _productNameLabel.DoubleClick += new System.EventHandler(_titleBar_DoubleClick);
            _productNameLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(_titleBar_MouseDown);
            _productNameLabel.MouseMove += new System.Windows.Forms.MouseEventHandler(_titleBar_MouseMove);
            _productNameLabel.MouseUp += new System.Windows.Forms.MouseEventHandler(_titleBar_MouseUp);
            // 
            // _minimizePictureBox
            // 
            resources.ApplyResources(_minimizePictureBox, "_minimizePictureBox");
            _minimizePictureBox.BackColor = System.Drawing.Color.Transparent;
            _minimizePictureBox.Name = "_minimizePictureBox";
            _minimizePictureBox.TabStop = false;
            _toolTip.SetToolTip(_minimizePictureBox, resources.GetString("_minimizePictureBox.ToolTip"));
            _minimizePictureBox.Click += new System.EventHandler(_minimizePictureBox_Click);
            _minimizePictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(_minimizePictureBox_MouseDown);
            _minimizePictureBox.MouseEnter += new System.EventHandler(_minimizePictureBox_MouseEnter);
            _minimizePictureBox.MouseLeave += new System.EventHandler(_minimizePictureBox_MouseLeave);
            _minimizePictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(_minimizePictureBox_MouseUp);
            // 
            // _closePictureBox
            // 
            resources.ApplyResources(_closePictureBox, "_closePictureBox");
            _closePictureBox.BackColor = System.Drawing.Color.Transparent;
            _closePictureBox.Name = "_closePictureBox";
            _closePictureBox.TabStop = false;
            _toolTip.SetToolTip(_closePictureBox, resources.GetString("_closePictureBox.ToolTip"));
            _closePictureBox.Click += new System.EventHandler(_closePictureBox_Click);
            _closePictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(_closePictureBox_MouseDown);
            _closePictureBox.MouseEnter += new System.EventHandler(_closePictureBox_MouseEnter);
            _closePictureBox.MouseLeave += new System.EventHandler(_closePictureBox_MouseLeave);
            _closePictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(_closePictureBox_MouseUp);
            // 
            // _maximizePictureBox
            // 
            resources.ApplyResources(_maximizePictureBox, "_maximizePictureBox");
            _maximizePictureBox.BackColor = System.Drawing.Color.Transparent;
            _maximizePictureBox.Name = "_maximizePictureBox";
            _maximizePictureBox.TabStop = false;
            _toolTip.SetToolTip(_maximizePictureBox, resources.GetString("_maximizePictureBox.ToolTip"));
            _maximizePictureBox.Click += new System.EventHandler(_maximizePictureBox_Click);
            _maximizePictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(_maximizePictureBox_MouseDown);
            _maximizePictureBox.MouseEnter += new System.EventHandler(_maximizePictureBox_MouseEnter);
            _maximizePictureBox.MouseLeave += new System.EventHandler(_maximizePictureBox_MouseLeave);
            _maximizePictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(_maximizePictureBox_MouseUp);
            // 
            // _updateDateTimeTimer
            // 
            _updateDateTimeTimer.Enabled = true;
            _updateDateTimeTimer.Interval = 500;
            _updateDateTimeTimer.Tick += _updateDateTimeTimer_Tick;
            // 
            // _titleCenterPanel
            // 
            _titleCenterPanel.BorderBottom = false;
            _titleCenterPanel.BorderColor = System.Drawing.Color.Transparent;
            _titleCenterPanel.BorderLeft = false;
            _titleCenterPanel.BorderRight = false;
            _titleCenterPanel.BorderTop = false;
            _titleCenterPanel.BorderWidth = 0;
            _titleCenterPanel.Color1 = System.Drawing.Color.FromArgb(148, 178, 220);
            _titleCenterPanel.Color2 = System.Drawing.Color.FromArgb(53, 81, 122);
            _titleCenterPanel.ColorAngle = 90F;
            _titleCenterPanel.Controls.Add(_maximizePictureBox);
            _titleCenterPanel.Controls.Add(_minimizePictureBox);
            _titleCenterPanel.Controls.Add(_closePictureBox);
            _titleCenterPanel.Controls.Add(_logoPictureBox);
            _titleCenterPanel.Controls.Add(tableLayoutPanel1);
            resources.ApplyResources(_titleCenterPanel, "_titleCenterPanel");
            _titleCenterPanel.EnableGradientBackground = true;
            _titleCenterPanel.Name = "_titleCenterPanel";
            _titleCenterPanel.DoubleClick += new System.EventHandler(_titleBar_DoubleClick);
            _titleCenterPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(_titleBar_MouseDown);
            _titleCenterPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(_titleBar_MouseMove);
            _titleCenterPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(_titleBar_MouseUp);
            // 
            // _logoPictureBox
            // 
            resources.ApplyResources(_logoPictureBox, "_logoPictureBox");
            _logoPictureBox.Name = "_logoPictureBox";
            _logoPictureBox.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            tableLayoutPanel1.Controls.Add(_dateTimeLabel, 2, 0);
            tableLayoutPanel1.Controls.Add(_productNameLabel, 1, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.DoubleClick += new System.EventHandler(_titleBar_DoubleClick);
            tableLayoutPanel1.MouseDown += new System.Windows.Forms.MouseEventHandler(_titleBar_MouseDown);
            tableLayoutPanel1.MouseMove += new System.Windows.Forms.MouseEventHandler(_titleBar_MouseMove);
            tableLayoutPanel1.MouseUp += new System.Windows.Forms.MouseEventHandler(_titleBar_MouseUp);
            // 
            // TitleBarForm
            // 
            Controls.Add(_titleCenterPanel);
            resources.ApplyResources(this, "$this");
            Name = "TitleBarForm";
            Resize += new System.EventHandler(TitleBarForm_Resize);
            ((System.ComponentModel.ISupportInitialize)(_minimizePictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_closePictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_maximizePictureBox)).EndInit();
            _titleCenterPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(_logoPictureBox)).EndInit();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        #region Event handling
        /// <summary>
        /// A hook to detect when user clicks the maximize button on this title bar.
        /// </summary>
	    public event EventHandler MaximizeEvent;

        /// <summary>
        /// Fires the maximize event, if the maximize button is enabled.
        /// </summary>
        protected virtual void FireMaximizeEvent()
        {
            // Clicks are swallowed while the button is disabled, even if there are subscribers.
            if (MaximizeEvent != null && _enabledMaximizeButton)
            {
                MaximizeEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// A hook to detect when user clicks the minimize button on this title bar.
        /// </summary>
        public event EventHandler MinimizeEvent;

        /// <summary>
        /// Fires the minimize event if the minimize button is enabled.
        /// </summary>
        protected virtual void FireMinimizeEvent()
        {
            if (MinimizeEvent != null && _enabledMinimizeButton)
            {
                MinimizeEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// A hook to detect when user clicks the close button on this title bar.
        /// </summary>
        public event EventHandler CloseEvent;

        /// <summary>
        /// Fires the close event if the close button is enabled.
        /// </summary>
        protected virtual void FireCloseEvent()
        {
            if (CloseEvent != null && _enabledCloseButton)
            {
                CloseEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// A hook to detect when bar is used to move this window
        /// </summary>
        public event MouseEventHandler AppMoveMouseDownEvent;

        /// <summary>
        /// Fires the app move mouse down event.
        /// </summary>
        /// <param name="e">
        /// a pre-populated and sanitized MouseEventArgs
        /// </param>
        protected virtual void FireAppMoveMouseDownEvent(MouseEventArgs e)
        {
            // There is no filtering here. Every mouse down on the labels, panel or layout panel is
            // passed on so the host can start moving the window.
            if (AppMoveMouseDownEvent != null)
            {
                AppMoveMouseDownEvent(this, e);
            }
        }

        /// <summary>
        /// A hook to detect when bar is used to move this window
        /// </summary>
        public event MouseEventHandler AppMoveMouseMoveEvent;
        /// <summary>
        /// Fires the app move mouse move event.
        /// </summary>
        /// <param name="e">The mouse event data.</param>
        protected virtual void FireAppMoveMouseMoveEvent(MouseEventArgs e)
        {
            if (AppMoveMouseMoveEvent != null)
            {
                AppMoveMouseMoveEvent(this, e);
            }
        }

        /// <summary>
        /// A hook to detect when bar is used to move this window
        /// </summary>
        public event MouseEventHandler AppMoveMouseUpEvent;

        /// <summary>
        /// Fires the app move mouse up event.
        /// </summary>
        /// <param name="e">
        /// a pre-populated and sanitized MouseEventArgs.
        /// </param>
        protected virtual void FireAppMoveMouseUpEvent(MouseEventArgs e)
        {
            if (AppMoveMouseUpEvent != null)
            {
                AppMoveMouseUpEvent(this, e);
            }
        }

        #endregion Event handling

        #region Properties

        /// <summary>
        /// Gets the preferred size of the title bar.
        /// </summary>
        /// <value>The Size instance that represents the preferred (and minimum) size of the title bar.</value>
        public static Size PreferredSize
	    {
	        get
	        {
	            // Width 0 leaves the width to docking or to UpdateWidth. The height of 22 is also
	            // how far the bar moves off-screen when hidden.
	            return new Size(0, 22); //Set the height to 22 pixels.
	        }
	    }

	    /// <summary>
	    /// Sets the text in the title bar.
	    /// </summary>
        /// <value>The title bar text.</value>
	    public string TitleBarText
	    {
	        set { _productNameLabel.Text = value; }
	    }

        /// <summary>
        /// Sets whether or not to show the maximize and minimize buttons in the title bar.
        /// </summary>
        /// <value><c>true</c> if show the maximize and minimize buttons; otherwise, <c>false</c></value>
        public bool ShowMaximizeMinimizeButtons
        {
            set
            {
                _showMaximizeMinimizeButtons = value;

                // Before OnLoad's deferred callback runs, only the flag is stored. That callback
                // applies it to the controls.
                if (!_isStarting)
                {
                    _minimizePictureBox.Visible = value;
                    _maximizePictureBox.Visible = value;
                    // Hiding minimize and maximize switches the close button to its stand-alone
                    // images, and showing them switches it back.
                    ChangeExitButtonImages(!value);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether auto hide mode is enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if auto hide mode is enabled; otherwise, <c>false</c>.
        /// </value>
	    public bool AutoHideEnabled
	    {
	        get
	        {
	            return _autoHideEnabled;
	        }
	        set
	        {
	            if (_autoHideEnabled != value)
	            {
	                _autoHideEnabled = value;
	                if (_autoHideEnabled)
	                {
	                    // Zero is used as the "not yet saved" marker. A form that really sits at
	                    // child index 0 is therefore read again on every enable, and its index is
	                    // never restored on disable.
	                    if (_savedZOrder == 0) // If first time, store the Z-Order
	                    {
	                        // Requires Parent to be set before auto hide is enabled. Otherwise
	                        // this throws a NullReferenceException.
	                        _savedZOrder = Parent.Controls.GetChildIndex(this);
	                    }
	                    // change Z-order
	                    Dock = DockStyle.None;
	                    // Being the top child lets the bar slide over sibling controls instead of
	                    // pushing them down.
	                    BringToFront();
						// Set to correct bounds
						Size = PreferredSize;
	                    // Starts fully above the parent's client area, i.e. hidden, at -22 pixels.
	                    Top = -PreferredSize.Height;
						// Update width and screen area
						UpdateWidth();

                        // enable mouse move monitoring
                        AddHandlers();
	                }
	                else
	                {
	                    // restore Z-Order
	                    if (_savedZOrder > 0)
	                    {
	                        // Restoring the index before docking to Top keeps the original dock
	                        // order among siblings.
	                        Parent.Controls.SetChildIndex(this, _savedZOrder);
	                    }
	                    Dock = DockStyle.Top;

                        // disable mouse move monitoring
                        RemoveHandlers();
	                }
	                // Also runs when auto hide is turned off. DoShowHide then always slides the
	                // bar forward to Top = 0.
	                DoShowHide();
	            }
	        }
	    }

        /// <summary>
        /// Sets whether or not to show date and time in the title bar.
        /// </summary>
        /// <value><c>true</c> if show the date and time; otherwise, <c>false</c>.</value>
        public bool ShowDateTime
        {
            get
            {
                return _showDateTime;
            }
            set
            {
                _showDateTime = value;
                if (value)
                {
                    // Refreshes the text right away so the label does not stay empty until the
                    // next 500 ms tick.
                    _updateDateTimeTimer_Tick(this, new EventArgs());
                    _updateDateTimeTimer.Start();
                    // During startup the label stays hidden. OnLoad's callback makes it visible
                    // using _showDateTime.
                    if (!_isStarting)
                    {
                        _dateTimeLabel.Visible = true;
                    }
                }
                else
                {
                    _updateDateTimeTimer.Stop();
                    _dateTimeLabel.Text = string.Empty;
                    _dateTimeLabel.Visible = false;
                }
            }
        }

        /// <summary>
        /// De/Indicate that the Smart Client interface is maximized.
        /// </summary>
        /// <value><c>true</c> if maximized.</value>
        public bool Maximized
        {
            set
            {
                _maximized = value;
            }
        }

        /// <summary>
        /// Sets the minimize button event enabled.
        /// </summary>
        /// <value><c>true</c> if event should be fired; otherwise, <c>false</c>.</value>
        public bool EnableMinimizeButton
        {
            set
            {
                // The current plain image is reapplied so the new enabled state shows at once.
                // SetMinimizeImage swaps in the disabled image when the button is off.
                var dark = (Application.ControllerManager.ThemeController.Theme == ThemeType.Dark);
                _enabledMinimizeButton = value;
                SetMinimizeImage(dark ? _staticMinimizeButtonPlainImageDark : _staticMinimizeButtonPlainImageLight);
            }
        }

        /// <summary>
        /// Sets the maximize button event enabled.
        /// </summary>
        /// <value><c>true</c> if event should be fired; otherwise, <c>false</c>.</value>
        public bool EnableMaximizeButton
        {
            set
            {
                _enabledMaximizeButton = value;
                var dark = (Application.ControllerManager.ThemeController.Theme == ThemeType.Dark);
                // The maximize button shows the restore glyph when either the stored flag or the
                // parent form's real state says maximized.
                if (_maximized
                    || (ParentForm != null
                        && ParentForm.WindowState == FormWindowState.Maximized))
                {
                    SetRestoreImage(dark ? _staticRestoreButtonPlainImageDark : _staticRestoreButtonPlainImageLight);
                }
                else
                {
                    SetMaximizeImage(dark ? _staticMaximizeButtonPlainImageDark : _staticMaximizeButtonPlainImageLight);
                }
            }
        }

        /// <summary>
        /// Sets the close button event enabled.
        /// </summary>
        /// <value><c>true</c> if event should be fired; otherwise, <c>false</c>.</value>
        public bool EnableCloseButton
        {
            set
            {
                _enabledCloseButton = value;
                // Reapplies the current close image so a change to the disabled image, or back
                // from it, shows at once.
                SetCloseImage(_closeButtonPlainImage);
            }
        }


        #endregion Properties

        #region Handling of minimize/maximize/close button events

        /// <summary>
        /// Handles the Resize event of the TitleBarForm control.
        /// </summary>
        /// <param name="sender">The instance that raised the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void TitleBarForm_Resize(object sender, EventArgs e)
        {
            // force the update of maximize button when the main form is in maximized state 
            // while the TitleBar control's bounds has not been updated yet
            var dark = (Application.ControllerManager.ThemeController.Theme == ThemeType.Dark);
            // The main form can be maximized before this control's bounds are updated, so the
            // glyph is chosen from the state on every resize.
            if (_maximized
                || (ParentForm != null
                    && ParentForm.WindowState == FormWindowState.Maximized))
            {
                SetRestoreImage(dark ? _staticRestoreButtonPlainImageDark : _staticRestoreButtonPlainImageLight);
            }
            else
            {
                SetMaximizeImage(dark ? _staticMaximizeButtonPlainImageDark : _staticMaximizeButtonPlainImageLight);
            }
        }

        /// <summary>
        /// Handles the MouseEnter event of the _minimizePictureBox control.
        /// </summary>
        /// <param name="sender">The instance that raised the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _minimizePictureBox_MouseEnter(object sender, EventArgs e)
        {
            var dark = (Application.ControllerManager.ThemeController.Theme == ThemeType.Dark);
            SetMinimizeImage(dark ? _staticMinimizeButtonMouseoverImageDark : _staticMinimizeButtonMouseoverImageLight);
        }

        /// <summary>
        /// Handles the MouseLeave event of the _minimizePictureBox control.
        /// </summary>
        /// <param name="sender">The instance that raised the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _minimizePictureBox_MouseLeave(object sender, EventArgs e)
        {
            var dark = (Application.ControllerManager.ThemeController.Theme == ThemeType.Dark);
            SetMinimizeImage(dark ? _staticMinimizeButtonPlainImageDark : _staticMinimizeButtonPlainImageLight);
        }

        /// <summary>
        /// Handles the MouseDown event of the _minimizePictureBox control.
        /// </summary>
        /// <param name="sender">The instance that raised the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void _minimizePictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            var dark = (Application.ControllerManager.ThemeController.Theme == ThemeType.Dark);
            SetMinimizeImage(dark ? _staticMinimizeButtonActiveImageDark : _staticMinimizeButtonActiveImageLight);
        }

        /// <summary>
        /// Handles the MouseUp event of the _minimizePictureBox control.
        /// </summary>
        /// <param name="sender">The instance that raised the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void _minimizePictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            var dark = (Application.ControllerManager.ThemeController.Theme == ThemeType.Dark);
            SetMinimizeImage(dark ? _staticMinimizeButtonMouseoverImageDark : _staticMinimizeButtonMouseoverImageLight);
        }

        /// <summary>
        /// Sets the minimize image in the _minimizePictureBox depending on whether the _minimizePictureBox
        /// is enabled or disabled.
        /// </summary>
        /// <param name="image">The image.</param>
        private void SetMinimizeImage(Image image)
        {
            // While the button is disabled, the requested hover, pressed or plain image is ignored
            // and the disabled image is always shown.
            if (_enabledMinimizeButton)
            {
                _minimizePictureBox.Image = image;
            }
            else
            {
                var dark = (Application.ControllerManager.ThemeController.Theme == ThemeType.Dark);
                _minimizePictureBox.Image = dark ? _staticMinimizeButtonDisabledImageDark : _staticMinimizeButtonDisabledImageLight;
            }
        }
        #region maximize button
        /// <summary>
        /// Handles the MouseEnter event of the _maximizePictureBox control.
        /// </summary>
        /// <param name="sender">The instance that raised the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _maximizePictureBox_MouseEnter(object sender, EventArgs e)
        {
            var dark = (Application.ControllerManager.ThemeController.Theme == ThemeType.Dark);
            if (_maximized
                || (ParentForm != null
                    && ParentForm.WindowState == FormWindowState.Maximized))
            {
                SetRestoreImage(dark ? _staticRestoreButtonMouseoverImageDark : _staticRestoreButtonMouseoverImageLight);
            }
            else
            {
                SetMaximizeImage(dark ? _staticMaximizeButtonMouseoverImageDark : _staticMaximizeButtonMouseoverImageLight);
            }
        }

        /// <summary>
        /// Handles the MouseLeave event of the _maximizePictureBox control.
        /// </summary>
        /// <param name="sender">The instance that raised the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _maximizePictureBox_MouseLeave(object sender, EventArgs e)
        {
            var dark = (Application.ControllerManager.ThemeController.Theme == ThemeType.Dark);
            if (_maximized
                || (ParentForm != null
                    && ParentForm.WindowState == FormWindowState.Maximized))
            {
                SetRestoreImage(dark ? _staticRestoreButtonPlainImageDark : _staticRestoreButtonPlainImageLight);
            }
            else
            {
                SetMaximizeImage(dark ? _staticMaximizeButtonPlainImageDark : _staticMaximizeButtonPlainImageLight);
            }
        }

        /// <summary>
        /// Handles the MouseDown event of the _maximizePictureBox control.
        /// </summary>
        /// <param name="sender">The instance that raised the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void _maximizePictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            var dark = (Application.ControllerManager.ThemeController.Theme == ThemeType.Dark);
            if (_maximized
                || (ParentForm != null
                    && ParentForm.WindowState == FormWindowState.Maximized))
            {
                SetRestoreImage(dark ? _staticRestoreButtonActiveImageDark : _staticRestoreButtonActiveImageLight);
            }
            else
            {
                SetMaximizeImage(dark ? _staticMaximizeButtonActiveImageDark : _staticMaximizeButtonActiveImageLight);
            }
        }

        /// <summary>
        /// Handles the MouseUp event of the _maximizePictureBox control.
        /// </summary>
        /// <param name="sender">The instance that raised the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void _maximizePictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            var dark = (Application.ControllerManager.ThemeController.Theme == ThemeType.Dark);
            if (_maximized
                || (ParentForm != null
                    && ParentForm.WindowState == FormWindowState.Maximized))
            {
                SetRestoreImage(dark ? _staticRestoreButtonMouseoverImageDark : _staticRestoreButtonMouseoverImageLight);
            }
            else
            {
                SetMaximizeImage(dark ? _staticMaximizeButtonMouseoverImageDark : _staticMaximizeButtonMouseoverImageLight);
            }
        }

        /// <summary>
        /// Sets the maximize image in the _maximizePictureBox depending on whether the _maximizePictureBox
        /// is enabled or disabled.
        /// </summary>
        /// <param name="image">The image.</param>
        private void SetMaximizeImage(Image image)
        {
            var dark = (Application.ControllerManager.ThemeController.Theme == ThemeType.Dark);
            // The disabled state wins over any requested image, in the same way as for minimize.
            if (_enabledMaximizeButton)
            {
                _maximizePictureBox.Image = image;
            }
            else
            {
                _maximizePictureBox.Image = dark ? _staticMaximizeButtonDisabledImageDark : _staticMaximizeButtonDisabledImageLight;
            }
        }

        /// <summary>
        /// Sets the restore image in the _maximizePictureBox depending on whether the _maximizePictureBox
        /// is enabled or disabled.
        /// </summary>
        /// <param name="image">The image.</param>
        private void SetRestoreImage(Image image)
        {
            var dark = (Application.ControllerManager.ThemeController.Theme == ThemeType.Dark);
            // Uses the restore-specific disabled image, so a disabled button still shows the
            // maximized state.
            if (_enabledMaximizeButton)
            {
                _maximizePictureBox.Image = image;
            }
            else
            {
                _maximizePictureBox.Image = dark ? _staticRestoreButtonDisabledImageDark : _staticRestoreButtonDisabledImageLight;
            }
        }
        #endregion maximize button
        #region close button
        /// <summary>
        /// Handles the MouseEnter event of the _closePictureBox control.
        /// </summary>
        /// <param name="sender">The instance that raised the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _closePictureBox_MouseEnter(object sender, EventArgs e)
        {
            SetCloseImage(_closeButtonMouseoverImage);
        }

        /// <summary>
        /// Handles the MouseLeave event of the _closePictureBox control.
        /// </summary>
        /// <param name="sender">The instance that raised the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _closePictureBox_MouseLeave(object sender, EventArgs e)
        {
            SetCloseImage(_closeButtonPlainImage);
        }

        /// <summary>
        /// Handles the MouseDown event of the _closePictureBox control.
        /// </summary>
        /// <param name="sender">The instance that raised the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void _closePictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            SetCloseImage(_closeButtonActiveImage);
        }

        /// <summary>
        /// Handles the MouseUp event of the _closePictureBox control.
        /// </summary>
        /// <param name="sender">The instance that raised the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void _closePictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            SetCloseImage(_closeButtonMouseoverImage);
        }

        /// <summary>
        /// Sets the close image in the _closePictureBox depending on whether the _closePictureBox
        /// is enabled or disabled.
        /// </summary>
        /// <param name="image">The image.</param>
        private void SetCloseImage(Image image)
        {
            var dark = (Application.ControllerManager.ThemeController.Theme == ThemeType.Dark);
            if (_enabledCloseButton)
            {
                _closePictureBox.Image = image;
            }
            else
            {
                // There is only a disabled image for the version of the close button that sits
                // with other buttons. The stand-alone look has no disabled image, so a disabled
                // close button always shows this one.
                _closePictureBox.Image = dark ? _staticCloseButtonNonSolitaryDisabledImageDark : _staticCloseButtonNonSolitaryDisabledImageLight;
            }
        }
        #endregion close button

        /// <summary>
        /// Handles the Click event of the _closePictureBox control.
        /// </summary>
        /// <param name="sender">The instance that raised the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _closePictureBox_Click(object sender, EventArgs e)
        {
            FireCloseEvent();
        }

        /// <summary>
        /// Handles the Click event of the _maximizePictureBox control.
        /// </summary>
        /// <param name="sender">The instance that raised the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _maximizePictureBox_Click(object sender, EventArgs e)
        {
            FireMaximizeEvent();
        }

        /// <summary>
        /// Handles the Click event of the _minimizePictureBox control.
        /// </summary>
        /// <param name="sender">The instance that raised the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _minimizePictureBox_Click(object sender, EventArgs e)
        {
            FireMinimizeEvent();
        }

        /// <summary>
        /// Handles the MouseDown event of the _titleBar control.
        /// </summary>
        /// <param name="sender">The instance that raised the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void _titleBar_MouseDown(object sender, MouseEventArgs e)
        {
            FireAppMoveMouseDownEvent(e);
        }

        /// <summary>
        /// Handles the MouseMove event of the _titleBar control.
        /// </summary>
        /// <param name="sender">The instance that raised the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void _titleBar_MouseMove(object sender, MouseEventArgs e)
        {
            FireAppMoveMouseMoveEvent(e);
        }

        /// <summary>
        /// Handles the MouseUp event of the _titleBar control.
        /// </summary>
        /// <param name="sender">The instance that raised the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void _titleBar_MouseUp(object sender, MouseEventArgs e)
        {
            FireAppMoveMouseUpEvent(e);
        }
        
        /// <summary>
        /// Handles the DoubleClick event of the _titleBar control.
        /// </summary>
        /// <param name="sender">The instance that raised the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _titleBar_DoubleClick(object sender, EventArgs e)
        {
            // A double-click anywhere on the bar acts like the maximize button. It is ignored in
            // the same way while maximize is disabled.
            FireMaximizeEvent();
        }


	    #endregion Handling of minimize/maximize/close button events

        #region Handling of auto hide mode

        /// <summary>
        /// Adds the global mouse move handler and the parent size changed handler.
        /// </summary>
        private void AddHandlers()
        {
            // Guarded so repeated enabling cannot attach the static global hook twice. A second
            // attachment would make DoShowHide run twice per move and would not be fully removed
            // by a single removal.
            if (!_handlersSet)
            {
                // Adding static handler here, so remember to remove it again in Dispose
                GlobalMouseHook.MouseMove += GlobalMouseHook_MouseMove;

                // Also hook up to Parent.SizeChanged event to update width
                Parent.SizeChanged += Parent_SizeChanged;

                _handlersSet = true;
            }
        }

        /// <summary>
        /// Update with of TitleBarForm when Parent is changed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The Event Args.
        /// </param>
        private void Parent_SizeChanged(object sender, EventArgs e)
        {
            UpdateWidth();
        }

        /// <summary>
        /// A method to update the width of this form.
        /// </summary>
        private void UpdateWidth()
        {
            // Without docking, the width has to be copied from the parent by hand. The screen
            // areas depend on the width, so they are rebuilt as well.
            Width = Parent.Width;
            UpdateScreenBounds();
        }

        /// <summary>
        /// Update the field that holds the screen bounds.
        /// </summary>
        private void UpdateScreenBounds()
        {
            // FindForm returns null if the control is not yet inside a form. Reading Bounds would
            // then throw.
            var f = FindForm();
            // The pop-out area spans the whole form width and the bar's height, which is 22 pixels
            // in auto hide mode, measured from the form's top edge in screen coordinates.
            _popOutArea = new Rectangle(f.Bounds.X, f.Bounds.Y, f.Bounds.Width, Height);
            // The pop-in strip shares the same origin and width but is only 6 pixels high. It
            // always lies inside the pop-out area.
            _popInArea = new Rectangle(_popOutArea.X, _popOutArea.Y, _popOutArea.Width, 6);
        }

        /// <summary>
        /// Remove any added mouse handlers.
        /// </summary>
        private void RemoveHandlers()
        {
            if (_handlersSet)
            {
                GlobalMouseHook.MouseMove -= GlobalMouseHook_MouseMove;
                // Parent can already be gone during disposal, so detaching from SizeChanged is
                // skipped then. The global hook is still removed.
                if (Parent != null)
                {
                    Parent.SizeChanged -= Parent_SizeChanged;
                }

                // Remove any added event handlers.
                _handlersSet = false;
            }

            // Runs whether or not the mouse handlers were set. Removing a handler that was never
            // added has no effect.
            Application.ControllerManager.ThemeController.ThemeChangedEvent -= ThemeController_ThemeChangedEvent;
        }

        /// <summary>
        /// Shows or hides the title bar depending on the mouse position.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The mouse position info.
        /// </param>
        private void GlobalMouseHook_MouseMove(object sender, MouseEventArgs e)
        {
            DoShowHide();
        }

        /// <summary>
        /// Do a registry check to see if the DateTimeLabel should be used to show date and time or 
        /// used to show the control that has focus. 
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void _updateDateTimeTimer_Tick(object sender, EventArgs e)
        {
            // A really expensive operation.. so we do it only a few times...  
            if (_registryCheckCount > 20)
            {
                // Runs on the first tick, because the counter starts at int.MaxValue, and after
                // that once every 21 ticks: the reset to 0 plus the increment below leave it at 1,
                // and it must climb past 20 again. At the 500 ms interval that is about every 10.5
                // seconds.
                object val = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Calbevia\Surveillance\SmartClient", "ShowFocusedControl", 0);
                // Only a stored DWORD equal to 1 turns focus display on. A missing value gives the
                // default 0, and a string or any other type counts as off.
                if (val is int && ((int) val == 1))
                {
                    _showFocussedControl = true;
                }
                else
                {
                    _showFocussedControl = false;
                }

                // Resetting here rather than letting the counter keep climbing means the increment
                // that follows can never overflow past int.MaxValue.
                _registryCheckCount = 0;
            }

            // In focus mode the counter is also put in front of the label text, so the text
            // changes on every tick even when focus stays the same.
            _registryCheckCount++;
            string text = string.Empty;
            if (_showFocussedControl)
            {
                // WPF keyboard focus is checked first. The WinForms walk below is only used when
                // no WPF element has focus.
                System.Windows.IInputElement wpfFocus = System.Windows.Input.Keyboard.FocusedElement;
                if (wpfFocus != null)
                {
                    text = _registryCheckCount.ToString() + " - WPF - " + wpfFocus.ToString() + " (" +
                           wpfFocus.IsMouseOver.ToString() + ")";
                }
                else
                {
                    // The cast gives null if ControlOnUiThread is not a ContainerControl.
                    // GetWindowsFormsActiveControl then returns null and the label shows "[none]".
                    Control userControl =
                        GetWindowsFormsActiveControl(
                            Application.ControllerManager.ApplicationController.ControlOnUiThread as ContainerControl);
                    if (userControl != null)
                    {
                        text = _registryCheckCount + " - WinForms - " + userControl;
                    }
                    else
                    {
                        text = "[none]";
                    }
                }
            }
            else
            {
                TimeZoneInfo selectedTimeZone = _timeZoneManager.SelectedTimeZone;
                // The local-time flag is passed only when the selected zone differs from the
                // machine zone. Zones are compared by Id, not by offset, so two zones with the
                // same offset but different Ids still count as different.
                bool showLocalTime = selectedTimeZone.Id != TimeZoneInfo.Local.Id;
                var date = DateTime.Now;
                // "G" is the general date and long time pattern. The text follows the current
                // culture and is converted into the selected zone.
                text = DateTimeFormatter.ConvertAndFormat("G", selectedTimeZone, date, false, showLocalTime);
            }
            _dateTimeLabel.Text = text;
        }

        /// <summary>
        /// Walks down from the container through nested UserControls to the deepest active control.
        /// Returns null only when the container is null. When nothing inside is active, the
        /// container itself is returned.
        /// </summary>
        private static Control GetWindowsFormsActiveControl(ContainerControl containerControl)
        {
            // this is a whole lot more complicated that it should be. 
            // The ActiveControl method does not get children of child controls. 
            // so this code is used to "drill down" to find the control that has focus.  
            Control activeControl = null;
            if (containerControl != null)
            {
                if (containerControl.ActiveControl is UserControl)
                {
                    var userControl = (UserControl)containerControl.ActiveControl;
                    // Each step down is taken only while the active child is itself a UserControl.
                    // A plain control ends the walk and is returned below.
                    while (userControl.ActiveControl is UserControl)
                    {
                        userControl = (UserControl)userControl.ActiveControl;
                    }
                    if (userControl.ActiveControl != null)
                    {
                        activeControl = userControl.ActiveControl;
                    }
                    else
                    {
                        activeControl = userControl;
                    }
                }
                else if (containerControl.ActiveControl != null)
                {
                    activeControl = containerControl.ActiveControl;
                }
                else
                {
                    activeControl = containerControl;
                }
            }
            return activeControl;
        }



        #endregion Handling of auto hide mode
        /// <summary>
        /// Updates the maximize picture box.
        /// This should be called form the parent container when the window is restored from minimized state.
        /// </summary>
        public void UpdateMaximizePictureBox()
        {
            var dark = (Application.ControllerManager.ThemeController.Theme == ThemeType.Dark);
            if (_maximized
                || (ParentForm != null
                    && ParentForm.WindowState == FormWindowState.Maximized))
            {
                // Assigns the image directly, not through SetRestoreImage or SetMaximizeImage, so
                // a disabled maximize button shows the plain image after this call.
                _maximizePictureBox.Image = dark ? _staticRestoreButtonPlainImageDark : _staticRestoreButtonPlainImageLight;
            }
            else
            {
                _maximizePictureBox.Image = dark ? _staticMaximizeButtonPlainImageDark : _staticMaximizeButtonPlainImageLight;
            }
            // Forces a repaint of the label area after the window is restored from minimized.
            tableLayoutPanel1.Invalidate(true);
        }

        /// <summary>
        /// Updates the theme.
        /// </summary>
        private void UpdateTheme()
        {
            _titleCenterPanel.Color1 = _themeController.TitleBarGradientStartColor;
            _titleCenterPanel.Color2 = _themeController.TitleBarGradientStopColor;
            _productNameLabel.ForeColor = _themeController.TitleBarTextColor;
            _dateTimeLabel.ForeColor = _themeController.TitleBarTextColor;
            BackColor = _themeController.TitleBarGradientStopColor;
            var dark = (Application.ControllerManager.ThemeController.Theme == ThemeType.Dark);
            // Always uses the version of the close images meant to sit with other buttons.
            // ThemeController_ThemeChangedEvent corrects this when the close button stands alone.
            _closeButtonPlainImage = dark ? _staticCloseButtonNonSolitaryPlainImageDark : _staticCloseButtonNonSolitaryPlainImageLight;
            _closeButtonMouseoverImage = dark ? _staticCloseButtonNonSolitaryMouseoverImageDark : _staticCloseButtonNonSolitaryMouseoverImageLight;
            _closeButtonActiveImage = dark ? _staticCloseButtonNonSolitaryActiveImageDark : _staticCloseButtonNonSolitaryActiveImageLight;

            // The images are assigned directly, not through the Set methods, so the disabled look
            // and the restore glyph are not applied here.
            _minimizePictureBox.Image = dark ? _staticMinimizeButtonPlainImageDark : _staticMinimizeButtonPlainImageLight;
            _maximizePictureBox.Image = dark ? _staticMaximizeButtonPlainImageDark : _staticMaximizeButtonPlainImageLight;
            _closePictureBox.Image = _closeButtonPlainImage;
        }

        /// <summary>
        /// Prerforms processing after forms construction is complete.
        /// </summary>
        /// <param name="e">A <see cref="T:System.EventArgs"></see> that contains the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            // The visibility setup is posted with BeginInvoke so it runs after the load sequence
            // finishes and the initial layout is done.
            base.OnLoad(e);
            // Set controls visibility as it was 
            // This is done to ensure that title bar initially shows up with the same setting as when it was hidden
            BeginInvoke(new Action(() =>
            {
                // From here on, property setters update control visibility directly instead of
                // only storing flags.
                _isStarting = false;
                _productNameLabel.Visible = true;
                _logoPictureBox.Visible = true;
                _dateTimeLabel.Visible = _showDateTime;
                _closePictureBox.Visible = true;
                _minimizePictureBox.Visible = _showMaximizeMinimizeButtons;
                _maximizePictureBox.Visible = _showMaximizeMinimizeButtons;
                // Chooses the close images that match the button layout, stand-alone or with
                // minimize and maximize, before the theme handler below is attached.
                ChangeExitButtonImages(!_showMaximizeMinimizeButtons);
                // This second theme subscription only re-picks the close images. The one made in
                // the constructor resets colours and default images, so this handler has to run
                // after it to keep the stand-alone look.
                Application.ControllerManager.ThemeController.ThemeChangedEvent += ThemeController_ThemeChangedEvent;
            }));
        }

        /// <summary>
        /// Occurs when the theme is changed.
        /// </summary>
        /// <param name="sender">The instance that raised the event.</param>
        /// <param name="e">The <see cref="VideoOS.RemoteClient.Application.Controllers.Theme.ThemeChangedEventArgs"/> instance containing the event data.</param>
        private void ThemeController_ThemeChangedEvent(object sender, ThemeChangedEventArgs e)
        {
            // UpdateTheme resets the close images to the version used alongside other buttons.
            // This re-applies the stand-alone set when minimize and maximize are hidden.
            ChangeExitButtonImages(!_showMaximizeMinimizeButtons);
        }

        /// <summary>
        /// Method to determine whether title bar is visible or not
        /// </summary>
        protected void DoShowHide()
        {
            // There are three outcomes: true shows the bar, false hides it, and null leaves the
            // bar wherever it is. Null happens when the mouse is inside the pop-out strip but
            // below the pop-in strip, so the bar does not flicker near its lower edge.
            bool? doShow = default(bool?);
            if (_autoHideEnabled)
            {
                // Uses screen coordinates. The areas are built from the form's Bounds in
                // UpdateScreenBounds, so they are only current once UpdateWidth has run.
                if (!_popOutArea.Contains(MousePosition.X, MousePosition.Y)) // Mouse outside area for controller
                {
                    doShow = false;
                }
                else if (_popInArea.Contains(MousePosition.X, MousePosition.Y)) // Mouse inside dock area
                {
                    doShow = true;
                }
            }
            else
            {
                // With auto hide off, the bar is always driven to Top = 0, i.e. fully shown.
                doShow = true;
            }

            // The tween is created lazily on the first call, using the dispatcher of the calling
            // thread. That is the UI thread, because the calls come from the property setter and
            // from mouse hook events.
            if (_showTween == null)
            {
                // Animates Top from -22 (hidden just above the parent) to 0 (shown). 300 ms at 60
                // Hz gives about 18 updates per slide.
                _showTween = new BidirectionalTween(Dispatcher.CurrentDispatcher, -PreferredSize.Height, 0, _tweenSpan, _tweenFps, TweenType.TWEEN_SINUSOIDALINOUT);
                _showTween.TweenUpdated += _showTween_TweenUpdated;
            }

            if (doShow != null && (bool) doShow)
            {
                // Starts from the current Top, so a reversal in mid-slide continues from where the
                // bar is instead of jumping.
                _showTween.StartForward(Top);
            }

            if (doShow != null && !(bool) doShow)
            {
                _showTween.StartBackward(Top);
            }
        }


        /// <summary>
        /// Updates this control while the tween animation is running.
        /// </summary>
        /// <param name="sender">The instance that raised the event.</param>
        /// <param name="e">The <see cref="SingleTweenEventArgs"/> instance containing the event data.</param>
        private void _showTween_TweenUpdated(object sender, SingleTweenEventArgs e)
        {
            // This skips redundant Top assignments, since each one would move the control and
            // repaint it.
            if (Top != e.NewValue)
            {
                // The tween value is truncated toward zero, so intermediate positions round up
                // toward the shown position when negative.
                Top = (int) e.NewValue;
            }
        }

        /// <summary>
        /// Changes the exit button images.
        /// </summary>
        /// <param name="solitary">if set to <c>true</c> the 'Exit' button will be displayed as a solitary button; otherwise as 
        /// one of the buttons 'Minimize', 'Maximize' and 'Exit'.</param>
        protected void ChangeExitButtonImages(bool solitary)
        {
            var dark = (Application.ControllerManager.ThemeController.Theme == ThemeType.Dark);
            if (solitary)
            {
                _closeButtonPlainImage = dark ? _staticCloseButtonSolitaryPlainImageDark : _staticCloseButtonSolitaryPlainImageLight;
                _closeButtonMouseoverImage = dark ? _staticCloseButtonSolitaryMouseoverImageDark : _staticCloseButtonSolitaryMouseoverImageLight;
                _closeButtonActiveImage = dark ? _staticCloseButtonSolitaryActiveImageDark : _staticCloseButtonSolitaryActiveImageLight;
            }
            else
            {
                _closeButtonPlainImage = dark ? _staticCloseButtonNonSolitaryPlainImageDark : _staticCloseButtonNonSolitaryPlainImageLight;
                _closeButtonMouseoverImage = dark ? _staticCloseButtonNonSolitaryMouseoverImageDark : _staticCloseButtonNonSolitaryMouseoverImageLight;
                _closeButtonActiveImage = dark ? _staticCloseButtonNonSolitaryActiveImageDark : _staticCloseButtonNonSolitaryActiveImageLight;
            }

            // The new plain image is shown at once, even if the button is currently hovered or
            // disabled.
            _closePictureBox.Image = _closeButtonPlainImage;
        }

        #endregion Methods
	}
}
