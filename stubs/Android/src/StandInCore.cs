// Stands in for the Android system on a machine without Android: the UI thread, the activity manager, resources, content files, preferences, the gazetteer.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace AndroidStandIn
{
    // The one UI thread: a queue worked by a dedicated thread, which is also the SynchronizationContext awaits resume on.
    internal sealed class UiLoop : SynchronizationContext
    {
        internal static readonly UiLoop Instance = new UiLoop();
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly ConcurrentDictionary<object, DateTime> timers = new ConcurrentDictionary<object, DateTime>();
        readonly Stopwatch clock = Stopwatch.StartNew();
        Thread thread;
        int busy, asyncOps, requests;
        long lastActivity;

        internal bool IsUiThread => Thread.CurrentThread == thread;

        void EnsureStarted()
        {
            if (thread != null) return;
            lock (queue)
            {
                if (thread != null) return;
                var t = new Thread(Loop) { IsBackground = true, Name = "main" };
                thread = t;
                t.Start();
            }
        }

        void Loop()
        {
            SetSynchronizationContext(this);
            foreach (var action in queue.GetConsumingEnumerable())
            {
                Interlocked.Exchange(ref busy, 1);
                // An exception from a queued action is logged as a crash and the loop goes on,
                // whereas on Android an uncaught exception on the main thread ends the app.
                try { action(); }
                catch (Exception e) { DeviceRuntime.Write("crash: " + e); }
                finally { Interlocked.Exchange(ref busy, 0); Touch(); }
            }
        }

        void Touch() => Interlocked.Exchange(ref lastActivity, clock.ElapsedMilliseconds);

        internal void Enqueue(Action action) { EnsureStarted(); Touch(); queue.Add(action); }

        internal void EnqueueDelayed(Action action, long delayMillis)
        {
            if (delayMillis <= 0) { Enqueue(action); return; }
            var key = new object();
            timers[key] = DateTime.UtcNow.AddMilliseconds(delayMillis);
            Timer timer = null;
            timer = new Timer(_ => { timers.TryRemove(key, out DateTime _); timer.Dispose(); Enqueue(action); });
            timer.Change(delayMillis, Timeout.Infinite);
        }

        public override void Post(SendOrPostCallback d, object state) => Enqueue(() => d(state));
        public override void Send(SendOrPostCallback d, object state) => Invoke(() => { d(state); return 0; });
        public override void OperationStarted() { Interlocked.Increment(ref asyncOps); Touch(); }
        public override void OperationCompleted() { Interlocked.Decrement(ref asyncOps); Touch(); }
        public override SynchronizationContext CreateCopy() => this;
        // HTTP requests on their way count as work, as their answers come back to the UI thread.
        internal void Request(int delta) { Interlocked.Add(ref requests, delta); Touch(); }

        internal T Invoke<T>(Func<T> f)
        {
            if (IsUiThread) return f();
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Enqueue(() => { try { done.SetResult(f()); } catch (Exception e) { done.SetException(e); } });
            return done.Task.GetAwaiter().GetResult();
        }

        // Settled: nothing queued or running, no timer due before the deadline, no queued thread-pool work,
        // no HTTP request on its way, and quiet for a moment (longer while an async handler is still awaiting).
        internal bool Settle(TimeSpan max)
        {
            var deadline = DateTime.UtcNow + max;
            while (DateTime.UtcNow < deadline)
            {
                Thread.Sleep(20);
                bool active = queue.Count > 0 || Volatile.Read(ref busy) == 1 || Volatile.Read(ref requests) > 0 || ThreadPool.PendingWorkItemCount > 0
                    || timers.Values.Any(due => due <= deadline);
                if (active) { Touch(); continue; }
                long quiet = clock.ElapsedMilliseconds - Interlocked.Read(ref lastActivity);
                if (quiet >= (Volatile.Read(ref asyncOps) > 0 ? 1500 : 300)) return true;
            }
            return false;
        }
    }

    internal sealed class WindowBinder : Java.Lang.Object, Android.OS.IBinder
    {
        internal static readonly WindowBinder Instance = new WindowBinder();
    }

    internal class CharSequence : Java.Lang.Object, Java.Lang.ICharSequence, ISpanned
    {
        readonly string text;
        internal CharSequence(string text) { this.text = text ?? ""; }
        public int Length() => text.Length;
        public char CharAt(int index) => text[index];
        public override string ToString() => text;
    }

    internal sealed class Editable : Java.Lang.Object, IEditable
    {
        readonly TextView view;
        internal Editable(TextView view) { this.view = view; }
        public int Length() => view.Text.Length;
        public char CharAt(int index) => view.Text[index];
        public override string ToString() => view.Text;
    }

    // The activity stack, the dialogs on screen, lifecycle callbacks and broadcast receivers.
    internal static class Activities
    {
        internal static readonly List<Activity> Stack = new List<Activity>();
        internal static readonly List<Dialog> Dialogs = new List<Dialog>();
        internal static readonly List<Application.IActivityLifecycleCallbacks> Callbacks = new List<Application.IActivityLifecycleCallbacks>();
        internal static readonly List<(BroadcastReceiver Receiver, IntentFilter Filter, Context Context)> Receivers = new List<(BroadcastReceiver, IntentFilter, Context)>();
        internal static readonly Stack<AndroidX.Fragment.App.Fragment> Inflating = new Stack<AndroidX.Fragment.App.Fragment>();
        internal static PendingRequest Pending;

        internal static Activity Top => Stack.LastOrDefault();

        internal static void Each(Action<Application.IActivityLifecycleCallbacks> a) { foreach (var c in Callbacks.ToList()) a(c); }

        internal static void Broadcast(Intent intent)
        {
            foreach (var r in Receivers.ToList())
                if (r.Filter.Actions.Contains(intent.Action)) r.Receiver.OnReceive(r.Context, intent);
        }

        // From an activity, a fragment or a plain context. Intents for the app's activities start them;
        // the others go out to the device host: viewers are reported, pickers wait for its answer.
        internal static void Start(Intent intent, object from, int requestCode)
        {
            if (intent.Component != null)
            {
                UiLoop.Instance.Enqueue(() => Launch(intent, from, requestCode));
                return;
            }
            var inner = intent.Action == Intent.ActionChooser && intent.Extras.TryGetValue(Intent.ExtraIntent, out var i) ? (Intent)i : intent;
            if (inner.Action == Intent.ActionView)
            {
                var data = inner.Data;
                var what = data == null ? "(nothing)" : data.Scheme == "content" || data.Scheme == "file" ? ContentFiles.PathOf(data) : data.ToString();
                DeviceRuntime.Write("opened: " + what + (inner.Type != null ? " (" + inner.Type + ")" : ""));
                return;
            }
            // Any outside intent other than a view, started without a request code, throws here,
            // as there are no other apps to resolve it; on Android it throws only when no
            // installed activity matches.
            if (requestCode < 0) throw new ActivityNotFoundException("No Activity found to handle " + inner.Action);
            Pending = new PendingRequest { Intent = inner, From = from, RequestCode = requestCode };
            DeviceRuntime.Write("picker: " + Pending.Describe() + " (answer: result FILE | cancel)");
        }

        static void Launch(Intent intent, object from, int requestCode)
        {
            var activity = (Activity)Activator.CreateInstance(intent.Component);
            var attr = intent.Component.GetCustomAttribute<ActivityAttribute>();
            activity.Intent = intent;
            activity.Title = attr?.Label;
            activity.NoHistory = (attr?.NoHistory ?? false) || (intent.Flags & ActivityFlags.NoHistory) != 0;
            activity.ResultTarget = requestCode >= 0 ? from : null;
            activity.RequestCode = requestCode;
            var previous = Top;
            if (previous != null && previous.LifeState == Activity.State.Resumed) previous.PerformPause();
            Stack.Add(activity);
            activity.PerformCreate();
            activity.PerformStart();
            activity.PerformResume();
            if (previous != null)
            {
                previous.PerformStop();
                if (previous.NoHistory) previous.Finish();
            }
        }

        internal static void Finish(Activity activity)
        {
            if (!Stack.Contains(activity)) return;
            bool wasTop = activity == Top;
            Stack.Remove(activity);
            if (activity.LifeState == Activity.State.Resumed) activity.PerformPause();
            if (activity.ResultTarget != null) Deliver(activity.ResultTarget, activity.RequestCode, activity.ResultCode, activity.ResultData);
            var next = Top;
            if (wasTop && next != null)
            {
                if (next.LifeState == Activity.State.Stopped) next.PerformStart();
                if (next.LifeState != Activity.State.Resumed) next.PerformResume();
            }
            if (activity.LifeState != Activity.State.Stopped) activity.PerformStop();
            activity.PerformDestroy();
            Dialogs.RemoveAll(d => d.Context == activity);
            if (Stack.Count == 0) DeviceRuntime.Write("app closed");
        }

        internal static void Deliver(object target, int requestCode, Result resultCode, Intent data)
        {
            if (target is Activity a) a.DeliverResult(requestCode, resultCode, data);
            else if (target is AndroidX.Fragment.App.Fragment f) f.OnActivityResult(requestCode, (int)resultCode, data);
        }
    }

    internal sealed class PendingRequest
    {
        internal Intent Intent;
        internal object From;
        internal int RequestCode;

        internal string Describe() => Intent.Action switch
        {
            Android.Provider.MediaStore.ActionImageCapture => "camera: take a photo",
            Android.Provider.MediaStore.ActionVideoCapture => "camera: record a video",
            Android.Provider.MediaStore.Audio.Media.RecordSoundAction => "recorder: record audio",
            Intent.ActionCreateDocument => "create document \"" + Intent.GetStringExtra(Intent.ExtraTitle) + "\"",
            _ => "pick a file (" + (Intent.Extras.TryGetValue(Intent.ExtraMimeTypes, out var m) && m is string[] types ? string.Join(", ", types) : Intent.Type) + ")",
        };
    }

    // content://<authority>/device/<path under the device folder> or content://<authority>/root/<absolute path>.
    internal static class ContentFiles
    {
        internal static Android.Net.Uri UriOf(string authority, string path)
        {
            var full = Path.GetFullPath(path);
            var device = Path.GetFullPath(DeviceRuntime.DeviceDir).TrimEnd('/') + "/";
            var rest = full.StartsWith(device, StringComparison.Ordinal) ? "device/" + full.Substring(device.Length) : "root" + full;
            return Android.Net.Uri.Parse("content://" + authority + "/" + string.Join("/", rest.Split('/').Select(Uri.EscapeDataString)));
        }

        internal static string PathOf(Android.Net.Uri uri)
        {
            var path = uri.Path ?? uri.ToString();
            if (uri.Scheme != "content") return path;
            if (path.StartsWith("/device/", StringComparison.Ordinal)) return Path.Combine(DeviceRuntime.DeviceDir, path.Substring("/device/".Length));
            if (path.StartsWith("/root/", StringComparison.Ordinal)) return path.Substring("/root".Length);
            throw new FileNotFoundException("No content provider: " + uri);
        }
    }

    internal sealed class ListCursor : Java.Lang.Object, ICursor
    {
        readonly string[] columns;
        readonly List<object[]> rows;
        int position = -1;
        internal ListCursor(string[] columns, List<object[]> rows) { this.columns = columns; this.rows = rows; }
        public int Count => rows.Count;
        public bool MoveToFirst() { position = 0; return rows.Count > 0; }
        public bool MoveToNext() { position++; return position < rows.Count; }
        public int GetColumnIndex(string columnName) => Array.IndexOf(columns, columnName);
        public string GetString(int columnIndex) => rows[position][columnIndex]?.ToString();
        public int GetInt(int columnIndex) => Convert.ToInt32(rows[position][columnIndex] ?? 0);
        public long GetLong(int columnIndex) => Convert.ToInt64(rows[position][columnIndex] ?? 0);
        /// <summary>
        /// Close does nothing, so the cursor stays readable afterwards, unlike Android's, which
        /// can't be read once closed.
        /// </summary>
        public void Close() { }
    }

    // Preferences kept as JSON in <device dir>/shared_prefs/<name>.json.
    internal sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        static readonly Dictionary<string, SharedPreferences> open = new Dictionary<string, SharedPreferences>();
        readonly string file;
        readonly Dictionary<string, object> values;

        SharedPreferences(string file)
        {
            this.file = file;
            values = new Dictionary<string, object>();
            if (!File.Exists(file)) return;
            foreach (var p in JsonDocument.Parse(File.ReadAllText(file)).RootElement.EnumerateObject())
                values[p.Name] = p.Value.ValueKind switch
                {
                    JsonValueKind.String => p.Value.GetString(),
                    JsonValueKind.Number => p.Value.GetInt64(),
                    JsonValueKind.True => true,
                    JsonValueKind.False => false,
                    _ => null,
                };
        }

        internal static SharedPreferences Open(string name)
        {
            lock (open)
            {
                var file = Path.Combine(DeviceRuntime.DeviceDir, "shared_prefs", name + ".json");
                if (!open.TryGetValue(file, out var p)) open[file] = p = new SharedPreferences(file);
                return p;
            }
        }

        public bool Contains(string key) { lock (values) return values.ContainsKey(key); }
        /// <summary>
        /// Stored values are converted to the asked type with Convert.ChangeType, so a stored
        /// string "5" read with GetInt gives 5 and a non-numeric string throws FormatException;
        /// Android throws ClassCastException whenever the stored type differs.
        /// </summary>
        T Get<T>(string key, T def) { lock (values) return values.TryGetValue(key, out var v) && v != null ? (T)Convert.ChangeType(v, typeof(T), CultureInfo.InvariantCulture) : def; }
        public string GetString(string key, string defValue) => Get(key, defValue);
        public long GetLong(string key, long defValue) => Get(key, defValue);
        public int GetInt(string key, int defValue) => Get(key, defValue);
        public bool GetBoolean(string key, bool defValue) => Get(key, defValue);
        public ISharedPreferencesEditor Edit() => new Editor(this);

        sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferences prefs;
            readonly List<Action<Dictionary<string, object>>> changes = new List<Action<Dictionary<string, object>>>();
            internal Editor(SharedPreferences prefs) { this.prefs = prefs; }
            ISharedPreferencesEditor Put(string key, object value) { changes.Add(v => v[key] = value); return this; }
            public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
            public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);
            /// <summary>
            /// PutInt stores a long, as does every JSON number loaded, so GetInt and GetLong read
            /// the same stored value; Android keeps int and long apart and reading one as the other
            /// throws.
            /// </summary>
            public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, (long)value);
            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
            public ISharedPreferencesEditor Remove(string key) { changes.Add(v => v.Remove(key)); return this; }
            public ISharedPreferencesEditor Clear() { changes.Insert(0, v => v.Clear()); return this; }
            /// <summary>
            /// Apply writes the file at once, the same as Commit; Android's apply changes memory at
            /// once and writes to disk in the background.
            /// </summary>
            public void Apply() => Commit();
            public bool Commit()
            {
                lock (prefs.values)
                {
                    foreach (var c in changes) c(prefs.values);
                    Directory.CreateDirectory(Path.GetDirectoryName(prefs.file));
                    File.WriteAllText(prefs.file, JsonSerializer.Serialize(prefs.values, new JsonSerializerOptions { WriteIndented = true }));
                }
                return true;
            }
        }
    }

    internal sealed class Place
    {
        public string Country { get; set; }
        public string CountryCode { get; set; }
        public string Region { get; set; }
        public string Province { get; set; }
        public string Locality { get; set; }
        public double Lat { get; set; }
        public double Lon { get; set; }
    }

    internal static class Gazetteer
    {
        static List<Place> places;

        internal static IEnumerable<Place> Nearest(double lat, double lon, int max)
        {
            if (places == null)
            {
                var file = new[] { AppContext.BaseDirectory, Path.GetDirectoryName(typeof(Gazetteer).Assembly.Location) }
                    .Select(d => Path.Combine(d ?? "", "gazetteer.json")).FirstOrDefault(File.Exists);
                places = file == null ? new List<Place>() : JsonSerializer.Deserialize<List<Place>>(File.ReadAllText(file), new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
            }
            return places.OrderBy(p => Distance(lat, lon, p.Lat, p.Lon)).Take(Math.Max(0, max));
        }

        static double Distance(double lat1, double lon1, double lat2, double lon2)
        {
            double r(double d) => d * Math.PI / 180;
            var a = Math.Pow(Math.Sin(r(lat2 - lat1) / 2), 2) + Math.Cos(r(lat1)) * Math.Cos(r(lat2)) * Math.Pow(Math.Sin(r(lon2 - lon1) / 2), 2);
            return 2 * Math.Asin(Math.Sqrt(a));
        }
    }
}
