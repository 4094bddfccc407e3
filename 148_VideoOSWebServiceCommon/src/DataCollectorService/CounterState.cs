/*
 * Four counter states; Undefined is zero, so it is the default value.
 */
namespace VideoOS.WebService.Common.DataCollectorService;

public enum CounterState
{
    Undefined = 0,
    Normal = 1,
    Warning = 2,
    Critical = 3
}
