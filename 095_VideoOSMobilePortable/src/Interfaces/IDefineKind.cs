namespace VideoOS.Mobile.Portable.Interfaces
{
	/// <summary>
	/// Parameters that name the kind of item they are about (for example "Camera").
	/// </summary>
	public interface IDefineKind
	{
		string ItemKind { get; }
	}
}
