/*
 * Holds an array of item id strings as one settable object.
 */
namespace VideoOS.EventServer.Maps.Domain.Drarivel
{
    public class ItemIdsWrapper
    {
        public string[] ItemIds { get; set; }
    }
}
