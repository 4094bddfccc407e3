/*
 * Auto-discovery setting with three explicit values: None 0, Semiautomatic 1, Automatic 2.
 */
namespace VideoOS.Server
{
	public enum AutoDiscoveryMode
	{
		None = 0,

		Semiautomatic = 1,

		Automatic = 2
	}
}
