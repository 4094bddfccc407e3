namespace VideoOS.Platform.Common.EventsAndState.Protocol
{
    /// <summary>
    /// The "getState" command, which asks for current states.
    /// </summary>
    public class GetStateCommand : CommandBase
    {
        public GetStateCommand() : base("getState")
        {
        }
    }
}
