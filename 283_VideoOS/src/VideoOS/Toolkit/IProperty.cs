using System;

namespace VideoOS.Toolkit
{
	/// <summary>
	/// A named value attached to a record, such as its neighbours' times or its privacy mask.
	/// </summary>
	public interface IProperty
	{
		string Name { get; }
	}

	public interface IBooleanProperty : IProperty
	{
		bool Value { get; }
	}

	public interface IInt64Property : IProperty
	{
		long Value { get; }
	}

	public interface IByteArrayProperty : IProperty
	{
		byte[] Value { get; }
	}

	public interface IUTCTimeProperty : IProperty
	{
		DateTime Value { get; }
	}

	public interface IPrivacyMaskProperty : IProperty
	{
		/// <summary>
		/// Changes whenever the mask changes; <see cref="PrivacyMaskProperty.UnknownId"/> when not known.
		/// </summary>
		long Id { get; }

		/// <summary>
		/// The mask is GridSize by GridSize cells; 0 means no mask.
		/// </summary>
		byte GridSize { get; }

		PrivacyMaskCellData GetCellData(byte row, byte column);
	}
}
