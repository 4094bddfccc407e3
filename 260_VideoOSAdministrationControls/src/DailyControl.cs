using System;
using Infragistics.Win.Misc;
using VideoOS.Common.Integration;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Control for daily tasks
    /// </summary>
    public partial class DailyControl : RecurrenceTypeControl
    {
        #region Initialization

        /// <summary>
        /// Instantiates a new instance of the <see cref="DailyControl"/>.
        /// </summary>
        public DailyControl()
        {
            InitializeComponent();

            // Repeats the designer minimum so the lower bound of 1 holds in code; an interval of
            // zero days would not be a usable repeat.
            this.daysNumber.Minimum = 1;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        public override string Description
        {
            get
            {
                // A count of 1 uses its own wording instead of the formatted text, so the summary
                // never reads as "every 1 days".
                if (daysNumber.Value == 1)
                {
                    return Properties.Forms.RecurringEveryDay;
                }
                else
                {
                    return string.Format(Properties.Forms.RecurringDaily,
                                          daysNumber.Value);
                }
            }
        }
        #endregion

        #region RecurrenceTypeControl implementation

        /// <summary>
        /// Loads schedule data
        /// </summary>
        public override void LoadData(ScheduleData scheduleData)
        {
            if (scheduleData == null)
            {
                throw new ArgumentNullException("scheduleData");
            }

            // NumericUpDown throws ArgumentOutOfRangeException when the value is below Minimum, so
            // a stored interval of zero or less fails here.
            this.daysNumber.Value = scheduleData.FrequencyInterval;
        }

        /// <summary>
        /// Saves schedule data
        /// </summary>
        public override void SaveData(ScheduleData scheduleData)
        {
            if (scheduleData == null)
            {
                throw new ArgumentNullException("scheduleData");
            }

            scheduleData.FrequencyType = FrequencyType.Daily;
            // The control holds whole numbers, so the conversion loses nothing; a value of 3 is
            // saved as an interval of 3 days.
            scheduleData.FrequencyInterval = Convert.ToInt32(this.daysNumber.Value);
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return Properties.Forms.Daily;
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// Handles change of <see cref="daysNumber"/> value 
        /// (call <see cref="DescriptionChanged"/>) event.
        /// </summary>
        /// <param name="sender"><paramref name="daysNumber"/></param>
        /// <param name="e">Empty <see cref="EventArgs"/></param>
        private void OnDaysNumberValueChanged(object sender, System.EventArgs e)
        {
            // Any change to the count changes the summary, so listeners are told to read
            // Description again.
            OnDescriptionChanged(System.EventArgs.Empty);
        }
        #endregion
    }
}
