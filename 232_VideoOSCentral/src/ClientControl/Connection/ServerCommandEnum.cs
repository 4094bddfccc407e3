namespace VideoOS.Central.ClientControl.Connection
{
	/// <summary>
	/// Numbers of the server requests that the controls name; the values are those that the
	/// client's other requests for the same thing send (ServerCommandThread, AlarmGridControl,
	/// AlarmManagementForm).
	/// </summary>
	public enum ServerCommandEnum
	{
		GET_ALARM_INFO = 33,
		ALARMIMAGE = 50,
		ALARM_ANDDETAIL = 54
	}
}
