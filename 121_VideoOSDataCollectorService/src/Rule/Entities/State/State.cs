/*
 * Lists rule states; Undefined is zero, so unset State values read as Undefined.
 */
namespace VideoOS.DataCollector.Service.Rule.Entities.State;

public enum State
{
    Undefined,
    Normal,
    Warning,
    Critical
}
