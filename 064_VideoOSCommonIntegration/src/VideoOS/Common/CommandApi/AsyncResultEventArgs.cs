using System;

namespace VideoOS.Common.CommandApi
{
	/// <summary>
	/// Provides information about the result obtained in the end part of an asynchronous method.
	/// </summary>
	public class AsyncResultEventArgs:EventArgs
	{
		/// <summary>
		/// Creates a new instance of the class.
		/// </summary>
		/// <param name="result">The result from the method call.</param>
		/// <param name="asyncState">An object with custom information related to the original method call.</param>
		public AsyncResultEventArgs(object result, object asyncState)
		{
            // Both values are stored as given, with no null check, and stay writable afterwards
            // because they are public fields.
            Result = result;
            // AsyncState is kept unchanged so a handler can tell which original call this result
            // belongs to.
            AsyncState = asyncState;
		}

		/// <summary>
		/// Specifies the result from the method call.
		/// </summary>
        public object Result;

		/// <summary>
		/// Specifies an object with custom information related to the original method call.
		/// </summary>
		public object AsyncState;
	}
}
