namespace VideoOS.Common.Proxy.Server.WCF
{
	using SDK = VideoOS.Platform.SDK;

	[System.Diagnostics.DebuggerStepThrough()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	public class RestrictedMediaLiveUpdateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, SDK.Interface.IRestrictedMediaLiveUpdateCompletedEventArgs, SDK.Interface.IAsyncCompletedEventArgs
	{
		
		private object[] results;
		
		public RestrictedMediaLiveUpdateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
				base(exception, cancelled, userState)
		{
			this.results = results;
		}
		
		/// <remarks/>
		public RestrictedMediaLiveResult Result
		{
			get
			{
				this.RaiseExceptionIfNecessary();
				return ((RestrictedMediaLiveResult)(this.results[0]));
			}
		}

	    VideoOS.Platform.SDK.Interface.IRestrictedMediaLiveResult SDK.Interface.IRestrictedMediaLiveUpdateCompletedEventArgs.Result => Result;
	    bool SDK.Interface.IAsyncCompletedEventArgs.Cancelled => Cancelled;
	    
	    System.Exception SDK.Interface.IAsyncCompletedEventArgs.Error => Error;
	    
	    object SDK.Interface.IAsyncCompletedEventArgs.UserState => UserState;
	}
	
	[System.Diagnostics.DebuggerStepThrough()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	public class RestrictedMediaLiveDeleteCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, SDK.Interface.IRestrictedMediaLiveDeleteCompletedEventArgs, SDK.Interface.IAsyncCompletedEventArgs
	{
		
		private object[] results;
		
		public RestrictedMediaLiveDeleteCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
				base(exception, cancelled, userState)
		{
			this.results = results;
		}
		
		/// <remarks/>
		public RestrictedMediaLiveResult Result
		{
			get
			{
				this.RaiseExceptionIfNecessary();
				return ((RestrictedMediaLiveResult)(this.results[0]));
			}
		}

	    VideoOS.Platform.SDK.Interface.IRestrictedMediaLiveResult SDK.Interface.IRestrictedMediaLiveDeleteCompletedEventArgs.Result => Result;
	    bool SDK.Interface.IAsyncCompletedEventArgs.Cancelled => Cancelled;
	    
	    System.Exception SDK.Interface.IAsyncCompletedEventArgs.Error => Error;
	    
	    object SDK.Interface.IAsyncCompletedEventArgs.UserState => UserState;
	}
	
	[System.Diagnostics.DebuggerStepThrough()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	public class RestrictedMediaLiveQueryAllCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, SDK.Interface.IRestrictedMediaLiveQueryAllCompletedEventArgs, SDK.Interface.IAsyncCompletedEventArgs
	{
		
		private object[] results;
		
		public RestrictedMediaLiveQueryAllCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
				base(exception, cancelled, userState)
		{
			this.results = results;
		}
		
		/// <remarks/>
		public RestrictedMediaLive[] Result
		{
			get
			{
				this.RaiseExceptionIfNecessary();
				return ((RestrictedMediaLive[])(this.results[0]));
			}
		}

	    VideoOS.Platform.SDK.Interface.IRestrictedMediaLive[] SDK.Interface.IRestrictedMediaLiveQueryAllCompletedEventArgs.Results => Result;
	    bool SDK.Interface.IAsyncCompletedEventArgs.Cancelled => Cancelled;
	    
	    System.Exception SDK.Interface.IAsyncCompletedEventArgs.Error => Error;
	    
	    object SDK.Interface.IAsyncCompletedEventArgs.UserState => UserState;
	}

    [System.Diagnostics.DebuggerStepThrough()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage()]
	public class GetClientProfileCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, SDK.Interface.IGetClientProfileCompletedEventArgs, SDK.Interface.IAsyncCompletedEventArgs
	{
		
		private object[] results;
		
		public GetClientProfileCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
				base(exception, cancelled, userState)
		{
			this.results = results;
		}
		
		/// <remarks/>
		public ClientProfile Result
		{
			get
			{
				this.RaiseExceptionIfNecessary();
				return ((ClientProfile)(this.results[0]));
			}
		}

	    VideoOS.Platform.SDK.Interface.IClientProfile SDK.Interface.IGetClientProfileCompletedEventArgs.Result => Result;
	    bool SDK.Interface.IAsyncCompletedEventArgs.Cancelled => Cancelled;
	    
	    System.Exception SDK.Interface.IAsyncCompletedEventArgs.Error => Error;
	    
	    object SDK.Interface.IAsyncCompletedEventArgs.UserState => UserState;
	}

    [System.Diagnostics.DebuggerStepThrough()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage()]
	public class GetPresetsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, SDK.Interface.IGetPresetsCompletedEventArgs, SDK.Interface.IAsyncCompletedEventArgs
	{
		
		private object[] results;
		
		public GetPresetsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
				base(exception, cancelled, userState)
		{
			this.results = results;
		}
		
		/// <remarks/>
		public PresetInfo[] Result
		{
			get
			{
				this.RaiseExceptionIfNecessary();
				return ((PresetInfo[])(this.results[0]));
			}
		}

	    VideoOS.Platform.SDK.Interface.IPresetInfo[] SDK.Interface.IGetPresetsCompletedEventArgs.Result => Result;
	    bool SDK.Interface.IAsyncCompletedEventArgs.Cancelled => Cancelled;
	    
	    System.Exception SDK.Interface.IAsyncCompletedEventArgs.Error => Error;
	    
	    object SDK.Interface.IAsyncCompletedEventArgs.UserState => UserState;
	}
}
