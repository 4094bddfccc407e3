/*
 * Wraps an event server BaseItem as a map BaseItem that carries only its Guid as Id. Defining
 * CODE_ANALYSIS keeps the conditional SuppressMessage attribute below in the compiled metadata.
 */
#define CODE_ANALYSIS

namespace VideoOS.EventServer.GisMap.Environment.Data
{
    using System.Diagnostics.CodeAnalysis;

    using VideoOS.EventServer.GisMap.BusinessObjects.Status.Data;

    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "MapBase")]
    public class GisMapBaseItem : BaseItem
    {
        public GisMapBaseItem(VideoOS.Event.Server.Items.BaseItem baseItem)
        {
            if (baseItem == null) throw new System.ArgumentNullException("baseItem");

            Id = baseItem.Guid;
        }
    }
}
