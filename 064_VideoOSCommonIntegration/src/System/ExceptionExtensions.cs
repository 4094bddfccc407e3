/*
 * Calls Exception's non-public PrepForRemoting method through reflection, looked up once into a
 * static field, and skips it quietly when the lookup or the call fails.
 */
using System;
using System.Reflection;

namespace System
{
	public static class ExceptionExtensions
	{
		private static MethodInfo GetPrepForRemotingMethodInfo()
		{
			try
			{
				return typeof (Exception).GetMethod("PrepForRemoting", BindingFlags.NonPublic | BindingFlags.Instance);
			}
			catch
			{
				return null;
			}
		}


		/// <summary>
		/// This is null when the runtime has no such method, and PrepareForRethrow then just
		/// returns its argument.
		/// </summary>
		private static readonly MethodInfo _prepForRemotingMethodInfo = GetPrepForRemotingMethodInfo();
		private static readonly Object[] _emptyParams = new Object[0];

		public static Exception PrepareForRethrow(this Exception exception)
		{
			if (_prepForRemotingMethodInfo != null)
			{
				try
				{
					_prepForRemotingMethodInfo.Invoke(exception, _emptyParams);
				}
				catch
				{
				}
			}

			// Returns the same instance, so a caller can write throw ex.PrepareForRethrow().
			return exception;
		}
	}
}
