/*
 * Enumerates validation progress states Idle, Checking and Recheck, numbered from zero.
 */
namespace VideoOS.EventServer.UserValidation.Data
{
    public enum ValidationState {Idle = 0, Checking, Recheck} ;
}
