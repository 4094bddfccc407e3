namespace VideoOS.Toolkit
{
	/// <summary>
	/// The digital zoom (or panoramic lens) view of a renderer source. Relative values are 0..1 of the image.
	/// </summary>
	public interface IDigitalZoomController
	{
		public enum MoveCommand
		{
			UpLeft,
			Up,
			UpRight,
			Left,
			Right,
			DownLeft,
			Down,
			DownRight,
			ZoomIn,
			ZoomOut,
			Home
		}

		void Move(MoveCommand command);

		void MoveRelative(double x, double y);

		void MoveRelative(double left, double top, double right, double bottom);

		/// <summary>
		/// The position as Pan;Tilt;Zoom.
		/// </summary>
		void SetAbsolutePosition(string position);

		string GetAbsolutePosition();
	}
}
