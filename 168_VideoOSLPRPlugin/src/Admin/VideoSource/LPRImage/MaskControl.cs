/*
 * Describes a mask as one of three immutable types: no mask, a single rectangle, or a grid of
 * cells. All three are compared by value and can be cloned. The rectangle's position and size are
 * fractions of the image, and grid cells are booleans stored row by row.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

#pragma warning disable 1591

namespace VideoOS.LPR.Plugin.Admin.VideoSource.LPRImage
{
	public abstract class MaskSettings : IEquatable<MaskSettings>
	{
		public abstract MaskSettings Clone();
		public abstract bool Equals(MaskSettings other);
	}

	public class NoMaskSettings : MaskSettings
	{
		public override MaskSettings Clone()
		{
			return new NoMaskSettings();
		}

		public override bool Equals(MaskSettings other)
		{
			return (other is NoMaskSettings);
		}
	}

	public class SimpleMaskSettings : MaskSettings
	{
		/// <summary>
		/// X and Y are raised to at least 0, and width and height are cut so the rectangle ends at
		/// 1 or earlier; x = 0.8 with width 0.5 gives width 0.2.
		/// </summary>
		public SimpleMaskSettings(Double x, Double y, Double width, Double height)
		{
			X = Math.Max(0, x);
			Y = Math.Max(0, y);
			Width = Math.Min(1.0 - x, width);
			Height = Math.Min(1.0 - y, height);
		}

		public Double X { get; private set; }

		public Double Y { get; private set; }

		public Double Width { get; private set; }

		public Double Height { get; private set; }

		public override MaskSettings Clone()
		{
			return new SimpleMaskSettings(X, Y, Width, Height);
		}

		public override bool Equals(MaskSettings other)
		{
			SimpleMaskSettings compareTo = other as SimpleMaskSettings;
			return ((compareTo != null) && (X == compareTo.X) && (Y == compareTo.Y) && (Width == compareTo.Width) && (Height == compareTo.Height));
		}
	}

	public class ComplexMaskSettings : MaskSettings
	{
		/// <summary>
		/// The cell list is padded with false or trimmed at its end to exactly columnCount ×
		/// rowCount entries; a null list gives all false.
		/// </summary>
		public ComplexMaskSettings(int columnCount, int rowCount, IEnumerable<bool> mask)
		{
			ColumnCount = columnCount;
			RowCount = rowCount;
			var tempMask = new List<bool>();
			if (mask != null)
			{
				tempMask.AddRange(mask);
			}
			while (tempMask.Count < (ColumnCount * RowCount))
			{
				tempMask.Add(false);
			}
			while (tempMask.Count > (ColumnCount * RowCount))
			{
				tempMask.RemoveAt(tempMask.Count - 1);
			}
			Mask = new ReadOnlyCollection<bool>(tempMask);
		}

		public int ColumnCount { get; private set; }

		public int RowCount { get; private set; }

		public ReadOnlyCollection<bool> Mask { get; private set; }

		public override MaskSettings Clone()
		{
			return new ComplexMaskSettings(ColumnCount, RowCount, Mask);
		}

		/// <summary>
		/// Resamples by nearest neighbour using integer division: when scaling 4 columns to 8, new
		/// column 5 reads old column 4 × 5 / 8 = 2.
		/// </summary>
		public ReadOnlyCollection<bool> GetScaledMask(int columnCount, int rowCount)
		{
			var tempMask = new List<bool>();
			for (var r = 0; r < rowCount; r++)
			{
				var thisRow = RowCount * r / rowCount;
				for (var c = 0; c < columnCount; c++)
				{
					var thisColumn = ColumnCount * c / columnCount;
					var newValue = Mask[thisRow * ColumnCount + thisColumn];
					tempMask.Add(newValue);
				}
			}
			return new ReadOnlyCollection<bool>(tempMask);
		}

		public override bool Equals(MaskSettings other)
		{
			var compareTo = (other as ComplexMaskSettings);
			return ((compareTo != null) && (ColumnCount == compareTo.ColumnCount) && (RowCount == compareTo.RowCount) && Mask.SequenceEqual(compareTo.Mask));
		}
	}
}

#pragma warning restore 1591
