/*
 * Carries an operation's result together with a success flag and any exception.
 */
using System;

namespace VideoOS.UI.Common.WPF
{
	public interface ICheckResult<T>
	{
		T Result { get; set; }
		bool Success { get; set; }
        Exception Exception { get; set; }
	}
}
