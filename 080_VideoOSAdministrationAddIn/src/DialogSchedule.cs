using System.Drawing;
using System.Windows.Forms;
using VideoOS.Administration.Controls;
using VideoOS.Common.Integration;

namespace VideoOS.Administration.AddIn.RecorderAddIn.MediaStorage
{
    /// <summary>
    /// Edits a recurring schedule (an archive's, the recurring time rule picker's) in 260's schedule
    /// control under the caller's title and header text. OK is refused while the control cannot save
    /// the schedule (it tells why); ReadSchedule then gives the schedule saved.
    /// </summary>
    public class DialogSchedule : DialogPickerBase
    {
        private readonly ScheduleControl scheduleControl = new ScheduleControl { Dock = DockStyle.Fill };
        private ScheduleData schedule = new ScheduleData();

        public DialogSchedule(string helpTopic, string title, string headerText)
        {
            this.helpTopic = helpTopic;
            Text = title;
            Panel panel = new Panel();
            panel.Controls.Add(scheduleControl);
            panel.Controls.Add(new Label { Text = headerText, Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(4) });
            SetContent(panel, new Size(560, 560));
            FormClosing += (s, e) =>
            {
                if (DialogResult != DialogResult.OK)
                    return;
                ScheduleData saved = new ScheduleData();
                e.Cancel = !scheduleControl.SaveData(saved);
                if (!e.Cancel)
                    schedule = saved;
            };
        }

        public void LoadSchedule(ScheduleData scheduleData)
        {
            schedule = scheduleData;
            scheduleControl.LoadData(scheduleData);
        }

        public ScheduleData ReadSchedule()
        {
            return schedule;
        }

        public string ScheduleDescription
        {
            get { return scheduleControl.Description.Trim(); }
        }
    }
}
