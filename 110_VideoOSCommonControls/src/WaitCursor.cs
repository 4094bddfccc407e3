namespace VideoOS.Common.Controls
{
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// Set the cursor to WaitCursor or another cursor of your choice
	/// </summary>
	///
	/// <example>
	/// The following written in C# using <see cref="WaitCursor" />
	/// <code>
	/// {
	///		using (new WaitCursor(Cursors.WaitCursor)) 
	///		{
	///			//Do something which takes time
	///		}
	/// }
	/// </code>
	/// </example>
	public class WaitCursor : IDisposable
	{
		private Cursor oldCursor;

		public WaitCursor() : this(Cursors.WaitCursor)
		{
		}

		public WaitCursor(Cursor newCursor)
		{
			// Keeps the current cursor so Dispose can restore it. Nesting instances restores them
			// in reverse order.
			oldCursor = Cursor.Current;
			Cursor.Current = newCursor;
		}

		public void Dispose()
		{
			Cursor.Current = oldCursor;
		}

	}
}
