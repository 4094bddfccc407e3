namespace VideoOS.Central.ClientControl.Util
{
	/// <summary>
	/// The sub types (ItemID.SubType) of an input: a virtual input is one that an operator can
	/// trigger, as the map's trigger entry does for sub type 1.
	/// </summary>
	public enum ItemSubTypePIR
	{
		InputVirtual = 1
	}
}
