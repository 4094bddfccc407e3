/*
 * Creates the view item control for alarm-related content under a manager named after the class.
 * Each control is paired with a fresh AlarmRelatedViewItemViewModel, so view items share no view
 * model instance.
 */
using VideoOS.Platform.Client;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmRelatedContainer
{
    public class AlarmRelatedManager : ViewItemManager
    {
        #region Constructor

        public AlarmRelatedManager() : base(nameof(AlarmRelatedManager))
        {
        }

        #endregion Constructor

        #region ViewItemManager Overrides

        /// <summary>
        ///     Return an instance of <see cref="AlarmRelatedViewItemWpfUserControl" />
        /// </summary>
        /// <returns></returns>
        public override ViewItemWpfUserControl GenerateViewItemWpfUserControl()
        {
            return new AlarmRelatedViewItemWpfUserControl(new AlarmRelatedViewItemViewModel());
        }

        #endregion ViewItemManager Overrides
    }
}
