/*
 * Exposes a codec's Type and Handler as plain integers.
 */
using VideoOS.Shared.Media;

namespace VideoOS.Shared.Avi
{
	public interface IAviCodec
	{
		int Type{get;}
		int Handler{get;}
	}
}
