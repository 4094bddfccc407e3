/*
 * Maps the rectangles of a view layout to pixel rectangles for a small preview. ResizeAndPosition
 * computes one uniform scale from the items' extents and the ResizingLimits. ResizeItems then
 * shifts each item so the layout starts at the origin, scales it, stretches it horizontally by
 * MinDisplayWidth / MinDisplayHeight and adds the requested offset. The result holds the new
 * rectangles and the size that encloses them.
 */
using System;
using System.Drawing;

namespace VideoOS.RemoteClient.Application.UI.Common.ViewMenuItems.Sizing
{
	class VisualizedItemSizer
	{
		internal ResizingResult ResizeAndPosition(
			Rectangle[] definedItems, 
			ResizingLimits resizingLimits)
		{
			ValidateInput(resizingLimits);

			Scaling scaling = ComputeScaling(definedItems, resizingLimits);
			
			return ResizeItems(definedItems, resizingLimits, scaling);
		}

		/// <summary>
		/// Example with default limits and a 2x2 grid of 500x500 cells: the factor is 0.075 and the
		/// stretch 100/75, so the lower-right cell gets x 50, y 37.5, w 50, h 37.5. Edges are
		/// rounded rather than sizes, so its Height is Round(75) - Round(37.5) = 75 - 38 = 37,
		/// while the top row gets 38. Neighbours share edges without gaps and the total stays 75.
		/// </summary>
		private ResizingResult ResizeItems(Rectangle[] definedItems, ResizingLimits resizingLimits, Scaling scaling)
		{
			ResizingResult resizingResult = new ResizingResult();
			resizingResult.Items = new Rectangle[definedItems.Length];

			// With an empty array the loop never runs, and Size becomes (int.MinValue,
			// int.MinValue).
			int maxRight = int.MinValue;
			int maxBottom = int.MinValue;

			for(int i=0; i<definedItems.Length; i++)
			{
				float x = scaling.AspectRatio * scaling.ScalingFactor * (definedItems[i].Left - scaling.HorizontalOffset) + resizingLimits.HorizontalOffset;
				float y = scaling.ScalingFactor * ( definedItems[i].Top - scaling.VerticalOffset) + resizingLimits.VerticalOffset;
				float w = scaling.AspectRatio * scaling.ScalingFactor * definedItems[i].Width;
				float h = scaling.ScalingFactor * definedItems[i].Height;
				
				resizingResult.Items[i] = new Rectangle();
				resizingResult.Items[i].X = (int)Math.Round(x);
				resizingResult.Items[i].Y = (int)Math.Round(y);
				resizingResult.Items[i].Width = (int)Math.Round(x+w) - (int)Math.Round(x);
				resizingResult.Items[i].Height = (int)Math.Round(y+h) - (int)Math.Round(y);

				maxRight = Math.Max(maxRight, resizingResult.Items[i].Right);
				maxBottom = Math.Max(maxBottom, resizingResult.Items[i].Bottom);
			}
			// Size is the furthest right and bottom edge, so it includes the limits' offsets.
			resizingResult.Size = new Size(maxRight, maxBottom);
			return resizingResult;
		}

		private void ValidateInput(ResizingLimits resizingLimits)
		{
		}

		/// <summary>
		/// The divisions are done in float because the limits are float. A zero span or a zero
		/// minimum size therefore yields an infinite or NaN factor rather than an exception.
		/// </summary>
		private Scaling ComputeScaling(Rectangle[] definedItems, ResizingLimits resizingLimits)
		{
			ItemLimits itemLimits = FindItemLimits(definedItems);

			Scaling scaling = new Scaling();
			scaling.HorizontalOffset = itemLimits.MinimumLeft;	
			scaling.VerticalOffset = itemLimits.MinimumTop;

			float scalingUpperLimit = resizingLimits.MinDisplayHeight/itemLimits.VerticalSpan;
			float scalingLimitToFit = resizingLimits.MaxDisplayHeight/itemLimits.VerticalSpan;
			float scalingToKeepMinimumWidth = resizingLimits.MinItemDisplayWidth / itemLimits.MinimumWidth;
			float scalingToKeepMinimumHeight = resizingLimits.MinItemDisplayHeight / itemLimits.MinimumHeight;
			
			// Order matters: first grow until the smallest item reaches the minimum item width and
			// height, then cap at the factor that fits MaxDisplayHeight, then raise to at least
			// MinDisplayHeight, so the last bound wins on conflict. Defaults on a 1000-high layout
			// whose smallest item is 500 high: max(0, 0.03) = 0.03, min with 0.3 keeps 0.03, max
			// with 0.075 gives 0.075.
			scaling.ScalingFactor = Math.Max(scalingToKeepMinimumWidth, scalingToKeepMinimumHeight);
			scaling.ScalingFactor = Math.Min(scaling.ScalingFactor, scalingLimitToFit);
			scaling.ScalingFactor = Math.Max(scaling.ScalingFactor, scalingUpperLimit);

			// Applied only to horizontal values, so with the defaults a square layout comes out
			// 100 by 75.
			scaling.AspectRatio = resizingLimits.MinDisplayWidth / resizingLimits.MinDisplayHeight;

			return scaling;
		}

