/*
 * Status data item that carries only a Guid identifier.
 */
namespace VideoOS.EventServer.GisMap.BusinessObjects.Status.Data
{
    using System;

    public class BaseItem
    {
        public Guid Id { get; set; }
    }
}
