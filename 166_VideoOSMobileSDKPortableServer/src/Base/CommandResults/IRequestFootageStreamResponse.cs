/*
 * Minimal response contract exposing only the Guid id of a footage stream.
 */
using System;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults
{
    public interface IRequestFootageStreamResponse
    {
        /// <summary>
        /// Stream id
        /// </summary>
        Guid StreamId { get; }
    }
}
