/*
 * Holds four per-view-item display switches for the alarm preview and builds its view and
 * properties controls. Each switch is stored as a string property of the view item. The getter
 * parses it and falls back to true when it is missing or not a valid boolean. The setter writes
 * bool.ToString and saves at once. Both generated controls get a new view model on each call. The
 * properties view model receives this manager, which is how its edits reach the switches.
 */
using VideoOS.Platform.Client;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmPreView
{
    public class AlarmPreviewItemManager : ViewItemManager
    {
        private const string ShowDuplicatesPropName = "ShowDuplicates";

        private const string ShowOverlayPropName = "ShowOverlay";

        private const string ShowSourcePropName = "ShowSource";

        private const string ShowRelatedPropName = "ShowRelated";

        public AlarmPreviewItemManager() : base("AlarmPreviewItemManager")
        {
        }

        public bool ShowDuplicates
        {
            get
            {
                // A property that was never set fails to parse, so a new view item shows
                // duplicates by default. The same fallback applies to the other three switches.
                if (bool.TryParse(GetProperty(ShowDuplicatesPropName), out var value)) 
                    return value;

                return true;
            }
            set
            {
                var strValue = value.ToString();
                SetProperty(ShowDuplicatesPropName, strValue);
                // Saving inside the setter persists each change immediately, so callers need no
                // separate save step.
                SaveProperties();
            }
        }

        public bool ShowOverlay
        {
            get
            {
                if (bool.TryParse(GetProperty(ShowOverlayPropName), out var value))
                    return value;

                return true;
            }
            set
            {
                var strValue = value.ToString();
                SetProperty(ShowOverlayPropName, strValue);
                SaveProperties();
            }
        }

        public bool ShowSource
        {
            get
            {
                if (bool.TryParse(GetProperty(ShowSourcePropName), out var value))
                    return value;

                return true;
            }
            set
            {
                var strValue = value.ToString();
                SetProperty(ShowSourcePropName, strValue);
                SaveProperties();
            }
        }

        public bool ShowRelated
        {
            get
            {
                if (bool.TryParse(GetProperty(ShowRelatedPropName), out var value))
                    return value;

                return true;
            }
            set
            {
                var strValue = value.ToString();
                SetProperty(ShowRelatedPropName, strValue);
                SaveProperties();
            }
        }

        public override ViewItemWpfUserControl GenerateViewItemWpfUserControl()
        {
            // The view receives this manager together with a new, separate view model each time a
            // control is generated.
            return new AlarmPreviewItemView(this) { DataContext = new AlarmPreViewItemViewModel() };
        }

        public override PropertiesWpfUserControl GeneratePropertiesWpfUserControl()
        {
            var control = new PropertiesWpfUserControl();
            control.Content = new AlarmPreviewPropertiesView { DataContext = new AlarmPreviewPropertiesViewModel(this) };
            return control;
        }
    }
}
