namespace VideoOS.Shared.ServerAPI.Interface
{
	/// <summary>
	/// Groups nest through AlertTypeGroups; either array may be null.
	/// </summary>
	public interface IAlertTypeGroupInfo : IGroupInfo {
		IAlertTypeGroupInfo[] AlertTypeGroups { get; set; }
		System.Guid[] AlertTypes { get; set; }
    }
}
