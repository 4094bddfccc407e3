/*
 * Carries a task's new status and the error message it held at the moment that status was set.
 */
using System;

namespace VideoOS.Analytics.Events.Admin
{
    public class StatusChangeEventArgs : EventArgs
    {
        public StatusChangeEventArgs(TestStaus status, string errorMessage)
        {
            this.Status = status;
            this.ErrorMessage = errorMessage;
        }

        public virtual TestStaus Status { get; set; }
        public virtual string ErrorMessage { get; set; }
    }
}
