using System.Windows.Forms;

namespace VideoOS.Platform.SDK.Platform
{
    /// <summary>
    /// Carries an items request (handler, control whose thread gets the answer, caller's reference)
    /// to the pool thread that answers it.
    /// </summary>
    internal class ThreadPoolContainer
    {
        internal ThreadPoolContainer(AsyncItemsHandler handler, Control control, object callerReference)
        {
            AsyncItemsHandler = handler;
            Control = control;
            CallerReference = callerReference;
        }

        internal AsyncItemsHandler AsyncItemsHandler { get; }

        internal Control Control { get; }

        internal object CallerReference { get; }
    }

    /// <summary>
    /// The lookup counterpart of ThreadPoolContainer, which also carries the FQID to resolve.
    /// </summary>
    internal class AsyncLokupItemContainer
    {
        internal AsyncLokupItemContainer(AsyncItemHandler handler, Control control, object callerReference, FQID fqid)
        {
            AsyncItemHandler = handler;
            Control = control;
            CallerReference = callerReference;
            FQID = fqid;
        }

        internal AsyncItemHandler AsyncItemHandler { get; }

        internal Control Control { get; }

        internal object CallerReference { get; }

        internal FQID FQID { get; }
    }
}
