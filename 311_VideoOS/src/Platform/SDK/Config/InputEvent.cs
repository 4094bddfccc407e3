#pragma warning disable CS1591
using System;

namespace VideoOS.Platform.SDK.Config
{
	/// <summary>
	/// UserDefinedEvent object as returned from a camera.
	/// </summary>
	internal class InputEvent
	{
		/// <summary>
		/// The Guid ID of the InputEvent.
		/// </summary>
		internal Guid Guid;
		
		/// <summary>
		/// The Name of the InputEvent.
		/// </summary>
		internal string Name;

		/// <summary>
		/// The ID for recorder where this InputEvent is defined.
		/// </summary>
		internal Guid RecorderGuid;

			/// <summary>
			/// Holds only the values given; no check is made on them.
			/// </summary>
			internal InputEvent(Guid guid, string name, Guid recorderGuid)
			{	
				Guid = guid;
				Name = name;
				RecorderGuid = recorderGuid;
			}

	}	
}
