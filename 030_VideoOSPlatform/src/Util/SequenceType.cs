using System;

namespace VideoOS.Platform.Util
{
    /// <summary>
    /// </summary>
	public class SequenceType
	{
        /// <summary>
        /// </summary>
		public Guid  Id;
        
        /// <summary>
        /// </summary>
		public string Name;
	}
}
