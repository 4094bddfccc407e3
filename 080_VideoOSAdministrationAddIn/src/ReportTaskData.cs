using VideoOS.Common.Controls.Reporting;
using System.Globalization;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Contains the data for a report which is used by all Tasks.
    /// Instances of class contain the data to be shared for all tasks.
    /// The hardware report can have sub-reports which contain the same report like the HardwareReport.
    /// </summary>
    public class ReportTaskData
    {
        #region Properties

        /// <summary>
        /// A single instance of this data is shared by all tasks of a report, so its properties can
        /// be set only through the constructor.
        /// </summary>
        public ConfigurationReport Report { get; private set; }

        public CultureInfo Culture { get; private set; }

        public CultureInfo UICulture { get; private set; }

        public string Name { get; private set; }

        #endregion

        #region Contructor

        public ReportTaskData(ConfigurationReport report, CultureInfo culture, CultureInfo uiCulture, string name)
        {
            this.Report = report;
            this.Culture = culture;
            this.UICulture = uiCulture;
            this.Name = name;
        }

        #endregion
    }
}
