namespace VideoOS.SCH.Clients.Generic.Contracts.schMain
{
	/// <summary>
	/// Common type of the SCH service proxies, under which SCHProxyUtilFactory keeps one proxy of
	/// each kind.
	/// </summary>
	internal interface ISCHProxyClientBase
	{
	}
}
