/*
 * Marks a service toolkit: an IToolkit with no members of its own.
 */
namespace VideoOS.Toolkit
{
	public interface IServiceToolkit : IToolkit
	{
	}
}
