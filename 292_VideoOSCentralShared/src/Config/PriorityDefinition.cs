/*
 * Turns priority numbers 1 to PRIORITYMAX into text, colour and brush by indexing parallel arrays
 * at prio-1; numbers outside that range fall back to the number as text, or to black.
 */
using System;
using System.Drawing;
using VideoOS.Central.Shared.Info;

namespace VideoOS.Central.Shared.Config
{
	/// <summary>
	/// Summary description for PriorityDefinition.
	/// </summary>
	[Serializable]
	public class PriorityDefinition
	{
		/// <summary>
		/// Bound for all three lookups; it must not exceed the array lengths, or indexing throws.
		/// </summary>
		public int PRIORITYMAX = 6;

		public string[] priorityText = new string[] {
"Priority 1",
"Priority 2",
"Priority 3",
"Priority 4",
"Priority 5",
"Priority 6"};

		public Color[] priorityColor = new Color[] {
Color.FromArgb(unchecked((int)0xFFFF0000)),
Color.FromArgb(unchecked((int)0xFFFF5137)),
Color.FromArgb(unchecked((int)0xFFFDC502)),
Color.FromArgb(unchecked((int)0xFF80FF80)),
Color.FromArgb(unchecked((int)0xFF80FFFF)),
Color.FromArgb(unchecked((int)0xFFDFDFDF)),
};

		public string PriorityText(int prio) 
		{
			if(prio > 0 && prio <= PRIORITYMAX)
				return priorityText[prio-1];
			return ""+prio;
		}
		public Color PriorityColor(int prio) 
		{
			if(prio > 0 && prio <= PRIORITYMAX)
				return priorityColor[prio-1];
			return Color.Black;
		}
		public System.Drawing.Brush Brush(int prio) 
		{
			System.Drawing.Brush dB = Brushes.Black;
			// Priority 3 reads index 2 and builds a new SolidBrush; out of range returns the
			// shared Brushes.Black.
			if(prio > 0 && prio <= PRIORITYMAX)
				dB = new SolidBrush(priorityColor[prio-1]);
			return dB;
		}
		public PriorityDefinition()
		{
		}
	}
}
