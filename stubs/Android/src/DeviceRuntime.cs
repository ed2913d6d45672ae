// Stands in for the phone itself on a machine without Android: the calls a device host (or a test) uses to boot the app and use its screens.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Locations;
using Android.Runtime;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;

namespace AndroidStandIn
{
    // What is on top of the screen: an activity, or a dialog (or dialog fragment) over it.
    public sealed class ScreenWindow
    {
        internal ScreenWindow(string name, View root, object owner) { Name = name; Root = root; Owner = owner; }
        public string Name { get; }
        public View Root { get; }
        public object Owner { get; }
        public override string ToString() => Name;
    }

    public static class DeviceRuntime
    {
        static Location position = InitialPosition();
        internal static readonly List<Android.Gms.Maps.SupportMapFragment> MapFragments = new List<Android.Gms.Maps.SupportMapFragment>();

        // Where toasts, opened files, pickers waiting, log lines and crashes are written.
        public static Action<string> Output { get; set; } = Console.WriteLine;
        internal static void Write(string line) { try { Output?.Invoke(line); } catch { } }

        // The device folder: RALSAREN_DEVICE_DIR, else ./device under the working directory.
        public static string DeviceDir
        {
            get
            {
                var dir = Path.GetFullPath(Environment.GetEnvironmentVariable("RALSAREN_DEVICE_DIR") is string d && d.Length > 0 ? d : "device");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static Assembly App { get; private set; }
        public static string PackageName { get; set; } = "ralsaren.droid";
        // "wifi", "mobile" or "none".
        public static string Network { get; private set; } = Environment.GetEnvironmentVariable("RALSAREN_NETWORK") is string n && n.Length > 0 ? n : "wifi";
        public static ISet<string> DeniedPermissions { get; } = new HashSet<string>();
        public static string PendingPicker => Run(() => Activities.Pending?.Describe());

        static Location InitialPosition()
        {
            var parts = (Environment.GetEnvironmentVariable("RALSAREN_GPS") ?? "").Split(',', ' ', StringSplitOptions.RemoveEmptyEntries);
            return parts.Length == 2 && double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var lat) && double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var lon)
                ? new Location(LocationManager.GpsProvider) { Latitude = lat, Longitude = lon } : null;
        }

        internal static Location CurrentLocation() => position == null ? null : new Location(position.Provider) { Latitude = position.Latitude, Longitude = position.Longitude };

        internal static Permission[] Grant(string[] permissions) => permissions.Select(p => DeniedPermissions.Contains(p) ? Permission.Denied : Permission.Granted).ToArray();

