// Stands in for Android.Content, Android.Content.PM and Android.Content.Res of Mono.Android on a machine without Android.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Database;
using Android.Util;
using AndroidStandIn;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 1,
        GrantWriteUriPermission = 2,
        NoHistory = 0x40000000,
        NewTask = 0x10000000,
        ClearTask = 0x8000,
        ClearTop = 0x4000000,
    }

    public enum FileCreationMode { Private = 0 }

    public abstract class Context : Java.Lang.Object
    {
        public const string ConnectivityService = "connectivity";
        public const string LocationService = "location";
        public const string InputMethodService = "input_method";

        public virtual Resources Resources => Resources.Instance;
        public virtual Resources.Theme Theme => Resources.Theme.Instance;
        public virtual ContentResolver ContentResolver => ContentResolver.Instance;
        public virtual PackageManager PackageManager => PackageManager.Instance;
        public virtual string PackageName => DeviceRuntime.PackageName;
        public virtual Context ApplicationContext => Application.Context;
        public virtual Java.IO.File FilesDir => Dir("data");
        public virtual Java.IO.File CacheDir => Dir("cache");

        public string GetString(int resId) => Resources.GetString(resId);

        /// <summary>
        /// Only these three names give a service; any other name, such as the notification or alarm
        /// service, gives null here, where Android returns that service's manager.
        /// </summary>
        public virtual Java.Lang.Object GetSystemService(string name) => name switch
        {
            ConnectivityService => Android.Net.ConnectivityManager.Instance,
            LocationService => Android.Locations.LocationManager.Instance,
            InputMethodService => Android.Views.InputMethods.InputMethodManager.Instance,
            _ => null,
        };

        // The app's own folder on the device: <device dir>/files.
        public virtual Java.IO.File GetExternalFilesDir(string type) => Dir(string.IsNullOrEmpty(type) ? "files" : System.IO.Path.Combine("files", type));

        static Java.IO.File Dir(string sub)
        {
            var path = System.IO.Path.Combine(DeviceRuntime.DeviceDir, sub);
            Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }

        /// <summary>
        /// Always returns null, replaying no sticky broadcast, while Android returns the current
        /// sticky intent matching the filter, such as the connectivity state.
        /// </summary>
        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            Activities.Receivers.Add((receiver, filter, this));
            return null;
        }
        /// <summary>
        /// A receiver that was never registered is ignored, where Android throws
        /// IllegalArgumentException.
        /// </summary>
        public virtual void UnregisterReceiver(BroadcastReceiver receiver) => Activities.Receivers.RemoveAll(r => r.Receiver == receiver);

        /// <summary>
        /// Android throws when an activity is started from a context that is not an activity
        /// without ActivityFlags.NewTask; this stub starts it without checking the flags.
        /// </summary>
        public virtual void StartActivity(Intent intent) => Activities.Start(intent, null, -1);

        /// <summary>
        /// Does nothing, where Android records the grant so that package may open the URI.
        /// </summary>
        public virtual void GrantUriPermission(string toPackage, Android.Net.Uri uri, ActivityFlags modeFlags) { }

        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Open(name);
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionCreateDocument = "android.intent.action.CREATE_DOCUMENT";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string CategoryOpenable = "android.intent.category.OPENABLE";
        public const string ExtraAllowMultiple = "android.intent.extra.ALLOW_MULTIPLE";
        public const string ExtraMimeTypes = "android.intent.extra.MIME_TYPES";
        public const string ExtraTitle = "android.intent.extra.TITLE";
        public const string ExtraIntent = "android.intent.extra.INTENT";

        internal readonly Dictionary<string, object> Extras = new Dictionary<string, object>();
        internal readonly List<string> Categories = new List<string>();
        internal Type Component;

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context packageContext, Type type) { Component = type; }

        public string Action { get; private set; }
        public Android.Net.Uri Data { get; set; }
        public string Type { get; private set; }
        public ActivityFlags Flags { get; private set; }
        public ClipData ClipData { get; set; }

        public Intent SetAction(string action) { Action = action; return this; }
        /// <summary>
        /// Setting the type leaves Data as it is and setting Data leaves the type, while Android's
        /// setType clears the data and setData clears the type.
        /// </summary>
        public Intent SetType(string type) { Type = type; return this; }
        public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent AddCategory(string category) { Categories.Add(category); return this; }
        public Intent PutExtra(string name, string value) { Extras[name] = value; return this; }
        public Intent PutExtra(string name, string[] value) { Extras[name] = value; return this; }
        public Intent PutExtra(string name, bool value) { Extras[name] = value; return this; }
        public Intent PutExtra(string name, int value) { Extras[name] = value; return this; }
        public Intent PutExtra(string name, Android.OS.IParcelable value) { Extras[name] = value; return this; }
        public string GetStringExtra(string name) => Extras.TryGetValue(name, out var v) ? v as string : null;

        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            chooser.Extras[ExtraIntent] = target;
            chooser.Extras[ExtraTitle] = title;
            return chooser;
        }
    }

    public class ClipData : Java.Lang.Object
    {
        public class Item : Java.Lang.Object
        {
            public Item(Android.Net.Uri uri) { Uri = uri; }
            public Android.Net.Uri Uri { get; }
        }

        readonly List<Item> items = new List<Item>();
        internal ClipData(IEnumerable<Android.Net.Uri> uris) { items.AddRange(uris.Select(u => new Item(u))); }
        public int ItemCount => items.Count;
        public Item GetItemAt(int index) => items[index];
    }

    public class IntentFilter : Java.Lang.Object
    {
        internal readonly List<string> Actions = new List<string>();
        public IntentFilter() { }
        public IntentFilter(string action) { Actions.Add(action); }
        public void AddAction(string action) => Actions.Add(action);
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
        public string Label { get; set; }
        public string Name { get; set; }
    }

    public class ActivityNotFoundException : Exception
    {
        public ActivityNotFoundException() { }
        public ActivityNotFoundException(string message) : base(message) { }
    }

    // content:// URIs name files under the device folder (see FileProvider); file:// URIs name files.
    public class ContentResolver : Java.Lang.Object
    {
        internal static readonly ContentResolver Instance = new ContentResolver();

        public Stream OpenInputStream(Android.Net.Uri uri) => File.OpenRead(ContentFiles.PathOf(uri));

        public Stream OpenOutputStream(Android.Net.Uri uri)
        {
            var path = ContentFiles.PathOf(uri);
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path)));
            return new FileStream(path, FileMode.Create, FileAccess.Write);
        }

        // One row for an existing file: its name, size, orientation 0 and path.
        public ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            var path = ContentFiles.PathOf(uri);
            var all = new Dictionary<string, object>
            {
                ["_display_name"] = System.IO.Path.GetFileName(path),
                ["_size"] = File.Exists(path) ? new FileInfo(path).Length : 0L,
                ["orientation"] = 0L,
                ["_data"] = path,
            };
            var columns = projection ?? all.Keys.ToArray();
            var rows = File.Exists(path) ? new List<object[]> { columns.Select(c => all.TryGetValue(c, out var v) ? v : null).ToArray() } : new List<object[]>();
            return new ListCursor(columns, rows);
        }
    }

    public interface ISharedPreferences
    {
        bool Contains(string key);
        string GetString(string key, string defValue);
        long GetLong(string key, long defValue);
        int GetInt(string key, int defValue);
        bool GetBoolean(string key, bool defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutLong(string key, long value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor Remove(string key);
        ISharedPreferencesEditor Clear();
        void Apply();
        bool Commit();
    }
}

namespace Android.Content.PM
{
    public enum Permission { Denied = -1, Granted = 0 }

    [Flags]
    public enum PackageInfoFlags { MatchDefaultOnly = 0x10000 }

    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }

    public class ActivityInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string Name { get; set; }
    }

    public class ResolveInfo : Java.Lang.Object
    {
        public ActivityInfo ActivityInfo { get; set; }
    }

    public class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instance = new PackageManager();

        // The device host answers every intent the app sends out (camera, pickers, viewers).
        public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags) =>
            new List<ResolveInfo> { new ResolveInfo { ActivityInfo = new ActivityInfo { PackageName = "device.host", Name = intent.Action } } };
    }
}

