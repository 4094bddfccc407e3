// Stand-in for Infragistics UltraWinSchedule: the data bindings of an UltraCalendarInfo, of which
// only the control that supplies the binding context is used.
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinSchedule
{
    public class CalendarInfoDataBindings
    {
        public Control BindingContextControl { get; set; }
    }
}
