/*
 * Holds the four geographic corners that place an image on the map and converts them to and from
 * the TransformInfo datagram, carrying UnknownData across. Equality, hashing and the == and !=
 * operators compare only the four corners, so UnknownData never affects equality.
 */
using System;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;

namespace VideoOS.RemoteClient.GisMapData.Common
{
	/// <summary>
	/// Geographic transformation information about a background image or sub-image.
	/// </summary>
	public class GisTransformInfo : IEquatable<GisTransformInfo>
	{
		/// <summary>
		/// All four corners are non-empty points at (0,0,0), so this does not equal an instance
		/// whose corners are MapPoint.EmptyMapPoint, because MapPoint equality also compares the
		/// empty flag.
		/// </summary>
		public static GisTransformInfo NotTransformed => _notTransformed;

		private static readonly GisTransformInfo _notTransformed = new GisTransformInfo()
		{
			TopLeftCornerPoint = new MapPoint(0, 0, 0),
			TopRightCornerPoint = new MapPoint(0, 0, 0),
			BottomLeftCornerPoint = new MapPoint(0, 0, 0),
			BottomRightCornerPoint = new MapPoint(0, 0, 0),
		};

		public static implicit operator GisTransformInfo([NotNull] TransformInfo src)
		{
			// Each corner goes through MapPoint's implicit Position conversion, which keeps that
			// position's own UnknownData, while the transform's UnknownData array is shared by
			// reference.
			return new GisTransformInfo
			{
				TopLeftCornerPoint = src.UpperLeft,
				TopRightCornerPoint = src.UpperRight,
				BottomLeftCornerPoint = src.LowerLeft,
				BottomRightCornerPoint = src.LowerRight,
				UnknownData = src.UnknownData,
			};
		}

		public static explicit operator TransformInfo(GisTransformInfo src)
		{
			return new TransformInfo
			{
				UpperLeft = (Position)src.TopLeftCornerPoint,
				UpperRight = (Position)src.TopRightCornerPoint,
				LowerLeft = (Position)src.BottomLeftCornerPoint,
				LowerRight = (Position)src.BottomRightCornerPoint,
				UnknownData = src.UnknownData,
			};
		}

		/// <summary>
		/// the top-left corner of the image.
		/// </summary>
		[Datafield]
		public MapPoint TopLeftCornerPoint { get; set; }

		/// <summary>
		/// the top-right corner of the image.
		/// </summary>
		[Datafield]
		public MapPoint TopRightCornerPoint { get; set; }

		/// <summary>
		/// the bottom-right corner of the image.
		/// </summary>
		[Datafield]
		public MapPoint BottomRightCornerPoint { get; set; }

		/// <summary>
		/// the bottom-left corner of the image.
		/// </summary>
		[Datafield]
		public MapPoint BottomLeftCornerPoint { get; set; }

		/// <summary>
		/// Set only by the conversion from TransformInfo or by subclasses, so an instance built
		/// with an initializer leaves it null.
		/// </summary>
		public DataProperty[] UnknownData { get; protected set; }


		public bool Equals(GisTransformInfo other)
		{
			if (ReferenceEquals(null, other)) return false;
			return TopLeftCornerPoint.Equals(other.TopLeftCornerPoint)
				   && TopRightCornerPoint.Equals(other.TopRightCornerPoint)
				   && BottomLeftCornerPoint.Equals(other.BottomLeftCornerPoint)
				   && BottomRightCornerPoint.Equals(other.BottomRightCornerPoint);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			return obj is GisTransformInfo && Equals((GisTransformInfo)obj);
		}

		public override int GetHashCode()
		{
			// Multiplication binds tighter than xor, so this is (TL*532) ^ (TR*23) ^ (BL*121) ^
			// BR; like Equals, it ignores UnknownData.
			return TopLeftCornerPoint.GetHashCode() * 532 ^ TopRightCornerPoint.GetHashCode() * 23 ^
				   BottomLeftCornerPoint.GetHashCode() *
				   121 ^ BottomRightCornerPoint.GetHashCode();
		}

		public static bool operator ==(GisTransformInfo left, GisTransformInfo right)
		{
			// Two nulls are equal, and a null left with a non-null right is not; a null right is
			// handled by Equals.
			if (ReferenceEquals(left, null)) return ReferenceEquals(right, null);
			return left.Equals(right);
		}

		public static bool operator !=(GisTransformInfo left, GisTransformInfo right)
		{
			return !(left == right);
		}
	}
}
