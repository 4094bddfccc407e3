/*
 * The identifiers are covariant and TOutput is contravariant, because the input only yields
 * identifiers and only consumes output through OutputAction.
 */
using System;

namespace VideoOS.Platform.Util.Queue
{
    /// <summary>
    /// This is the raw object you enqueue.
    /// </summary>
    internal interface IGroupedQueueInput<out TGroupIdentifier, out TResourceIdentifier, in TOutput>
    {
        TGroupIdentifier GroupIdentifier { get; }

        TResourceIdentifier ResourceIdentifier { get; }

        Action<TOutput> OutputAction { get; }
    }
}
