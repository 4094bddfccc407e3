using VideoOS.UI.PlaybackTimeControl;

namespace VideoOS.UI.PlaybackTimeControl 
{

	///<summary>Defines the playback state</summary>
	//SUB: PlayState
	public enum PlayState 
	{
		///<summary>Playing backward</summary>
		//ENTRY: Reverse
		Reverse = -1,
		///<summary>Playing finished</summary>
		//ENTRY: Stop
		Stop = 0,
		///<summary>Playing forward</summary>
		//ENTRY: Forward
		Forward = 1,
		///<summary>Custom play speed</summary>
		//ENTRY: CustomPlay
		CustomPlay = 2
	}
}
