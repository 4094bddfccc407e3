/*
 * Memberless model, so a serialized instance carries no data.
 */
#pragma warning disable CS1591 // no documentation available, no plans to document

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class RemoveRecorderTaskModel
    {
    }
#pragma warning restore CS1591
}
