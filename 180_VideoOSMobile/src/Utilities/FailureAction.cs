/*
 * Holds a recovery action kind from the service utilities and an integer delay paired with it;
 * both are plain settable values with no checks, and the parameterless constructor leaves the
 * defaults.
 */
using RecoverAction = VideoOS.Utilities.Service.RecoverAction;
namespace VideoOS.Mobile.Utilities
{
    public class FailureAction
    {
        private RecoverAction type;
        private int delay;

        public FailureAction()
        {
        }

        public FailureAction(RecoverAction actionType, int actionDelay)
        {
            type = actionType;
            delay = actionDelay;
        }

        public RecoverAction Type
        {
            get { return type; }
            set { type = value; }
        }

        public int Delay
        {
            get { return delay; }
            set { delay = value; }
        }
    }
}
