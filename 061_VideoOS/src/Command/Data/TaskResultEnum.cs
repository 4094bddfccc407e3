/*
 * Names the states a task can report, numbered from zero in declared order.
 */
using System.Text.Json.Serialization;

namespace VideoOS.Command.Data {
    public enum TaskResultEnum
    {
        InProgress,
        Idle,
        Error,
        Success
    }
}
