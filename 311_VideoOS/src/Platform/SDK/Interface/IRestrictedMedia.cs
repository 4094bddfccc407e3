/*
 * Restricted media entry: an id, header and description, the covered devices from StartTime to
 * EndTime, the user name and the last-modified time.
 */
namespace VideoOS.Platform.SDK.Interface
{
    public interface IRestrictedMedia
    {
        string Description { get; set; }
        System.Guid[] DeviceIds { get; set; }
        System.DateTime EndTime { get; set; }
        string Header { get; set; }
        System.Guid Id { get; set; }
        System.DateTime LastModified { get; set; }
        System.DateTime StartTime { get; set; }
        string UserName { get; set; }
    }
}
