/*
 * Contract for a command that has a settable numeric id and can serialize itself to JSON.
 */
namespace VideoOS.Platform.Common.EventsAndState
{
    internal interface ICommand
    {
        ulong CommandId { get; set; }

        string ToJson();
    }
}
