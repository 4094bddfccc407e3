using Infragistics.Win.UltraWinSchedule;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// This class disables accessibility support on the Ultra Calendar so that screen reading programs can be used 
    /// with the Config Client, unfortunately, they can only work well with the features disabled.
    /// 
    /// This programming paradigm was suggested by Infragistics after no other workarounds could be found to
    /// get our product to correctly work with screen reading programs (Windows Eyes and JAWS).
    /// </summary>
    public class UltraMonthViewSingleWithoutAccessibility : UltraMonthViewSingle
    {
        /// <summary>
        /// This is the method which disables accessibility support, by returning null.
        /// </summary>
        /// <returns>A null object that will disable accessibility</returns>
        protected override System.Windows.Forms.AccessibleObject CreateAccessibilityInstance()
        {
            // Returning null means no accessible object is created for this view. The dialog's own
            // comments explain this as the only setup under which screen-reading programs worked
            // well with the calendar.
            return null;
        }
    }

    /// <summary>
    /// This class disables accessibility support on the Ultra Calendar so that screen reading programs can be used 
    /// with the Config Client, unfortunately, they can only work well with the features disabled.
    /// 
    /// This programming paradigm was suggested by Infragistics after no other workarounds could be found to
    /// get our product to correctly work with screen reading programs (Windows Eyes and JAWS).
    /// </summary>
    public class UltraWeekViewWithoutAccessibility : UltraWeekView
    {
        /// <summary>
        /// This is the method which disables accessibility support, by returning null.
        /// </summary>
        /// <returns>A null object that will disable accessibility</returns>
        protected override System.Windows.Forms.AccessibleObject CreateAccessibilityInstance()
        {
            // This behaves the same as the month view above: with no accessible object, the week
            // view is left out of accessibility support.
            return null;
        }
    }
}
