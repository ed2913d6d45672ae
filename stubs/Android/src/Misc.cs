// Stands in for the smaller namespaces of Mono.Android (OS, Util, Net, Locations, Media, Provider, Database, Webkit, Print, Preferences, root) on a machine without Android.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;
using Android.Graphics;
using AndroidStandIn;

namespace Android
{
    public sealed class Manifest
    {
        public static class Permission
        {
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
            public const string Camera = "android.permission.CAMERA";
            public const string Flashlight = "android.permission.FLASHLIGHT";
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string ReadMediaImages = "android.permission.READ_MEDIA_IMAGES";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }

    public sealed class Resource
    {
        public static class Color
        {
            public const int Transparent = 17170445;
        }
    }
}

namespace Android.OS
{
    public enum BuildVersionCodes { Kitkat = 19, LollipopMr1 = 22, M = 23, Q = 29, R = 30, Tiramisu = 33 }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// Always reports API level 33 (Tiramisu); on a device this is the level of the running
            /// system.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
        }
    }

    public interface IParcelable { }

    public interface IBinder { }

    public class Bundle : Java.Lang.Object
    {
        public Bundle() { }
    }

    public sealed class Looper : Java.Lang.Object
    {
        static readonly Looper main = new Looper();
        Looper() { }
        public static Looper MainLooper => main;
        public static Looper MyLooper() => UiLoop.Instance.IsUiThread ? main : null;
    }

    public class Handler : Java.Lang.Object
    {
        /// <summary>
        /// Every handler posts to the UI loop, whichever thread made it, and a looper passed to the
        /// other constructor is ignored; on Android a handler made without a looper belongs to the
        /// calling thread's looper.
        /// </summary>
        public Handler() { }
        public Handler(Looper looper) { }
        public bool Post(Action action) { UiLoop.Instance.Enqueue(action); return true; }
        public bool PostDelayed(Action action, long delayMillis) { UiLoop.Instance.EnqueueDelayed(action, delayMillis); return true; }
    }

    public class Environment : Java.Lang.Object
    {
        Environment() { }
    }
}

namespace Android.Util
{
    public interface IAttributeSet
    {
        int AttributeCount { get; }
        string GetAttributeName(int index);
        string GetAttributeValue(int index);
        string GetAttributeValue(string namespaceUri, string name);
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        /// <summary>
        /// Fixed sizes and density here; on Android these come from the real display.
        /// </summary>
        public int WidthPixels { get; set; } = 1920;
        public int HeightPixels { get; set; } = 1080;
        public float Density { get; set; } = 1f;
    }

    public static class Log
    {
        public static int Error(string tag, string format, params object[] args) => Write("E", tag, format, args);
        public static int Warn(string tag, string format, params object[] args) => Write("W", tag, format, args);
        public static int Info(string tag, string format, params object[] args) => Write("I", tag, format, args);
        public static int Debug(string tag, string format, params object[] args) => Write("D", tag, format, args);

        static int Write(string level, string tag, string format, object[] args)
        {
            var msg = args == null || args.Length == 0 ? format : string.Format(format, args);
            DeviceRuntime.Write("log: " + level + "/" + tag + ": " + msg);
            return msg.Length;
        }
    }
}

namespace Android.Net
{
    public enum ConnectivityType { Mobile = 0, Wifi = 1 }

    public class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        readonly string text;
        Uri(string text) { this.text = text; }

        public static Uri Parse(string uriString) => new Uri(uriString);
        public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath);

        public string Scheme { get { var i = text.IndexOf(':'); return i > 0 ? text.Substring(0, i) : null; } }
        public string Authority
        {
            get
            {
                var i = text.IndexOf("://", StringComparison.Ordinal);
                if (i < 0) return null;
                var rest = text.Substring(i + 3);
                var j = rest.IndexOf('/');
                return j < 0 ? rest : rest.Substring(0, j);
            }
        }
        public string Path
        {
            get
            {
                var i = text.IndexOf("://", StringComparison.Ordinal);
                if (i < 0) return Scheme == null ? text : null;
                var rest = text.Substring(i + 3);
                var j = rest.IndexOf('/');
                return j < 0 ? "" : System.Uri.UnescapeDataString(rest.Substring(j).Split('?', '#')[0]);
            }
        }
        public string LastPathSegment => Path?.Split('/').LastOrDefault(s => s.Length > 0);
        public override string ToString() => text;
        public override bool Equals(object obj) => obj is Uri u && u.text == text;
        public override int GetHashCode() => text.GetHashCode();
    }

    public class NetworkInfo : Java.Lang.Object
    {
        internal NetworkInfo(ConnectivityType type) { Type = type; }
        public ConnectivityType Type { get; }
        /// <summary>
        /// Any network the host sets counts as connected; there is no connecting or dropped state
        /// as on Android.
        /// </summary>
        public bool IsConnected => true;
        public bool IsConnectedOrConnecting => true;
    }

    public class ConnectivityManager : Java.Lang.Object
    {
        public const string ConnectivityAction = "android.net.conn.CONNECTIVITY_CHANGE";
        internal static readonly ConnectivityManager Instance = new ConnectivityManager();
        // The network the device host set: "wifi", "mobile" or "none".
        public NetworkInfo ActiveNetworkInfo =>
            DeviceRuntime.Network == "wifi" ? new NetworkInfo(ConnectivityType.Wifi) :
            DeviceRuntime.Network == "mobile" ? new NetworkInfo(ConnectivityType.Mobile) : null;
    }
}

namespace Android.Locations
{
    public enum Availability { OutOfService = 0, TemporarilyUnavailable = 1, Available = 2 }

