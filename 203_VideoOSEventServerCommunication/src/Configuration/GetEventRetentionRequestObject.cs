
/*
 * Three request objects for event retention (get, get default and set). Each one passes its
 * request id to `RequestObject` and holds one parameter object.
 */
namespace VideoOS.EventServer.Communication.Configuration
{
    public class GetEventRetentionRequestObject : RequestObject
    {
        /// <summary>
        /// The private setter means only the constructor assigns this. The value is stored as
        /// given, with no null check.
        /// </summary>
        public GetEventRetentionParams GetEventRetentionParams { get; private set; }

        public GetEventRetentionRequestObject(int requestId, GetEventRetentionParams getEventRetentionParams) : base(requestId)
        {
            GetEventRetentionParams = getEventRetentionParams;
        }
    }

    public class GetDefaultEventRetentionRequestObject : RequestObject
    {
        public GetDefaultEventRetentionParams GetDefaultEventRetentionParams { get; private set; }

        /// <summary>
        /// Same shape as the get request, but it carries the parameters for reading the default
        /// retention.
        /// </summary>
        public GetDefaultEventRetentionRequestObject(int requestId, GetDefaultEventRetentionParams getDefaultEventRetentionParams) : base(requestId)
        {
            GetDefaultEventRetentionParams = getDefaultEventRetentionParams;
        }
    }

    public class SetEventRetentionRequestObject : RequestObject
    {
        public SetEventRetentionParams SetEventRetentionParams { get; private set; }

        /// <summary>
        /// Holds the parameters for changing retention. As with the other two, the argument is not
        /// validated.
        /// </summary>
        public SetEventRetentionRequestObject(int requestId, SetEventRetentionParams setEventRetentionParams) : base(requestId)
        {
            SetEventRetentionParams = setEventRetentionParams;
        }
    }
}
