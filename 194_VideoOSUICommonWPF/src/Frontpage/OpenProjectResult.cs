using System;
using System.Collections.Generic;
using VideoOS.Common.Definition;
using VideoOS.Common.Login;

namespace VideoOS.UI.Common.WPF.Frontpage
{
    /// <summary>
    /// Contains information about the result of Open a Project attempt.
    /// </summary>
    public class OpenProjectResult : DialogLoginResult
    {
        /// <summary>
        /// Initializes a new instance of the OpenProjectResult class.
        /// </summary>
        public OpenProjectResult() 
            : base(LoginResults.Successful)
        {
        }
        /// <summary>
        /// Initializes a new instance of the OpenProjectResult class.
        /// </summary>
        /// <param name="loginResult"></param>
        public OpenProjectResult(LoginResults loginResult)
            : base(loginResult)
        {
        }

        /// <summary>
        /// Initializes a new instance of the OpenProjectResult class.
        /// </summary>
        /// <param name="loginResult">The login result</param>
        /// <param name="message">Communication message</param>
        public OpenProjectResult(LoginResults loginResult, string message)
            : base(loginResult, message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the OpenProjectResult class.
        /// </summary>
        /// <param name="loginResult">The login result</param>
        /// <param name="message">Communication message</param>
        /// <param name="icon">The icon to be displayed in the widnow's title bar and 
        /// taskbar button.</param>
        public OpenProjectResult(LoginResults loginResult, string message, WpfMessageBoxImage icon)
            : base(loginResult, message, icon)
        {
        }

        /// <summary>
        /// Gets and sets the result
        /// </summary>
        public ResultType Result { get; set; }

        /// <summary>
        /// Gets any database errors that has occurred. A list of 
        /// <see cref="DatabaseErrors"/>.
        /// </summary>
        public IList<DatabaseErrors> DatabaseErrors => _databaseErrors;

        /// <summary>
        /// Gets the Login result
        /// </summary>
        public override LoginResults LoginResult => Result != ResultType.Success
                                                        ? LoginResults.Failed
                                                        : LoginResults.Successful;

        /// <summary>
        /// <see cref="DialogLoginResult.Exception"/>.
        /// </summary>
        public override Exception Exception
        {
            // Like LoginResult, this depends only on Result and not on the value passed to the
            // constructor. Each read creates a new exception with no message.
            get
            {
                switch (Result)
                {
                    // Error is recoverable. UnrecoverableError makes the front page close after
                    // the error is handled.
                    case ResultType.Error:
                        return new OpenProjectFailedException();
                    case ResultType.UnrecoverableError:
                        return new OpenProjectFailedException(false);
                    case ResultType.WrongProjectPassword:
                        return new ProjectPasswordWrongException();
                    // Successful and every other value give no exception.
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// The list starts empty and is never null, so callers can check Count directly. It is
        /// handed out by reference, so callers add errors to it in place.
        /// </summary>
        private IList<DatabaseErrors> _databaseErrors = new List<DatabaseErrors>();
    }
}
