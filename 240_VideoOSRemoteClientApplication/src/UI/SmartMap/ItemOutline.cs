/*
 * Describes an item outline by thickness and color, with ordering based on thickness alone.
 */
using System;
using System.Windows.Media;
using System.Runtime.CompilerServices;

namespace VideoOS.RemoteClient.Application.UI.SmartMap
{
	public class ItemOutline : IComparable<ItemOutline>
	{
		#region Public members

		public double Thickness { get; }

		public Color Color { get; }

		public ItemOutline(double thickness, Color color)
		{
			// Thickness must be above zero; zero and negative values throw ArgumentException.
			if (thickness <= 0)
			{
				throw new ArgumentException("Thickness can not be negative.", nameof(thickness));
			}

			Thickness = thickness;

			Color = color;
		}

		public override string ToString()
		{
			// Invariant formatting keeps the number format the same under every culture.
			return FormattableString.Invariant($"ItemOutline: {Thickness}:{Color}");
		}

		/// <summary>
		/// Color is ignored, so two outlines of equal thickness compare as 0. A null argument sorts
		/// before any instance.
		/// </summary>
		public int CompareTo(ItemOutline other)
		{
			if (ReferenceEquals(this, other))
			{
				return 0;
			}

			if (other == null)
			{
				return 1;
			}

			return Thickness.CompareTo(other.Thickness);
		}

		#endregion
	}
}
