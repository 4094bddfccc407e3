/*
 * Describes one alert type by its id, name and description.
 */
namespace VideoOS.Shared.ServerAPI.Interface
{
	public interface IAlertTypeInfo {
		System.Guid AlertTypeId { get; set; }
		string Name { get; set; }
		string Description { get; set; }
	}
}
