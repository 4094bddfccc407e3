/*
 * Reports a user change: the UserId and whether it was added.
 */
using VideoOS.Event.Server.UserValidation.Data;

namespace VideoOS.EventServer.UserValidation.Data
{
    public interface IUserChangeEventData
    {
        bool Added { get; }

        UserId UserId { get; }
    }
}
