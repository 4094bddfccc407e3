/*
 * Describes one alert occurrence as a settable alert id and timestamp.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace VideoOS.Shared.ServerAPI.Interface
{
	public interface IAlertOccurrence
    {
		System.Guid AlertId { get; set; }
		System.DateTime Time { get; set; }
    }
}