        // As Android starts an app: the [Application] class, its OnCreate, then the launcher activity, all on the UI thread.
        public static void Boot(Assembly app)
        {
            offline ??= System.Diagnostics.DiagnosticListener.AllListeners.Subscribe(new NoNetwork());
            App = app;
            ResourceTable.App = app;
            PackageName = app.GetName().Name.ToLowerInvariant();
            // The app's documents folder (where it keeps its database) is the device folder, as on a phone.
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", DeviceDir);
            Run(() =>
            {
                var types = app.GetTypes();
                var appType = types.FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && t.GetCustomAttribute<ApplicationAttribute>() != null);
                var application = appType == null ? new Application()
                    : (Application)Activator.CreateInstance(appType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer }, null);
                application.OnCreate();
                var main = types.FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
                    ?? throw new InvalidOperationException("no [Activity(MainLauncher = true)] in " + app.GetName().Name);
                Activities.Start(new Intent(application, main).AddFlags(ActivityFlags.NewTask), application, -1);
            });
        }

        // As a force-stop: every activity and dialog closes and the app's receivers and callbacks go, so Boot can start it again.
        public static void Shutdown()
        {
            Run(() =>
            {
                foreach (var activity in Activities.Stack.AsEnumerable().Reverse().ToList()) Activities.Finish(activity);
                Activities.Dialogs.Clear();
                Activities.Callbacks.Clear();
                Activities.Receivers.Clear();
                Activities.Pending = null;
                MapFragments.Clear();
            });
            Settle(TimeSpan.FromSeconds(10));
        }

        public static void Run(Action action) => UiLoop.Instance.Invoke(() => { action(); return 0; });
        public static T Run<T>(Func<T> func) => UiLoop.Instance.Invoke(func);
        public static void Post(Action action) => UiLoop.Instance.Enqueue(action);

        // Waits until the UI thread has nothing to do and no posted or background work came for a short while; false when max ran out first.
        public static bool Settle(TimeSpan max) => UiLoop.Instance.Settle(max);

        public static ScreenWindow TopWindow => Run(() =>
        {
            var dialog = Activities.Dialogs.LastOrDefault(d => d.IsShowing);
            if (dialog != null)
            {
                var name = dialog.Owner != null ? dialog.Owner.GetType().Name : dialog.GetType().Name;
                return new ScreenWindow(string.IsNullOrEmpty(dialog.Title) ? name : name + " \"" + dialog.Title + "\"", dialog.Decor, dialog);
            }
            var top = Activities.Top;
            return top == null ? null : new ScreenWindow(top.GetType().Name, top.Content, top);
        });

        public static Activity TopActivity => Run(() => Activities.Top);

        // ---- finding views ----

        static bool Shown(View v)
        {
            for (var p = v; p != null; p = p.ParentGroup)
            {
                if (p.Visibility != ViewStates.Visible) return false;
                if (p.ParentGroup is AndroidX.DrawerLayout.Widget.DrawerLayout drawer && IsDrawer(p) && !drawer.Open.Contains(p)) return false;
            }
            return true;
        }

        static bool IsDrawer(View v) => v.LayoutGravity != null && (v.LayoutGravity.Contains("start") || v.LayoutGravity.Contains("left") || v.LayoutGravity.Contains("end") || v.LayoutGravity.Contains("right"));

        static IEnumerable<View> Walk(View v)
        {
            yield return v;
            if (v is ViewGroup g) foreach (var c in g.Children.ToList()) foreach (var d in Walk(c)) yield return d;
        }

        static List<View> Items(View list) => list switch
        {
            RecyclerView r => r.Holders.Select(h => h.ItemView).ToList(),
            Spinner s => s.Items.ToList(),
            AdapterView a => a.Items.ToList(),
            _ => null,
        };

        static bool InItem(View v) { for (var p = v.ParentGroup; p != null; p = p.ParentGroup) if (p is RecyclerView || p is AdapterView) return true; return false; }

        static View Root() => TopWindow?.Root ?? throw new InvalidOperationException("nothing on screen");

        // The view with that id name in the top window; with an item, that item of the list of that name,
        // or that name inside the item-th row of the list whose rows have it.
        public static View FindView(string idName, int? item = null) => Run(() => Find(idName, item));

        static View Find(string idName, int? item)
        {
            var all = Walk(Root()).Where(v => v.IdName == idName).ToList();
            var shown = all.Where(Shown).ToList();
            if (item == null) return shown.FirstOrDefault(v => !InItem(v)) ?? shown.FirstOrDefault() ?? all.FirstOrDefault();
            var list = shown.FirstOrDefault(v => Items(v) != null);
            if (list != null)
            {
                var items = Items(list);
                return item >= 0 && item < items.Count ? items[item.Value] : throw new InvalidOperationException(idName + " has no item " + item);
            }
            foreach (var l in Walk(Root()).Where(v => Items(v) != null && Shown(v)))
            {
                var rows = Items(l);
                if (!rows.Any(r => Walk(r).Any(v => v.IdName == idName))) continue;
                if (item < 0 || item >= rows.Count) throw new InvalidOperationException(l.IdName + " has no item " + item);
                return Walk(rows[item.Value]).FirstOrDefault(v => v.IdName == idName);
            }
            return item >= 0 && item < shown.Count ? shown[item.Value] : null;
        }

        // "name:N" is the N-th shown view of that name (e.g. a field of the second sub-store row).
        static View Need(string idName, int? item = null)
        {
            var colon = idName.LastIndexOf(':');
            if (item == null && colon > 0 && int.TryParse(idName.Substring(colon + 1), out var nth)) { idName = idName.Substring(0, colon); item = nth; }
            var v = Find(idName, item) ?? throw new InvalidOperationException("no view \"" + idName + "\"" + (item != null ? " item " + item : "") + " on screen");
            if (!Shown(v)) throw new InvalidOperationException(idName + " is not visible");
            if (!v.Enabled) throw new InvalidOperationException(idName + " is disabled");
            return v;
        }

        // ---- describing the screen ----

        public static string Describe() => Run(() =>
        {
            var w = TopWindow;
            if (w == null) return "(no window)";
            var sb = new StringBuilder();
            sb.AppendLine("== " + w.Name + " ==");
            Describe(w.Root, sb, 0);
            if (Activities.Pending != null) sb.AppendLine("(waiting for: " + Activities.Pending.Describe() + ")");
            return sb.ToString().TrimEnd();
        });

        static void Describe(View v, StringBuilder sb, int depth)
        {
            if (v.Visibility != ViewStates.Visible) return;
            var line = Line(v);
            var items = Items(v);
            if (line != null || items != null)
            {
                sb.Append(new string(' ', depth * 2)).AppendLine(line ?? v.GetType().Name);
                depth++;
            }
            if (items != null)
            {
                for (int i = 0; i < items.Count; i++)
                    sb.Append(new string(' ', depth * 2)).Append('[').Append(i).Append("] ").AppendLine(Summary(items[i]));
                return;
            }
            if (v is ViewGroup g)
                foreach (var c in g.Children.ToList())
                {
                    if (v is AndroidX.DrawerLayout.Widget.DrawerLayout d && IsDrawer(c) && !d.Open.Contains(c))
                    {
                        sb.Append(new string(' ', depth * 2)).AppendLine((c.IdName ?? "drawer") + ": (drawer closed)");
                        continue;
                    }
                    Describe(c, sb, depth);
                }
        }

        static string Line(View v)
        {
            var parts = new List<string>();
            if (v is CheckBox cb) parts.Add(cb.Checked ? "[x]" : "[ ]");
            if (v is TextView t)
            {
                if (t.Text.Length > 0) parts.Add(Quote(t.Text));
                else if (t is EditText && t.Hint.Length > 0) parts.Add("hint " + Quote(t.Hint));
                else if (t is EditText) parts.Add("\"\"");
            }
            if (v is ImageView img && img.ImageName != null) parts.Add("image " + img.ImageName + (img.TintName != null ? " tint " + img.TintName : ""));
            if (v is Spinner sp) parts.Add("selected [" + sp.SelectedItemPosition + "] " + (sp.SelectedView != null ? Summary(sp.SelectedView) : "-"));
            if (v is SwipeRefreshLayout srl && srl.Refreshing) parts.Add("refreshing");
            if (v is RecyclerView || v is AdapterView && !(v is Spinner)) parts.Add((Items(v)?.Count ?? 0) + " items");
            if (v is Android.Widget.DatePicker dp) parts.Add(dp.Year + "-" + (dp.Month + 1).ToString("00") + "-" + dp.DayOfMonth.ToString("00"));
            if (v.IdName == null && parts.Count == 0) return null;
            if (!v.Enabled) parts.Add("(disabled)");
            if (v.IdName == null && v is TextView && parts.Count == 1 && !(v is EditText)) return parts[0];
            return (v.IdName ?? "-") + ": " + v.GetType().Name + (parts.Count > 0 ? " " + string.Join(" ", parts) : "");
        }

        static string Summary(View item)
        {
            var parts = new List<string>();
            foreach (var v in Walk(item))
            {
                if (!Shown(v) && v != item) continue;
                if (v is CheckBox c) parts.Add((c.Checked ? "[x] " : "[ ] ") + c.Text);
                else if (v is TextView t && t.Text.Length > 0) parts.Add((v.IdName != null ? v.IdName + "=" : "") + Quote(t.Text));
                else if (v is ImageView i && i.ImageName != null && v.IdName != null) parts.Add(v.IdName + "(" + i.ImageName + (i.TintName != null ? " " + i.TintName : "") + ")");
            }
            return string.Join("  ", parts);
        }

        static string Quote(string s) => "\"" + s.Replace("\n", "\\n") + "\"";

        // ---- acting on the screen ----

        public static void Tap(string idName, int? item = null) => Run(() =>
        {
            var v = Need(idName, item);
            if (item != null && Items(v) == null)
            {
                var list = Walk(Root()).FirstOrDefault(l => l.IdName == idName && Items(l) != null);
                if (list is Spinner s) { s.SetSelection(item.Value); return; }
            }
            else if (item != null)
            {
                if (v is Spinner s) { s.SetSelection(item.Value); return; }
                if (v is AdapterView a) { a.PerformItemClick(item.Value); return; }
                v = Items(v)[item.Value];
            }
            if (v is SwipeRefreshLayout refresh) { refresh.PerformRefresh(); return; }
            if (v.TouchListener != null)
            {
                bool consumed = v.TouchListener.OnTouch(v, new MotionEvent(MotionEventActions.Down, v.Width / 2f, v.Height / 2f, Now()));
                consumed |= v.TouchListener.OnTouch(v, new MotionEvent(MotionEventActions.Up, v.Width / 2f, v.Height / 2f, Now()));
                if (consumed) return;
            }
            if (v is EditText) v.RequestFocus();
            if (!Click(v, true) && !(v is EditText)) Write("(nothing listens to " + idName + ")");
        });

        // The tap goes to the view, or up to the nearest one that listens for clicks, as Android's touch dispatch.
        static bool Click(View v, bool perform)
        {
            for (var p = v; p != null; p = p.ParentGroup)
            {
                if (!p.Enabled) return false;
                if (p is CheckBox || p.HasClickHandler) { if (perform) p.PerformClick(); return true; }
                if (p.ParentGroup is AdapterView list && list.Items.Contains(p)) { if (perform) list.PerformItemClick(list.Items.IndexOf(p)); return true; }
            }
            return false;
        }

        // Typing replaces the text; a digits key listener drops the characters it does not accept. A date picker takes yyyy-MM-dd or dd/MM/yyyy.
        public static void Type(string idName, string text) => Run(() =>
        {
            var v = Need(idName);
            if (v is Android.Widget.DatePicker dp)
            {
                var d = DateTime.ParseExact(text, new[] { "yyyy-MM-dd", "dd/MM/yyyy", "d/M/yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None);
                // As Android's picker, the date stays within MinDate..MaxDate.
                var ms = new DateTimeOffset(d).ToUnixTimeMilliseconds();
                if (ms > dp.MaxDate) d = DateTimeOffset.FromUnixTimeMilliseconds(dp.MaxDate).LocalDateTime.Date;
                if (ms < dp.MinDate) d = DateTimeOffset.FromUnixTimeMilliseconds(dp.MinDate).LocalDateTime.Date;
                dp.UpdateDate(d.Year, d.Month - 1, d.Day);
                return;
            }
            if (!(v is TextView t)) throw new InvalidOperationException(idName + " is a " + v.GetType().Name + ", not a text field");
            t.RequestFocus();
            if (t.KeyListener is DigitsKeyListener digits) text = new string((text ?? "").Where(c => digits.Accepted.IndexOf(c) >= 0).ToArray());
            t.Text = text;
            if (t is EditText e) e.SetSelection(t.Text.Length);
        });

        public static void Check(string idName) => Run(() =>
        {
            var v = Need(idName);
            if (!(v is CheckBox c)) throw new InvalidOperationException(idName + " is not a check box");
            c.PerformClick();
        });

        public static void Select(string idName, int position) => Run(() =>
        {
            var v = Need(idName);
            switch (v)
            {
                case Spinner s:
                    if (position < 0 || position >= s.Items.Count) throw new InvalidOperationException(idName + " has no item " + position);
                    s.SetSelection(position);
                    break;
                case AdapterView a: a.PerformItemClick(position); break;
                case RecyclerView r: r.Holders[position].ItemView.PerformClick(); break;
                default: throw new InvalidOperationException(idName + " is not a list");
            }
        });

        // Presses the shown button (or any tappable text) with that text in the top window.
        public static void PressDialogButton(string text) => Run(() =>
        {
            var matches = Walk(Root()).OfType<TextView>().Where(Shown)
                .Where(b => string.Equals(b.Text.Trim(), text.Trim(), StringComparison.OrdinalIgnoreCase)).ToList();
            if (matches.Count == 0) throw new InvalidOperationException("no button \"" + text + "\" on screen");
            var v = matches.FirstOrDefault(b => Click(b, false)) ?? throw new InvalidOperationException("\"" + text + "\" is disabled or nothing listens to it");
            Click(v, true);
        });

        public static void Back() => Run(() =>
        {
            var dialog = Activities.Dialogs.LastOrDefault(d => d.IsShowing);
            if (dialog != null)
            {
                if (dialog.Cancelable) dialog.Cancel();
                return;
            }
            Activities.Top?.OnBackPressed();
        });

        static long time = 1000;
        /// <summary>
        /// Event times start at 1000 and step 16 ms per event whatever the real time, where Android
        /// stamps events with SystemClock.UptimeMillis.
        /// </summary>
        static long Now() => time += 16;

        // Each stroke is Down at its first point, Move through the rest and Up at its last, in view coordinates.
        public static void Draw(string idName, IEnumerable<IReadOnlyList<(float X, float Y)>> strokes) => Run(() =>
        {
            var v = Need(idName);
            foreach (var stroke in strokes)
            {
                if (stroke.Count == 0) continue;
                v.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down, stroke[0].X, stroke[0].Y, Now()));
                for (int i = 1; i < stroke.Count; i++) v.DispatchTouchEvent(new MotionEvent(MotionEventActions.Move, stroke[i].X, stroke[i].Y, Now()));
                var last = stroke[stroke.Count - 1];
                v.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, last.X, last.Y, Now()));
            }
        });

        // Answers the camera or picker the app is waiting for: null cancels; the camera gets the file copied to its
        // output; a new document is created at the file (or in it, when it is a folder); a picker gets the file.
        public static void AnswerPicker(string file) => Run(() =>
        {
            var p = Activities.Pending ?? throw new InvalidOperationException("no camera or picker is waiting");
            if (file == null)
            {
                Activities.Pending = null;
                Activities.Deliver(p.From, p.RequestCode, Result.Canceled, null);
                return;
            }
            var full = Path.GetFullPath(file);
            Intent data = null;
            switch (p.Intent.Action)
            {
                case Android.Provider.MediaStore.ActionImageCapture:
                    if (!File.Exists(full)) throw new InvalidOperationException("no file " + full);
                    // Without an output URI the file is not used and no data comes back, whereas
                    // an Android camera app then returns a small bitmap in the result's data
                    // extra.
                    if (p.Intent.Extras.TryGetValue(Android.Provider.MediaStore.ExtraOutput, out var o) && o is Android.Net.Uri output)
                        using (var target = ContentResolverOf().OpenOutputStream(output)) using (var source = File.OpenRead(full)) source.CopyTo(target);
                    break;
                case Intent.ActionCreateDocument:
                    if (Directory.Exists(full)) full = Path.Combine(full, p.Intent.GetStringExtra(Intent.ExtraTitle) ?? "document");
                    Directory.CreateDirectory(Path.GetDirectoryName(full));
                    File.WriteAllBytes(full, Array.Empty<byte>());
                    data = new Intent { Data = ContentFiles.UriOf("device.host.documents", full) };
                    break;
                default:
                    if (!File.Exists(full)) throw new InvalidOperationException("no file " + full);
                    data = new Intent { Data = ContentFiles.UriOf("device.host.documents", full) };
                    break;
            }
            Activities.Pending = null;
            Activities.Deliver(p.From, p.RequestCode, Result.Ok, data);
        });

        static ContentResolver ContentResolverOf() => Application.Context.ContentResolver;

        public static void SetGps(double latitude, double longitude) => Run(() =>
        {
            position = new Location(LocationManager.GpsProvider) { Latitude = latitude, Longitude = longitude };
            foreach (var l in LocationManager.Instance.Listeners.ToList()) l.OnLocationChanged(CurrentLocation());
        });

        // The network changes and the app's receivers hear ConnectivityAction, as on Android.
        public static void SetNetwork(string kind) => Run(() =>
        {
            if (kind != "wifi" && kind != "mobile" && kind != "none") throw new ArgumentException("network is wifi, mobile or none");
            Network = kind;
            Activities.Broadcast(new Intent(Android.Net.ConnectivityManager.ConnectivityAction));
        });

        // With no network the app's HTTP requests fail before they leave, as Android's handler fails them
        // (java.net.UnknownHostException), so what the app sends stays queued. Requests on their way keep Settle waiting.
        static IDisposable offline;
        sealed class NoNetwork : IObserver<System.Diagnostics.DiagnosticListener>, IObserver<KeyValuePair<string, object>>
        {
            public void OnNext(System.Diagnostics.DiagnosticListener l) { if (l.Name == "HttpHandlerDiagnosticListener") l.Subscribe(this); }
            public void OnNext(KeyValuePair<string, object> e)
            {
                if (Network == "none" && e.Key == "System.Net.Http.HttpRequestOut.Start")
                    throw new System.Net.Http.HttpRequestException("Unable to resolve host \"" + (e.Value?.GetType().GetProperty("Request")?.GetValue(e.Value) as System.Net.Http.HttpRequestMessage)?.RequestUri?.Host + "\": No address associated with hostname");
                if (e.Key == "System.Net.Http.HttpRequestOut.Start") UiLoop.Instance.Request(1);
                if (e.Key == "System.Net.Http.HttpRequestOut.Stop") UiLoop.Instance.Request(-1);
            }
            public void OnCompleted() { }
            public void OnError(Exception error) { }
        }

        static Android.Gms.Maps.GoogleMap Map() =>
            MapFragments.LastOrDefault(f => f.IsAdded && f.Activity == Activities.Top)?.Map ?? throw new InvalidOperationException("no map on screen");

        public static IReadOnlyList<string> Markers() => Run(() => (IReadOnlyList<string>)Map().Markers.Select((m, i) =>
            "[" + i + "] " + (m.Title ?? "") + FormattableString.Invariant($" ({m.Position?.Latitude:0.#####}, {m.Position?.Longitude:0.#####})") + (m.Icon?.Name != null ? " " + m.Icon.Name : "")).ToList());

        // Opens the marker's info window (reported) and taps it, raising InfoWindowClick.
        public static void TapMarker(int n) => Run(() =>
        {
            var map = Map();
            if (n < 0 || n >= map.Markers.Count) throw new InvalidOperationException("no marker " + n);
            var m = map.Markers[n];
            var info = map.InfoWindowAdapter?.GetInfoWindow(m) ?? map.InfoWindowAdapter?.GetInfoContents(m);
            Write("info window: " + (info != null ? Summary(info) : m.Title));
            map.RaiseInfoWindowClick(m);
        });
    }
}
