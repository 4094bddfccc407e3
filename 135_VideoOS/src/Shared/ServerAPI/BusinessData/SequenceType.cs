/*
 * Data holder for ISequenceType; Name starts null until a caller sets it.
 */
using System;
using VideoOS.Shared.ServerAPI.Interface;

namespace VideoOS.Shared.ServerAPI.BusinessData
{
    public class SequenceType : ISequenceType
    {
        public Guid Id { get; set; }
        public string Name { get; set; } = null!;
    }
}
