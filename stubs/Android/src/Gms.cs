// Stands in for Google Play services (Android.Gms maps, location, common) on a machine without Android: the map keeps its markers; the position is the device's.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidStandIn;

namespace Android.Gms.Common
{
    public class ConnectionResult : Java.Lang.Object
    {
        public const int Success = 0;
        public const int ServiceMissing = 1;
    }

    public class GoogleApiAvailability : Java.Lang.Object
    {
        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();
        /// <summary>
        /// Always reports Success without checking the device, unlike Google Play services, which
        /// reports whether the services are installed and usable.
        /// </summary>
        public int IsGooglePlayServicesAvailable(Context context) => ConnectionResult.Success;
        /// <summary>
        /// Always false, unlike Google Play services, where codes such as ServiceMissing count as
        /// resolvable by the user.
        /// </summary>
        public bool IsUserResolvableError(int errorCode) => false;
        public string GetErrorString(int errorCode) => errorCode == ConnectionResult.Success ? "SUCCESS" : "UNKNOWN_ERROR_CODE";
    }
}

namespace Android.Gms.Location
{
    public class FusedLocationProviderClient : Java.Lang.Object
    {
        internal FusedLocationProviderClient() { }
        // The device position, or null while it has none.
        public Task<Android.Locations.Location> GetLastLocationAsync() => Task.FromResult(DeviceRuntime.CurrentLocation());
    }

    public class LocationServices : Java.Lang.Object
    {
        public static FusedLocationProviderClient GetFusedLocationProviderClient(Activity activity) => new FusedLocationProviderClient();
        public static FusedLocationProviderClient GetFusedLocationProviderClient(Context context) => new FusedLocationProviderClient();
    }
}

namespace Android.Gms.Maps
{
    public interface IOnMapReadyCallback
    {
        void OnMapReady(GoogleMap googleMap);
    }

    public sealed class UiSettings : Java.Lang.Object
    {
        internal UiSettings() { }
        public bool CompassEnabled { get; set; }
        public bool ZoomControlsEnabled { get; set; }
        public bool MyLocationButtonEnabled { get; set; }
    }

    public sealed class CameraUpdate : Java.Lang.Object
    {
        internal CameraUpdate(CameraPosition position) { Position = position; }
        internal CameraPosition Position { get; }
    }

    public sealed class CameraUpdateFactory : Java.Lang.Object
    {
        public static CameraUpdate NewCameraPosition(CameraPosition cameraPosition) => new CameraUpdate(cameraPosition);
    }

    public sealed class GoogleMap : Java.Lang.Object
    {
        public const int MapTypeNormal = 1;
        public const int MapTypeSatellite = 2;

        public interface IInfoWindowAdapter
        {
            View GetInfoContents(Marker marker);
            View GetInfoWindow(Marker marker);
        }

        public class InfoWindowClickEventArgs : EventArgs
        {
            public InfoWindowClickEventArgs(Marker marker) { Marker = marker; }
            public Marker Marker { get; }
        }

        internal readonly List<Marker> Markers = new List<Marker>();
        internal IInfoWindowAdapter InfoWindowAdapter;

        internal GoogleMap() { }

        public UiSettings UiSettings { get; } = new UiSettings();
        public int MapType { get; set; } = MapTypeNormal;
        public bool MyLocationEnabled { get; set; }
        public CameraPosition CameraPosition { get; private set; }
        public event EventHandler<InfoWindowClickEventArgs> InfoWindowClick;

        public void SetInfoWindowAdapter(IInfoWindowAdapter adapter) => InfoWindowAdapter = adapter;
        public void Clear() => Markers.Clear();
        public Marker AddMarker(MarkerOptions options)
        {
            var m = new Marker(options);
            Markers.Add(m);
            return m;
        }
        /// <summary>
        /// Sets the position at once with no animation, unlike the real map, which moves the camera
        /// over time.
        /// </summary>
        public void AnimateCamera(CameraUpdate update) => CameraPosition = update.Position;
        public void MoveCamera(CameraUpdate update) => CameraPosition = update.Position;

        internal void RaiseInfoWindowClick(Marker marker) => InfoWindowClick?.Invoke(this, new InfoWindowClickEventArgs(marker));
    }

    public class SupportMapFragment : AndroidX.Fragment.App.Fragment
    {
        internal readonly GoogleMap Map = new GoogleMap();

        public SupportMapFragment() { }
        public static SupportMapFragment NewInstance() => new SupportMapFragment();

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) =>
            new FrameLayout(Activity);

        public void GetMapAsync(IOnMapReadyCallback callback)
        {
            if (!DeviceRuntime.MapFragments.Contains(this)) DeviceRuntime.MapFragments.Add(this);
            UiLoop.Instance.Enqueue(() => callback.OnMapReady(Map));
        }
    }
}

namespace Android.Gms.Maps.Model
{
    public sealed class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; }
        public double Longitude { get; }
        public override string ToString() => FormattableString.Invariant($"lat/lng: ({Latitude},{Longitude})");
    }

    public sealed class BitmapDescriptor : Java.Lang.Object
    {
        internal BitmapDescriptor(string name) { Name = name; }
        internal string Name { get; }
    }

    public sealed class BitmapDescriptorFactory : Java.Lang.Object
    {
        public static BitmapDescriptor FromResource(int resourceId) => new BitmapDescriptor(ResourceTable.Name("Drawable", resourceId) ?? ResourceTable.Name("Mipmap", resourceId));
    }

    public sealed class CameraPosition : Java.Lang.Object
    {
        public sealed class Builder : Java.Lang.Object
        {
            LatLng target;
            float zoom;
            public Builder Target(LatLng location) { target = location; return this; }
            public Builder Zoom(float zoom) { this.zoom = zoom; return this; }
            public CameraPosition Build() => new CameraPosition { Target = target, Zoom = zoom };
        }

        CameraPosition() { }
        public static Builder InvokeBuilder() => new Builder();
        public LatLng Target { get; private set; }
        public float Zoom { get; private set; }
    }

    public sealed class MarkerOptions : Java.Lang.Object
    {
        internal LatLng Position;
        internal BitmapDescriptor Icon;
        internal string Title;
        internal string Snippet;

        public MarkerOptions() { }
        public MarkerOptions SetPosition(LatLng latlng) { Position = latlng; return this; }
        public MarkerOptions SetIcon(BitmapDescriptor icon) { Icon = icon; return this; }
        /// <summary>
        /// Ignores u and v, unlike the real options, which set the marker's anchor point.
        /// </summary>
        public MarkerOptions Anchor(float u, float v) => this;
        public MarkerOptions SetTitle(string title) { Title = title; return this; }
        public MarkerOptions SetSnippet(string snippet) { Snippet = snippet; return this; }
    }

    public sealed class Marker : Java.Lang.Object
    {
        internal readonly BitmapDescriptor Icon;
        internal Marker(MarkerOptions o) { Position = o.Position; Title = o.Title; Snippet = o.Snippet; Icon = o.Icon; }
        public LatLng Position { get; set; }
        public string Title { get; set; }
        public string Snippet { get; set; }
        public Java.Lang.Object Tag { get; set; }
        /// <summary>
        /// Does nothing here, unlike the real marker, which shows its info window on the map.
        /// </summary>
        public void ShowInfoWindow() { }
        public void HideInfoWindow() { }
    }
}
