/*
 * Describes an alert-type group holding nested child groups and alert-type ids.
 */
namespace VideoOS.Shared.ServerAPI.Interface
{
    using IGroupInfo = VideoOS.Shared.ServerAPI.Interface.ServerAPI.IGroupInfo;
	public interface IAlertTypeGroupInfo : IGroupInfo {
		IAlertTypeGroupInfo[] AlertTypeGroups { get; set; }
		System.Guid[] AlertTypes { get; set; }
    }
}
