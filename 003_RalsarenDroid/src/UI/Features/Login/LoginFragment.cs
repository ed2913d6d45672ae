/*
 * Provides the login screen view for LoginPresenter: a retry button that starts a login, and a
 * connectivity check the presenter can ask for. The retry button starts hidden and becomes visible
 * only when the presenter calls ShowRetry(true).
 */
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Widget;
using Newtonsoft.Json;
using Messenger;
using iTextSharp.text.pdf;
using Droid.UI;
using Ralsaren.Presentation.UI.Features.Login;

namespace Ralsaren.Droid.UI.Features.Login
{
    public class LoginFragment : BaseFragment<LoginPresenter>, LoginUI
    {
        private View retry;

        internal static LoginFragment NewInstance()
        {
            return new LoginFragment();
        }

        protected override void AssingPresenterView()
        {
            this.presenter.View = this;
        }

        /// <summary>
        /// The retry button is hidden as soon as it is wired, so it stays out of sight until the
        /// presenter decides a retry is needed.
        /// </summary>
        protected override void AssingViews(View view)
        {
            retry = view.FindViewById(Resource.Id.retry);
            retry.Click += (o, e) => {
                presenter.LoginClicked();
            };
            retry.Visibility = ViewStates.Gone;
        }

        protected override int GetFragmentLayout()
        {
            return Resource.Layout.fragment_login;
        }

        public void SetLastUser(string oldUser)
        {
            
        }

        /// <summary>
        /// Asks the system ConnectivityManager for the active network. It returns false when there
        /// is none, and true when that network is connected or still connecting, so a link that is
        /// only being set up already counts as online.
        /// </summary>
        public bool CheckInternet()
        {
            ConnectivityManager connectivityManager = (ConnectivityManager)Context.GetSystemService(Android.Content.Context.ConnectivityService);
            var networkInfo = connectivityManager.ActiveNetworkInfo;
            return (networkInfo != null && networkInfo.IsConnectedOrConnecting);
        }

        public void ShowRetry(bool show)
        {
            if (show)
            {
                this.retry.Visibility = ViewStates.Visible;
            }
            else
            {
                this.retry.Visibility = ViewStates.Gone;
            }
        }
    }
}
