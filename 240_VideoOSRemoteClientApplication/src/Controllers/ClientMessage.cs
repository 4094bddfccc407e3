using System;
using System.ComponentModel;

namespace VideoOS.RemoteClient.Application.Controllers
{
	/// <summary>
	/// A client message.
	/// </summary>
	public class ClientMessage : IClientMessage, INotifyPropertyChanged
	{
		/// <summary>
		/// Each property raises PropertyChanged only when its value actually changes. Assigning the
		/// same value raises nothing.
		/// </summary>
		private string _text;
		private string _buttonText;
		private ClientMessagePriority _priority;
		private DateTime _createTime;
		private bool _closable;
		private MessageType _messageType;
		private ClientMessageTaskState _taskState;
		private int _progress;
        private bool _showProgress;

          /// <summary>
          /// Gets or sets the client message id.
          /// </summary>
          /// <value>
          /// The client message id.
          /// </value>
          public object MessageId { get; set; }

          #region IClientMessage implementation
          /// <summary>
          /// Gets or sets the text.
          /// </summary>
          /// <value>
          /// The text.
          /// </value>
          public string Text 
		{
			get { return _text; }
			set
			{
				if (_text != value)
				{
					_text = value;
					NotifyPropertyChanged("Text");
				}
			}
		}
        
        /// <summary>
	    /// Gets or sets the button text.
	    /// </summary>
	    /// <value>
	    /// The button text.
	    /// </value>
	    public string ButtonText 
		{
			get { return _buttonText; }
			set
			{
				if (_buttonText != value)
				{
					_buttonText = value;
					NotifyPropertyChanged("ButtonText");
				}
			}
		}

		/// <summary>
		/// Gets or sets the priority.
		/// </summary>
		/// <value>
		/// The priority.
		/// </value>
		public ClientMessagePriority Priority 
		{
			get { return _priority; }
			set
			{
				if (_priority != value)
				{
					_priority = value;
					NotifyPropertyChanged("Priority");
				}
			}
		}
        
        /// <summary>
		/// Gets or sets the create time.
		/// </summary>
		/// <value>
		/// The create time.
		/// </value>
		public DateTime CreateTime 
		{
			get { return _createTime; }
			set
			{
				if (_createTime != value)
				{
					_createTime = value;
					NotifyPropertyChanged("CreateTime");
				}
			}
		}

		/// <summary>
		/// Gets or sets the value if the message is closable.
		/// </summary>
		/// <value>
		/// The value if the message is closable.
		/// </value>
		public bool IsClosable 
		{ 
			get { return _closable; } 
			set 
			{ 
				if (_closable != value)
				{
					_closable = value;
					NotifyPropertyChanged("IsClosable");
				}				
			}
		}
        
        /// <summary>
		/// Gets or sets the type of the message.
		/// </summary>
		/// <value>
		/// The type of the message.
		/// </value>
		public MessageType MessageType 
		{
			get { return _messageType; }
			set
			{
				if (_messageType != value)
				{
					_messageType = value;
					NotifyPropertyChanged("MessageType");
				}			
			}
		}

