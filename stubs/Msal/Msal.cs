// Stand-in for the Azure AD sign-in service and the MSAL client: signs in the account named by RALSAREN_SIGNIN_ACCOUNT.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Microsoft.Identity.Client
{
    public interface IAccount
    {
        string Username { get; }
    }

    public interface IPublicClientApplication
    {
        Task<IEnumerable<IAccount>> GetAccountsAsync();
        Task RemoveAsync(IAccount account);
        AcquireTokenInteractiveParameterBuilder AcquireTokenInteractive(IEnumerable<string> scopes);
    }

    public class PublicClientApplicationBuilder
    {
        PublicClientApplicationBuilder() { }

        /// <summary>
        /// Create ignores the client id, and WithAuthority and WithRedirectUri drop their
        /// arguments, whereas MSAL's builder keeps them for its requests.
        /// </summary>
        public static PublicClientApplicationBuilder Create(string clientId) => new PublicClientApplicationBuilder();

        public PublicClientApplicationBuilder WithAuthority(string authorityUri, bool validateAuthority = true) => this;

        public PublicClientApplicationBuilder WithRedirectUri(string redirectUri) => this;

        public IPublicClientApplication Build() => new PublicClientApplication();
    }

    class PublicClientApplication : IPublicClientApplication
    {
        // The signed-in accounts are kept for the life of the process, like the token cache on the phone.
        static readonly List<IAccount> accounts = new List<IAccount>();

        public Task<IEnumerable<IAccount>> GetAccountsAsync()
        {
            lock (accounts) return Task.FromResult<IEnumerable<IAccount>>(accounts.ToList());
        }

        public Task RemoveAsync(IAccount account)
        {
            lock (accounts) accounts.Remove(account);
            return Task.CompletedTask;
        }

        public AcquireTokenInteractiveParameterBuilder AcquireTokenInteractive(IEnumerable<string> scopes) =>
            new AcquireTokenInteractiveParameterBuilder(() =>
            {
                var name = Environment.GetEnvironmentVariable("RALSAREN_SIGNIN_ACCOUNT");
                if (string.IsNullOrEmpty(name))
                    throw new MsalClientException("authentication_canceled", "User canceled authentication.");
                var account = new Account(name);
                lock (accounts)
                {
                    accounts.RemoveAll(a => a.Username == name);
                    accounts.Add(account);
                }
                return new AuthenticationResult(name, account);
            });
    }

    class Account : IAccount
    {
        public Account(string username) { Username = username; }
        public string Username { get; }
    }

    public class AcquireTokenInteractiveParameterBuilder
    {
        readonly Func<AuthenticationResult> signIn;

        internal AcquireTokenInteractiveParameterBuilder(Func<AuthenticationResult> signIn) { this.signIn = signIn; }

        /// <summary>
        /// Both this and WithUseEmbeddedWebView are ignored here; in MSAL they decide where the
        /// sign-in page is shown.
        /// </summary>
        public AcquireTokenInteractiveParameterBuilder WithParentActivityOrWindow(object parent) => this;

        public AcquireTokenInteractiveParameterBuilder WithUseEmbeddedWebView(bool useEmbeddedWebView) => this;

        public Task<AuthenticationResult> ExecuteAsync()
        {
            // No sign-in page opens and the result comes at once. Its access token is the account
            // name, not a token issued by Azure AD.
            try { return Task.FromResult(signIn()); }
            catch (Exception e) { return Task.FromException<AuthenticationResult>(e); }
        }
    }

    public class AuthenticationResult
    {
        internal AuthenticationResult(string accessToken, IAccount account)
        {
            AccessToken = accessToken;
            Account = account;
        }

        public string AccessToken { get; }
        public IAccount Account { get; }
    }

    public class MsalException : Exception
    {
        public MsalException(string errorCode, string errorMessage) : base(errorMessage) { ErrorCode = errorCode; }
        public string ErrorCode { get; }
    }

    public class MsalClientException : MsalException
    {
        public MsalClientException(string errorCode, string errorMessage) : base(errorCode, errorMessage) { }
    }

    public static class AuthenticationContinuationHelper
    {
        // The sign-in above needs no browser round trip, so there is nothing to continue.
        public static void SetAuthenticationContinuationEventArgs(int requestCode, Android.App.Result resultCode, Android.Content.Intent data) { }
    }
}
