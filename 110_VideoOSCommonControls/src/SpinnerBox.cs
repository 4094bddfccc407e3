using VideoOS.UI.Common.Forms.Login;

namespace VideoOS.Common.Controls
{
    /// <summary>
    /// The moving gradient bar of the status dialogs; it is the login dialogs' progress bar
    /// (GradientColor1/2, ScrollWay, Interval, Speed).
    /// </summary>
    public class SpinnerBox : LoginProgressBar
    {
    }
}
