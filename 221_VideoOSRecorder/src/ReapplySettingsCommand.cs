using VideoOS.Common.Integration.Command;

namespace VideoOS.Recorder
{
	/// <summary>
	/// Command that reapplies all settings
	/// </summary>
	internal sealed class ReapplySettingsCommand : CommandBase
	{
		/// <summary>
		/// Creates the reapply settings command object
		/// </summary>
		public ReapplySettingsCommand()
		{
		}

		/// <summary>
		/// The type name is the whole text form, because the command has no fields.
		/// </summary>
		public override string ToString()
		{
			return GetType().Name;
		}
	}
}
