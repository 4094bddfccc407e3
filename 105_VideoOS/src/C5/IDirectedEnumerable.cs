using System.Collections.Generic;

namespace C5
{
	/// <summary>
	/// Direction of enumeration of a sequence, either forwards or backwards. 
	/// </summary>
	public enum EnumerationDirection
	{
		/// <summary>
		/// From first to last. 
		/// </summary>
		Forwards,
		/// <summary>
		/// From last to first.
		/// </summary>
		Backwards
	}

	/// <summary>
	/// This is a transient interface representing an enumerable that has a given
	/// enumeration direction, and that knows how to reverse that direction.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public interface IDirectedEnumerable<T> : IEnumerable<T>
	{
		/// <summary>
		/// The enumeration direction of this enumerable object. For a plain x.GetEnumerator() or
		/// foreach (T t in x) enumeration, x's direction will be Forwards. 
		/// </summary>
		EnumerationDirection Direction { get; }

		/// <summary>
		/// Return a (new) enumerable object that enumerates the items of this object in the opposite order of this.
		/// </summary>
		/// <returns></returns>
		IDirectedEnumerable<T> Backwards();
	}
}
