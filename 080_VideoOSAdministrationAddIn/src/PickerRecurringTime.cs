/*
 * Lets the user pick a recurring schedule in a dialog and passes it around as an XML string.
 * GetChoice loads any existing XML into the dialog and returns the edited schedule as XML.
 * GetDisplayString loads the XML into a dialog that is never shown, only to read its text
 * description.
 */
using System.Text;
using System.Windows.Forms;
using System.Xml;
using VideoOS.Administration.AddIn.RecorderAddIn.MediaStorage;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.Administration.AddIn
{
    public class PickerRecurringTime : IPicker
    {
        private const string HelpTopicId = "DialogRecurrenceSchedule";

        public string GetChoice(string selection)
        {
            using (var f = new DialogSchedule(HelpTopicId, Pickers.PickerScheduleDialogTitle, Pickers.PickerScheduleDialogHeaderText))
            {
                // A blank selection opens the dialog with its default schedule instead of parsing.
                if (!string.IsNullOrWhiteSpace(selection))
                {
                    var schedule = ScheduleData.FromXml(selection);
                    f.LoadSchedule(schedule);
                }

                if (f.ShowDialog() == DialogResult.OK)
                {
                    var schedule = f.ReadSchedule();
                    var sb = new StringBuilder();
                    // The XML is written without a declaration and with a "Schedule" root element.
                    using (XmlWriter w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
                    {
                        schedule.ToXml(w, "Schedule");
                    }

                    return sb.ToString();
                }
            }

            // On Cancel or any other result, the previous selection comes back unchanged.
            return selection;
        }

        public string GetDisplayString(string selection)
        {
            using (var f = new DialogSchedule(HelpTopicId, Pickers.PickerScheduleDialogTitle, Pickers.PickerScheduleDialogHeaderText))
            {
                var schedule = ScheduleData.FromXml(selection);
                f.LoadSchedule(schedule);

                return f.ScheduleDescription;
            }
        }

        public bool ValidateSelectionExists(string selection)
        {
            // Every selection is reported as existing; nothing is checked.
            return true;
        }
    }
}
