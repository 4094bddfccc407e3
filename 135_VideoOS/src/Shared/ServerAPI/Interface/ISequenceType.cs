using System;

namespace VideoOS.Shared.ServerAPI.Interface
{
    /// <summary> 
    /// Interface containing sequence type information:
    /// </summary>
    public interface ISequenceType
    {
        /// <summary>
        /// Id of sequence type
        /// </summary>
        Guid Id { get; set; }

        /// <summary>
        /// Name of sequence type
        /// </summary>
        string Name { get; set; }
    }
}
