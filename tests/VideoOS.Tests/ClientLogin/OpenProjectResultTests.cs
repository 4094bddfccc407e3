using VideoOS.Common.Login;
using VideoOS.UI.Common.WPF.Frontpage;
using Xunit;

namespace VideoOS.Tests.ClientLogin
{
    public class OpenProjectResultTests
    {
        [Fact]
        public void AnOpenedProjectSucceedsAndEachFailureCarriesTheExceptionTheFrontPageActsOn()
        {
            // The offline login sets Result; the front page's login worker reads LoginResult and Exception.
            var result = new OpenProjectResult { Result = ResultType.Success };
            Assert.Equal(LoginResults.Successful, result.LoginResult);
            Assert.Null(result.Exception);

            result.Result = ResultType.Error;
            Assert.Equal(LoginResults.Failed, result.LoginResult);
            Assert.True(Assert.IsType<OpenProjectFailedException>(result.Exception).IsRecoverable);

            // An unrecoverable error closes the front page after it is shown.
            result.Result = ResultType.UnrecoverableError;
            Assert.False(Assert.IsType<OpenProjectFailedException>(result.Exception).IsRecoverable);

            result.Result = ResultType.WrongProjectPassword;
            Assert.IsType<ProjectPasswordWrongException>(result.Exception);
        }
    }
}
