/*
 * Declares an internal cloning contract that returns an untyped object copy.
 */
namespace VideoOS.Mobile.Portable.Interfaces
{
	internal interface ICloneable
	{
		object Clone();
	}
}
