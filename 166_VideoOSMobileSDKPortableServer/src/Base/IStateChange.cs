using System;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    public interface IStateChange
    {
        /// <summary>
        /// State change event
        /// </summary>
        event EventHandler OnStateChange;

        /// <summary>
        /// Gives the state as EventArgs, the same base type OnStateChange passes.
        /// </summary>
        EventArgs GetState();
    }
}