		/// <summary>
		/// Gets or sets the time zone.
		/// </summary>
		/// <value>
		/// The time zone.
		/// </value>
		public TimeZoneInfo TimeZone
		{
			get
			{
				return _timeZone;
			}
			set
			{
                // Compared by time zone Id. An assigned zone with the same Id is not stored and
                // raises nothing, and a null value throws.
                if (_timeZone.Id != value.Id)
				{
					_timeZone = value;
					NotifyPropertyChanged("TimeZone");
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the tag.
		/// </summary>
		/// <value>
		/// The tag.
		/// </value>
		public object Tag { get; set; }
        
        /// <summary>
		/// Gets or sets the task state.
		/// </summary>
		/// <value>
		/// The task state.
		/// </value>
		public ClientMessageTaskState TaskState
		{
			get
			{
				return _taskState;
			}
			set
			{
				if (_taskState != value)
				{
					_taskState = value;
					NotifyPropertyChanged("TaskState");
				}
			}
		}

		/// <summary>
		/// Gets or sets the progress value.
		/// </summary>
		/// <value>
		/// The progress value.
		/// </value>
		public int Progress
		{
			get
			{
				return _progress;
			}
			set
			{
				if (_progress != value)
				{
					_progress = value;
					NotifyPropertyChanged("Progress");
				}
			}
		}
        
        /// <summary>
		/// Gets or sets the progress text.
		/// </summary>
		/// <value>
		/// The progress text.
		/// </value>
		public string ProgressText
		{
			get
			{
				return _progressText;
			}
			set
			{
				if (_progressText != value)
				{
					_progressText = value;
					NotifyPropertyChanged("ProgressText");
				}
			}
		}

		/// <summary>
		/// Gets or sets the value if to show the progress.
		/// </summary>
		/// <value>
		/// The value if to show the progress.
		/// </value>
		public bool ShowProgress
		{
			get
			{
				return _showProgress;
			}
			set
			{
				if (_showProgress != value)
				{
					_showProgress = value;
					NotifyPropertyChanged("ShowProgress");
				}
			}
		}
		#endregion

		#region Implementing INotifyPropertyChanged

		/// <summary>
		/// Occurs when a property value changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		#endregion

		#region Private

        /// <summary>
        /// Time zone where the drivers are. Used to update times.
        /// </summary>

        TimeZoneInfo _timeZone = TimeZoneInfo.Local;
		/// <summary>
		/// Starts empty rather than null.
		/// </summary>
		string _progressText = string.Empty;
        
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="ClientMessage"/> class.
		/// </summary>
		/// <param name="messageId">The message id.</param>
		public ClientMessage(object messageId)
		{
			MessageId = messageId;
            // The controller uses CreateTime to pick the oldest message to drop when the list is
            // full.
            CreateTime = DateTime.Now;
		}

		/// <summary>
		/// Updates this client message with the new client message.
		/// </summary>
		/// <param name="newMessage">The new message.</param>
		public virtual void Update(IClientMessage newMessage)
        {
            // MessageId must be non-null. Updating with a message of another id throws.
            if (!MessageId.Equals(newMessage.MessageId))
            {
                throw new ArgumentException("Incorrect messageId");
            }

            // CreateTime is refreshed only when text, priority or type changes. A progress-only
            // update keeps the message's age, and so its place in the removal order.
            if (Text != newMessage.Text || Priority != newMessage.Priority || MessageType != newMessage.MessageType)
            {
                Text = newMessage.Text;
                Priority = newMessage.Priority;
                MessageType = newMessage.MessageType;
                CreateTime = DateTime.Now;
            }
            ButtonText = newMessage.ButtonText;
            IsClosable = newMessage.IsClosable;
            // newMessage.TimeZone must be non-null, because the setter reads its Id.
            TimeZone = newMessage.TimeZone;
            Tag = newMessage.Tag;
            TaskState = newMessage.TaskState;
            Progress = newMessage.Progress;
            ProgressText = newMessage.ProgressText;
            ShowProgress = newMessage.ShowProgress;
        }

		/// <summary>
		/// Cloning this instance.
		/// </summary>
		/// <returns>
		/// A clone of this instance.
		/// </returns>
		public virtual ClientMessage Clone()
		{
			// The clone gets a new CreateTime. It shares MessageId and Tag, and has no
			// OnButtonClicked handler and no PropertyChanged subscribers.
			ClientMessage clonedMessage = new ClientMessage(MessageId);
			clonedMessage.Text = Text;
			clonedMessage.ButtonText = ButtonText;
			clonedMessage.Priority = Priority;
			clonedMessage.CreateTime = DateTime.Now;
			clonedMessage.IsClosable = IsClosable;
			clonedMessage.MessageType = MessageType;
			clonedMessage.TimeZone = TimeZone;
			clonedMessage.Tag = Tag;
			clonedMessage.TaskState = TaskState;
			clonedMessage.Progress = Progress;
			clonedMessage.ProgressText = ProgressText;
			clonedMessage.ShowProgress = ShowProgress;
			return clonedMessage;
		}

		#region Notify PropertyChanged
		/// <summary>
		/// Notifies the property changed.
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		protected void NotifyPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
			{
				// Raised synchronously on the thread that set the property.
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion

		#region Button support

		/// <summary>
		/// Button action.
		/// </summary>
		/// <value>The on button clicked.</value>
		public EventHandler OnButtonClicked { get; set; }

		/// <summary>
		/// Buttons clicked.
		/// </summary>
		internal void ButtonClicked()
		{
            // Copying to a local first means an unsubscribe between the check and the call cannot
            // leave a null delegate to invoke.
            EventHandler handler = OnButtonClicked;

            if (handler != null)
                handler(this, EventArgs.Empty);
		}
		#endregion
	}

	/// <summary>
	/// Client Message Collection Chage Event Argument
	/// </summary>
	public class ClientMessageEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the client message collection.
		/// </summary>
		/// <value>The client message.</value>
		public System.Collections.Generic.IList<IClientMessage> ClientMessages { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="ClientMessageEventArgs"/> class.
		/// </summary>
		/// <param name="clientMessages">The client message collection.</param>
		public ClientMessageEventArgs(System.Collections.Generic.IList<IClientMessage> clientMessages)
		{
			ClientMessages = clientMessages;
		}
	}

	/// <summary>
	/// Client message area expanded event arguments.
	/// </summary>
	public class ClientMessageAreaExpandedEventArgs : EventArgs
	{
		/// <summary>
		/// Gets a value indicating whether the client message area is expanded.
		/// </summary>
		/// <value><c>true</c> if expanded; otherwise, <c>false</c>.</value>
		public bool Expanded { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="ClientMessageAreaExpandedEventArgs"/> class.
		/// </summary>
		/// <param name="expanded">if set to <c>true</c> the client message area is expanded.</param>
		public ClientMessageAreaExpandedEventArgs(bool expanded)
		{
			Expanded = expanded;
		}
	}
}
