/*
 * Data holder for IViewGroupInfo; LastModifiedTime defaults to DateTime.MinValue, and Name and
 * LastModifiedUser start null until set.
 */
using System;
using VideoOS.Shared.ServerAPI.Interface;

namespace VideoOS.Shared.ServerAPI.BusinessData
{
    public class ViewGroupInfo : IViewGroupInfo
    {
        public Guid Id { get; set; }
        public string Name { get; set; } = null!;
        public ViewGroupType ViewGroupType { get; set; }
        public bool ReadOnly { get; set; }
        public DateTime LastModifiedTime { get; set; }
        public string LastModifiedUser { get; set; } = null!;
    }
}
