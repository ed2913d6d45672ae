/*
 * Reports the device's network state from the ConnectivityManager of the Activity held by Splat's
 * Locator. GetConnectivityStatus maps the active network onto NetworkType, and IsConnected reduces
 * that to a yes or no answer.
 */
using System;
using Android.App;
using Android.Content;
using Ralsaren.Domain.Services;
using Android.Net;
using Ralsaren.Domain.Model;
using Splat;

namespace Ralsaren.Droid.Services
{
    public class NetworkService : INetworkService
    {
        /// <summary>
        /// Only Wi-Fi and mobile are recognised. No active network or any other type reports Not_Conected.
        /// </summary>
        public NetworkType GetConnectivityStatus()
        {
            var activity = Locator.Current.GetService<Activity>();
            var connectivityManager = (ConnectivityManager)activity.GetSystemService(Context.ConnectivityService);
            // Null when there is no active default network, and that case falls through to
            // Not_Conected.
            var activeConnection = connectivityManager.ActiveNetworkInfo;
            if ((activeConnection != null))
            {
                if (activeConnection.Type == ConnectivityType.Wifi)
                {
                    return NetworkType.Wifi;
                }
                if (activeConnection.Type == ConnectivityType.Mobile)
                {
                    return NetworkType.Mobile; 
                }
            }
            return NetworkType.Not_Conected;
        }

        public bool IsConnected()
        {
            var activity = Locator.Current.GetService<Activity>();
            // Only Wi-Fi or mobile count as connected, so any network that GetConnectivityStatus
            // reports as Not_Conected gives false here.
            NetworkType connectivityStatus = GetConnectivityStatus();
            if ((connectivityStatus == NetworkType.Wifi))
            {
                return true; 
            }
            if ((connectivityStatus == NetworkType.Mobile))
            {
                return true;
            }
            return false; 
        }
    }
}
