/*
 * Carries the new and previous value arrays of one tween step by reference, so the last step's
 * NewValues is the tween's own EndValues array.
 */
namespace VideoOS.UI.Common.WPF.Tween
{
    public class TweenEventArgs
    {
        #region Public properties

        public double[] NewValues { get; set; }
        public double[] OldValues { get; set; }

        #endregion

        #region Constructors

        public TweenEventArgs(double[] newValues, double[] oldValues)
        {
            NewValues = newValues;
            OldValues = oldValues;
        }

        #endregion
    }
}
