/*
 * Declares an empty public class with only a default constructor.
 */
using System.Runtime.CompilerServices;
using System.Security.Permissions;

namespace VideoOS.DirectXMW.DirectSound
{
	public class GuidHelper
	{
		public GuidHelper()
		{
		}
	}
}