    public interface ILocationListener
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string provider, Availability status, Android.OS.Bundle extras);
    }

    public class Location : Java.Lang.Object
    {
        public Location(string provider) { Provider = provider; }
        public string Provider { get; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public float Accuracy { get; set; } = 5f;
    }

    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        public const string NetworkProvider = "network";
        internal static readonly LocationManager Instance = new LocationManager();
        internal readonly List<ILocationListener> Listeners = new List<ILocationListener>();

        // The listener hears the device position now when there is one, and each time the host sets it.
        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
        {
            // Provider, minTime and minDistance are ignored: updates come each time the host sets
            // a position, with none of Android's throttling.
            if (!Listeners.Contains(listener)) Listeners.Add(listener);
            var here = DeviceRuntime.CurrentLocation();
            if (here != null) UiLoop.Instance.Enqueue(() => { if (Listeners.Contains(listener)) listener.OnLocationChanged(here); });
        }
        public void RemoveUpdates(ILocationListener listener) => Listeners.Remove(listener);
        public Location GetLastKnownLocation(string provider) => DeviceRuntime.CurrentLocation();
        /// <summary>
        /// Every provider reports enabled; on Android this follows the device's location settings.
        /// </summary>
        public bool IsProviderEnabled(string provider) => true;
    }

    public class Address : Java.Lang.Object
    {
        public Address(Java.Util.Locale locale) { }
        public string CountryName { get; set; }
        public string CountryCode { get; set; }
        public string AdminArea { get; set; }
        public string SubAdminArea { get; set; }
        public string Locality { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class Geocoder : Java.Lang.Object
    {
        readonly Java.Util.Locale locale;
        public Geocoder(Context context, Java.Util.Locale locale) { this.locale = locale; }
        /// <summary>
        /// Android's Geocoder(Context) uses the default locale; here the locale stays null and only
        /// reaches the Address constructor, which ignores it.
        /// </summary>
        public Geocoder(Context context) { }
        // The nearest places of the gazetteer beside the app (gazetteer.json).
        public IList<Address> GetFromLocation(double latitude, double longitude, int maxResults) =>
            Gazetteer.Nearest(latitude, longitude, maxResults).Select(p => new Address(locale)
            {
                CountryName = p.Country, CountryCode = p.CountryCode, AdminArea = p.Region, SubAdminArea = p.Province,
                Locality = p.Locality, Latitude = p.Lat, Longitude = p.Lon,
            }).ToList();
    }
}

namespace Android.Media
{
    public class ExifInterface : Java.Lang.Object
    {
        public const string TagOrientation = "Orientation";
        readonly string path;
        public ExifInterface(string filename) { path = filename; }

        // The orientation comes from the picture's own EXIF data, read by SkiaSharp.
        public int GetAttributeInt(string tag, int defaultValue)
        {
            // Only the orientation tag is read; any other tag gives the default, unlike Android,
            // which reads every EXIF tag.
            if (tag != TagOrientation || !File.Exists(path)) return defaultValue;
            using var codec = SkiaSharp.SKCodec.Create(path);
            // SkiaSharp's SKEncodedOrigin shares the EXIF orientation numbering 1 to 8, so the
            // cast gives the value Android would read.
            return codec == null ? defaultValue : (int)codec.EncodedOrigin;
        }
    }
}

namespace Android.Provider
{
    public sealed class MediaStore
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public const string ActionVideoCapture = "android.media.action.VIDEO_CAPTURE";
        public const string ExtraOutput = "output";

        public sealed class Audio
        {
            public sealed class Media
            {
                public const string RecordSoundAction = "android.provider.MediaStore.RECORD_SOUND";
            }
        }

        public sealed class Images
        {
            public sealed class Media
            {
                public static class InterfaceConsts
                {
                    public const string Orientation = "orientation";
                    public const string DisplayName = "_display_name";
                }

                public static Bitmap GetBitmap(ContentResolver cr, Android.Net.Uri url)
                {
                    using var stream = cr.OpenInputStream(url);
                    var bytes = new MemoryStream();
                    stream.CopyTo(bytes);
                    return BitmapFactory.DecodeByteArray(bytes.ToArray(), 0, (int)bytes.Length);
                }
            }
        }
    }

    public static class OpenableColumns
    {
        public const string DisplayName = "_display_name";
        public const string Size = "_size";
    }
}

namespace Android.Database
{
    public interface ICursor : IDisposable
    {
        int Count { get; }
        bool MoveToFirst();
        bool MoveToNext();
        int GetColumnIndex(string columnName);
        string GetString(int columnIndex);
        int GetInt(int columnIndex);
        long GetLong(int columnIndex);
        void Close();
    }
}

namespace Android.Webkit
{
    public interface IValueCallback
    {
        void OnReceiveValue(Java.Lang.Object value);
    }

    // No web view here: cookie calls do nothing.
    public class CookieManager : Java.Lang.Object
    {
        public static CookieManager Instance { get; } = new CookieManager();
        public void RemoveSessionCookies(IValueCallback callback) => callback?.OnReceiveValue(null);
        public void RemoveSessionCookie() { }
        public void RemoveAllCookie() { }
        public void RemoveAllCookies(IValueCallback callback) => callback?.OnReceiveValue(null);
        public void Flush() { }
    }

    public class CookieSyncManager : Java.Lang.Object
    {
        static readonly CookieSyncManager instance = new CookieSyncManager();
        public static CookieSyncManager CreateInstance(Context context) => instance;
        public static CookieSyncManager Instance => instance;
        public void StartSync() { }
        public void StopSync() { }
        public void Sync() { }
    }
}

namespace Android.Print
{
    // The namespace is imported; no member of it is used.
    public class PrintManager : Java.Lang.Object { }
}

namespace Android.Preferences
{
    // The namespace is imported; no member of it is used.
    public class PreferenceManager : Java.Lang.Object { }
}
