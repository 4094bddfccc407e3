using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using VideoOS.Common.Integration;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Base Class for *RecurrenceTypeControl classed.
    /// </summary>
    public class RecurrenceTypeControl : UserControl
    {
        private IContainer components;

        /// <summary>
        /// Creates an instance of RecurrenceTypeControl.
        /// </summary>
        public RecurrenceTypeControl()
        {
            // The base control has no inputs. LoadData and SaveData do nothing unless a derived
            // control overrides them.
            InitializeComponent();
        }

        /// <summary>
        /// This event fires whenever you change any data
        /// on the screen that affects the description of the changes.
        /// </summary>
        public event EventHandler<EventArgs>  DescriptionChanged;

        /// <summary>
        /// Gets the description of the recurrence type.
        /// </summary>
        public virtual string  Description
        {
            get
            {
                // Derived controls override this. The null default becomes empty text when
                // ScheduleControl concatenates it into the summary.
                return null;
            }
        }

        #region Event Raisers

        /// <summary>
        /// Fires the DescriptionChanged event.
        /// </summary>
        /// <param name="e">Event Data.</param>
        protected virtual void OnDescriptionChanged(EventArgs e)
        {
            // Derived controls call this after any change that alters Description. Nothing is
            // raised when there are no subscribers.
            if (DescriptionChanged != null)
            {
                DescriptionChanged(this,e);
            }
        }

        #endregion

        /// <summary>
        /// Load data to the control.
        /// </summary>
        /// <param name="scheduleData">Schedule data to load.</param>
        /// <remarks>The data must of the correct recurrence type as each of the derived classeses requires different parameters</remarks>
        /// <exception cref="ArgumentException">This exception is thrown when an invalid data set is causing an issue.</exception>
        public virtual void LoadData(ScheduleData scheduleData)
        {

        }

        /// <summary>
        /// Loads the data from the user interface.
        /// </summary>
        /// <param name="scheduleData">Schedule data to save.</param>
        /// <exception cref="ArgumentException">This exception is thrown when an invalid data set is causing an issue.</exception>
        public virtual void SaveData(ScheduleData scheduleData)
        {
        }

        /// <summary>
        ///   Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer Code
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecurrenceTypeControl));
            this.SuspendLayout();
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "RecurrenceTypeControl";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
