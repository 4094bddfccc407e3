/*
 * Holds named, read-only values of five kinds plus a grid-shaped privacy mask, and builds the
 * matching kind from an untyped engine value.
 */
using System;

namespace VideoOS.Toolkit
{
	public abstract class Property : IProperty
	{
		protected Property(string name)
		{
			Name = name;
		}

		public string Name { get; }

		/// <summary>
		/// Wraps a record property value from the engine in the property class of its type.
		/// </summary>
		internal static IProperty Create(string name, object value)
		{
			// The runtime type picks the class. A null, or any other type, falls to default and
			// returns null; a boxed int 5, for example, is not a long.
			switch (value)
			{
				case DateTime time: return new UTCTimeProperty(name, time);
				case bool flag: return new BooleanProperty(name, flag);
				case long number: return new Int64Property(name, number);
				case string text: return new StringProperty(name, text);
				case byte[] bytes: return new ByteArrayProperty(name, bytes);
				default: return null;
			}
		}
	}

	public class BooleanProperty : Property, IBooleanProperty
	{
		public BooleanProperty(string name, bool value) : base(name)
		{
			Value = value;
		}

		public bool Value { get; }
	}

	public class Int64Property : Property, IInt64Property
	{
		public Int64Property(string name, long value) : base(name)
		{
			Value = value;
		}

		public long Value { get; }
	}

	public class StringProperty : Property
	{
		public StringProperty(string name, string value) : base(name)
		{
			Value = value;
		}

		public string Value { get; }
	}

	public class ByteArrayProperty : Property, IByteArrayProperty
	{
		public ByteArrayProperty(string name, byte[] value) : base(name)
		{
			Value = value;
		}

		public byte[] Value { get; }
	}

	public class UTCTimeProperty : Property, IUTCTimeProperty
	{
		public UTCTimeProperty(string name, DateTime value) : base(name)
		{
			Value = value;
		}

		public DateTime Value { get; }
	}

	public enum PrivacyMaskCellMethod
	{
		/// <summary>
		/// None is an alias of Clear, so both are 0, Solid is 1 and PIXELATE is 2.
		/// </summary>
		Clear,
		None = Clear,
		Solid,
		PIXELATE
	}

	public struct PrivacyMaskCellData
	{
		public PrivacyMaskCellMethod Method;
	}

	public class PrivacyMaskProperty : Property, IPrivacyMaskProperty
	{
		public const long UnknownId = -1;

		private readonly PrivacyMaskCellData[] _cells;

		/// <param name="cells">GridSize * GridSize cells, row by row.</param>
		public PrivacyMaskProperty(string name, long id, byte gridSize, PrivacyMaskCellData[] cells) : base(name)
		{
			// A null array or a wrong length throws. A GridSize of 4 needs exactly 16 cells, and a
			// GridSize of 0 needs an empty array.
			if (cells == null || cells.Length != gridSize * gridSize)
			{
				throw new ArgumentException("A privacy mask needs GridSize * GridSize cells", nameof(cells));
			}
			Id = id;
			GridSize = gridSize;
			// The array is kept by reference, so later changes the caller makes to it show through
			// GetCellData.
			_cells = cells;
		}

		public long Id { get; }

		public byte GridSize { get; }

		public PrivacyMaskCellData GetCellData(byte row, byte column)
		{
			if (row >= GridSize || column >= GridSize)
			{
				throw new ArgumentOutOfRangeException(row >= GridSize ? nameof(row) : nameof(column));
			}
			// The index is row-major: with GridSize 4, row 2 and column 1 read cell 2 * 4 + 1 = 9.
			return _cells[row * GridSize + column];
		}
	}
}
