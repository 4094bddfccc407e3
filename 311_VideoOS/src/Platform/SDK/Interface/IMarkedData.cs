/*
 * Marked data spanning StartTime to EndTime with a TagTime, covering the listed DeviceIds. It also
 * holds header, description, reference and user details, created and modified times, and retention
 * settings: UseRetention, RetentionOption, RetentionExpire and RetentionSize.
 */
namespace VideoOS.Platform.SDK.Interface
{
    public interface IMarkedData
    {
        IRetentionOption RetentionOption { get; set; }
        System.DateTime Created { get; set; }
        string Description { get; set; }
        System.Guid[] DeviceIds { get; set; }
        System.DateTime EndTime { get; set; }
        string Header { get; set; }
        System.Guid Id { get; set; }
        System.DateTime LastModified { get; set; }
        string Reference { get; set; }
        System.DateTime RetentionExpire { get; set; }
        long RetentionSize { get; set; }
        System.DateTime StartTime { get; set; }
        System.DateTime TagTime { get; set; }
        bool UseRetention { get; set; }
        string User { get; set; }
    }
}
