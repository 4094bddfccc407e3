/*
 * Resolves platform items: an item or its parent by FQID, the parent of an item, and the source
 * item or FQID behind a state or event.
 */
using VideoOS.Common.State;
using VideoOS.Platform;
using VideoOS.Platform.Data;

namespace VideoOS.CUDAPlugin.MessageHandlers
{
    public interface IItemProvider
    {
        Item GetItem(FQID fqid);

        Item GetParent(FQID fqid);

        Item GetParent(Item source);

        Item GetSource(IState state);

        FQID GetFqid(IState state);

        Item GetSource(BaseEvent bEvent);
    }
}
