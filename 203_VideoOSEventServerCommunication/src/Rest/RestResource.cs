using System;

namespace VideoOS.EventServer.Communication.Rest
{
    /// <summary>
    /// A REST resource: the plural resource name (for example "cameras", or a DRARIVEL section,
    /// kind and type) and the item's id; its path is "name/id".
    /// </summary>
    public class RestResource
    {
        public string Name { get; set; }

        public Guid Id { get; set; }

        public override string ToString()
        {
            return FormattableString.Invariant($"{Name}/{Id}");
        }
    }
}
