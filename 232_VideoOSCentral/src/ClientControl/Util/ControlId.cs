namespace VideoOS.Central.ClientControl.Util
{
	/// <summary>
	/// Help topics of the windows that name theirs (ControlTag). The tree holds no help file
	/// whose topic numbers would say otherwise, so the alarm detail window opens the default
	/// topic.
	/// </summary>
	internal static class ControlId
	{
		internal const int WindowAlarmDetail = ControlTag.DefaultHelpId;
	}
}
