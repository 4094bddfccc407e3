/*
 * Keeps four on/off display settings for an alarm preview view item, storing each as a string
 * property through the base ViewItemManager. It also builds the item's live control and its setup
 * control, passing itself to both so they share these settings. Each getter parses the stored
 * string and returns true when the value is absent or not a valid boolean. Each setter writes the
 * value back and saves the properties at once, so a toggle in the setup control is kept without a
 * separate save step.
 */
using VideoOS.Platform.Util;
using VideoOS.Platform.Client;
using System.Windows.Forms;
using VideoOS.Platform;
using VideoOS.Common.SearchAgents;
using VideoOS.Platform.Live;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmPreView
{
    public class AlarmPreViewItemManager : ViewItemManager
    {
        #region fields
        /// <summary>
        /// Property keys for the four settings. Changing a key string leaves values saved under the
        /// old key unread, so the matching getter falls back to true.
        /// </summary>
        private string SHOWDUPLICATES = "ShowDuplicates";
        private string SHOWOVERLAY = "ShowOverlay";
        private string SHOWSOURCE = "ShowSource";
        private string SHOWRELATED = "ShowRelated";
        #endregion

        #region constructors/destructors

        public AlarmPreViewItemManager()
            : base("AlarmPreViewItemManager")
        {
        }

        #endregion # constructors/destructors

        #region override
        /// <summary>
        /// liveView
        /// </summary>
        /// <returns></returns>
        public override ViewItemUserControl GenerateViewItemUserControl()
        {
            return new AlarmPreViewItemUserControl(this);
        }

        /// <summary>
        /// Return PropertiesUserControl as a Setup Wizard.
        /// </summary>
        /// <returns>PropertiesUserControl.</returns>
        public override PropertiesUserControl GeneratePropertiesUserControl()
        {
            return new AlarmPreViewPropertiesUserControl(this);
        }



        #endregion # override

        #region properties

        /// <summary>
        /// Each read calls GenerateViewItemUserControl and so returns a newly built control, not
        /// one already on screen.
        /// </summary>
        public AlarmPreViewItemUserControl AlarmPreViewViewItemUserControl
        {
            get
            {
                return (AlarmPreViewItemUserControl)GenerateViewItemUserControl();
            }
        }

        public AlarmPreViewPropertiesUserControl AlarmPreViewPropertiesUserControl
        {
            get
            {
                return (AlarmPreViewPropertiesUserControl)GeneratePropertiesUserControl();
            }
        }

        public bool ShowDuplicates
        {
            get
            {
                bool setting;
                // Parsing ignores case: a stored "False" or "false" yields false, while an unset
                // or unparsable value such as "no" yields the default true.
                if (bool.TryParse(GetProperty(SHOWDUPLICATES), out setting))
                {
                    return setting;
                }
                return true;
            }
            set
            {
                // bool.ToString produces "True" or "False", which the getter's TryParse reads
                // back.
                string s = value.ToString();
                SetProperty(SHOWDUPLICATES, s);
                // Saving on every set means each checkbox change in the setup control is written
                // immediately.
                SaveProperties();
            }
        }

        public bool ShowOverlay
        {
            get
            {
                bool setting;
                if (bool.TryParse(GetProperty(SHOWOVERLAY), out setting))
                {
                    return setting;
                }
                return true;
            }
            set
            {
                string s = value.ToString();
                SetProperty(SHOWOVERLAY, s);
                SaveProperties();
            }
        }

        public bool ShowSource
        {
            get
            {
                bool setting;
                if (bool.TryParse(GetProperty(SHOWSOURCE), out setting))
                {
                    return setting;
                }
                return true;
            }
            set
            {
                string s = value.ToString();
                SetProperty(SHOWSOURCE, s);
                SaveProperties();
            }
        }

        public bool ShowRelated
        {
            get
            {
                bool setting;
                if (bool.TryParse(GetProperty(SHOWRELATED), out setting))
                {
                    return setting;
                }
                return true;
            }
            set
            {
                string s = value.ToString();
                SetProperty(SHOWRELATED, s);
                SaveProperties();
            }
        }

        #endregion # properties
    }
}