namespace Android.Content.Res
{
    public class ColorStateList : Java.Lang.Object
    {
        internal ColorStateList(string name, int color) { Name = name; DefaultColor = color; }
        internal string Name { get; }
        public int DefaultColor { get; }
    }

    public class TypedArray : Java.Lang.Object
    {
        readonly Func<int, string> valueAt;
        internal TypedArray(Func<int, string> valueAt) { this.valueAt = valueAt; }

        public float GetFloat(int index, float defValue) =>
            float.TryParse(valueAt(index), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var f) ? f : defValue;
        public int GetColor(int index, int defValue) { var v = valueAt(index); return v == null ? defValue : ResourceTable.ParseColor(v) ?? defValue; }
        public string GetString(int index) => valueAt(index);
        public bool GetBoolean(int index, bool defValue) => bool.TryParse(valueAt(index), out var b) ? b : defValue;
        public void Recycle() { }
    }

    public class Resources : Java.Lang.Object
    {
        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message) { }
        }

        /// <summary>
        /// One theme is shared by every context, and ObtainStyledAttributes ignores defStyleAttr
        /// and defStyleRes, so no style defaults from the theme apply, unlike Android.
        /// </summary>
        public class Theme : Java.Lang.Object
        {
            internal static readonly Theme Instance = new Theme();

            // The values given in the layout for the attributes named in the styleable array, else the defaults.
            public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes) =>
                new TypedArray(index => ResourceTable.StyledAttribute(set, attrs, index));
        }

        internal static readonly Resources Instance = new Resources();

        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();

        public string GetString(int id) =>
            ResourceTable.StringValue(id) ?? throw new NotFoundException("String resource ID #0x" + id.ToString("x"));

        public int GetIdentifier(string name, string defType, string defPackage) => ResourceTable.Identifier(name, defType);

        /// <summary>
        /// Math.Round rounds halves to even (2.5 gives 2) and gives 0 for a size such as 0.3, while
        /// Android rounds halves away from zero and gives at least 1 (or -1) for any nonzero size.
        /// </summary>
        public int GetDimensionPixelSize(int id) => (int)Math.Round(ResourceTable.Dimension(id));

        public int GetColor(int id) => ResourceTable.ColorValue(id);
    }
}
