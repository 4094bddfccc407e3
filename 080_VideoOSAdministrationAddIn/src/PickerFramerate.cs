/*
 * Picks a frame rate within the minimum and maximum given at construction. The value is stored as
 * an invariant-culture number string, so it does not depend on the user's regional decimal
 * separator.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.Administration.AddIn
{
    public class PickerFramerate : IPicker
    {
        private double _min;
        private double _max;

        /// <summary>
        /// min and max are only handed to the dialog; this class does no range check of its own.
        /// </summary>
        public PickerFramerate(double min, double max)
        {
            _min = min;
            _max = max;
        }

        public string GetChoice(string selection)
        {
            using (DialogFramerate dialogFramerate = new DialogFramerate())
            {
                dialogFramerate.FramerateMin = _min;
                dialogFramerate.FramerateMax = _max;
                if (!string.IsNullOrEmpty(selection))
                {
                    dialogFramerate.Framerate = Convert.ToDouble(selection, CultureInfo.InvariantCulture);
                }
                else
                {
                    // An empty selection starts the dialog at 1.0.
                    dialogFramerate.Framerate = 1.0;
                }
                if (dialogFramerate.ShowDialog() == DialogResult.OK)
                {
                    // Cancel leaves the incoming selection unchanged.
                    selection = Convert.ToString(dialogFramerate.Framerate, CultureInfo.InvariantCulture);
                }
            }

            return selection;
        }

        public string GetDisplayString(string selection)
        {
            double framerate = Convert.ToDouble(selection, CultureInfo.InvariantCulture);
            // Parsing and reformatting normalizes the text, so "2.50" becomes 2.5 and then "2.5"
            // before it is inserted into the Framerate resource format.
            string framerateString = Convert.ToString(framerate, CultureInfo.InvariantCulture);

            return string.Format(CultureInfo.InvariantCulture, VideoOS.Administration.AddIn.Properties.Pickers.Framerate, framerateString);
        }

        public bool ValidateSelectionExists(string selection)
        {
            // Any frame rate counts as existing.
            return true;
        }
    }
}
