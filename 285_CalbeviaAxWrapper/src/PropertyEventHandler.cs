/*
 * Declares the handler signature for events that pass the sender and an IPropertyDictionary.
 */
namespace Calbevia.AxWrapper
{
	public delegate void PropertyEventHandler(object sender, IPropertyDictionary e);
}
