/*
 * Shows a floating, resizable window that lists the status details of one map object and keeps the
 * list current by polling. Requests go out through a status comm thread taken from the map
 * control. Its XML replies are queued onto the window's dispatcher, parsed into StatusDetailItem
 * rows and bound to the list view. A one-shot timer schedules the next request only after a reply
 * or a failure, so at most one poll is pending, and each failure doubles the wait up to a cap.
 * Mouse events raise open/close and persist notifications to listeners, and five template
 * rectangles drive manual resizing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Xml;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Managers.TimeZone;
using VideoOS.RemoteClient.Plugin.Map;
using VideoOS.RemoteClient.Plugin.Map.Communication;
using VideoOS.RemoteClient.Plugin.Map.Resources.Strings;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using Microsoft.Extensions.Logging;
using StatusCommandToken = VideoOS.EventServer.Communication.Status.Client;

namespace VideoOS.RemoteClient.Plugin.Map.Windows
{
    /// <summary>
    /// Interaction logic for FloatingStatusDetails.xaml
    /// </summary>
    [TemplatePart(Name = ResizeLeftPart, Type = typeof(Rectangle))]
    [TemplatePart(Name = ResizeRightPart, Type = typeof(Rectangle))]
    [TemplatePart(Name = ResizeBottomPart, Type = typeof(Rectangle))]
    [TemplatePart(Name = ResizeTopPart, Type = typeof(Rectangle))]
    [TemplatePart(Name = ResizeBottomRightPart, Type = typeof(Rectangle))]
    internal partial class FloatingStatusDetails : Window, IClosingStatusDetailsWindow
    {
        /// <summary>
        /// Event payload for OnOpenWindowChanged: true when the pointer enters the window, false
        /// when it leaves or the window closes.
        /// </summary>
        internal class OpenWindowChangedEventArgs
        {
            private bool _openWindow;
            internal bool OpenWindow
            {
                get { return _openWindow; }
                set { _openWindow = value; }
            }

            internal OpenWindowChangedEventArgs(bool openWindow)
            {
                _openWindow = openWindow;
            }
        }

        /// <summary>
        /// Event payload for OnPersistWindowChanged: Persisted after a click that did not move the
        /// window, NotPersisted when the window closes.
        /// </summary>
        internal class PersistWindowChangedEventArgs
        {
            private FloatingWindowController.PersistMode _persistWindow;
            internal FloatingWindowController.PersistMode PersistWindow
            {
                get { return _persistWindow; }
            }

            internal PersistWindowChangedEventArgs(FloatingWindowController.PersistMode PersistMode)
            {
                _persistWindow = PersistMode;
            }
        }

        internal delegate void OpenWindowChangedEvent(object sender, OpenWindowChangedEventArgs e);

        /// <summary>
        /// Raised with true from Window_MouseEnter and with false from Window_MouseLeave and
        /// Window_Closing, so closing can send false a second time after the pointer has already
        /// left.
        /// </summary>
        internal event OpenWindowChangedEvent OnOpenWindowChanged;

        internal delegate void PersistWindowChanged(object sender, PersistWindowChangedEventArgs e);

        /// <summary>
        /// Raised with Persisted from Window_MouseLeftButtonUp when the window stayed in place, and
        /// with NotPersisted from Window_Closing.
        /// </summary>
        internal event PersistWindowChanged OnPersistWindowChanged;

        /// <summary>
        /// Names of the resize rectangles looked up with FindName. OnResizeRectMouseMove also
        /// switches on these exact strings, so renaming one in the XAML stops resizing from that
        /// edge.
        /// </summary>
        private const string ResizeTopPart = "PART_ResizeTop";
        private const string ResizeLeftPart = "PART_ResizeLeft";
        private const string ResizeRightPart = "PART_ResizeRight";
        private const string ResizeBottomPart = "PART_ResizeBottom";
        private const string ResizeBottomRightPart = "PART_ResizeBottomRight";

        /// <summary>
        /// True from a left-button press on a resize rectangle until its release; mouse moves are
        /// ignored while it is false.
        /// </summary>
        private bool _isResizing;
        private string _ID;
        private Guid _type;
        private MapUserControl _mapUserControl;
        private FloatingStatusDetailsWindowController _floatingStatusDetailsWindowController;
        /// <summary>
        /// Set at the start of Window_Closing and never cleared. Queued dispatcher callbacks,
        /// fetches and CloseWindow check it so they do no work on a closing window.
        /// </summary>
        private bool _isClosing;
        private readonly ILogger _clientLogger;
        /// <summary>
        /// One-shot timer that triggers the next fetch. It is restarted only after a reply or a
        /// failure, so polls never overlap.
        /// </summary>
        private System.Timers.Timer _statusDetailsFetchTimer;
        private CommThreadStatus _statusCommThread;
        /// <summary>
        /// Current poll delay in milliseconds: reset to the default on each reply and doubled on
        /// each failure, up to Constants.MaxCommErrorInterval.
        /// </summary>
        private int _currentStatusDetailsCommInterval;
        private CultureInfo _currentCulture;
        private IControllerManager _controllerManager;
        /// <summary>
        /// Window position recorded on left-button down and compared on button up, to tell a click
        /// from a drag.
        /// </summary>
        private double _windowLeft;
        private double _windowTop;
        /// <summary>
        /// Re-entrancy guard for CloseWindow that is held only while that call runs; it is separate
        /// from _isClosing.
        /// </summary>
        private bool closing;
        /// <summary>
        /// Default poll delay of 5000 ms, so while replies succeed the details refresh every five
        /// seconds.
        /// </summary>
        private int _defaultStatusDetailsCommInterval = 5000;

        /// <summary>
        /// The comm thread and timer are created only when the map control has a comm controller;
        /// without one the window never fetches and stays empty. No request is sent here, because
        /// the first one goes out in WindowLoaded.
        /// </summary>
        internal FloatingStatusDetails(string ID, Guid type, string name, MapUserControl mapUserControl, FloatingStatusDetailsWindowController floatingStatusDetailsWindowController, IControllerManager controllerManager)
        {
            InitializeComponent();

            FlowDirection = LanguageControl.SelectedFlowDirection;
            _ID = ID;
            _type = type;
            _mapUserControl = mapUserControl;
            _floatingStatusDetailsWindowController = floatingStatusDetailsWindowController;
            _controllerManager = controllerManager;

            // An empty name keeps the title defined in the XAML.
            if (name != "")
                Title = name;

            StateChanged += new EventHandler(FloatingPreview_StateChanged);

            if (_mapUserControl != null)
            {
                // This registration is undone in CloseWindow through UnregisterWindowToClose.
                _mapUserControl.RegisterWindowToClose(this);
            }

            if (_controllerManager != null && _controllerManager.ThemeController != null)
            {
                _controllerManager.ThemeController.AddWpfControl(this, false);
            }

            _clientLogger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger(Constants.LogClientLogName);

            if (_mapUserControl != null && _mapUserControl.CommController != null)
            {
                // The comm thread reports replies and failures only through these two events, and
                // Window_Closing detaches both before shutting it down.
                _statusCommThread = _mapUserControl.CommController.CreateCommThreadStatus("FloatingStatusDetailCommThread", _mapUserControl.GuidMapServerID);
                _statusCommThread.GetStatusDetailsEvent += new CommThreadStatus.GetStatusDetailsHandler(StatusCommThread_GetStatusDetailsEvent);
                _statusCommThread.CommunicationFailureEvent += new CommThreadStatus.CommunicationFailureHandler(StatusCommThread_CommunicationFailureEvent);
                _currentStatusDetailsCommInterval = _defaultStatusDetailsCommInterval;

                _statusDetailsFetchTimer = new System.Timers.Timer();
                _statusDetailsFetchTimer.Interval = _currentStatusDetailsCommInterval;
                // With AutoReset false each Start fires Elapsed once, so the reply or failure
                // handler must call Start again to keep polling.
                _statusDetailsFetchTimer.AutoReset = false;
                _statusDetailsFetchTimer.Elapsed += new System.Timers.ElapsedEventHandler(StatusDetailsFetchTimer_Elapsed);
            }

            _currentCulture = LanguageControl.SelectedLanguage;
        }

        /// <summary>
        /// A minimized state is not kept: minimizing closes the window instead, which runs
        /// Window_Closing.
        /// </summary>
        private void FloatingPreview_StateChanged(object sender, EventArgs e)
        {
            if (WindowState == WindowState.Minimized)
            {
                Close();
            }
        }

        /// <summary>
        /// Persisted windows get the titlebar style with a close button and every other mode gets
        /// the plain style. Both keys must resolve, because FindResource throws when a key is
        /// missing.
        /// </summary>
        internal void SetWindowState(FloatingWindowController.PersistMode persistMode)
        {
            if (persistMode == FloatingWindowController.PersistMode.Persisted)
            {
                Titlebar.Style = this.FindResource("TitlebarToolWindowCloseStyle") as Style;
            }
            else
            {
                Titlebar.Style = this.FindResource("TitlebarToolWindowPlainStyle") as Style;
            }
        }

        /// <summary>
        /// The first fetch is sent once the window has loaded; after that the timer drives the
        /// fetches.
        /// </summary>
        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            FetchStatusDetails();
        }

        /// <summary>
        /// Wires the five edge rectangles to the shared resize handlers. Every part must be found
        /// by name, because the handlers are attached without null checks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            Rectangle resizeTop = (Rectangle)this.FindName(ResizeTopPart);
            Rectangle resizeLeft = (Rectangle)this.FindName(ResizeLeftPart);
            Rectangle resizeRight = (Rectangle)this.FindName(ResizeRightPart);
            Rectangle resizeBottom = (Rectangle)this.FindName(ResizeBottomPart);
            Rectangle resizeBottomRight = (Rectangle)this.FindName(ResizeBottomRightPart);

            resizeTop.MouseDown += new MouseButtonEventHandler(OnResizeRectMouseDown);
            resizeTop.MouseMove += new MouseEventHandler(OnResizeRectMouseMove);
            resizeTop.MouseUp += new MouseButtonEventHandler(OnResizeRectMouseUp);

            resizeLeft.MouseDown += new MouseButtonEventHandler(OnResizeRectMouseDown);
            resizeLeft.MouseMove += new MouseEventHandler(OnResizeRectMouseMove);
            resizeLeft.MouseUp += new MouseButtonEventHandler(OnResizeRectMouseUp);

            resizeRight.MouseDown += new MouseButtonEventHandler(OnResizeRectMouseDown);
            resizeRight.MouseMove += new MouseEventHandler(OnResizeRectMouseMove);
            resizeRight.MouseUp += new MouseButtonEventHandler(OnResizeRectMouseUp);


            resizeBottom.MouseDown += new MouseButtonEventHandler(OnResizeRectMouseDown);
            resizeBottom.MouseMove += new MouseEventHandler(OnResizeRectMouseMove);
            resizeBottom.MouseUp += new MouseButtonEventHandler(OnResizeRectMouseUp);

            resizeBottomRight.MouseDown += new MouseButtonEventHandler(OnResizeRectMouseDown);
            resizeBottomRight.MouseMove += new MouseEventHandler(OnResizeRectMouseMove);
            resizeBottomRight.MouseUp += new MouseButtonEventHandler(OnResizeRectMouseUp);
        }

        /// <summary>
        /// _isClosing is set first so that queued dispatcher callbacks and any timer tick see the
        /// window as closing. Comm events are detached before ShutDown so a late reply cannot reach
        /// the window. Listeners then get NotPersisted, followed by an open-window false.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            _isClosing = true;

            if (_statusCommThread != null)
            {
                _statusCommThread.GetStatusDetailsEvent -= new CommThreadStatus.GetStatusDetailsHandler(StatusCommThread_GetStatusDetailsEvent);
                _statusCommThread.CommunicationFailureEvent -= new CommThreadStatus.CommunicationFailureHandler(StatusCommThread_CommunicationFailureEvent);
                _statusCommThread.ShutDown();
                _statusCommThread = null;
            }

            if (OnPersistWindowChanged != null)
            {
                OnPersistWindowChanged(this, new PersistWindowChangedEventArgs(FloatingWindowController.PersistMode.NotPersisted));
            }

            FireCloseWindowEvent();

            // Detaching Elapsed and stopping the timer ends polling. A tick that is still running
            // finds _isClosing set and sends nothing.
            if (_statusDetailsFetchTimer != null)
            {
                _statusDetailsFetchTimer.Elapsed -= new System.Timers.ElapsedEventHandler(StatusDetailsFetchTimer_Elapsed);
                _statusDetailsFetchTimer.Stop();
                _statusDetailsFetchTimer.Dispose();
                _statusDetailsFetchTimer = null;
            }

            // The rectangles are looked up again and detached only where they are found, unlike in
            // OnApplyTemplate.
            Rectangle resizeTop = (Rectangle)this.FindName(ResizeTopPart);
            Rectangle resizeLeft = (Rectangle)this.FindName(ResizeLeftPart);
            Rectangle resizeRight = (Rectangle)this.FindName(ResizeRightPart);
            Rectangle resizeBottom = (Rectangle)this.FindName(ResizeBottomPart);
            Rectangle resizeBottomRight = (Rectangle)this.FindName(ResizeBottomRightPart);

            if (resizeTop != null)
            {
                resizeTop.MouseDown -= new MouseButtonEventHandler(OnResizeRectMouseDown);
                resizeTop.MouseMove -= new MouseEventHandler(OnResizeRectMouseMove);
                resizeTop.MouseUp -= new MouseButtonEventHandler(OnResizeRectMouseUp);
            }
            if (resizeLeft != null)
            {
                resizeLeft.MouseDown -= new MouseButtonEventHandler(OnResizeRectMouseDown);
                resizeLeft.MouseMove -= new MouseEventHandler(OnResizeRectMouseMove);
                resizeLeft.MouseUp -= new MouseButtonEventHandler(OnResizeRectMouseUp);
            }
            if (resizeRight != null)
            {
                resizeRight.MouseDown -= new MouseButtonEventHandler(OnResizeRectMouseDown);
                resizeRight.MouseMove -= new MouseEventHandler(OnResizeRectMouseMove);
                resizeRight.MouseUp -= new MouseButtonEventHandler(OnResizeRectMouseUp);
            }
            if (resizeBottom != null)
            {
                resizeBottom.MouseDown -= new MouseButtonEventHandler(OnResizeRectMouseDown);
                resizeBottom.MouseMove -= new MouseEventHandler(OnResizeRectMouseMove);
                resizeBottom.MouseUp -= new MouseButtonEventHandler(OnResizeRectMouseUp);
            }
            if (resizeBottomRight != null)
            {
                resizeBottomRight.MouseDown -= new MouseButtonEventHandler(OnResizeRectMouseDown);
                resizeBottomRight.MouseMove -= new MouseEventHandler(OnResizeRectMouseMove);
                resizeBottomRight.MouseUp -= new MouseButtonEventHandler(OnResizeRectMouseUp);
            }
        }

        /// <summary>
        /// Entering the window reports it as open and leaving reports it as closed.
        /// </summary>
        private void Window_MouseEnter(object sender, MouseEventArgs e)
        {
            FireOpenWindowEvent();
        }

        private void Window_MouseLeave(object sender, MouseEventArgs e)
        {
            FireCloseWindowEvent();
        }

        /// <summary>
        /// Button release and drag moves on the titlebar are passed on to the map control, which
        /// uses them to update its cursor state and its stored mouse-down position.
        /// </summary>
        private void Titlebar_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Released && _mapUserControl != null)
            {
                _mapUserControl.CheckCursorState();
            }
        }

        private void Titlebar_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed && _mapUserControl != null)
            {
                _mapUserControl.UpdateMouseDownPosition();
            }
        }


        /// <summary>
        /// Handles a status-details reply from the comm thread. The work is queued onto the
        /// window's dispatcher because it touches WPF controls. _isClosing is checked before
        /// queueing and again inside, because the window may start closing while the callback waits
        /// in the queue.
        /// </summary>
        private void StatusCommThread_GetStatusDetailsEvent(string XML, int requestID)
        {
            if (!_isClosing)
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate
                {

                    if (!_isClosing)
                    {
                        // This list is always bound below. A reply with no XML, or one that raises
                        // an XmlException, therefore leaves only the rows parsed so far, often
                        // none, rather than the old rows.
                        List<StatusDetailItem> statusDetails = new List<StatusDetailItem>();

                        if (!string.IsNullOrEmpty(XML))
                        {
                            try
                            {
                                string statusDetailTableName;
                                string statusDetailText;
                                string statusDetailTableType = "";
                                string statusDetailUnit = "";

                                XmlDocument xmlDoc = new XmlDocument();
                                // With XmlResolver set to null, no external resources referenced
                                // by the document are resolved during loading.
                                xmlDoc.XmlResolver = null;
                                xmlDoc.LoadXml(XML);

                                // Expected shape: a details root with a language attribute. Each
                                // child element that has a detailname attribute becomes one row,
                                // built from that element's own item elements.
                                XmlElement resultNode = xmlDoc["details"];

                                if (resultNode != null)
                                {
                                    // Culture used in response XML (used for converting datetime strings).
                                    CultureInfo detailsCulture = new CultureInfo(resultNode.GetAttribute("language"));

                                    // Retrieving utility from controllerManager to convert datetimes to the users timezone.
                                    TimeZoneManager timeZoneManager = _controllerManager.ApplicationController.TimeZoneManager;

                                    foreach (XmlElement statusDetailNode in resultNode)
                                    {
                                        // Elements without detailname are skipped and produce no
                                        // row.
                                        if (statusDetailNode.HasAttribute("detailname"))
                                        {
                                            // The text is reset for each detail, but the type and
                                            // unit variables live outside the loop. A detail with
                                            // no item elements therefore keeps the type and unit
                                            // of the previous detail.
                                            statusDetailText = "";
                                            statusDetailTableName = statusDetailNode.GetAttribute("detailname");

                                            // Every item overwrites the unit, and every item with
                                            // content overwrites the type and usually the text, so
                                            // the last item decides the row. Only the datetime
                                            // pair combines: start writes "start - " and end
                                            // appends to it.
                                            foreach (XmlElement statusDetailItemNode in statusDetailNode)
                                            {
                                                statusDetailUnit = statusDetailItemNode.GetAttribute("unit");

                                                if (statusDetailItemNode.HasChildNodes)
                                                {
                                                    statusDetailTableType = statusDetailItemNode.Name;

                                                    if (statusDetailTableType == "detail_datetime_start")
                                                    {
                                                        // Datetime start of intervall.
                                                        if (Int64.TryParse(statusDetailItemNode.InnerText, out long startDateTimestamp))
                                                        {
                                                            // The Int64 is decoded with DateTime.FromBinary and
                                                            // shown through the time zone manager in the "G"
                                                            // pattern. A value that does not parse leaves the
                                                            // text as it was.
                                                            DateTime startDateTime = DateTime.FromBinary(startDateTimestamp);
                                                            statusDetailText = timeZoneManager.ConvertAndFormat("G", startDateTime) + " - ";
                                                        }
                                                    }
                                                    else if (statusDetailTableType == "detail_datetime_end")
                                                    {
                                                        // Datetime end of intervall.
                                                        if (Int64.TryParse(statusDetailItemNode.InnerText, out long stopDateTimestamp))
                                                        {
                                                            DateTime stopDateTime = DateTime.FromBinary(stopDateTimestamp);
                                                            // Appends to the text left by the start item, giving
                                                            // "start - end". If the start fails to parse, only
                                                            // the end time appears. If the start item comes
                                                            // after the end item, it overwrites the text with a
                                                            // trailing " - ".
                                                            statusDetailText = statusDetailText + timeZoneManager.ConvertAndFormat("G", stopDateTime);
                                                        }
                                                    }
                                                    else if (statusDetailTableType == "detail_decimal")
                                                    {
                                                        // Round off decimal numbers and show decimal point in users culture.
                                                        if (double.TryParse(statusDetailItemNode.InnerText, NumberStyles.Any, detailsCulture, out double decimalValue))
                                                        {
                                                            // The value is parsed in the reply's culture and
                                                            // written with two decimals in the user's culture.
                                                            // For example, 3,14159 from a culture with a comma
                                                            // separator becomes 3.14 for a user whose culture
                                                            // uses a point.
                                                            statusDetailText = decimalValue.ToString("F2", _currentCulture);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Seems to be an integer type which does not require conversion.
                                                        statusDetailText = statusDetailItemNode.InnerText;
                                                    }
                                                }
                                            }

                                            // One row per detail. It carries the raw type and unit
                                            // together with both the reply's culture and the
                                            // user's culture.
                                            StatusDetailItem statusDetailItem =
                                                new StatusDetailItem(statusDetailTableName,
                                                                     statusDetailText,
                                                                     statusDetailTableType,
                                                                     statusDetailUnit,
                                                                     detailsCulture,
                                                                     _currentCulture);

                                            statusDetails.Add(statusDetailItem);
                                        }
                                    }
                                }
                                else
                                {
                                    // Without a details root the reply is treated as an error: a
                                    // non-empty details_error text is shown in a message box and
                                    // the window closes. The return skips the timer restart, so
                                    // polling stops.
                                    XmlElement errorNode = xmlDoc["details_error"];
                                    if (errorNode != null)
                                    {
                                        var errorText = errorNode.InnerText;
                                        if (!string.IsNullOrEmpty(errorText))
                                            WpfMessageBox.Show(_mapUserControl, errorText, MapResources.Error_Caption);
                                    }
                                    Close();
                                    return;
                                }
                            }
                            catch (XmlException xmlException)
                            {
                                // Only XML parse errors are caught. They are logged, and any rows
                                // parsed before the error are still bound below.
                                _clientLogger?.LogError("MAP: Status details could not be shown due to an XML error. This was the error message: {ExceptionMessage}", xmlException.Message);
                            }
                        }

                        if (listViewStatusDetails != null)
                        {
                            listViewStatusDetails.ItemsSource = null;
                            listViewStatusDetails.ItemsSource = statusDetails;
                        }
                    }

                    // The timer restarts only if it still exists and is idle. A reply resets the
                    // delay to the default, which ends any failure backoff: after two failures the
                    // delay is 20000 ms, and the next reply brings it back to 5000 ms.
                    if (!_isClosing && _statusDetailsFetchTimer != null && !_statusDetailsFetchTimer.Enabled)
                    {
                        // Starting the timer when communication is OK.
                        _currentStatusDetailsCommInterval = _defaultStatusDetailsCommInterval;
                        _statusDetailsFetchTimer.Interval = _currentStatusDetailsCommInterval;
                        _statusDetailsFetchTimer.Start();
                    }
                }));
            }
        }

        /// <summary>
        /// Logs the failure, then schedules a retry with a doubled delay unless a tick is already
        /// pending.
        /// </summary>
        private void StatusCommThread_CommunicationFailureEvent(StatusCommandToken.StatusFaultType faultType, string typeOfCall)
        {
            _clientLogger.LogError("MAP: Status details communication failure - {FaultType} -  for call {TypeOfCall}", faultType, typeOfCall);

            // Using the timer to calculate a doubling communication interval in case of communication failure.
            // The timer is reset when a new status details list is fetched.
            if (!_statusDetailsFetchTimer.Enabled)
            {
                // Starting at 5000 ms, consecutive failures give 10000, 20000, 40000 ms and so on.
                // Once Constants.MaxCommErrorInterval is reached the delay stays at that cap,
                // which also keeps the doubling from growing without bound.
                _currentStatusDetailsCommInterval *= 2;
                if (_currentStatusDetailsCommInterval > Constants.MaxCommErrorInterval)
                {
                    _currentStatusDetailsCommInterval = Constants.MaxCommErrorInterval;
                }

                _statusDetailsFetchTimer.Interval = _currentStatusDetailsCommInterval;
                _statusDetailsFetchTimer.Start();
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread, because this System.Timers.Timer has no
        /// SynchronizingObject. It only sends the next request; the reply is queued back onto the
        /// UI thread by the reply handler.
        /// </summary>
        private void StatusDetailsFetchTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            FetchStatusDetails();
        }

        /// <summary>
        /// A release at the position recorded on button down counts as a click, not a drag, and
        /// only then do listeners get Persisted. The check uses exact double equality, so any
        /// movement at all counts as a drag.
        /// </summary>
        private void Window_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Left == _windowLeft && Top == _windowTop)
            {
                if (OnPersistWindowChanged != null)
                {
                    OnPersistWindowChanged(this, new PersistWindowChangedEventArgs(FloatingWindowController.PersistMode.Persisted));
                }
            }
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _windowLeft = Left;
            _windowTop = Top;
        }

        /// <summary>
        /// Does nothing when no listener is attached; FireOpenWindowEvent below behaves the same
        /// way.
        /// </summary>
        private void FireCloseWindowEvent()
        {
            if (OnOpenWindowChanged != null)
            {
                OnOpenWindowChanged(this, new OpenWindowChangedEventArgs(false));
            }
        }

        private void FireOpenWindowEvent()
        {
            if (OnOpenWindowChanged != null)
            {
                OnOpenWindowChanged(this, new OpenWindowChangedEventArgs(true));
            }
        }

        /// <summary>
        /// Clamps to [MinHeight, MaxHeight]. With MinHeight 100 and MaxHeight 600, a request of 50
        /// gives 100, 700 gives 600, and 320 stays 320.
        /// </summary>
        private void SetHeight(double height)
        {
            if (height < MinHeight)
            {
                Height = MinHeight;
            }
            else if (height > MaxHeight)
            {
                Height = MaxHeight;
            }
            else
            {
                Height = height;
            }
        }

        /// <summary>
        /// Applies the same clamping to width, against MinWidth and MaxWidth.
        /// </summary>
        private void SetWidth(double width)
        {
            if (width < MinWidth)
            {
                Width = MinWidth;
            }
            else if (width > MaxWidth)
            {
                Width = MaxWidth;
            }
            else
            {
                Width = width;
            }
        }

        /// <summary>
        /// Sends an asynchronous request for the current object, tagged with the comm thread's
        /// RequestNumber and the user's culture name. The reply arrives through
        /// StatusCommThread_GetStatusDetailsEvent. Nothing is sent without a comm thread or once
        /// closing has begun.
        /// </summary>
        private void FetchStatusDetails()
        {
            if ((_statusCommThread != null) && !_isClosing)
            {
                _statusCommThread.BeginGetStatusDetails(_statusCommThread.RequestNumber, _ID, _type, _currentCulture.Name);
            }
        }

        /// <summary>
        /// Unregisters the window from the map control and closes it. The guard stops a nested call
        /// during Close from repeating the work. Close is skipped if Window_Closing has already
        /// run. Afterwards the list, map control and controller references are dropped, so the
        /// window cannot be reused.
        /// </summary>
        public void CloseWindow()
        {
            if (closing) return;

            closing = true;
            if (_mapUserControl != null)
            {
                _mapUserControl.UnregisterWindowToClose(this);
            }

            if (!_isClosing)
            {
                Close();
            }

            StateChanged -= new EventHandler(FloatingPreview_StateChanged);
            if (listViewStatusDetails != null)
            {
                listViewStatusDetails.ItemsSource = null;
                listViewStatusDetails = null;
            }

            _mapUserControl = null;
            _floatingStatusDetailsWindowController = null;

            // The guard is cleared again, so a later call repeats the teardown with references
            // that are already null.
            closing = false;
        }

        /// <summary>
        /// Identifier of the object whose details are shown; UpdateObjectInfo changes it when it
        /// retargets the window.
        /// </summary>
        public string ID()
        {
            return _ID;
        }

        public FloatingStatusDetailsWindowController StatusDetailsController()
        {
            return _floatingStatusDetailsWindowController;
        }

        /// <summary>
        /// Ends a resize: releases the capture taken on mouse down so further moves no longer
        /// resize.
        /// </summary>
        private void OnResizeRectMouseUp(object sender, MouseButtonEventArgs e)
        {
            Rectangle rect = (Rectangle)sender;
            rect.ReleaseMouseCapture();
            _isResizing = false;
        }

        /// <summary>
        /// Sends each move to the handler for the edge whose rectangle raised it. The switch relies
        /// on the rectangle names matching the part constants.
        /// </summary>
        private void OnResizeRectMouseMove(object sender, MouseEventArgs e)
        {
            Rectangle rect = (Rectangle)sender;

            if (!_isResizing)
                return;

            if (rect is null)
                return;

            switch (rect.Name)
            {
                case ResizeLeftPart:
                    ResizeFromLeft(rect, e);
                    break;
                case ResizeRightPart:
                    ResizeFromRight(rect, e);
                    break;
                case ResizeBottomPart:
                    ResizeFromBottom(rect, e);
                    break;
                case ResizeTopPart:
                    ResizeFromTop(rect, e);
                    break;
                case ResizeBottomRightPart:
                    ResizeFromBottomRight(rect, e);
                    break;
            }
        }

        /// <summary>
        /// Height + (pos.Y - Height) reduces to pos.Y, so the new size is simply the cursor
        /// position relative to the window. A cursor at (450, 320) asks for 450 by 320 before
        /// clamping.
        /// </summary>
        private void ResizeFromBottomRight(Rectangle sender, MouseEventArgs e)
        {
            Point pos = e.GetPosition(this);
            double newHeight = Height + (pos.Y - Height);
            double newWidth = Width + (pos.X - Width);
            SetHeight(newHeight);
            SetWidth(newWidth);
        }

        private void ResizeFromBottom(Rectangle sender, MouseEventArgs e)
        {
            Point pos = e.GetPosition(this);
            // Capture is taken again on each move so the rectangle keeps receiving moves when the
            // cursor leaves its thin area.
            sender.CaptureMouse();
            double newHeight = Height + (pos.Y - Height);
            SetHeight(newHeight);
        }

        private void ResizeFromRight(Rectangle sender, MouseEventArgs e)
        {
            Point pos = e.GetPosition(this);
            sender.CaptureMouse();
            double newWidth = Width + (pos.X - Width);
            SetWidth(newWidth);
        }

        /// <summary>
        /// Above the window pos.Y is negative, so a Height of 300 and a pos.Y of -20 give 320, and
        /// Top moves to the cursor's screen Y. The change applies only when the new height is above
        /// MinHeight and at most MaxHeight, so the top edge never moves without the height
        /// following.
        /// </summary>
        private void ResizeFromTop(Rectangle sender, MouseEventArgs e)
        {
            Point pos = e.GetPosition(this);
            sender.CaptureMouse();
            double newHeight = Height - pos.Y;
            if (newHeight <= MaxHeight && newHeight > MinHeight)
            {
                System.Windows.Point screenPos = this.PointToScreen(pos);
                Top = screenPos.Y;
                SetHeight(newHeight);
            }
        }

        /// <summary>
        /// The left-edge counterpart of ResizeFromTop. Width grows by how far the cursor is left of
        /// the window, and Left moves to the cursor's screen X under the same range check.
        /// </summary>
        private void ResizeFromLeft(Rectangle sender, MouseEventArgs e)
        {
            Point pos = e.GetPosition(this);
            sender.CaptureMouse();
            double newWidth = Width - pos.X;
            if (newWidth <= MaxWidth && newWidth > MinWidth)
            {
                System.Windows.Point screenPos = this.PointToScreen(pos);
                Left = screenPos.X;
                SetWidth(newWidth);
            }
        }

        /// <summary>
        /// Resizing starts only on a left-button press. Capturing the mouse keeps move and up
        /// events coming to this rectangle even when the cursor leaves it.
        /// </summary>
        private void OnResizeRectMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                _isResizing = true;
                Rectangle sourceRect = sender as Rectangle;
                sourceRect?.CaptureMouse();
            }
        }

        /// <summary>
        /// Retargets an open window to another object. The list is cleared at once and the timer is
        /// stopped so a pending tick cannot send a second request. A new fetch is then sent, and
        /// its reply restarts the timer.
        /// </summary>
        internal void UpdateObjectInfo(string ID, Guid type, string name)
        {
            _ID = ID;
            _type = type;

            Title = name;

            listViewStatusDetails.ItemsSource = null;

            if (_statusDetailsFetchTimer != null)
            {
                _statusDetailsFetchTimer.Stop();
            }

            FetchStatusDetails();
        }

        /// <summary>
        /// Exposes _isClosing, which is true once Window_Closing has started.
        /// </summary>
        internal bool IsClosing
        {
            get { return _isClosing; }
        }
    }
}
