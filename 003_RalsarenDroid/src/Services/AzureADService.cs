/*
 * Signs a user in against the tenant's identity authority and stores the resulting access token
 * and user name in the shared AppSession. AzureLogin first empties the MSAL account cache and
 * calls ClearCookies, so every attempt starts with no cached account and no web session and has to
 * go through the interactive page. The embedded sign-in page is hosted by the Activity that
 * Splat's Locator supplies. Any exception along the way becomes a false result instead of
 * propagating.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Ralsaren.Domain;
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Services;
using Ralsaren.Presentation;
using Android.App;
using Android.Content;
using Microsoft.Identity.Client;
using Splat;
using Android.Webkit;
using Android.OS;
using Android.Provider;
using Java.IO;
using Ralsaren.Droid.Services;

namespace Ralsaren.Droid.Services
{
    public class AzureADService : IAzureADService
    {
        public async Task<bool> AzureLogin()
        {
            var clientId = DomainConstants.SecurityClientID;
            var tenant = "ralsaren365.onmicrosoft.com";
            var authorityUrl = string.Format(CultureInfo.InvariantCulture, "https://login.microsoftonline.com/{0}", tenant);

            try
            {
                
               AuthenticationResult result = null;
               var scopes = new string[] { DomainConstants.SecurityScope};
                                
                var public_app = PublicClientApplicationBuilder.Create(clientId)
                        .WithAuthority(authorityUrl, true)
                        .WithRedirectUri("https://login.microsoftonline.com/common/oauth2/nativeclient")
                        .Build();

                    // Removes cached accounts one at a time and re-reads the list after each
                    // removal, until the cache reports none; with an empty cache the loop body
                    // never runs.
                    var accounts = (await public_app.GetAccountsAsync()).ToList();
                    while (accounts.Any())
                        {
                          await public_app.RemoveAsync(accounts.First());
                         accounts = (await public_app.GetAccountsAsync()).ToList();
                        }
                    // Clearing session cookies as well stops the embedded web view from signing in
                    // silently with an earlier browser session.
                    ClearCookies();


                    // Needs an Activity registered in the Locator as the parent of the embedded
                    // sign-in page; a cancelled or failed sign-in throws and ends in the catch
                    // below.
                    result = await public_app.AcquireTokenInteractive(scopes)
                        .WithParentActivityOrWindow(Locator.Current.GetService<Activity>())
                        .WithUseEmbeddedWebView(true)
                        .ExecuteAsync();
                    

                    // The token is stored with the "bearer " prefix already attached, so readers
                    // of AccesToken get the full header value.
                    Locator.Current.GetService<AppSession>().AccesToken = "bearer " + result.AccessToken;
                    Locator.Current.GetService<AppSession>().User = result.Account.Username;

                return true;
            }
            catch (Exception)
            {
                // Every failure, a cancelled sign-in included, becomes false, and the exception
                // itself is discarded.
                return false;
            }

        }

        public void ClearCookies()
        {
            // From API level 22, session cookies are removed through CookieManager and flushed to
            // storage; older levels wrap the synchronous RemoveSessionCookie call in a
            // CookieSyncManager sync. In both branches only session cookies are removed.
            if ((int)Build.VERSION.SdkInt >= 22)
            {
                var instance = Android.Webkit.CookieManager.Instance;
                instance.RemoveSessionCookies(null);
                Android.Webkit.CookieManager.Instance.Flush();
            }
            else
            {
                var cookieSyncMngr = CookieSyncManager.CreateInstance(Locator.Current.GetService<Activity>());
                cookieSyncMngr.StartSync();
                var cookieManager = Android.Webkit.CookieManager.Instance;
                cookieManager.RemoveSessionCookie();
                cookieSyncMngr.StopSync();
                cookieSyncMngr.Sync();
            }
        }
    }
}
