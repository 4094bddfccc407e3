using System;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using VideoOS.IM.Plugin.Common;
using VideoOS.IM.Plugin.Localization.Resources;
using VideoOS.IM.Plugin.WPFControls.CommonCode;
using VideoOS.IM.Plugin.WPFControls.SmartClient;
using VideoOS.IM.Common.Service.Common;
using VideoOS.Platform;
using VideoOS.UI.Common.WPF.Utils.RightToLeft;
using Size = System.Drawing.Size;

namespace VideoOS.IM.Plugin.Client.Forms
{
    public partial class MainOptions_Menus_SubOptions : Form
    {

        public delegate void MyActionChosenEventHandler(MyFormActions inMyFormAction);

        public event MyActionChosenEventHandler MyActionChosen;

        public void NotifyMyActionChosen(MyFormActions inMyFormAction)
        {
            // Having no subscribers is allowed; the call is then skipped.
            MyActionChosen?.Invoke(inMyFormAction);
        }

        /// <summary>
        /// last known size and location of the owner window
        /// </summary>
        public MyWindowSizeAndLocation lastKnownParentSizeAndLoc { get; set; } = null;


        private ManagerOptions _managerOptions;
        public ManagerOptions ManagerOptions
        {
            get
            {
                return _managerOptions;
            }
            set
            {
                if (_managerOptions != value)
                {
                    _managerOptions = value;
                }
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public MainOptions_Menus_SubOptions()
        {
            InitializeComponent();

            // Mirrors the form when the UI uses right-to-left layout.
            if (RtlUtility.SelectedFlowDirection == System.Windows.FlowDirection.RightToLeft)
            {
                this.RightToLeft = RightToLeft.Yes;
                RightToLeftLayout = true;
            }

            buttonsIncidentActivity2_WPFControl1.MyActionChosen += ButtonsIncidentActivity2_WPFControl1_MyActionChosen;
            this.MaximizeBox = false;
            this.MinimizeBox = false;

            
            // Options come from the global settings manager only when a data-access implementation
            // resolves. Otherwise, or if that yields null, defaults are used, so ManagerOptions is
            // never null after construction.
            if (global::VideoOS.IM.Plugin.WPFControls.GlobalWpfControlsDALInstanceSelector.GetDtoDALImplementation?.Invoke() != null)
            {
                ManagerOptions = global::VideoOS.IM.Common.Service.Abstractions.ADtoDAL.GlobalSettingsManager?.ManagerOptionInstance;
            }

            if (ManagerOptions == null)
            {
                ManagerOptions = new global::VideoOS.IM.Common.Service.Common.ManagerOptions();
            }


            //Strings for localization
            SetLocalizedStrings();
        }

        private void SetLocalizedStrings()
        {
            Text = Strings.IncidentMenusOptions;
        }




        /// <summary>
        /// Notify the parent that this form is going to be closed
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosed(EventArgs e)
        {
            // Every close raises Close here. After a button press, subscribers therefore get the
            // chosen action and then Close, and get Close twice for the Close button.
            NotifyMyActionChosen(MyFormActions.Close);
            base.OnClosed(e);
        }



        private void ButtonsIncidentActivity2_WPFControl1_MyActionChosen(ButtonsIncidentActivity2_WPFControl.MyFormActions inMyFormAction)
        {
            if (inMyFormAction == ButtonsIncidentActivity2_WPFControl.MyFormActions.Close)
            {
                // Close is raised here and again by OnClosed when Close() runs.
                NotifyMyActionChosen(MyFormActions.Close);
                Close();
            }
            else if (inMyFormAction == ButtonsIncidentActivity2_WPFControl.MyFormActions.ViewDraftSequence)
            {
                NotifyMyActionChosen(MyFormActions.ViewDraftSequence);
                Close();
            }
        }
        public enum MyFormActions
        {
            Close,
            ViewDraftSequence,
        }

        /// <summary>
        /// Positions this form relative to the given owner window and remembers it as the last known owner position.
        /// </summary>
        /// <param name="inOwnerChange"></param>
        public void UpdatePositionOnOwnerChange(MyWindowSizeAndLocation inOwnerChange)
        {
            // A null owner leaves both the position and lastKnownParentSizeAndLoc unchanged.
            if (inOwnerChange == null)
            {
                return;
            }

            //copy from previous solution to this window to have a latest known information
            lastKnownParentSizeAndLoc = inOwnerChange;

            //There are strange bugs between display scaling and positons.
            //The calculatePosition function is therefore not used here.
            //The owner is non-wpf (the ImageViewer) and it is located in "Logical coordinates", at least in a single monitor scenario.
            //Assume the windows bounds are in "logical coordinates" and get working area for the monitor where the main window is now.
            double workAreaLeft = 0.0;
            double workAreaTop = 0.0;
            double workAreaWidth = 0.0;
            double workAreaHeight = 0.0;
            // Stays false when WindowObj is null or the screen lookup throws; placement then falls
            // back to the owner's reported bounds.
            bool workingAreaResolved = false;
            try
            {
                if (inOwnerChange.WindowObj != null)
                {
                    // Screen.FromRectangle picks the display holding the largest part of the owner
                    // rectangle, or the nearest display if none does.
                    var screen = Screen.FromRectangle(new System.Drawing.Rectangle((int)inOwnerChange.WindowObj.Left,
                        (int)inOwnerChange.WindowObj.Top,
                        (int)inOwnerChange.WindowObj.Width,
                        (int)inOwnerChange.WindowObj.Height));
                    workAreaLeft = screen.WorkingArea.X;
                    workAreaTop = screen.WorkingArea.Y;
                    workAreaWidth = screen.WorkingArea.Width;
                    workAreaHeight = screen.WorkingArea.Height;
                    workingAreaResolved = true;
                    var screenWin = Screen.FromHandle(NativeMethods.MonitorFromWindow(new System.Windows.Interop.WindowInteropHelper(inOwnerChange.WindowObj).EnsureHandle(), NativeMethods.MONITOR_DEFAULTTONEAREST));
                    var screenPrimMonitor = Screen.FromHandle(NativeMethods.MonitorFromWindow(IntPtr.Zero, NativeMethods.MONITOR_DEFAULTTOPRIMARY));
                }
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(nameof(MainOptions_Menus_SubOptions), true, "UpdatePositionOnOwnerChange", "Exception happened", new[] { ex });
            }


            int selfWidth = this.Width;//specific to this form, initial position (even with new env)
            int selfHeight = this.Height;//specific to this form, initial position (even with new env)
            double winLeft = inOwnerChange.WinLeft;
            double winTop = inOwnerChange.WinTop;
            double winWidth = inOwnerChange.WinWidth;
            double winHeight = inOwnerChange.WinHeight;
            
            if (workingAreaResolved)
            {
                //including windows available information into position calculation, so that this window is not outside of the visual working area
                var winMaximized = inOwnerChange.WinState;
                // The live WindowState of WindowObj takes precedence over the WinState snapshot.
                if (inOwnerChange.WindowObj != null)
                {
                    winMaximized = inOwnerChange.WindowObj.WindowState;
                }
                // When maximized, the owner is recorded at 0,0, so the working area origin is added
                // and the position is clamped to the working area; the size is the working area size
                // clamped to WinWidth and WinHeight. Example: work area 1920x1040 at 0,0 gives left 0,
                // top 0, width 1920, height 1040.
                if (winMaximized == System.Windows.WindowState.Maximized)
                {
                    //if maximized already and we know the corrent working area Informations, we can use it for positioning
                    winLeft = winLeft + workAreaLeft;
                    if (winLeft < workAreaLeft)
                    {
                        winLeft = workAreaLeft;
                    }

                    if (winLeft > workAreaLeft + workAreaWidth)
                    {
                        winLeft = workAreaLeft + workAreaWidth;
                    }

                    winTop = winTop + workAreaTop;
                    if (winTop < workAreaTop)
                    {
                        winTop = workAreaTop;
                    }

                    if (winTop > workAreaTop + workAreaHeight)
                    {
                        winTop = workAreaTop + workAreaHeight;
                    }

                    winWidth = workAreaWidth;
                    if (winWidth < 0)
                    {
                        winWidth = 0;
                    }

                    if (winWidth > inOwnerChange.WinWidth)
                    {
                        winWidth = inOwnerChange.WinWidth;
                    }

                    winHeight = workAreaHeight;
                    if (winHeight < 0)
                    {
                        winHeight = 0;
                    }

                    if (winHeight > inOwnerChange.WinHeight)
                    {
                        winHeight = inOwnerChange.WinHeight;
                    }
                }
                // Centred horizontally on the owner, with its bottom edge 20 px above the owner's
                // bottom. With the example above and a 233x339 form: Left = 0 + 960 - 116 = 844
                // (integer halving), Top = 0 + 1040 - 339 - 20 = 681.
                Left = (int)(winLeft + winWidth / 2 - selfWidth / 2);
                Top = (int)(winTop + winHeight - selfHeight - 20);
            }
            else
            {
                // Without a working area the form sits just left of the owner with the bottom
                // edges aligned.
                Left = (int)(winLeft - selfWidth);
                Top = (int)(winTop + winHeight - selfHeight);
            }
        }

        /// <summary>
        /// Positioning runs first so the snapshot below stores the final bounds. The Forms
        /// WindowState is cast to the WPF enum by value; both number Normal, Minimized and
        /// Maximized as 0, 1 and 2.
        /// </summary>
        private void MainOptions_Menus_SubOptions_Load(object sender, EventArgs e)
        {
            //consume and store the parent window positions (from the previous solution)
            UpdatePositionOnOwnerChange(GlobalFunctions.MyOwnerWindowSizeAndLocation_SubMenyOption);

            //set the sizes and positions for this window to be reused somewhere else
            GlobalFunctions.MyOwnerWindowSizeAndLocation_SubMenyOption_Incident = new MyWindowSizeAndLocation(this.Left, this.Top, new System.Windows.Size((double)this.Size.Width, (double)this.Size.Height), (System.Windows.WindowState)this.WindowState, null, null);
        }
    }
}
