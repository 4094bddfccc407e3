using System;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Connection
{
	/// <summary>
	/// Implementation of the bookmark server commands. See documentation for each command in <see cref="IBookmarkAsync"/>, <see cref="IBookmarkCreateAsync"/>, <see cref="IBookmarkSync"/> and <see cref="IBookmarkCreateSync"/> interface.
	/// </summary>
	public class BookmarkCommands : IErrorResult, IBookmarkAsync, IBookmarkCreateAsync, IBookmarkSync, IBookmarkCreateSync
	{
		private readonly IConnection _connection;
		private readonly IErrorResult _errorResult;

		public BookmarkCommands(IConnection connection)
		{
			_connection = connection;
			// A connection that does not implement IErrorResult leaves this null, and then the
			// Result, ErrorMessage and ErrorCode properties throw when read.
			_errorResult = connection as IErrorResult;
		}

		/// <summary>
		/// Implementation of the CreateBookmark command. See documentation in the <see cref="IBookmarkAsync"/> interface.
		/// </summary>
		public IAsyncResult CreateBookmark(BookmarkParams bookmarkParams,
			OnResponse<BaseCommandResponse> onSuccess = null, OnResponse<BaseCommandResponse> onFail = null)
		{
			var command = new Command();
			command.SetCommandKind(Command.CommandKinds.CreateBookmark);
			bookmarkParams.ConvertToCommand(ref command);

			// No response factory is passed, so callbacks get a plain BaseCommandResponse; create,
			// update, delete and request return no typed data.
			return _connection.SendCommand(command, onSuccess, onFail);
		}

		/// <summary>
		/// Implementation of the UpdateBookmark command. See documentation in the <see cref="IBookmarkAsync"/> interface.
		/// </summary>
		public IAsyncResult UpdateBookmark(BookmarkParams bookmarkParams,
			OnResponse<BaseCommandResponse> onSuccess = null, OnResponse<BaseCommandResponse> onFail = null)
		{
			var command = new Command();
			command.SetCommandKind(Command.CommandKinds.UpdateBookmark);
			bookmarkParams.ConvertToCommand(ref command);
			return _connection.SendCommand(command, onSuccess, onFail);
		}

		/// <summary>
		/// Implementation of the DeleteBookmark command. See documentation in the <see cref="IBookmarkAsync"/> interface.
		/// </summary>
		public IAsyncResult DeleteBookmark(BookmarkParams bookmarkParams,
			OnResponse<BaseCommandResponse> onSuccess = null, OnResponse<BaseCommandResponse> onFail = null)
		{
			var command = new Command();
			command.SetCommandKind(Command.CommandKinds.DeleteBookmark);
			bookmarkParams.ConvertToCommand(ref command);
			return _connection.SendCommand(command, onSuccess, onFail);
		}

		/// <summary>
		/// Implementation of the GetBookmarks command. See documentation in the <see cref="IBookmarkAsync"/> interface.
		/// </summary>
		public IAsyncResult GetBookmarks(BookmarkParams bookmarkParams,
			OnResponse<BaseCommandResponse> onSuccess = null, OnResponse<BaseCommandResponse> onFail = null)
		{
			var command = new Command();
			command.SetCommandKind(Command.CommandKinds.GetBookmarks);
			bookmarkParams.ConvertToCommand(ref command);
			// Only GetBookmarks supplies a factory, so its callbacks get a GetBookmarkResponse
			// typed as BaseCommandResponse and callers must cast it.
			return _connection.SendCommand(command, onSuccess, onFail, response => new GetBookmarkResponse(response));
		}

		/// <summary>
		/// Implementation of the RequestBookmarkCreation command. See documentation in the <see cref="IBookmarkCreateAsync"/> interface.
		/// </summary>
		public IAsyncResult RequestBookmarkCreation(BookmarkParams bookmarkParams,
			OnResponse<BaseCommandResponse> onSuccess = null, OnResponse<BaseCommandResponse> onFail = null)
		{
			var command = new Command();
			// Sends the RequestBookmark kind, which is separate from CreateBookmark, though the
			// parameters are converted in the same way.
			command.SetCommandKind(Command.CommandKinds.RequestBookmarkCreation);
			bookmarkParams.ConvertToCommand(ref command);

			return _connection.SendCommand(command, onSuccess, onFail);
		}

		/// <summary>
		/// Implementation of the CreateBookmark command. See documentation in the <see cref="IBookmarkSync"/> interface.
		/// </summary>
		public BaseCommandResponse CreateBookmark(BookmarkParams bookmarkParams, TimeSpan timeout)
		{
			var result = CreateBookmark(bookmarkParams);
			// The sync forms return ProcessResult as is; unlike audio and banners they do not wrap
			// it in a typed response.
			return _connection.ProcessResult(result, timeout);
		}

		/// <summary>
		/// Implementation of the UpdateBookmark command. See documentation in the <see cref="IBookmarkSync"/> interface.
		/// </summary>
		public BaseCommandResponse UpdateBookmark(BookmarkParams bookmarkParams, TimeSpan timeout)
		{
			var result = UpdateBookmark(bookmarkParams);
			return _connection.ProcessResult(result, timeout);
		}

		/// <summary>
		/// Implementation of the DeleteBookmark command. See documentation in the <see cref="IBookmarkSync"/> interface.
		/// </summary>
		public BaseCommandResponse DeleteBookmark(BookmarkParams bookmarkParams, TimeSpan timeout)
		{
			var result = DeleteBookmark(bookmarkParams);
			return _connection.ProcessResult(result, timeout);
		}

		/// <summary>
		/// Implementation of the GetBookmarks command. See documentation in the <see cref="IBookmarkSync"/> interface.
		/// </summary>
		public BaseCommandResponse GetBookmarks(BookmarkParams bookmarkParams, TimeSpan timeout)
		{
			var result = GetBookmarks(bookmarkParams);
			// Unlike the callback form, this returns the base response from ProcessResult and not
			// a GetBookmarkResponse.
			return _connection.ProcessResult(result, timeout);
		}

		/// <summary>
		/// Implementation of the RequestBookmarkCreation command. See documentation in the <see cref="IBookmarkCreateSync"/> interface.
		/// </summary>
		public BaseCommandResponse RequestBookmarkCreation(BookmarkParams bookmarkParams, TimeSpan timeout)
		{
			var result = RequestBookmarkCreation(bookmarkParams);
			return _connection.ProcessResult(result, timeout);
		}

		/// <summary>
		/// See description in the <see cref="IErrorResult"/> interface.
		/// </summary>
		public Command.CommandResultTypes Result => _errorResult.Result;

		/// <summary>
		/// See description in the <see cref="IErrorResult"/> interface.
		/// </summary>
		public string ErrorMessage => _errorResult.ErrorMessage;

		/// <summary>
		/// See description in the <see cref="IErrorResult"/> interface.
		/// </summary>
		public ErrorCodes ErrorCode => _errorResult.ErrorCode;
	}
}
