/*
 * Declares the internal callback that receives the sender and an IProcessCommandState.
 */
namespace Calbevia.AxWrapper
{
	internal delegate void ProcessCommandHandler(object sender, IProcessCommandState state);
}
