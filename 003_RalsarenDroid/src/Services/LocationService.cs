/*
 * Gets the device's position in one of two ways: the fused provider's last known fix, or a fresh
 * GPS fix awaited through Android's listener callbacks. The constructor creates both clients from
 * the Activity held by Splat's Locator, so one must be registered before construction. GetLocation
 * registers this object as a GPS listener and returns a task that OnLocationChanged completes with
 * the first non-null fix, after which updates are removed. The TaskCompletionSource field is the
 * state those two methods share.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Gms.Common;
using Android.Gms.Location;
using Android.Locations;
using Android.Net;
using Android.OS;
using Android.Preferences;
using Android.Runtime;
using Android.Util;
using Android.Widget;

using Java.IO;

using Splat;

namespace Ralsaren.Droid.Services
{
    public class LocationService : Java.Lang.Object, ILocationListener
    {
        FusedLocationProviderClient fusedLocationProviderClient;
        LocationManager locationManager;
        Location loc;

        TaskCompletionSource<Location> _taskCompletion;

        public LocationService()
        {
            var activity = Locator.Current.GetService<Activity>();
            fusedLocationProviderClient = LocationServices.GetFusedLocationProviderClient(activity);
            locationManager = (LocationManager)activity.GetSystemService(Context.LocationService);
        }

        /// <summary>
        /// Returns true only when the availability check reports success. User-resolvable problems
        /// are logged with their error text, and any other result returns false without logging.
        /// </summary>
        public bool IsGooglePlayServicesInstalled()
        {
            var activity = Locator.Current.GetService<Activity>();
            int queryResult = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(activity);
            if (queryResult == ConnectionResult.Success)
            {
                return true;
            }

            if (GoogleApiAvailability.Instance.IsUserResolvableError(queryResult))
            {
                string errorString = GoogleApiAvailability.Instance.GetErrorString(queryResult);
                Log.Error("LocationService", "There is a problem with Google Play Services on this device: {0} - {1}",
                          queryResult, errorString);
            }

            return false;
        }

        /// <summary>
        /// The fused provider can yield null when it has no cached fix.
        /// </summary>
        public async Task<Location> GetLastLocationFromDevice()
        {
           return  await fusedLocationProviderClient.GetLastLocationAsync();
        }

        public async Task<Location> GetLocation()
        {
            var activity = Locator.Current.GetService<Activity>();

            // Each call makes a new completion source that replaces the previous one, so the next
            // fix completes only the latest call's task.
            _taskCompletion = new TaskCompletionSource<Location>();

            // Updates are requested at most every 2000 ms and 50 m apart; the await below finishes
            // only once a non-null fix arrives.
            locationManager.RequestLocationUpdates(LocationManager.GpsProvider, 2000, 50, (ILocationListener)this);

            Location loc = await _taskCompletion.Task;
            return loc;


        }

        internal void CancelGetLocation()
        {
            locationManager.RemoveUpdates(this);
        }

        public void OnLocationChanged(Location location)
        {
            if (location != null)
            {
                this.loc = location;
                // Updates are removed before completing, so no later fix reaches SetResult on a
                // source that is already completed.
                locationManager.RemoveUpdates(this);
                _taskCompletion.SetResult(location);
            }
        }

        public void OnProviderDisabled(string provider)
        {

        }

        public void OnProviderEnabled(string provider)
        {
           
        }

        public void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras)
        {
            
        }
    }
}
