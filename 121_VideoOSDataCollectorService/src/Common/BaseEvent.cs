using MediatR;

namespace VideoOS.DataCollector.Service.Common
{
    /// <summary>
    /// An event is a BaseEvent, It is not a request and will not generate a message back (unlike a request which will draft a response)
    /// </summary>
    public abstract class BaseEvent : INotification
    {
    }
}