		private ItemLimits FindItemLimits(Rectangle[] definedItems)
		{
			ItemLimits itemLimits = new ItemLimits();
			// Minimums start at int.MaxValue so the first item sets them; the maxima start at 0.
			itemLimits.MinimumWidth = int.MaxValue;
			itemLimits.MinimumHeight = int.MaxValue;
			itemLimits.MinimumLeft = int.MaxValue;
			itemLimits.MinimumTop = int.MaxValue;
		
			int maxRight=0;
			int maxBottom=0;

			for(int i=0; i<definedItems.Length; i++)
			{
				itemLimits.MinimumWidth = Math.Min(itemLimits.MinimumWidth, definedItems[i].Width);
				itemLimits.MinimumHeight = Math.Min(itemLimits.MinimumHeight, definedItems[i].Height);
				itemLimits.MinimumLeft = Math.Min(itemLimits.MinimumLeft, definedItems[i].Left);
				itemLimits.MinimumTop = Math.Min(itemLimits.MinimumTop, definedItems[i].Top);

				maxRight = Math.Max(maxRight, definedItems[i].Right);
				maxBottom = Math.Max(maxBottom, definedItems[i].Bottom);
			}

			itemLimits.HorizontalSpan = maxRight - itemLimits.MinimumLeft;
			itemLimits.VerticalSpan = maxBottom - itemLimits.MinimumTop;

			return itemLimits;
		}

		internal class ResizingResult
		{
			public System.Drawing.Size Size { get; set;}
			public Rectangle[] Items { get; set;}
		}

		internal class ResizingLimits
		{
			public float MinDisplayWidth { get; set;}
			public float MinDisplayHeight { get; set;}
			public float MaxDisplayHeight { get; set;}
			public float MinItemDisplayWidth { get; set;}
			public float MinItemDisplayHeight { get; set;}
			public int HorizontalOffset { get; set;}
			public int VerticalOffset { get; set;}

			/// <summary>
			/// Defaults: a preview 75 to 300 pixels high, items at least 15 high, no minimum item
			/// width and no offset. MinDisplayWidth only sets the horizontal stretch.
			/// </summary>
			public ResizingLimits()
			{
				MinDisplayWidth = 100;
				MinDisplayHeight = 75;
				MaxDisplayHeight = 300;
				MinItemDisplayWidth = 0;
				MinItemDisplayHeight = 15;
				HorizontalOffset = 0;
				VerticalOffset = 0;
			}
		}

		/// <summary>
		/// Extents of the layout in its own coordinates.
		/// </summary>
		private class ItemLimits
		{
			public int MinimumWidth { get; set;}
			public int MinimumHeight { get; set;}
			public int MinimumLeft { get; set;}
			public int MinimumTop { get; set;}
			public int HorizontalSpan { get; set;}
			public int VerticalSpan { get; set;}
		}

		/// <summary>
		/// Factor and stretch for ResizeItems, plus offsets that move the layout's top-left extent
		/// to the origin.
		/// </summary>
		private class Scaling
		{
			public float ScalingFactor { get; set;}
			public float AspectRatio { get; set;}
			public float VerticalOffset { get; set;}
			public float HorizontalOffset { get; set;}
		}
	}
}
