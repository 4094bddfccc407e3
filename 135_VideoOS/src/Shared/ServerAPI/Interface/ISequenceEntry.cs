using System;

namespace VideoOS.Shared.ServerAPI.Interface
{
    /// <summary> 
    /// Interface containing sequence information:
    /// </summary>
    public interface ISequenceEntry
    {
        /// <summary> 
        /// Time where sequence starts
        /// </summary>
        DateTime TimeBegin { get; set; }

        /// <summary> 
        /// Time where sequence is triggered
        /// </summary>
        DateTime TimeTrigged { get; set; }

        /// <summary> 
        /// Time where sequence ends
        /// </summary>
        DateTime TimeEnd { get; set; }
    }
}
