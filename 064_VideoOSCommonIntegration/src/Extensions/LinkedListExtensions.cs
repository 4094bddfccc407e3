using System.Collections.Generic;

namespace VideoOS.Common.Integration.Extensions
{
	/// <summary>
	/// Provides extension methods for classes derived from or implementing the
	/// <see cref="LinkedList{T}"/> class.
	/// </summary>
	public static class LinkedListExtensions
	{

		/// <summary>Enumerates the nodes in this <see cref="LinkedList{T}"/>.</summary>
		/// <typeparam name="T">Specifies the type of elements in the linked list.</typeparam>
		/// <param name="list">Instance.</param>
		/// <returns>An enumerable collection with nodes in the linked list.</returns>
		public static IEnumerable<LinkedListNode<T>> EnumerateNodes<T>(this LinkedList<T> list)
		{
			// There is no null check. A null list throws only on the first MoveNext, because the
			// iterator body runs lazily.
			LinkedListNode<T> node = list.First;
			while (node != null)
			{
				// The next node is read after the yield. Removing the current node during
				// enumeration sets its Next to null and ends the loop early.
				yield return node;
				node = node.Next;
			}
		}
	}
}
