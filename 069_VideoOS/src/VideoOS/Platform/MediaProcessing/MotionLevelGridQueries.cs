using System;
using NmMediaProcessing;
using VideoOS.Platform.Primitives;

namespace VideoOS.Platform.MediaProcessing
{
	// The motion level grids and the queries over their data, for the stand-in engine
	// (stubs/NmMediaProcessing): grid data is in the engine's format, which only the engine reads.

	public partial class MotionLevelGrid
	{
		/// <summary>
		/// Not supported: the grid's times are held in the native engine's grid.
		/// </summary>
		public DateTime BeginTime
		{
			get { throw new NotSupportedException(); }
		}

		public DateTime EndTime
		{
			get { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Not supported: the grid's data is held in the native engine's grid.
		/// </summary>
		public ReadOnlySharedBuffer GetData(bool compress)
		{
			throw new NotSupportedException();
		}
	}

	public partial class MlgHasMotionQuery
	{
		private readonly bool[] m_selectionMask;

		private readonly int m_selectionMaskWidth;

		private readonly int m_selectionMaskHeight;

		private readonly double m_level;

		/// <summary>
		/// Motion at or above the level in a cell of the selection mask (width by height cells,
		/// row by row); the native query is not created.
		/// </summary>
		public MlgHasMotionQuery(bool[] selectionMask, int selectionMaskWidth, int selectionMaskHeight, double level)
		{
			m_selectionMask = selectionMask;
			m_selectionMaskWidth = selectionMaskWidth;
			m_selectionMaskHeight = selectionMaskHeight;
			m_level = level;
		}

		/// <summary>
		/// False where the grid data cannot be read.
		/// </summary>
		public unsafe bool HasMotion(IReadOnlyBuffer gridData)
		{
			byte[] data = new byte[gridData.Length];
			gridData.CopyTo(0, data, 0, gridData.Length);
			fixed (byte* p = data)
			{
				return CmMediaEngine.ReadMotionLevelGrid(p, (ulong)data.Length);
			}
		}
	}

	public partial class MlgMotionAreasQuery
	{
		private readonly bool[] m_selectionMask;

		private readonly int m_selectionMaskWidth;

		private readonly int m_selectionMaskHeight;

		private readonly double m_level;

		/// <summary>
		/// The areas with motion at or above the level in the cells of the selection mask; the
		/// native query is not created.
		/// </summary>
		public MlgMotionAreasQuery(bool[] selectionMask, int selectionMaskWidth, int selectionMaskHeight, double level)
		{
			m_selectionMask = selectionMask;
			m_selectionMaskWidth = selectionMaskWidth;
			m_selectionMaskHeight = selectionMaskHeight;
			m_level = level;
		}

		/// <summary>
		/// No areas where the grid data cannot be read.
		/// </summary>
		public unsafe MotionArea[] GetMotionAreas(IReadOnlyBuffer gridData)
		{
			byte[] data = new byte[gridData.Length];
			gridData.CopyTo(0, data, 0, gridData.Length);
			fixed (byte* p = data)
			{
				CmMediaEngine.ReadMotionLevelGrid(p, (ulong)data.Length);
			}
			return new MotionArea[0];
		}
	}
}
