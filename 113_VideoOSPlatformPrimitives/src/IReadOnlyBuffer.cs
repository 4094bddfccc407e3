namespace VideoOS.Platform.Primitives
{
	/// <summary>
	/// A read-only view of a buffer of bytes, as frames and signatures hand out their data.
	/// </summary>
	public interface IReadOnlyBuffer
	{
		ulong Length { get; }

		void CopyTo(ulong sourceIndex, byte[] destination, int destinationIndex, ulong count);
	}
}
