/*
 * Holds the line style (colour, dash type, width, blink interval) for five status kinds (error,
 * warning, alarms, suppress and disabled) and keeps it in step with the server through a
 * CommThreadStatus. SetCommunicationController starts everything: it creates the comm thread and a
 * one-shot poll timer, starts a repeating blink timer and asks for the full visualization. Each
 * reply handler re-arms the poll timer, stores the server timestamp and passes the XML to
 * ReadVisualization, which raises OnVisualisationUpdatedEvent; later polls ask only for changes
 * since that timestamp, and failures double the poll interval up to one hour. The blink timer
 * toggles one flag per kind and raises OnStatusBlinkChangedEvent. When the last registered
 * MapUserControl unregisters, the timers and comm thread are torn down and the singleton is
 * cleared.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.Xml;
using System.Xml.XPath;
using VideoOS.Common.Telemetry;
using VideoOS.RemoteClient.Plugin.Map.Communication;
using VideoOS.EventServer.Communication.Status.Client;
using VideoOS.RemoteClient.Plugin.Map.Windows;
using VideoOS.Shared;

namespace VideoOS.RemoteClient.Plugin.Map
{
    /// <summary>
    /// This class serves SentryStation container requests for camera/map status
    /// </summary>
    internal class StatusVisualizationController
    {
        #region Member Variables

        /// <summary>
        /// The logger instance used for telemetry
        /// </summary>
        private readonly ILogger _logger = Telemetry.ProcessLoggerFactoryInstance.CreateLogger(Constants.LogClientLogName);

        /// <summary>
        /// Request channel for get, set and get-changes calls. It is created in
        /// StartupStatusCommThread, which subscribes its four events; ShutdownStatusCommThread
        /// unsubscribes them. Methods that call Begin* on it need SetCommunicationController to
        /// have run first, or this is null.
        /// </summary>
        private CommThreadStatus _statusCommThread;
        /// <summary>
        /// Assigned only by the first non-null SetCommunicationController call. While it is
        /// non-null, later calls to that method do nothing.
        /// </summary>
        private CommunicationController _commController;

        /// <summary>
        /// One-shot poll timer (AutoReset false). Each firing sends one change request. It fires
        /// again only after a reply or failure handler re-enables it, so the next poll is scheduled
        /// from the last answer rather than from a fixed clock.
        /// </summary>
        private System.Timers.Timer _statusCommTimer = null;
        /// <summary>
        /// Repeating timer that ticks every StatusVisualizationSpeedFast milliseconds and drives
        /// OnLineBlinkTimerEvent. It is created once in SetCommunicationController and disposed in
        /// Shutdown.
        /// </summary>
        private System.Timers.Timer _statusLineBlinkTimer = null;

        /// <summary>
        /// Registered map controls, in registration order; the first entry is the one handed to the
        /// visualization tool. It is set to null once the last control unregisters.
        /// </summary>
        private List<MapUserControl> _mapUserControls = new List<MapUserControl>();

        /// <summary>
        /// Obtained from StatusVisualizationTool.Instance in SetCommunicationController. It stays
        /// null before that call and after Shutdown, and every use checks for null.
        /// </summary>
        private StatusVisualizationTool _statusVisualizationTool = null;

        /// <summary>
        /// Poll interval in milliseconds read from ClientApplicationConfiguration. Every successful
        /// get or set reply resets the current interval back to this value.
        /// </summary>
        private int _defaultStatusCommInterval;
        /// <summary>
        /// Interval the poll timer uses next. It starts at the default, doubles on each
        /// communication failure and is capped by _maxStatusCommInterval.
        /// </summary>
        private int _currentStatusCommInterval;
        /// <summary>
        /// Upper bound for the failure back-off, in milliseconds (3,600,000 ms is one hour).
        /// </summary>
        private const int _maxStatusCommInterval = 3600000; //1 hour

        /// <summary>
        /// The opacity of stroke when status has changed for camera element - value is 0.0-1.0
        /// </summary>
        private const double _statusStrokeOpacity = 0.8;

        /// <summary>
        /// The twenty style fields start from the Constants defaults. SetVisualizationState and
        /// ReadVisualization overwrite them, and the XamlParseException branch of ReadVisualization
        /// restores these same defaults.
        /// </summary>
        private Color _disabledLineColor = StatusVisualizationController.HexToColor(Constants.StatusVisualizationDefaultDisabledLineColor);
        private string _disabledLineType = Constants.StatusVisualizationDefaultDisabledLineType;
        private int _disabledLineWidth = Constants.StatusVisualizationDefaultDisabledLineWidth;
        private int _disabledLineBlinkInterval = Constants.StatusVisualizationDefaultDisabledLineBlinkInterval;

        private Color _suppressLineColor = StatusVisualizationController.HexToColor(Constants.StatusVisualizationDefaultSuppressLineColor);
        private string _suppressLineType = Constants.StatusVisualizationDefaultSuppressLineType;
        private int _suppressLineWidth = Constants.StatusVisualizationDefaultSuppressLineWidth;
        private int _suppressLineBlinkInterval = Constants.StatusVisualizationDefaultSuppressLineBlinkInterval;

        private Color _alarmsLineColor = StatusVisualizationController.HexToColor(Constants.StatusVisualizationDefaultAlarmsLineColor);
        private string _alarmsLineType = Constants.StatusVisualizationDefaultAlarmsLineType;
        private int _alarmsLineWidth = Constants.StatusVisualizationDefaultAlarmsLineWidth;
        private int _alarmsLineBlinkInterval = Constants.StatusVisualizationDefaultAlarmsLineBlinkInterval;

        private Color _warningLineColor = StatusVisualizationController.HexToColor(Constants.StatusVisualizationDefaultWarningLineColor);
        private string _warningLineType = Constants.StatusVisualizationDefaultWarningLineType;
        private int _warningLineWidth = Constants.StatusVisualizationDefaultWarningLineWidth;
        private int _warningLineBlinkInterval = Constants.StatusVisualizationDefaultWarningLineBlinkInterval;

        private Color _errorLineColor = StatusVisualizationController.HexToColor(Constants.StatusVisualizationDefaultErrorLineColor);
        private string _errorLineType = Constants.StatusVisualizationDefaultErrorLineType;
        private int _errorLineWidth = Constants.StatusVisualizationDefaultErrorLineWidth;
        private int _errorLineBlinkInterval = Constants.StatusVisualizationDefaultErrorLineBlinkInterval;

        /// <summary>
        /// Per-kind countdowns measured in blink-timer ticks. Each tick decrements them; at zero or
        /// below they reload to blinkInterval / _blinkSpeedFast. Starting at 0 makes every blinking
        /// kind toggle on the first tick.
        /// </summary>
        private int _warningBlinkCountDown = 0;
        private int _errorBlinkCountDown = 0;
        private int _alarmsBlinkCountDown = 0;
        private int _suppressBlinkCountDown = 0;
        private int _disabledBlinkCountDown = 0;

        /// <summary>
        /// Per-kind blink phase flags, passed to OnStatusBlinkChangedEvent subscribers. A kind
        /// whose blink interval is zero or negative has its flag held at true.
        /// </summary>
        private bool _warningShowBlink = false;
        private bool _errorShowBlink = false;
        private bool _alarmsShowBlink = false;
        private bool _suppressShowBlink = false;
        private bool _disabledShowBlink = false;

        /// <summary>
        /// Server timestamp from the last get, set or changes reply, sent with each change poll. It
        /// stays DateTime.MinValue until the first reply that carries one.
        /// </summary>
        private DateTime _timeStamp = DateTime.MinValue;
        /// <summary>
        /// Divisor that turns a blink interval in milliseconds into a number of ticks. It matches
        /// the blink timer's own interval, which is also StatusVisualizationSpeedFast.
        /// </summary>
        private int _blinkSpeedFast = Constants.StatusVisualizationSpeedFast;
        /// <summary>
        /// Template with {0} used twice; formatted with "visualization" it yields an XML
        /// declaration followed by an empty &lt;visualization&gt;&lt;/visualization&gt; root
        /// element.
        /// </summary>
        private const string _statusVisualizationXMLRoot = "<?xml version=\"1.0\" encoding=\"utf-16\"?><{0}></{0}>";
        private const string _statusVisualizationXMLVisualization = "visualization";
        private const string _statusVisualizationXMLErrorPrefix = "error";
        private const string _statusVisualizationXMLWarningPrefix = "warning";
        private const string _statusVisualizationXMLAlarmsPrefix = "alarms";
        private const string _statusVisualizationXMLSuppressPrefix = "suppress";
        private const string _statusVisualizationXMLDisabledPrefix = "disabled";
        /// <summary>
        /// The element names written and read below are literal strings of the form kind + suffix,
        /// e.g. "error" + "Color" = "errorColor" and "error" + "Speed" = "errorSpeed".
        /// </summary>
        private const string _statusVisualizationXMLLineColor = "Color";
        private const string _statusVisualizationXMLLineType = "LineType";
        private const string _statusVisualizationXMLLineWidth = "LineWidth";
        private const string _statusVisualizationXMLLineBlinkInterval = "Speed";

        #endregion Member Variables

        #region events

        /// <summary>
        /// Raised by ReadVisualization after server values are applied, including when it falls
        /// back to the defaults. SetVisualizationState does not raise it.
        /// </summary>
        internal delegate void OnVisualisationUpdatedHandler(object sender);
        internal event OnVisualisationUpdatedHandler OnVisualisationUpdatedEvent;

        private void FireOnVisualisationUpdatedEvent()
        {
            // Null check so that firing with no subscribers is a no-op instead of a
            // NullReferenceException.
            if (OnVisualisationUpdatedEvent != null)
            {
                OnVisualisationUpdatedEvent(this);
            }
        }

        /// <summary>
        /// The flags arrive in the order warning, error, alarms, suppress, disabled. This differs
        /// from the error-first order used by SetVisualizationState.
        /// </summary>
        internal delegate void StatusBlinkChanged(bool warningShowBlink, bool errorShowBlink, bool alarmsShowBlink, bool suppressShowBlink, bool disabledShowBlink);
        internal event StatusBlinkChanged OnStatusBlinkChangedEvent;

        /// <summary>
        /// Called from the blink tick only when at least one flag toggled in that tick.
        /// </summary>
        private void FireStatusBlinkChanged(bool warningShowBlink, bool errorShowBlink, bool alarmsShowBlink, bool suppressShowBlink, bool disabledShowBlink)
        {
            if (OnStatusBlinkChangedEvent != null)
            {
                OnStatusBlinkChangedEvent(warningShowBlink, errorShowBlink, alarmsShowBlink, suppressShowBlink, disabledShowBlink);
            }
        }

        #endregion events

        #region Singleton

        /// <summary>
        /// Lazily created singleton. Shutdown resets it to null, so the next Instance call builds a
        /// fresh controller with default styles and no comm thread.
        /// </summary>
        private static StatusVisualizationController _instance = null;
        private static readonly object _padlock = new object();

        public StatusVisualizationController()
        {
        }

        /// <summary>
        /// Gets the one and only Instance of <see cref = "StatusVisualizationController" />.
        /// </summary>
        internal static StatusVisualizationController Instance
        {
            get
            {
                // The lock makes check-and-create atomic, so two threads reading Instance at the
                // same time cannot each build a controller.
                lock (_padlock)
                {
                    if (_instance == null)
                    {
                        _instance = new StatusVisualizationController();
                    }
                    return _instance;
                }
            }
        }

        /// <summary>
        /// Parses a colour string with WPF's ColorConverter, e.g. "#FFFF0000" gives opaque red.
        /// Strings the converter rejects throw out of this method.
        /// </summary>
        internal static Color HexToColor(string hex)
        {
            return (Color)ColorConverter.ConvertFromString(hex);
        }

        /// <summary>
        /// Always produces '#' plus eight upper-case hex digits in alpha, red, green, blue order,
        /// e.g. A=255, R=255, G=0, B=0 gives "#FFFF0000". HexToColor reads this form back, so
        /// values written by SetVisualizationState round-trip through ReadVisualization.
        /// </summary>
        internal static string ColorToHex(Color color)
        {
            return "#" + color.A.ToString("X2", CultureInfo.InvariantCulture)
                      + color.R.ToString("X2", CultureInfo.InvariantCulture)
                      + color.G.ToString("X2", CultureInfo.InvariantCulture)
                      + color.B.ToString("X2", CultureInfo.InvariantCulture);
        }

        #endregion Singleton

        #region getters and setters

        /// <summary>
        /// These getters expose the current style fields. The GetVisualization handler passes them
        /// back into SetVisualizationState when the server has no stored visualization.
        /// </summary>
        internal Color DisabledLineColor
        {
            get { return _disabledLineColor; }
        }

        internal string DisabledLineType
        {
            get { return _disabledLineType; }
        }

        internal int DisabledLineWidth
        {
            get { return _disabledLineWidth; }
        }

        internal int DisabledLineBlinkInterval
        {
            get { return _disabledLineBlinkInterval; }
        }

        internal Color SuppressLineColor
        {
            get { return _suppressLineColor; }
        }

        internal string SuppressLineType
        {
            get { return _suppressLineType; }
        }

        internal int SuppressLineWidth
        {
            get { return _suppressLineWidth; }
        }

        internal int SuppressLineBlinkInterval
        {
            get { return _suppressLineBlinkInterval; }
        }

        internal Color AlarmsLineColor
        {
            get { return _alarmsLineColor; }
        }

        internal string AlarmsLineType
        {
            get { return _alarmsLineType; }
        }

        internal int AlarmsLineWidth
        {
            get { return _alarmsLineWidth; }
        }

        internal int AlarmsLineBlinkInterval
        {
            get { return _alarmsLineBlinkInterval; }
        }

        internal Color WarningLineColor
        {
            get { return _warningLineColor; }
        }

        internal string WarningLineType
        {
            get { return _warningLineType; }
        }

        internal int WarningLineWidth
        {
            get { return _warningLineWidth; }
        }

        internal int WarningLineBlinkInterval
        {
            get { return _warningLineBlinkInterval; }
        }

        internal Color ErrorLineColor
        {
            get { return _errorLineColor; }
        }

        internal string ErrorLineType
        {
            get { return _errorLineType; }
        }

        internal int ErrorLineWidth
        {
            get { return _errorLineWidth; }
        }

        internal int ErrorLineBlinkInterval
        {
            get { return _errorLineBlinkInterval; }
        }

        /// <summary>
        /// Each call builds a new brush at 0.8 opacity from the current colour, so a style change
        /// shows up in brushes fetched after it, while brushes fetched earlier keep the old colour.
        /// </summary>
        internal Brush StatusStrokeDisabled
        {
            get { return new SolidColorBrush(DisabledLineColor) { Opacity = _statusStrokeOpacity }; }
        }

        internal Brush StatusStrokeSuppress
        {
            get { return new SolidColorBrush(SuppressLineColor) { Opacity = _statusStrokeOpacity }; }
        }

        internal Brush StatusStrokeAlarms
        {
            get
            {
                Brush brush = new SolidColorBrush(AlarmsLineColor);
                brush.Opacity = _statusStrokeOpacity;
                return brush;
            }
        }

        internal Brush StatusStrokeWarning
        {
            get
            {
                Brush brush = new SolidColorBrush(WarningLineColor);
                brush.Opacity = _statusStrokeOpacity;
                return brush;
            }
        }

        internal Brush StatusStrokeError
        {
            get
            {
                Brush brush = new SolidColorBrush(ErrorLineColor);
                brush.Opacity = _statusStrokeOpacity;
                return brush;
            }
        }

        /// <summary>
        /// Thickness is the configured line width, unchanged.
        /// </summary>
        internal int StatusStrokeThicknessDisabled
        {
            get { return DisabledLineWidth; }
        }

        internal int StatusStrokeThicknessSuppress
        {
            get { return SuppressLineWidth; }
        }

        internal int StatusStrokeThicknessAlarms
        {
            get { return AlarmsLineWidth; }
        }

        internal int StatusStrokeThicknessWarning
        {
            get { return WarningLineWidth; }
        }

        internal int StatusStrokeThicknessError
        {
            get { return ErrorLineWidth; }
        }

        /// <summary>
        /// Maps the stored line-type string to a dash pattern through StrokeDashes; an unrecognised
        /// type falls back to the solid pattern.
        /// </summary>
        internal DoubleCollection StatusStrokeDashesDisabled
        {
            get { return StrokeDashes(DisabledLineType); }
        }

        internal DoubleCollection StatusStrokeDashesSuppress
        {
            get { return StrokeDashes(SuppressLineType); }
        }

        internal DoubleCollection StatusStrokeDashesAlarms
        {
            get { return StrokeDashes(AlarmsLineType); }
        }

        internal DoubleCollection StatusStrokeDashesWarning
        {
            get { return StrokeDashes(WarningLineType); }
        }

        internal DoubleCollection StatusStrokeDashesError
        {
            get { return StrokeDashes(ErrorLineType); }
        }

        #endregion getters and setters

        #region public methods

        /// <summary>
        /// Called from MapOverlay after communicationcontroller is hooked up
        /// </summary>
        /// <param name="commController"></param>
        internal void SetCommunicationController(CommunicationController commController)
        {
            // Only the first non-null controller is accepted; later calls are ignored. The order
            // inside matters: the default interval must be read before StartupStatusCommThread
            // copies it into the current interval and the poll timer.
            if (_commController == null && commController != null)
            {
                _commController = commController;
                _defaultStatusCommInterval = ClientApplicationConfiguration.MapStatusVisualizationRequestInterval;

                // This creates the comm thread and the poll timer but does not start the timer;
                // the first reply or failure to the request sent at the end of this method arms
                // it.
                StartupStatusCommThread();

                if (_statusLineBlinkTimer == null)
                {
                    _statusLineBlinkTimer = new System.Timers.Timer();
                    _statusLineBlinkTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnLineBlinkTimerEvent);
                    _statusLineBlinkTimer.AutoReset = true;
                    // The blink timer and _blinkSpeedFast use the same constant, so one tick
                    // equals one countdown unit.
                    _statusLineBlinkTimer.Interval = Constants.StatusVisualizationSpeedFast;
                    _statusLineBlinkTimer.Start();
                }

                _statusVisualizationTool = StatusVisualizationTool.Instance;
                if (_statusVisualizationTool != null)
                {
                    _statusVisualizationTool.Initialize();
                }

                // Initial full request. Its reply goes to _statusCommThread_GetVisualizationEvent,
                // which arms the poll timer and either applies the server XML or pushes the
                // current local style.
                _statusCommThread.BeginGetVisualization(_statusCommThread.RequestNumber);
            }
        }

        /// <summary>
        /// Adds the control without a duplicate check. Only when it is the first entry does it
        /// become the tool's control, so a control registered before SetCommunicationController has
        /// set up the tool is not handed to the tool later.
        /// </summary>
        internal void RegisterMapUserControl(MapUserControl mapUserControl)
        {
            _mapUserControls.Add(mapUserControl);

            if (_mapUserControls.Count == 1)
            {
                if (_statusVisualizationTool != null)
                {
                    _statusVisualizationTool.MapUserControl = mapUserControl;
                }
            }
        }

        /// <summary>
        /// Removes one occurrence of the control. When the list becomes empty it detaches and hides
        /// the tool and shuts the whole controller down. Otherwise, if the removed control was the
        /// tool's, the tool moves to the first remaining control.
        /// </summary>
        internal void UnRegisterMapUserControl(MapUserControl mapUserControl)
        {
            if ((_mapUserControls != null) && (_mapUserControls.Count > 0))
            {
                if (_mapUserControls.Contains(mapUserControl))
                {
                    _mapUserControls.Remove(mapUserControl);
                }

                if (_mapUserControls.Count == 0)
                {
                    if (_statusVisualizationTool != null)
                    {
                        _statusVisualizationTool.MapUserControl = null;
                        _statusVisualizationTool.Hide();
                    }

                    // Shutdown clears the singleton. This object is no longer used after the last
                    // control goes, and _mapUserControls is nulled right after.
                    Shutdown();

                    _mapUserControls = null;
                }
                else
                {
                    if (_statusVisualizationTool != null && _statusVisualizationTool.MapUserControl == mapUserControl)
                    {
                        // The list is non-empty here, so index 0 exists.
                        _statusVisualizationTool.MapUserControl = _mapUserControls[0];
                    }
                }
            }
        }

        /// <summary>
        /// Applies all twenty style values locally and then serializes them as twenty child
        /// elements of &lt;visualization&gt;, ordered disabled, suppress, alarms, warning, error.
        /// The XML is sent with BeginSetVisualization; the set reply stores the new server
        /// timestamp. The local state changes before the server answers, and no
        /// visualisation-updated event is raised here.
        /// </summary>
        internal void SetVisualizationState(Color errorLineColor, string errorLineType, int errorLineWidth, int errorLineBlinkInterval,
                                            Color warningLineColor, string warningLineType, int warningLineWidth, int warningLineBlinkInterval,
                                            Color alarmsLineColor, string alarmsLineType, int alarmsLineWidth, int alarmsLineBlinkInterval,
                                            Color suppressLineColor, string suppressLineType, int suppressLineWidth, int suppressLineBlinkInterval,
                                            Color disabledLineColor, string disabledLineType, int disabledLineWidth, int disabledLineBlinkInterval)
        {
            _errorLineColor = errorLineColor;
            _errorLineType = errorLineType;
            _errorLineWidth = errorLineWidth;
            _errorLineBlinkInterval = errorLineBlinkInterval;

            _warningLineColor = warningLineColor;
            _warningLineType = warningLineType;
            _warningLineWidth = warningLineWidth;
            _warningLineBlinkInterval = warningLineBlinkInterval;

            _alarmsLineColor = alarmsLineColor;
            _alarmsLineType = alarmsLineType;
            _alarmsLineWidth = alarmsLineWidth;
            _alarmsLineBlinkInterval = alarmsLineBlinkInterval;

            _suppressLineColor = suppressLineColor;
            _suppressLineType = suppressLineType;
            _suppressLineWidth = suppressLineWidth;
            _suppressLineBlinkInterval = suppressLineBlinkInterval;

            _disabledLineColor = disabledLineColor;
            _disabledLineType = disabledLineType;
            _disabledLineWidth = disabledLineWidth;
            _disabledLineBlinkInterval = disabledLineBlinkInterval;

            // Formatting produces "<?xml version=\"1.0\"
            // encoding=\"utf-16\"?><visualization></visualization>", which is loaded as the
            // document skeleton.
            string visualization = string.Format(CultureInfo.InvariantCulture, _statusVisualizationXMLRoot, _statusVisualizationXMLVisualization);
            using (StringReader sr = new StringReader(visualization))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(sr);

                XmlNode n = doc.CreateElement("disabledColor");
                // Values are assigned through InnerXml, so a string is parsed as XML markup rather
                // than escaped as text. Colours go through ColorToHex, so they are always
                // "#AARRGGBB".
                n.InnerXml = ColorToHex(disabledLineColor);
                doc[_statusVisualizationXMLVisualization].AppendChild(n);

                n = doc.CreateElement("disabledLineType");
                n.InnerXml = disabledLineType;
                doc[_statusVisualizationXMLVisualization].AppendChild(n);

                n = doc.CreateElement("disabledLineWidth");
                // Numbers use the invariant culture so ReadVisualization's int.TryParse reads them
                // back the same way on any locale.
                n.InnerXml = disabledLineWidth.ToString(CultureInfo.InvariantCulture);
                doc[_statusVisualizationXMLVisualization].AppendChild(n);

                n = doc.CreateElement("disabledSpeed");
                n.InnerXml = disabledLineBlinkInterval.ToString(CultureInfo.InvariantCulture);
                doc[_statusVisualizationXMLVisualization].AppendChild(n);

                n = doc.CreateElement("suppressColor");
                n.InnerXml = ColorToHex(suppressLineColor);
                doc[_statusVisualizationXMLVisualization].AppendChild(n);

                n = doc.CreateElement("suppressLineType");
                n.InnerXml = suppressLineType;
                doc[_statusVisualizationXMLVisualization].AppendChild(n);

                n = doc.CreateElement("suppressLineWidth");
                n.InnerXml = suppressLineWidth.ToString(CultureInfo.InvariantCulture);
                doc[_statusVisualizationXMLVisualization].AppendChild(n);

                n = doc.CreateElement("suppressSpeed");
                n.InnerXml = suppressLineBlinkInterval.ToString(CultureInfo.InvariantCulture);
                doc[_statusVisualizationXMLVisualization].AppendChild(n);

                n = doc.CreateElement("alarmsColor");
                n.InnerXml = ColorToHex(alarmsLineColor);
                doc[_statusVisualizationXMLVisualization].AppendChild(n);

                n = doc.CreateElement("alarmsLineType");
                n.InnerXml = alarmsLineType;
                doc[_statusVisualizationXMLVisualization].AppendChild(n);

                n = doc.CreateElement("alarmsLineWidth");
                n.InnerXml = alarmsLineWidth.ToString(CultureInfo.InvariantCulture);
                doc[_statusVisualizationXMLVisualization].AppendChild(n);

                n = doc.CreateElement("alarmsSpeed");
                n.InnerXml = alarmsLineBlinkInterval.ToString(CultureInfo.InvariantCulture);
                doc[_statusVisualizationXMLVisualization].AppendChild(n);

                n = doc.CreateElement("warningColor");
                n.InnerXml = ColorToHex(warningLineColor);
                doc[_statusVisualizationXMLVisualization].AppendChild(n);

                n = doc.CreateElement("warningLineType");
                n.InnerXml = warningLineType;
                doc[_statusVisualizationXMLVisualization].AppendChild(n);

                n = doc.CreateElement("warningLineWidth");
                n.InnerXml = warningLineWidth.ToString(CultureInfo.InvariantCulture);
                doc[_statusVisualizationXMLVisualization].AppendChild(n);

                n = doc.CreateElement("warningSpeed");
                n.InnerXml = warningLineBlinkInterval.ToString(CultureInfo.InvariantCulture);
                doc[_statusVisualizationXMLVisualization].AppendChild(n);

                n = doc.CreateElement("errorColor");
                n.InnerXml = ColorToHex(errorLineColor);
                doc[_statusVisualizationXMLVisualization].AppendChild(n);

                n = doc.CreateElement("errorLineType");
                n.InnerXml = errorLineType;
                doc[_statusVisualizationXMLVisualization].AppendChild(n);

                n = doc.CreateElement("errorLineWidth");
                n.InnerXml = errorLineWidth.ToString(CultureInfo.InvariantCulture);
                doc[_statusVisualizationXMLVisualization].AppendChild(n);

                n = doc.CreateElement("errorSpeed");
                n.InnerXml = errorLineBlinkInterval.ToString(CultureInfo.InvariantCulture);
                doc[_statusVisualizationXMLVisualization].AppendChild(n);

                // The reader is already fully consumed by Load; the using block disposes it again
                // on exit.
                sr.Close();
                sr.Dispose();

                VisualizationState visualizationState = new VisualizationState();
                visualizationState.Visualization = doc.OuterXml;
                // The timestamp goes out as MinValue; the server's timestamp arrives in the set
                // reply.
                visualizationState.Timestamp = DateTime.MinValue;

                _statusCommThread.BeginSetVisualization(_statusCommThread.RequestNumber, visualizationState);
            }
        }
        #endregion public methods

        #region private methods

        /// <summary>
        /// Each firing sends one change request using the timestamp from the last reply. Because
        /// the timer is one-shot, the next poll waits until a reply or failure handler re-enables
        /// it.
        /// </summary>
        private void OnStatusCommTimerEvent(object source, System.Timers.ElapsedEventArgs e)
        {
            _statusCommThread.BeginGetVisualizationChanges(_statusCommThread.RequestNumber, _timeStamp, 0);
        }

        /// <summary>
        /// Runs every blink tick. Each kind decrements its countdown; with a positive interval, a
        /// countdown at zero or below toggles the flag and reloads to interval / _blinkSpeedFast.
        /// Example, if the fast speed were 250 ms: an interval of 1000 reloads 4, so the flag flips
        /// every 4 ticks, i.e. every 1000 ms. An interval below the fast speed reloads 0 and flips
        /// every tick. A zero or negative interval holds the flag at true. The event fires only if
        /// some flag flipped.
        /// </summary>
        private void OnLineBlinkTimerEvent(object source, System.Timers.ElapsedEventArgs e)
        {
            bool statusChanged = false;
            _errorBlinkCountDown--;
            _warningBlinkCountDown--;
            _alarmsBlinkCountDown--;
            _suppressBlinkCountDown--;
            _disabledBlinkCountDown--;

            if (_errorLineBlinkInterval > 0)
            {
                if (_errorBlinkCountDown <= 0)
                {
                    _errorShowBlink = !_errorShowBlink;
                    // Integer division truncates, e.g. 900 / 250 = 3 ticks, so blink periods are
                    // rounded down to whole ticks.
                    _errorBlinkCountDown = _errorLineBlinkInterval / _blinkSpeedFast;
                    statusChanged = true;
                }
            }
            else
            {
                // A steady (non-blinking) kind is set to true without marking statusChanged, so
                // changing a kind to steady alone raises no event.
                _errorShowBlink = true;
            }

            if (_warningLineBlinkInterval > 0)
            {
                if (_warningBlinkCountDown <= 0)
                {
                    _warningShowBlink = !_warningShowBlink;
                    _warningBlinkCountDown = _warningLineBlinkInterval / _blinkSpeedFast;
                    statusChanged = true;
                }
            }
            else
            {
                _warningShowBlink = true;
            }

            if (_alarmsLineBlinkInterval > 0)
            {
                if (_alarmsBlinkCountDown <= 0)
                {
                    _alarmsShowBlink = !_alarmsShowBlink;
                    _alarmsBlinkCountDown = _alarmsLineBlinkInterval / _blinkSpeedFast;
                    statusChanged = true;
                }
            }
            else
            {
                _alarmsShowBlink = true;
            }

            if (_suppressLineBlinkInterval > 0)
            {
                if (_suppressBlinkCountDown <= 0)
                {
                    _suppressShowBlink = !_suppressShowBlink;
                    _suppressBlinkCountDown = _suppressLineBlinkInterval / _blinkSpeedFast;
                    statusChanged = true;
                }
            }
            else
            {
                _suppressShowBlink = true;
            }

            if (_disabledLineBlinkInterval > 0)
            {
                if (_disabledBlinkCountDown <= 0)
                {
                    _disabledShowBlink = !_disabledShowBlink;
                    _disabledBlinkCountDown = _disabledLineBlinkInterval / _blinkSpeedFast;
                    statusChanged = true;
                }
            }
            else
            {
                _disabledShowBlink = true;
            }

            // One event carries all five flags, so subscribers always receive a complete snapshot
            // rather than only the flag that toggled.
            if (statusChanged)
            {
                FireStatusBlinkChanged(_warningShowBlink, _errorShowBlink, _alarmsShowBlink, _suppressShowBlink, _disabledShowBlink);
            }
        }

        /// <summary>
        /// The set reply resets the back-off and stores the timestamp, so the next change poll
        /// starts after this client's own write. It does not re-arm the poll timer.
        /// </summary>
        private void _statusCommThread_SetVisualizationEvent(DateTime timeStamp, int requestID)
        {
            _currentStatusCommInterval = _defaultStatusCommInterval;
            _timeStamp = timeStamp;
        }

        /// <summary>
        /// The full-visualization reply resets the back-off and re-arms the poll timer if it is
        /// idle.
        /// </summary>
        private void _statusCommThread_GetVisualizationEvent(VisualizationState visualizationState, int requestID)
        {
            _currentStatusCommInterval = _defaultStatusCommInterval;
            if (_statusCommTimer.Enabled == false)
            {
                _statusCommTimer.Interval = _currentStatusCommInterval;
                _statusCommTimer.Enabled = true; //Start the timer again
            }

            // A null state is treated as "no stored visualization", so the current local style
            // (normally the defaults) is written to the server.
            if (visualizationState == null)
            {
                SetVisualizationState(ErrorLineColor, ErrorLineType, ErrorLineWidth, ErrorLineBlinkInterval,
                    WarningLineColor, WarningLineType, WarningLineWidth, WarningLineBlinkInterval,
                    AlarmsLineColor, AlarmsLineType, AlarmsLineWidth, AlarmsLineBlinkInterval,
                    SuppressLineColor, SuppressLineType, SuppressLineWidth, SuppressLineBlinkInterval,
                    DisabledLineColor, DisabledLineType, DisabledLineWidth, DisabledLineBlinkInterval);
            }
            else
            {
                // The timestamp is stored before parsing so the next change poll continues from
                // this reply.
                _timeStamp = visualizationState.Timestamp;
                ReadVisualization(visualizationState.Visualization);
            }
        }

        /// <summary>
        /// The change reply follows the same re-arm rule as the full reply, so a successful poll
        /// always schedules the next one at the default interval.
        /// </summary>
        private void _statusCommThread_GetVisualizationChangesEvent(VisualizationState visualizationState, int requestID)
        {
            _currentStatusCommInterval = _defaultStatusCommInterval;
            if (_statusCommTimer.Enabled == false)
            {
                _statusCommTimer.Interval = _currentStatusCommInterval;
                _statusCommTimer.Enabled = true; //Start the timer again
            }

            // Null means nothing changed since _timeStamp; the style and timestamp are kept.
            if (visualizationState == null)
            {
                //Don't change anything
            }
            else
            {
                _timeStamp = visualizationState.Timestamp;
                ReadVisualization(visualizationState.Visualization);
            }
        }

        /// <summary>
        /// Logs the fault and, if the poll timer is idle, re-arms it with a doubled interval.
        /// Example, with a default of 30000 ms: 60000, 120000, 240000 ... until the 3600000 cap.
        /// Any later successful reply resets it to the default.
        /// </summary>
        private void _statusCommThread_CommunicationFailureEvent(StatusFaultType faultType, string typeOfOperation)
        {
            _logger.LogError("MAP: StatusVisualization communication failure - {FaultType} -  for call {TypeOfOperation}", faultType, typeOfOperation);

            //try again in a while - Start the timer again
            if (_statusCommTimer.Enabled == false)
            {
                // Doubling applies to whatever the current interval is, so consecutive failures
                // compound until a success resets it.
                _currentStatusCommInterval = _currentStatusCommInterval * 2;
                if (_currentStatusCommInterval > _maxStatusCommInterval)
                {
                    _currentStatusCommInterval = _maxStatusCommInterval;
                }
                _statusCommTimer.Interval = _currentStatusCommInterval;
                _statusCommTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Teardown order: the tool, then the blink timer, then the poll timer and comm thread,
        /// then the controller reference and the singleton. Nulling each field lets a repeated call
        /// skip parts already released.
        /// </summary>
        private void Shutdown()
        {
            if (_statusVisualizationTool != null)
            {
                _statusVisualizationTool.ShutDown();
                _statusVisualizationTool = null;
            }

            if (_statusLineBlinkTimer != null)
            {
                _statusLineBlinkTimer.Enabled = false;
                // Removing with a new delegate instance works because delegates compare equal by
                // target and method.
                _statusLineBlinkTimer.Elapsed -= new System.Timers.ElapsedEventHandler(OnLineBlinkTimerEvent);
                _statusLineBlinkTimer.Dispose();
                _statusLineBlinkTimer = null;
            }
            ShutdownStatusCommThread();
            _commController = null;

            _instance = null;
        }

        /// <summary>
        /// The poll timer is stopped before the comm thread shuts down, so no new poll is queued on
        /// a thread that is closing.
        /// </summary>
        private void ShutdownStatusCommThread()
        {
            if (_statusCommTimer != null)
            {
                _statusCommTimer.Enabled = false;
                _statusCommTimer.Elapsed -= new System.Timers.ElapsedEventHandler(OnStatusCommTimerEvent);
                _statusCommTimer.Dispose();
                _statusCommTimer = null;
            }

            if (_statusCommThread != null)
            {
                // Handlers are removed before ShutDown so late replies or failures do not reach
                // this controller.
                _statusCommThread.SetVisualizationEvent -= new CommThreadStatus.SetVisualizationHandler(_statusCommThread_SetVisualizationEvent);
                _statusCommThread.GetVisualizationEvent -= new CommThreadStatus.GetVisualizationHandler(_statusCommThread_GetVisualizationEvent);
                _statusCommThread.GetVisualizationChangesEvent -= new CommThreadStatus.GetVisualizationChangesHandler(_statusCommThread_GetVisualizationChangesEvent);
                _statusCommThread.CommunicationFailureEvent -= new CommThreadStatus.CommunicationFailureHandler(_statusCommThread_CommunicationFailureEvent);
                _statusCommThread.ShutDown();
                _statusCommThread = null;
            }
        }

        /// <summary>
        /// Resets the current interval, then creates the comm thread and subscribes its four events
        /// only if none exists yet and a controller is set. The poll timer is created here but left
        /// disabled.
        /// </summary>
        private void StartupStatusCommThread()
        {
            _currentStatusCommInterval = _defaultStatusCommInterval;
            if (_statusCommThread == null && _commController != null)
            {
                _statusCommThread = _commController.CreateCommThreadStatus("StatusVisualizationStatusCommThread");
                _statusCommThread.SetVisualizationEvent += new CommThreadStatus.SetVisualizationHandler(_statusCommThread_SetVisualizationEvent);
                _statusCommThread.GetVisualizationEvent += new CommThreadStatus.GetVisualizationHandler(_statusCommThread_GetVisualizationEvent);
                _statusCommThread.GetVisualizationChangesEvent += new CommThreadStatus.GetVisualizationChangesHandler(_statusCommThread_GetVisualizationChangesEvent);
                _statusCommThread.CommunicationFailureEvent += new CommThreadStatus.CommunicationFailureHandler(_statusCommThread_CommunicationFailureEvent);
            }

            if (_statusCommTimer == null)
            {
                _statusCommTimer = new System.Timers.Timer();
                _statusCommTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnStatusCommTimerEvent);
                // One-shot: each Elapsed needs Enabled set to true again, which only the reply and
                // failure handlers do.
                _statusCommTimer.AutoReset = false;
                _statusCommTimer.Interval = _currentStatusCommInterval;
            }
        }

        /// <summary>
        /// Each element is looked up separately, so any subset may be present. An empty or missing
        /// colour or type keeps the current value. A width that is missing, unparsable or 0 keeps
        /// the current width, so a width of 0 cannot be set. Any parsable speed, including 0 or a
        /// negative number, is applied; for example errorSpeed 0 makes error lines steady. A
        /// XamlParseException in any step resets all twenty fields to defaults, including those
        /// already applied; other exception types pass to the caller.
        /// </summary>
        private void ReadVisualization(string visualization)
        {
            try
            {

                string errorColor = ReadSingleXMLElement(visualization, "errorColor");
                if (!String.IsNullOrEmpty(errorColor))
                {
                    _errorLineColor = StatusVisualizationController.HexToColor(errorColor);
                }

                string errorLineType = ReadSingleXMLElement(visualization, "errorLineType");
                if (!String.IsNullOrEmpty(errorLineType))
                {
                    _errorLineType = errorLineType;
                }

                int errorLineWidth;
                // The TryParse result is ignored; a failed parse yields 0, which the next check
                // treats as "keep the current width".
                int.TryParse(ReadSingleXMLElement(visualization, "errorLineWidth"), out errorLineWidth);
                if (errorLineWidth != 0)
                {
                    _errorLineWidth = errorLineWidth;
                }

                int errorLineBlinkInterval;
                // Here the TryParse result decides, so 0 is a valid speed value, unlike a width of
                // 0.
                if (int.TryParse(ReadSingleXMLElement(visualization, "errorSpeed"), out errorLineBlinkInterval))
                {
                    _errorLineBlinkInterval = errorLineBlinkInterval;
                }

                string warningColor = ReadSingleXMLElement(visualization, "warningColor");
                if (!String.IsNullOrEmpty(warningColor))
                {
                    _warningLineColor = StatusVisualizationController.HexToColor(warningColor);
                }

                string warningLineType = ReadSingleXMLElement(visualization, "warningLineType");
                if (!String.IsNullOrEmpty(warningLineType))
                {
                    _warningLineType = warningLineType;
                }

                int warningLineWidth;
                int.TryParse(ReadSingleXMLElement(visualization, "warningLineWidth"), out warningLineWidth);
                if (warningLineWidth != 0)
                {
                    _warningLineWidth = warningLineWidth;
                }

                int warningLineBlinkInterval;
                if (int.TryParse(ReadSingleXMLElement(visualization, "warningSpeed"), out warningLineBlinkInterval))
                {
                    _warningLineBlinkInterval = warningLineBlinkInterval;
                }

                string alarmsColor = ReadSingleXMLElement(visualization, "alarmsColor");
                if (!String.IsNullOrEmpty(alarmsColor))
                {
                    _alarmsLineColor = StatusVisualizationController.HexToColor(alarmsColor);
                }

                string alarmsLineType = ReadSingleXMLElement(visualization, "alarmsLineType");
                if (!String.IsNullOrEmpty(alarmsLineType))
                {
                    _alarmsLineType = alarmsLineType;
                }

                int alarmsLineWidth;
                int.TryParse(ReadSingleXMLElement(visualization, "alarmsLineWidth"), out alarmsLineWidth);
                if (alarmsLineWidth != 0)
                {
                    _alarmsLineWidth = alarmsLineWidth;
                }

                int alarmsLineBlinkInterval;
                if (int.TryParse(ReadSingleXMLElement(visualization, "alarmsSpeed"), out alarmsLineBlinkInterval))
                {
                    _alarmsLineBlinkInterval = alarmsLineBlinkInterval;
                }

                string suppressColor = ReadSingleXMLElement(visualization, "suppressColor");
                if (!String.IsNullOrEmpty(suppressColor))
                {
                    _suppressLineColor = StatusVisualizationController.HexToColor(suppressColor);
                }

                string suppressLineType = ReadSingleXMLElement(visualization, "suppressLineType");
                if (!String.IsNullOrEmpty(suppressLineType))
                {
                    _suppressLineType = suppressLineType;
                }

                int suppressLineWidth;
                int.TryParse(ReadSingleXMLElement(visualization, "suppressLineWidth"), out suppressLineWidth);
                if (suppressLineWidth != 0)
                {
                    _suppressLineWidth = suppressLineWidth;
                }

                int suppressLineBlinkInterval;
                if (int.TryParse(ReadSingleXMLElement(visualization, "suppressSpeed"), out suppressLineBlinkInterval))
                {
                    _suppressLineBlinkInterval = suppressLineBlinkInterval;
                }

                string disabledColor = ReadSingleXMLElement(visualization, "disabledColor");
                if (!String.IsNullOrEmpty(disabledColor))
                {
                    _disabledLineColor = StatusVisualizationController.HexToColor(disabledColor);
                }

                string disabledLineType = ReadSingleXMLElement(visualization, "disabledLineType");
                if (!String.IsNullOrEmpty(disabledLineType))
                {
                    _disabledLineType = disabledLineType;
                }

                int disabledLineWidth;
                int.TryParse(ReadSingleXMLElement(visualization, "disabledLineWidth"), out disabledLineWidth);
                if (disabledLineWidth != 0)
                {
                    _disabledLineWidth = disabledLineWidth;
                }

                int disabledLineBlinkInterval;
                if (int.TryParse(ReadSingleXMLElement(visualization, "disabledSpeed"), out disabledLineBlinkInterval))
                {
                    _disabledLineBlinkInterval = disabledLineBlinkInterval;
                }


            }
            catch (XamlParseException)
            {
                // Every field is reset, not just the one that failed, so a partly read
                // visualization is never left mixed with server values.
                _errorLineColor = StatusVisualizationController.HexToColor(Constants.StatusVisualizationDefaultErrorLineColor);
                _errorLineType = Constants.StatusVisualizationDefaultErrorLineType;
                _errorLineWidth = Constants.StatusVisualizationDefaultErrorLineWidth;
                _errorLineBlinkInterval = Constants.StatusVisualizationDefaultErrorLineBlinkInterval;

                _warningLineColor = StatusVisualizationController.HexToColor(Constants.StatusVisualizationDefaultWarningLineColor);
                _warningLineType = Constants.StatusVisualizationDefaultWarningLineType;
                _warningLineWidth = Constants.StatusVisualizationDefaultWarningLineWidth;
                _warningLineBlinkInterval = Constants.StatusVisualizationDefaultWarningLineBlinkInterval;

                _alarmsLineColor = StatusVisualizationController.HexToColor(Constants.StatusVisualizationDefaultAlarmsLineColor);
                _alarmsLineType = Constants.StatusVisualizationDefaultAlarmsLineType;
                _alarmsLineWidth = Constants.StatusVisualizationDefaultAlarmsLineWidth;
                _alarmsLineBlinkInterval = Constants.StatusVisualizationDefaultAlarmsLineBlinkInterval;

                _suppressLineColor = StatusVisualizationController.HexToColor(Constants.StatusVisualizationDefaultSuppressLineColor);
                _suppressLineType = Constants.StatusVisualizationDefaultSuppressLineType;
                _suppressLineWidth = Constants.StatusVisualizationDefaultSuppressLineWidth;
                _suppressLineBlinkInterval = Constants.StatusVisualizationDefaultSuppressLineBlinkInterval;

                _disabledLineColor = StatusVisualizationController.HexToColor(Constants.StatusVisualizationDefaultDisabledLineColor);
                _disabledLineType = Constants.StatusVisualizationDefaultDisabledLineType;
                _disabledLineWidth = Constants.StatusVisualizationDefaultDisabledLineWidth;
                _disabledLineBlinkInterval = Constants.StatusVisualizationDefaultDisabledLineBlinkInterval;
            }
            // Fires after either path, so listeners redraw with whatever style is now in effect.
            FireOnVisualisationUpdatedEvent();
        }

        /// <summary>
        /// Parses the whole string on every call and returns the InnerXml of the first
        /// "visualization/&lt;name&gt;" element under the document root, or null if there is none.
        /// The root element must therefore be &lt;visualization&gt;. A null string or malformed XML
        /// raises one of the caught exceptions, which is logged and returned as null, so callers
        /// see it the same as a missing element.
        /// </summary>
        private string ReadSingleXMLElement(string statusVisualizationXML, string XMLElementName)
        {
            string innerXML = null;
            try
            {
                using (StringReader sr = new StringReader(statusVisualizationXML))
                {
                    XPathDocument doc = new XPathDocument(sr);

                    if (doc != null)
                    {
                        XPathNavigator rootNavigator = doc.CreateNavigator();
                        if (rootNavigator != null)
                        {
                            // The path is relative to the root navigator, so it matches only a
                            // <visualization> root with a direct child of this name.
                            XPathNavigator XMLElement = rootNavigator.SelectSingleNode("visualization/" + XMLElementName);
                            if (XMLElement != null)
                            {
                                // InnerXml returns the content as markup, so an escaped character
                                // such as "&amp;" comes back unescaped-to-text only as far as the
                                // XML requires, and nested elements would be returned as markup.
                                innerXML = XMLElement.InnerXml;
                            }
                        }
                    }

                    sr.Close();
                    sr.Dispose();
                }
            }
            catch (ArgumentNullException ane)
            {
                _logger.LogError(ane, "MAP: An XMLElement could not be read. This was the error message: {ExceptionMessage}", ane.Message);
                innerXML = null;
            }
            catch (ArgumentException ae)
            {
                _logger.LogError(ae, "MAP: An XMLElement could not be read. This was the error message: {ExceptionMessage}", ae.Message);
                innerXML = null;
            }
            catch (XmlException xe)
            {
                _logger.LogError(xe, "MAP: An XMLElement could not be read. This was the error message: {ExceptionMessage}", xe.Message);
                innerXML = null;
            }
            catch (XPathException xpe)
            {
                _logger.LogError(xpe, "MAP: An XMLElement could not be read. This was the error message: {ExceptionMessage}", xpe.Message);
                innerXML = null;
            }
            catch (NullReferenceException nre)
            {
                _logger.LogError(nre, "MAP: An XMLElement could not be read. This was the error message: {ExceptionMessage}", nre.Message);
                innerXML = null;
            }

            return innerXML;
        }

        /// <summary>
        /// Exact, case-sensitive string comparison against the five known line-type constants.
        /// Null, empty or unknown types get the solid pattern, so a bad type from the server never
        /// leaves a stroke without a dash pattern.
        /// </summary>
        private DoubleCollection StrokeDashes(string lineType)
        {
            if (lineType == Constants.StatusVisualizationLineSolid)
            {
                return Constants.StatusLineDashesSolid;
            }
            else if (lineType == Constants.StatusVisualizationLineDashes)
            {
                return Constants.StatusLineDashesDashes;
            }
            else if (lineType == Constants.StatusVisualizationLineDashDot)
            {
                return Constants.StatusLineDashesDashDot;
            }
            else if (lineType == Constants.StatusVisualizationLineDashDotDot)
            {
                return Constants.StatusLineDashesDashDotDot;
            }
            else if (lineType == Constants.StatusVisualizationLineDotted)
            {
                return Constants.StatusLineDashesDotted;
            }
            else
            {
                return Constants.StatusLineDashesSolid;
            }
        }
        #endregion private methods
    }
}
