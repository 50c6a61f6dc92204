/*
 * Implements the SmtpServer library's authenticator by checking the offered user and password
 * against the single pair fixed at construction. Both must match exactly, using case-sensitive
 * ordinal string equality.
 */
using System.Threading;
using System.Threading.Tasks;
using SmtpServer;
using SmtpServer.Authentication;

namespace SMTPListenerAgent.Providers
{
    public class SmtpUserAuthenticator : IUserAuthenticator
    {
        private string _user;
        private string _password;

        public SmtpUserAuthenticator(string user, string password) 
        {
            _user = user;
            _password = password;
        }
        public Task<bool> AuthenticateAsync(ISessionContext context, string user, string password, CancellationToken token)
        {
            return Task.FromResult(user == _user && password == _password);
        }
    }
}
