/*
 * Edits a sun-clock time profile in a Windows Forms user control: name, description, sunrise and
 * sunset offsets in minutes, a coordinate string and a time zone. Each edit goes through a
 * value-changed handler into OnDataChangedEvent. That method rebuilds the definition XML, copies
 * name, description and XML onto the profile passed to SetTimeProfile, and raises
 * DataChangedEvent. The same handlers redraw a year overview bitmap: twelve month bands with
 * fifteen sampled days each, showing active periods and sunrise and sunset marks. The
 * surpressUpdateEvent flag mutes change notification while SetTimeProfile or Load fill the
 * controls from code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;
using Infragistics.Win;
using VideoOS.Administration.AddIn.ConfigReports;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Common.Controls.Reporting;
using VideoOS.Common.Integration;
using VideoOS.Common.SharedTimeProfile;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
    // The user control is used for editing time profile data
    /// <summary>
    /// This user control is used in the context of surveillance configuration, such as the Time Profile tab.
    /// </summary>
    public class UserControlSunClockTimeProfileInfo : UserControl
    {
        #region private data

        /// <summary>
        /// While true, OnDataChangedEvent neither writes back to the profile nor raises
        /// DataChangedEvent. SetTimeProfile and the Load handler set it around their programmatic
        /// control updates, because those updates fire the same ValueChanged handlers as user
        /// edits.
        /// </summary>
        private bool surpressUpdateEvent;

        /// <summary>
        /// Last non-empty name seen by OnDataChangedEvent. An empty name never replaces it, so the
        /// bound profile keeps its previous name while the text box is blank.
        /// </summary>
        private string saveName;
        private string saveDescription;
        /// <summary>
        /// Profile given to SetTimeProfile; OnDataChangedEvent writes accepted edits straight onto
        /// this object. It is null when the control shows no profile.
        /// </summary>
        private SunClockTimeProfile saveTimeProfile;
        /// <summary>
        /// Result of the last DrawTimeProfileBitmap call. It gates the show-position button, so the
        /// map can only be opened for a definition that could be drawn.
        /// </summary>
        private bool validated;

        /// <summary>
        /// Backing field of the SunClockTimeProfile property only; it is separate from
        /// saveTimeProfile, which receives the edits.
        /// </summary>
        private VideoOS.Management.VmoClient.SunClockTimeProfile _sunClockTimeProfile;

        /// <summary>
        /// Grid columns are hours of the day and rows are months. Each month row is 15 pixels high,
        /// which matches the 15 sampled days per month used by the graph builders.
        /// </summary>
        private const int NumberOfHours = 24;
        private const int NumberOfMonths = 12;

        #endregion private data

        #region constructor and initialize

        /// <summary>
        /// Initializes a new instance of the <see cref="UserControlSunClockTimeProfileInfo"/> class.
        /// </summary>
        public UserControlSunClockTimeProfileInfo()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // Populate list
            foreach (TimeZoneInfo timeZoneInfo in TimeZoneInfo.GetSystemTimeZones())
            {
                // The combo box lists the zones in the same order as GetSystemTimeZones, and
                // SelectTimeZone relies on that order to turn a matching zone into an index.
                cboTimeZone.Items.Add(timeZoneInfo);
            }

            // Select current
            SelectTimeZone(TimeZoneInfo.Local);
        }

        /// <summary>
        /// Selects the time zone info.
        /// </summary>
        /// <param name="timeZoneInfo">The time zone info.</param>
        public void SelectTimeZone(TimeZoneInfo timeZoneInfo)
        {
            // Null is rejected, but an Id not found among the system zones silently selects index
            // 0, the first listed zone.
            if (timeZoneInfo == null)
            {
                throw new ArgumentNullException("timeZoneInfo");
            }
            int selectedIndex = 0;
            int i = 0;
            foreach (TimeZoneInfo item in TimeZoneInfo.GetSystemTimeZones())
            {
                // Matching is by Id, not by reference, so a TimeZoneInfo parsed from profile XML
                // still finds its list entry.
                if (item.Id == timeZoneInfo.Id)
                {
                    selectedIndex = i;
                    break;
                }
                i++;
            }

            // Select current
            cboTimeZone.SelectedIndex = selectedIndex;
        }

        #endregion constructor and initialize

        #region Properties for showing data

        /// <summary>
        /// Get and set the timeprofile name in this user control.
        /// </summary>
        [Browsable(false)]
        public string NameOfProfile
        {
            // Trimmed on read but stored untrimmed on write, so leading or trailing spaces never
            // reach saveName or the profile.
            get { return txtName.Text.Trim(); }
            set { txtName.Text = value; }
        }

        /// <summary>
        /// Get and set the timeprofile description in this user control.
        /// </summary>
        [Browsable(false)]
        public string Description
        {
            get { return txtDescription.Text.Trim(); }
            set { txtDescription.Text = value; }
        }

        /// <summary>
        /// Sunrise Offset in minutes
        /// </summary>
        [Browsable(false)]
        public int SunriseOffset
        {
            // The numeric editor holds the value as an object, so it is cast back to int; the
            // designer limits both offset editors to -120..120 minutes.
            get { return (int)(this.txtSunRiseOffset.Value); }
            set { this.txtSunRiseOffset.Value = value; }
        }

        /// <summary>
        /// Sunset Offset in minutes
        /// </summary>
        [Browsable(false)]
        public int SunsetOffset
        {
            get { return (int)(this.txtSunSetOffset.Value); }
            set { this.txtSunSetOffset.Value = value; }
        }

        /// <summary>
        /// Filled only by the TimeXml setter. The XML produced by TimeXml is built from
        /// CoordinateString, not from these two fields.
        /// </summary>
        private double _longitude;

        private double _latitude;

        /// <summary>
        /// Gets or sets the longitude.
        /// </summary>
        /// <value>The longitude.</value>
        [Browsable(false)]
        public double Longitude
        {
            get => _longitude;
            set => _longitude = value;
        }

        /// <summary>
        /// Gets or sets the latitude.
        /// </summary>
        /// <value>The latitude.</value>
        [Browsable(false)]
        public double Latitude
        {
            get => _latitude;
            set => _latitude = value;
        }

        /// <summary>
        /// Coordinate string
        /// </summary>
        [Browsable(false)]
        public string CoordinateString
        {
            get { return this.txtGPSCoordinate.Text; }
            set { this.txtGPSCoordinate.Text = value; }
        }

        /// <summary>
        /// Gets the time zone info.
        /// </summary>
        /// <value>The time zone info.</value>
        [Browsable(false)]
        public TimeZoneInfo TimeZoneInfo
        {
            // Null when the combo box has no selection; callers that read .Id on it then throw
            // NullReferenceException, which the catch blocks in this class do not handle.
            get { return (TimeZoneInfo)this.cboTimeZone.SelectedItem; }
        }

        /// <summary>
        /// Get and set the timeprofile defintion in this user control. The defintion is the time definition for 
        /// the timeprofile in xml format.  Example:<para />
        /// &lt;SunClockDefinition LocalTimeZoneId="Pacific Standard Time" SunRiseOffset="0" SunSetOffset="0"&gt;&lt;GPSCoordinate Longitude="34.732222" Latitude="135.49"&gt;&lt;/GPSCoordinate&gt;&lt;/SunClockDefinition&gt;
        /// </summary>
        [Browsable(false)]
        public string TimeXml
        {
            // Built fresh from the current control values on every read. An unparsable coordinate
            // or bad offset surfaces as FormatException or ArgumentException and yields an empty
            // string instead of XML.
            get
            {
                try
                {
                    return new TimeProfileSunClockDefinition(SunriseOffset, SunsetOffset, new GPSCoordinate(CoordinateString), TimeZoneInfo.Id).ToXml();
                }
                catch (FormatException)
                {
                    return string.Empty;
                }
                catch (ArgumentException)
                {
                    return string.Empty;
                }
            }

            set
            {
                // Parses the XML and pushes its parts into the controls, which fires their
                // ValueChanged handlers. Invalid XML leaves the controls unchanged and shows an
                // error message box owned by this control.
                TimeProfileSunClockDefinition timeProfileSunClockDefinition = null;

                try
                {
                    timeProfileSunClockDefinition = TimeProfileSunClockDefinition.FromXml(value);

                    SunriseOffset = timeProfileSunClockDefinition.SunRiseOffset;
                    SunsetOffset = timeProfileSunClockDefinition.SunSetOffset;
                    this.CoordinateString = timeProfileSunClockDefinition.GPSCoordinate.DisplayName;
                    this.Latitude = timeProfileSunClockDefinition.GPSCoordinate.Latitude;
                    this.Longitude = timeProfileSunClockDefinition.GPSCoordinate.Longitude;

                    // Select correct timezone in list
                    SelectTimeZone(timeProfileSunClockDefinition.TimeZone);
                }
                catch (FormatException)
                {
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxTimeProfileCannotLoadInvalidFormat,
                                             this);
                }
                catch (ArgumentException)
                {
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxTimeProfileCannotLoadInvalidFormat,
                                             this);
                }
            }
        }

        /// <summary>
        /// Get and set the App field in this user control.
        /// </summary>
        [Browsable(false)]
        public App App
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the time profile.
        /// </summary>
        /// <value>The time profile.</value>
        [Browsable(false)]
        public SunClockTimeProfile SunClockTimeProfile
        {
            get
            {
                return _sunClockTimeProfile;
            }

            set
            {
                _sunClockTimeProfile = value;
            }
        }

        #endregion Properties for showing data

        #region public and private methods

        /// <summary>
        /// Sets the SunClockTimeProfile source for this control.
        /// </summary>
        /// <param name="sunClockTimeProfile">The sun clock time profile.</param>
        public void SetTimeProfile(SunClockTimeProfile sunClockTimeProfile)
        {
            // Set before any control is touched so the control updates below are not treated as
            // user edits.
            surpressUpdateEvent = true;
            this.saveTimeProfile = sunClockTimeProfile;
            if (sunClockTimeProfile == null)
            {
                // With no profile, the name and description fields are disabled and every input is
                // reset; the method returns before the flag is cleared.
                this.lblName.Enabled = false;
                this.txtName.Enabled = false;
                this.lblDescription.Enabled = false;
                this.txtDescription.Enabled = false;
                this.txtName.Clear();
                this.txtDescription.Clear();
                this.txtSunRiseOffset.Value = 0;
                this.txtSunSetOffset.Value = 0;
                this.txtGPSCoordinate.Clear();
                return;
            }

            this.lblName.Enabled = true;
            this.txtName.Enabled = true;
            this.lblDescription.Enabled = true;
            this.txtDescription.Enabled = true;
            this.NameOfProfile = sunClockTimeProfile.Name;
            this.Description = sunClockTimeProfile.Description;
            try
            {
                // The definition is parsed here first so that malformed stored XML is skipped
                // silently. Only well-formed XML reaches the TimeXml setter, which would otherwise
                // show its error box. On failure the offsets, coordinate and zone keep their
                // previous values.
                var timeProfileSunClockDefinition = TimeProfileSunClockDefinition.FromXml(sunClockTimeProfile.DefinitionXml);
                this.TimeXml = timeProfileSunClockDefinition.ToXml();
            }
            catch (FormatException)
            {
            }
            catch (ArgumentException)
            {
            }
            surpressUpdateEvent = false;
        }

        /// <summary>
        /// Event: Fires when any data has been changed in the control. Can be used by the control container to control
        /// if applying changes or ok should be available.
        /// </summary>
        [Category("Action"), Description("Fires when any data has been changed in the control")]
        public event EventHandler DataChangedEvent;

        /// <summary>
        /// Runs only when someone subscribes and notification is not suppressed. It rebuilds the
        /// definition from the raw controls, saves changed values onto saveTimeProfile, and raises
        /// DataChangedEvent whether or not the rebuild succeeded.
        /// </summary>
        private void OnDataChangedEvent()
        {
            if (DataChangedEvent != null && !surpressUpdateEvent)
            {
                try
                {
                    // Building the definition throws for an unparsable coordinate or a missing
                    // time zone selection; those exceptions are caught below, so invalid input is
                    // never written to the profile.
                    var timeProfileSunClockDefinition = new TimeProfileSunClockDefinition((int)this.txtSunRiseOffset.Value, (int)this.txtSunSetOffset.Value, new GPSCoordinate(this.txtGPSCoordinate.Text), ((TimeZoneInfo)this.cboTimeZone.SelectedItem).Id);
                    string newTimeDefinition = timeProfileSunClockDefinition.ToXml();

                    // A change counts when the name is non-empty and differs from the last saved
                    // one, the description differs, or the definition XML differs from the one
                    // rebuilt by TimeXml.
                    if (
                        (NameOfProfile != saveName && NameOfProfile.Length > 0) ||
                        Description != saveDescription ||
                        TimeXml != newTimeDefinition
                    )
                    {
                        if (NameOfProfile.Length > 0)
                        {
                            saveName = NameOfProfile;
                        }
                        saveDescription = Description;
                        this.TimeXml = newTimeDefinition;
                        if (saveTimeProfile != null)
                        {
                            saveTimeProfile.Name = saveName;
                            saveTimeProfile.Description = saveDescription;
                            saveTimeProfile.DefinitionXml = newTimeDefinition;
                        }
                    }
                }
                catch (FormatException)
                {
                }
                catch (ArgumentException)
                {
                }
                catch (InvalidCastException)
                {
                }
                // Reached after any of the caught exceptions too, so the container is told about
                // edits that could not be saved.
                DataChangedEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// Sunrise and sunset as fractional hours of local time, e.g. 6:30:00 becomes 6.5. A value
        /// of -1 means the calculator returned DateTime.MinValue or MaxValue for that day, and the
        /// graph skips that row.
        /// </summary>
        private struct Sunshine
        {
            public double sunrise;
            public double sunset;
        }

        private void txtCommon_ValueChanged(object sender, EventArgs e)
        {
            OnDataChangedEvent();
        }

        /// <summary>
        /// Fallback drawing used when the full overview cannot be built. It shows only the empty
        /// grid, and any drawing exception, such as a zero-width bitmap before layout, is
        /// swallowed.
        /// </summary>
        private void DrawCoordinateSystem()
        {
            // padding left
            int horizPadding = 100;
            int hourSpacing = this.Width - 40 - horizPadding;

            // Width per hour rounded down to a multiple of 4 so the quarter-hour ticks land on
            // whole pixels. Example: Width 800 gives hourSpacing 660, 660/24 = 27, 27 % 4 = 3, so
            // 24 pixels per hour and 6 per quarter.
            int hoursInPixels = (hourSpacing) / NumberOfHours - (hourSpacing) / NumberOfHours % 4; // rounding against 15 min

            int heightInPixels = 15;

            try
            {
                this.picSunClockTimeProfileOverview.Image =
                    new Bitmap(this.Width, this.picSunClockTimeProfileOverview.Height);

                DrawCoordinateSystemBitmap((Bitmap)this.picSunClockTimeProfileOverview.Image, new Point(horizPadding, 40), hoursInPixels,
                                       heightInPixels);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Draws the overview of the combined time profile.
        /// </summary>
        public void DrawTimeProfileOverview()
        {
            // Any exception while building the overview leaves only the grid on screen and
            // disables the show-position button until a later redraw succeeds.
            this.validated = this.DrawTimeProfileBitmap();
            if (!this.validated)
            {
                this.DrawCoordinateSystem();
            }
            this.cmdShowPosition.Enabled = this.validated;
        }

        /// <summary>
        /// Draws into a new bitmap and assigns it to the picture box only after every layer
        /// succeeds, so a failure never shows a half-drawn image.
        /// </summary>
        private bool DrawTimeProfileBitmap()
        {
            // padding left
            int horizPadding = 100;
            int hourSpacing = this.Width - 40 - horizPadding;

            int hoursInPixels = (hourSpacing) / NumberOfHours - (hourSpacing) / NumberOfHours % 4; // rounding against 15 min

            int heightInPixels = 15;

            try
            {
                TimeProfileSunClockDefinition timeProfileSunClockDefinition = new TimeProfileSunClockDefinition((int)this.txtSunRiseOffset.Value, (int)this.txtSunSetOffset.Value, new GPSCoordinate(this.txtGPSCoordinate.Text), ((TimeZoneInfo)this.cboTimeZone.SelectedItem).Id);
                Bitmap bmp = new Bitmap(this.Width, this.picSunClockTimeProfileOverview.Height);

                // Layer order matters: the active-period bars go down first, the grid is drawn
                // over them, and the red sunrise and sunset marks go on top so they stay visible.
                DrawActivePeriod(bmp, new Point(horizPadding, 40), timeProfileSunClockDefinition, hoursInPixels);

                DrawCoordinateSystemBitmap(bmp, new Point(horizPadding, 40), hoursInPixels, heightInPixels);

                DrawSunSetSunRiseGraph(bmp, new Point(horizPadding, 40), timeProfileSunClockDefinition, hoursInPixels);

                this.picSunClockTimeProfileOverview.Image =
                    bmp;
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Draws 12 month rows from 13 horizontal lines, thick top and bottom and thin between,
        /// plus 96 quarter-hour verticals with every fourth one thick. Month names and hour labels
        /// every two hours are drawn in the current culture.
        /// </summary>
        private static void DrawCoordinateSystemBitmap(Bitmap bmp, Point startCoordinate, int hoursInPixels, int heightInPixels)
        {
            // thick pen
            Brush outsideBoxBrush = new SolidBrush(Color.DarkGray);
            SolidBrush brush = new SolidBrush(Color.Black);
            Pen thinPen = new Pen(outsideBoxBrush);
            Pen thickPen = new Pen(brush);

            using (Graphics gfx = Graphics.FromImage(bmp))
            {
                // Top and bottom borders span 24 * hoursInPixels pixels; with 24 pixels per hour
                // the grid is 576 wide starting at x = 100.
                gfx.DrawLine(thickPen, new Point(startCoordinate.X, startCoordinate.Y), new Point(NumberOfHours * hoursInPixels + startCoordinate.X, startCoordinate.Y));
                gfx.DrawLine(thickPen, new Point(startCoordinate.X, NumberOfMonths * heightInPixels + startCoordinate.Y), new Point(NumberOfHours * hoursInPixels + startCoordinate.X, NumberOfMonths * heightInPixels + startCoordinate.Y));

                gfx.SmoothingMode = SmoothingMode.AntiAlias;
                for (int i = 1; i <= NumberOfMonths - 1; i++)
                {
                    gfx.DrawLine(thinPen, new Point(startCoordinate.X, i * heightInPixels + startCoordinate.Y), new Point(NumberOfHours * hoursInPixels + startCoordinate.X, i * heightInPixels + startCoordinate.Y));
                }
                gfx.DrawLine(thickPen, startCoordinate, new Point(startCoordinate.X, NumberOfMonths * heightInPixels + startCoordinate.Y));

                // Draw Vertical lines
                gfx.SmoothingMode = SmoothingMode.AntiAlias;
                for (int i = 1; i <= NumberOfHours * 4; i++)
                {
                    if (i % 4 == 0)
                    {
                        // Thick
                        gfx.DrawLine(thickPen, new Point(i * hoursInPixels / 4 + startCoordinate.X, startCoordinate.Y), new Point(i * hoursInPixels / 4 + startCoordinate.X, NumberOfMonths * heightInPixels + startCoordinate.Y));
                    }
                    else
                    {
                        // Thin
                        gfx.DrawLine(thinPen, new Point(i * hoursInPixels / 4 + startCoordinate.X, startCoordinate.Y), new Point(i * hoursInPixels / 4 + startCoordinate.X, NumberOfMonths * heightInPixels + startCoordinate.Y));
                    }
                }

                // Draw texts
                gfx.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                // Month labels start from January of InitialDate's year and use the current
                // culture's full month names, drawn at x = 10 and vertically offset a quarter row
                // into each band.
                DateTime initialMonthDate = InitialDate;
                Font drawFont = new Font("Tahoma", 8);
                for (int i = 0; i < NumberOfMonths; i++)
                {
                    string locMonthName = initialMonthDate.ToString("MMMM", CultureInfo.CurrentCulture);
                    initialMonthDate = initialMonthDate.AddMonths(1);
                    gfx.DrawString(locMonthName, drawFont, new SolidBrush(Color.Black), new PointF(10, startCoordinate.Y + heightInPixels / 4 + i * heightInPixels), StringFormat.GenericDefault);
                }
                // A non-empty AM designator in the current culture switches hour labels from
                // 24-hour "HH:mm" to 12-hour "h tt".
                bool is12H = !String.IsNullOrEmpty(CultureInfo.CurrentCulture.DateTimeFormat.AMDesignator);

                gfx.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                DateTime currentDate = InitialDate;
                string textToPrint = currentDate.ToString("HH:mm", CultureInfo.CurrentCulture);
                if (is12H)
                    textToPrint = currentDate.ToString("h tt", CultureInfo.CurrentCulture);

                // The first label marks midnight; the -16 offset shifts text left so it sits
                // roughly over its grid line.
                gfx.DrawString(textToPrint, drawFont, new SolidBrush(Color.Black), new PointF(startCoordinate.X - 16, startCoordinate.Y - 18), StringFormat.GenericDefault);

                currentDate = InitialDate;
                // Twelve more labels at 2-hour steps, 2 through 24; the last one is midnight again
                // at the right edge of the grid.
                for (int i = 1; i < 13; i++)
                {
                    currentDate = currentDate.AddHours(2);
                    textToPrint = currentDate.ToString("HH:mm", CultureInfo.CurrentCulture);
                    if (is12H)
                        textToPrint = currentDate.ToString("h tt", CultureInfo.CurrentCulture);

                    drawFont = new Font("Tahoma", 8);
                    gfx.DrawString(textToPrint, drawFont, new SolidBrush(Color.Black), new PointF(startCoordinate.X - 16 + (i * hoursInPixels * 2), startCoordinate.Y - 18), StringFormat.GenericDefault);
                }
            }
        }

        /// <summary>
        /// Draws a short red tick, 3 pixels wide, at the sunrise and sunset positions of each of
        /// the 180 sampled days. Each day gets its own pixel row, rows 1 to 180 below the grid top,
        /// so every month band holds its 15 samples.
        /// </summary>
        private static void DrawSunSetSunRiseGraph(Bitmap bmp, Point startCoordinate, TimeProfileSunClockDefinition timeProfileSunClockDefinition, int hoursInPixels)
        {
            var sunSetForYear = GetSunSetForYear(timeProfileSunClockDefinition);
            // thick pen
            Pen redColor = new Pen(new SolidBrush(Color.Red));
            using (Graphics gfx = Graphics.FromImage(bmp))
            {
                int i = 0;
                foreach (Sunshine sunshine in sunSetForYear)
                {
                    i++;
                    // Hours scale to pixels directly; a sunrise of 6.5 with 24 pixels per hour
                    // lands 156 pixels right of the grid's left edge.
                    int srPos = (int)(sunshine.sunrise * hoursInPixels);
                    int ssPos = (int)(sunshine.sunset * hoursInPixels);
                    if ((sunshine.sunrise != -1) && (sunshine.sunset != -1))
                    {
                        // Mark Sunrise
                        gfx.DrawLine(redColor, new Point(startCoordinate.X + srPos - 1, startCoordinate.Y + i), new Point(startCoordinate.X + srPos + 1, startCoordinate.Y + i));
                        // Mark Sunset
                        gfx.DrawLine(redColor, new Point(startCoordinate.X + ssPos - 1, startCoordinate.Y + i), new Point(startCoordinate.X + ssPos + 1, startCoordinate.Y + i));
                    }
                }
            }
        }

        /// <summary>
        /// Samples 15 days per month at two-day steps starting on the 1st and fills 180 entries in
        /// month-major order. A step that would leave the month is not taken, so the last sample
        /// repeats. In a 28-day February, days 1..27 give 14 samples and day 27 is used twice.
        /// </summary>
        private static Sunshine[] GetSunSetForYear(TimeProfileSunClockDefinition timeProfileSunClockDefinition)
        {
            var sunshines = new Sunshine[15 * 12];

            DateTime currentMonthDate = InitialDate;
            for (int monthIndex = 0; monthIndex < NumberOfMonths; monthIndex++)
            {
                DateTime day = currentMonthDate;
                int monthNumber = currentMonthDate.Month;
                for (int dayIndex = 0; dayIndex < 15; dayIndex++)
                {
                    var sunshine = new Sunshine();
                    DateTime sunrise = TimeProfileSunClockEvaluator.CalculateSunriseSunsetWilliam(timeProfileSunClockDefinition.GPSCoordinate.Longitude, timeProfileSunClockDefinition.GPSCoordinate.Latitude, true /* sunrise */, day);
                    if ((sunrise == DateTime.MinValue) || (sunrise == DateTime.MaxValue))
                    {
                        sunshine.sunrise = -1;
                    }
                    else
                    {
                        // The calculated time is shifted by the profile time zone's UTC offset for
                        // that instant before it is turned into fractional hours.
                        sunshine.sunrise = GetTimeAsLong(sunrise + timeProfileSunClockDefinition.TimeZone.GetUtcOffset(sunrise));
                    }

                    DateTime sunset = TimeProfileSunClockEvaluator.CalculateSunriseSunsetWilliam(timeProfileSunClockDefinition.GPSCoordinate.Longitude, timeProfileSunClockDefinition.GPSCoordinate.Latitude, false /* sunset */, day);
                    if ((sunset == DateTime.MinValue) || (sunset == DateTime.MaxValue))
                    {
                        sunshine.sunset = -1;
                    }
                    else
                    {
                        sunshine.sunset = GetTimeAsLong(sunset + timeProfileSunClockDefinition.TimeZone.GetUtcOffset(sunrise));
                    }
                    int currentIndex = monthIndex * 15 + dayIndex;
                    sunshines[currentIndex] = sunshine;

                    if (day.AddDays(2).Month == monthNumber)
                    {
                        day = day.AddDays(2);
                    }
                }
                currentMonthDate = currentMonthDate.AddMonths(1);
            }
            return sunshines;
        }

        /// <summary>
        /// Converts a time of day to fractional hours, e.g. 18:45:30 becomes 18 + 0.75 + 0.00833 =
        /// 18.758. MinValue and MaxValue map to -1.
        /// </summary>
        private static double GetTimeAsLong(DateTime time)
        {
            if ((time == DateTime.MinValue) || (time == DateTime.MaxValue))
            {
                return -1;
            }
            double num = time.Hour;
            if (num >= 24)
            {
                num -= 24;
            }
            num += (time.Minute / 60.0);
            return num + (time.Second / 3600.0);
        }

        /// <summary>
        /// Draws one light-blue horizontal line per appointment on each sampled day's pixel row,
        /// from its start time to its end time, using the same day sampling as the sunrise and
        /// sunset marks so the rows line up.
        /// </summary>
        private static void DrawActivePeriod(Image image, Point startCoordinate, TimeProfileSunClockDefinition timeProfileSunClockDefinition, int HoursInPixels)
        {
            var graphicsAppointmentsForYear = GetGraphicsAppointmentsForYear(timeProfileSunClockDefinition);
            int x = 0;
            using (Graphics gfx = Graphics.FromImage(image))
            {
                foreach (TimeProfileAppointmentDay timeProfileAppointmentDay2 in graphicsAppointmentsForYear)
                {
                    x++;
                    foreach (TimeProfileAppointment timeProfileAppointment in timeProfileAppointmentDay2.Appointments)
                    {
                        DateTime dateTime = timeProfileAppointment.EndDateTime;
                        // An appointment ending at midnight belongs to the next calendar day and
                        // would map to hour 0. Stepping back 1 ms keeps it at 23:59:59, about
                        // 23.9997 hours, so the bar runs to the right edge.
                        if (dateTime.Day != timeProfileAppointmentDay2.ActiveDate.Day)
                        {
                            dateTime = dateTime.AddMilliseconds(-1.0);
                        }
                        int srPos = (int)(GetTimeAsLong(timeProfileAppointment.StartDateTime) * HoursInPixels);
                        int ssPos = (int)(GetTimeAsLong(dateTime) * HoursInPixels);

                        var point1 = new Point(startCoordinate.X + srPos, startCoordinate.Y + x);
                        var point2 = new Point(startCoordinate.X + ssPos, startCoordinate.Y + x);

                        gfx.DrawLine(new Pen(Color.LightBlue), point1, point2);
                    }
                }
            }
        }

        /// <summary>
        /// Same two-day sampling as GetSunSetForYear, so entry i of both arrays describes the same
        /// date, but active periods come from the evaluator's appointments in the profile's time
        /// zone.
        /// </summary>
        private static TimeProfileAppointmentDay[] GetGraphicsAppointmentsForYear(TimeProfileSunClockDefinition timeProfileSunClockDefinition)
        {
            var timeProfileSunClockEvaluator = new TimeProfileSunClockEvaluator(timeProfileSunClockDefinition);
            var appointments = new TimeProfileAppointmentDay[15 * 12];

            DateTime currentMonthDate = InitialDate;
            for (int i = 0; i < NumberOfMonths; i++)
            {
                DateTime day = currentMonthDate;
                int monthNumber = currentMonthDate.Month;
                for (int j = 0; j < 15; j++)
                {
                    int currentIndex = i * 15 + j;
                    TimeProfileAppointmentDay result = timeProfileSunClockEvaluator.GetAppointments(day, timeProfileSunClockDefinition.TimeZone);

                    appointments[currentIndex] = result;

                    if (day.AddDays(2).Month == monthNumber)
                    {
                        day = day.AddDays(2);
                    }
                }
                currentMonthDate = currentMonthDate.AddMonths(1);
            }
            return appointments;
        }

        /// <summary>
        /// Unlike the sampled variants, this evaluates every day from January 1 to December 31 of
        /// InitialDate's year, giving 365 or 366 entries.
        /// </summary>
        private static TimeProfileAppointmentDay[] GetAllAppointmentsForYear(TimeProfileSunClockDefinition timeProfileSunClockDefinition)
        {
            var timeProfileSunClockEvaluator = new TimeProfileSunClockEvaluator(timeProfileSunClockDefinition);
            var appointments = new List<TimeProfileAppointmentDay>();

            for (DateTime day = InitialDate; day.Year == InitialDate.Year; day = day.AddDays(1))
            {
                TimeProfileAppointmentDay result = timeProfileSunClockEvaluator.GetAppointments(day, timeProfileSunClockDefinition.TimeZone);

                appointments.Add(result);
            }
            return appointments.ToArray();
        }

        /// <summary>
        /// Reads the definition back through TimeXml and opens a web map search for its latitude
        /// and longitude in a new process. The coordinates use the invariant culture so the decimal
        /// separator is always a dot.
        /// </summary>
        private void cmdShowPosition_Click(object sender, EventArgs e)
        {
            TimeProfileSunClockDefinition timeProfileSunClockDefinition = null;

            try
            {
                timeProfileSunClockDefinition = TimeProfileSunClockDefinition.FromXml(this.TimeXml);
            }
            catch (ArgumentException)
            {
                return;
            }

            if (timeProfileSunClockDefinition != null)
            {
                Process process = new Process();

                // Configure the process using the StartInfo properties.
                process.StartInfo.FileName = string.Format(CultureInfo.InvariantCulture, "http://maps.google.com/maps?q={0},{1}", timeProfileSunClockDefinition.GPSCoordinate.Latitude.ToString(CultureInfo.InvariantCulture), timeProfileSunClockDefinition.GPSCoordinate.Longitude.ToString(CultureInfo.InvariantCulture));
                process.Start();
            }
        }

        #endregion private and public methods

        #region private event handlers

        /// <summary>
        /// January 1 of the year current when the type was first used. It stays fixed for the
        /// process lifetime, so every month label and sample date belongs to that year.
        /// </summary>
        static readonly DateTime InitialDate = new DateTime(DateTime.Now.Year, 1, 1);

        /// <summary>
        /// The bitmap size and hour width are derived from Width, so every resize rebuilds the
        /// overview.
        /// </summary>
        private void UserControlSunClockTimeProfileInfo_SizeChanged(object sender, EventArgs e)
        {
            this.DrawTimeProfileOverview();
        }

        private void cboTimeZone_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnDataChangedEvent();
            this.DrawTimeProfileOverview();
        }

        /// <summary>
        /// Offset, time zone and coordinate handlers all notify first and then redraw, so listeners
        /// see the change before the picture updates.
        /// </summary>
        private void txtSunRiseOffset_ValueChanged(object sender, EventArgs e)
        {
            OnDataChangedEvent();
            this.DrawTimeProfileOverview();
        }

        private void txtSunSetOffset_ValueChanged(object sender, EventArgs e)
        {
            OnDataChangedEvent();
            this.DrawTimeProfileOverview();
        }

        private void txtGPSCoordinate_ValueChanged(object sender, EventArgs e)
        {
            OnDataChangedEvent();
            this.DrawTimeProfileOverview();
        }

        /// <summary>
        /// Records the starting name and description as the baseline for change detection and
        /// normalises TimeXml from the initial control values, all with notification suppressed.
        /// </summary>
        private void UserControlSunClockTimeProfileInfo_Load(object sender, EventArgs e)
        {
            surpressUpdateEvent = true;

            this.saveName = this.txtName.Text;
            this.saveDescription = this.txtDescription.Text;
            try
            {
                var timeProfileSunClockDefinition = new TimeProfileSunClockDefinition((int)this.txtSunRiseOffset.Value, (int)this.txtSunSetOffset.Value, new GPSCoordinate(this.txtGPSCoordinate.Text), ((TimeZoneInfo)this.cboTimeZone.SelectedItem).Id);
                this.TimeXml = timeProfileSunClockDefinition.ToXml();
            }
            catch (FormatException)
            {
            }
            catch (ArgumentException)
            {
            }
            catch (InvalidCastException)
            {
            }

            surpressUpdateEvent = false;
        }

        /// <summary>
        /// Adds the sun clock profile info to the report table.
        /// </summary>
        /// <param name="sunClockProfile">The sun clock profile.</param>
        /// <param name="sunClockProfileTable">The sun clock profile table.</param>
        public static void AddSunClockProfileToTable(SunClockTimeProfile sunClockProfile, KeyValueSectionsTable sunClockProfileTable)
        {
            if (sunClockProfile == null)
            {
                throw new ArgumentNullException("sunClockProfile");
            }
            if (sunClockProfileTable == null)
            {
                throw new ArgumentNullException("sunClockProfileTable");
            }

            // General information
            sunClockProfileTable.AddSection(sunClockProfile.Name);
            sunClockProfileTable.AddRow(ConfigReportResources.DescriptionProperty,
                                        sunClockProfile.Description);

            // Time Profile specific
            TimeProfileSunClockDefinition timeProfileSunClockDefinition = TimeProfileSunClockDefinition.FromXml(sunClockProfile.DefinitionXml);
            sunClockProfileTable.AddRow(ConfigReportResources.TimeProfileCoordinates,
                                        timeProfileSunClockDefinition.GPSCoordinate.DisplayName);
            sunClockProfileTable.AddRow(ConfigReportResources.TimeProfileTimeZone,
                                        timeProfileSunClockDefinition.TimeZone.DisplayName);
            sunClockProfileTable.AddRow(ConfigReportResources.TimeProfileSunriseOffset,
                                        string.Format(NumberFormatInfo.InvariantInfo, ConfigReportResources.MinutesUnit, timeProfileSunClockDefinition.SunRiseOffset));
            sunClockProfileTable.AddRow(ConfigReportResources.TimeProfileSunsetOffset,
                                        string.Format(NumberFormatInfo.InvariantInfo, ConfigReportResources.MinutesUnit, timeProfileSunClockDefinition.SunSetOffset));
        }

        /// <summary>
        /// Lists every appointment of the year in the rich text box as "DD/MM: Sunrise at hh:mm:ss,
        /// Sunset at hh:mm:ss, Length hh:mm:ss". The box is cleared first, so a swallowed exception
        /// can leave it empty or partly filled.
        /// </summary>
        private void btnAppointments_Click(object sender, EventArgs e)
        {
            try
            {
                var timeProfileSunClockDefinition = new TimeProfileSunClockDefinition((int)this.txtSunRiseOffset.Value, (int)this.txtSunSetOffset.Value, new GPSCoordinate(this.txtGPSCoordinate.Text), ((TimeZoneInfo)this.cboTimeZone.SelectedItem).Id);
                TimeProfileAppointmentDay[] appointments = GetAllAppointmentsForYear(timeProfileSunClockDefinition);
                this.rtbAppointments.Clear();
                foreach (TimeProfileAppointmentDay appointment in appointments)
                {
                    foreach (TimeProfileAppointment profile in appointment.Appointments)
                    {
                        // Length is shown from the TimeSpan's Hours, Minutes and Seconds
                        // components, each padded to two digits.
                        TimeSpan lengthTimeSpan = profile.EndDateTime - profile.StartDateTime;
                        string lineText = string.Format(
                            CultureInfo.CurrentCulture,
                            "{0}/{1}: Sunrise at {2}:{3}:{4}, Sunset at {5}:{6}:{7}, Length {8}:{9}:{10}{11}",
                            appointment.ActiveDate.Day.ToString("D2", CultureInfo.CurrentCulture),
                            appointment.ActiveDate.Month.ToString("D2", CultureInfo.CurrentCulture),
                            profile.StartDateTime.Hour.ToString("D2", CultureInfo.CurrentCulture),
                            profile.StartDateTime.Minute.ToString("D2", CultureInfo.CurrentCulture),
                            profile.StartDateTime.Second.ToString("D2", CultureInfo.CurrentCulture),
                            profile.EndDateTime.Hour.ToString("D2", CultureInfo.CurrentCulture),
                            profile.EndDateTime.Minute.ToString("D2", CultureInfo.CurrentCulture),
                            profile.EndDateTime.Second.ToString("D2", CultureInfo.CurrentCulture),
                            lengthTimeSpan.Hours.ToString("D2", CultureInfo.CurrentCulture),
                            lengthTimeSpan.Minutes.ToString("D2", CultureInfo.CurrentCulture),
                            lengthTimeSpan.Seconds.ToString("D2", CultureInfo.CurrentCulture),
                            Environment.NewLine);

                        this.rtbAppointments.AppendText(lineText);
                    }
                }
            }
            catch (ArgumentNullException)
            {
            }
            catch (ArgumentOutOfRangeException)
            {
            }
            catch (ArgumentException)
            {
            }
            catch (FormatException)
            {
            }
            catch (InvalidCastException)
            {
            }
        }

        #endregion private event handlers

        #region Autogenerated code

        private System.ComponentModel.IContainer components;
        private Infragistics.Win.Misc.UltraLabel lblTimeZone;
        private Infragistics.Win.Misc.UltraLabel lblMinutes2;
        private Infragistics.Win.Misc.UltraLabel lblMinutes;
        /// <summary>
        /// Both offset editors are nullable numeric editors whose range, -120 to 120 minutes, is
        /// set in InitializeComponent.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor txtSunSetOffset;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor txtSunRiseOffset;
        private Infragistics.Win.Misc.UltraLabel lblSunSetOffset;
        private Infragistics.Win.Misc.UltraLabel lblSunRiseOffset;
        private Infragistics.Win.Misc.UltraLabel lblGPSCoordinateExample;
        private Infragistics.Win.Misc.UltraButton cmdShowPosition;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtGPSCoordinate;
        private Infragistics.Win.Misc.UltraLabel lblGPSCoordinate;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtDescription;
        private Infragistics.Win.Misc.UltraLabel lblDescription;
        private Infragistics.Win.Misc.UltraLabel lblName;
        private System.Windows.Forms.ComboBox cboTimeZone;
        private System.Windows.Forms.PictureBox picSunClockTimeProfileOverview;
        private System.Windows.Forms.PictureBox pictureBox1;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.Misc.UltraLabel lblSunRiseSunSet;
        private Infragistics.Win.Misc.UltraLabel lblProfileActive;
        private System.Windows.Forms.PictureBox pictureBox2;
        /// <summary>
        /// The name box, appointments button and text box are internal rather than private, so code
        /// elsewhere in the assembly can reach them.
        /// </summary>
        internal Infragistics.Win.UltraWinEditors.UltraTextEditor txtName;
        internal Infragistics.Win.Misc.UltraButton btnAppointments;
        internal System.Windows.Forms.RichTextBox rtbAppointments;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes only designer-created components held in the container; the overview
            // bitmaps assigned to the picture box are not released here.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlSunClockTimeProfileInfo));
            this.lblTimeZone = new Infragistics.Win.Misc.UltraLabel();
            this.lblMinutes2 = new Infragistics.Win.Misc.UltraLabel();
            this.lblMinutes = new Infragistics.Win.Misc.UltraLabel();
            this.txtSunSetOffset = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.txtSunRiseOffset = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblSunSetOffset = new Infragistics.Win.Misc.UltraLabel();
            this.lblSunRiseOffset = new Infragistics.Win.Misc.UltraLabel();
            this.lblGPSCoordinateExample = new Infragistics.Win.Misc.UltraLabel();
            this.cmdShowPosition = new Infragistics.Win.Misc.UltraButton();
            this.txtGPSCoordinate = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblGPSCoordinate = new Infragistics.Win.Misc.UltraLabel();
            this.txtDescription = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblDescription = new Infragistics.Win.Misc.UltraLabel();
            this.txtName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblName = new Infragistics.Win.Misc.UltraLabel();
            this.cboTimeZone = new System.Windows.Forms.ComboBox();
            this.picSunClockTimeProfileOverview = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.lblSunRiseSunSet = new Infragistics.Win.Misc.UltraLabel();
            this.lblProfileActive = new Infragistics.Win.Misc.UltraLabel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.btnAppointments = new Infragistics.Win.Misc.UltraButton();
            this.rtbAppointments = new System.Windows.Forms.RichTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.txtSunSetOffset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSunRiseOffset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtGPSCoordinate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSunClockTimeProfileOverview)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // lblTimeZone
            // 
            resources.ApplyResources(this.lblTimeZone, "lblTimeZone");
            this.lblTimeZone.Name = "lblTimeZone";
            // 
            // lblMinutes2
            // 
            resources.ApplyResources(this.lblMinutes2, "lblMinutes2");
            this.lblMinutes2.Name = "lblMinutes2";
            // 
            // lblMinutes
            // 
            resources.ApplyResources(this.lblMinutes, "lblMinutes");
            this.lblMinutes.Name = "lblMinutes";
            // 
            // txtSunSetOffset
            // 
            resources.ApplyResources(this.txtSunSetOffset, "txtSunSetOffset");
            this.txtSunSetOffset.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.Raw;
            this.txtSunSetOffset.MaxValue = 120;
            this.txtSunSetOffset.MinValue = -120;
            this.txtSunSetOffset.Name = "txtSunSetOffset";
            this.txtSunSetOffset.Nullable = true;
            this.txtSunSetOffset.PromptChar = ' ';
            this.txtSunSetOffset.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.txtSunSetOffset.ValueChanged += new System.EventHandler(this.txtSunSetOffset_ValueChanged);
            // 
            // txtSunRiseOffset
            // 
            resources.ApplyResources(this.txtSunRiseOffset, "txtSunRiseOffset");
            this.txtSunRiseOffset.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.Raw;
            this.txtSunRiseOffset.MaxValue = 120;
            this.txtSunRiseOffset.MinValue = -120;
            this.txtSunRiseOffset.Name = "txtSunRiseOffset";
            this.txtSunRiseOffset.Nullable = true;
            this.txtSunRiseOffset.PromptChar = ' ';
            this.txtSunRiseOffset.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.txtSunRiseOffset.ValueChanged += new System.EventHandler(this.txtSunRiseOffset_ValueChanged);
            // 
            // lblSunSetOffset
            // 
            resources.ApplyResources(this.lblSunSetOffset, "lblSunSetOffset");
            this.lblSunSetOffset.Name = "lblSunSetOffset";
            // 
            // lblSunRiseOffset
            // 
            resources.ApplyResources(this.lblSunRiseOffset, "lblSunRiseOffset");
            this.lblSunRiseOffset.Name = "lblSunRiseOffset";
            // 
            // lblGPSCoordinateExample
            // 
            resources.ApplyResources(this.lblGPSCoordinateExample, "lblGPSCoordinateExample");
            this.lblGPSCoordinateExample.Name = "lblGPSCoordinateExample";
            // 
            // cmdShowPosition
            // 
            resources.ApplyResources(this.cmdShowPosition, "cmdShowPosition");
            this.cmdShowPosition.Name = "cmdShowPosition";
            this.cmdShowPosition.Click += new System.EventHandler(this.cmdShowPosition_Click);
            // 
            // txtGPSCoordinate
            // 
            resources.ApplyResources(this.txtGPSCoordinate, "txtGPSCoordinate");
            this.txtGPSCoordinate.MaxLength = 256;
            this.txtGPSCoordinate.Name = "txtGPSCoordinate";
            this.txtGPSCoordinate.ValueChanged += new System.EventHandler(this.txtGPSCoordinate_ValueChanged);
            // 
            // lblGPSCoordinate
            // 
            resources.ApplyResources(this.lblGPSCoordinate, "lblGPSCoordinate");
            this.lblGPSCoordinate.Name = "lblGPSCoordinate";
            // 
            // txtDescription
            // 
            this.txtDescription.AcceptsReturn = true;
            resources.ApplyResources(this.txtDescription, "txtDescription");
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Scrollbars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDescription.ValueChanged += new System.EventHandler(this.txtCommon_ValueChanged);
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.MaxLength = 256;
            this.txtName.Name = "txtName";
            this.txtName.ValueChanged += new System.EventHandler(this.txtCommon_ValueChanged);
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // cboTimeZone
            // 
            resources.ApplyResources(this.cboTimeZone, "cboTimeZone");
            this.cboTimeZone.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboTimeZone.FormattingEnabled = true;
            this.cboTimeZone.Name = "cboTimeZone";
            this.cboTimeZone.SelectedIndexChanged += new System.EventHandler(this.cboTimeZone_SelectedIndexChanged);
            // 
            // picSunClockTimeProfileOverview
            // 
            resources.ApplyResources(this.picSunClockTimeProfileOverview, "picSunClockTimeProfileOverview");
            this.picSunClockTimeProfileOverview.Name = "picSunClockTimeProfileOverview";
            this.picSunClockTimeProfileOverview.TabStop = false;
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // ultraLabel1
            // 
            resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
            this.ultraLabel1.Name = "ultraLabel1";
            // 
            // lblSunRiseSunSet
            // 
            resources.ApplyResources(this.lblSunRiseSunSet, "lblSunRiseSunSet");
            this.lblSunRiseSunSet.Name = "lblSunRiseSunSet";
            // 
            // lblProfileActive
            // 
            resources.ApplyResources(this.lblProfileActive, "lblProfileActive");
            this.lblProfileActive.Name = "lblProfileActive";
            // 
            // pictureBox2
            // 
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // btnAppointments
            // 
            resources.ApplyResources(this.btnAppointments, "btnAppointments");
            this.btnAppointments.Name = "btnAppointments";
            this.btnAppointments.Click += new System.EventHandler(this.btnAppointments_Click);
            // 
            // rtbAppointments
            // 
            resources.ApplyResources(this.rtbAppointments, "rtbAppointments");
            this.rtbAppointments.Name = "rtbAppointments";
            // 
            // UserControlSunClockTimeProfileInfo
            // 
            this.Controls.Add(this.rtbAppointments);
            this.Controls.Add(this.btnAppointments);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.lblProfileActive);
            this.Controls.Add(this.lblSunRiseSunSet);
            this.Controls.Add(this.ultraLabel1);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.picSunClockTimeProfileOverview);
            this.Controls.Add(this.cboTimeZone);
            this.Controls.Add(this.lblTimeZone);
            this.Controls.Add(this.lblMinutes2);
            this.Controls.Add(this.lblMinutes);
            this.Controls.Add(this.txtSunSetOffset);
            this.Controls.Add(this.txtSunRiseOffset);
            this.Controls.Add(this.lblSunSetOffset);
            this.Controls.Add(this.lblSunRiseOffset);
            this.Controls.Add(this.lblGPSCoordinateExample);
            this.Controls.Add(this.cmdShowPosition);
            this.Controls.Add(this.txtGPSCoordinate);
            this.Controls.Add(this.lblGPSCoordinate);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Name = "UserControlSunClockTimeProfileInfo";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.UserControlSunClockTimeProfileInfo_Load);
            this.SizeChanged += new System.EventHandler(this.UserControlSunClockTimeProfileInfo_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.txtSunSetOffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSunRiseOffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtGPSCoordinate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSunClockTimeProfileOverview)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion Autogenerated code
    }
}
