// Stands in for Android.App of Mono.Android on a machine without Android: activities, the application and dialogs run on the stand-in's UI thread.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidStandIn;

namespace Android.App
{
    public enum Result { Canceled = 0, FirstUser = 1, Ok = -1 }

    public enum DialogFragmentStyle { Normal = 0, NoTitle = 1, NoFrame = 2, NoInput = 3 }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
        public string Name { get; set; }
        public bool Exported { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
    }

    public class Application : Context
    {
        public interface IActivityLifecycleCallbacks
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);
            void OnActivityDestroyed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, Bundle outState);
            void OnActivityStarted(Activity activity);
            void OnActivityStopped(Activity activity);
        }

        static Application current;

        public Application() { current = this; }
        protected Application(IntPtr javaReference, JniHandleOwnership transfer) { current = this; }

        public static Context Context => current ??= new Application();

        public virtual void OnCreate() { }
        public virtual void OnTerminate() { }

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => Activities.Callbacks.Add(callback);
        public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => Activities.Callbacks.Remove(callback);
    }

    public class Activity : Context
    {
        internal enum State { Initial, Created, Started, Resumed, Paused, Stopped, Destroyed }
        internal State LifeState;
        internal bool NoHistory;
        internal object ResultTarget;
        internal int RequestCode = -1;
        internal Result ResultCode = Result.Canceled;
        internal Intent ResultData;
        internal readonly FrameLayout Content;

        public Activity()
        {
            Content = new FrameLayout(this);
        }

        public Intent Intent { get; set; }
        public Window Window { get; } = new Window();
        public bool IsFinishing { get; private set; }
        public bool IsDestroyed => LifeState == State.Destroyed;
        public string Title { get; set; }
        public override Context ApplicationContext => Application.Context;

        /// <summary>
        /// An override that skips the base call only loses the lifecycle callbacks here, whereas
        /// Android throws SuperNotCalledException when OnCreate, OnStart, OnResume, OnPause, OnStop
        /// or OnDestroy does not call through to the base.
        /// </summary>
        protected virtual void OnCreate(Bundle savedInstanceState) => Activities.Each(c => c.OnActivityCreated(this, savedInstanceState));
        protected virtual void OnStart() => Activities.Each(c => c.OnActivityStarted(this));
        protected virtual void OnRestart() { }
        protected virtual void OnResume() => Activities.Each(c => c.OnActivityResumed(this));
        protected virtual void OnPause() => Activities.Each(c => c.OnActivityPaused(this));
        protected virtual void OnStop() => Activities.Each(c => c.OnActivityStopped(this));
        protected virtual void OnDestroy() => Activities.Each(c => c.OnActivityDestroyed(this));
        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
        public virtual void OnBackPressed() => Finish();

        public void SetContentView(int layoutResID)
        {
            Content.RemoveAllViews();
            LayoutInflater.From(this).Inflate(layoutResID, Content, true);
        }
        public void SetContentView(View view)
        {
            Content.RemoveAllViews();
            // A view that already has a parent is first taken out of it, while Android's
            // SetContentView throws IllegalStateException for a view that still has a parent.
            view.ParentGroup?.RemoveView(view);
            Content.AddView(view);
        }
        public View FindViewById(int id) => Content.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => Content.FindViewById<T>(id);

        public void RunOnUiThread(Action action)
        {
            if (UiLoop.Instance.IsUiThread) action();
            else UiLoop.Instance.Enqueue(action);
        }

        public virtual void Finish()
        {
            if (IsFinishing) return;
            IsFinishing = true;
            UiLoop.Instance.Enqueue(() => Activities.Finish(this));
        }

        public override void StartActivity(Intent intent) => Activities.Start(intent, this, -1);
        public virtual void StartActivityForResult(Intent intent, int requestCode) => Activities.Start(intent, this, requestCode);
        public void SetResult(Result resultCode) { ResultCode = resultCode; ResultData = null; }
        public void SetResult(Result resultCode, Intent data) { ResultCode = resultCode; ResultData = data; }
        /// <summary>
        /// No permission dialog is shown: the result is posted to the UI queue, with each
        /// permission granted unless it is listed in DeviceRuntime.DeniedPermissions, whereas
        /// Android asks the user about permissions not yet granted.
        /// </summary>
        public void RequestPermissions(string[] permissions, int requestCode) =>
            UiLoop.Instance.Enqueue(() => OnRequestPermissionsResult(requestCode, permissions, DeviceRuntime.Grant(permissions)));
        /// <summary>
        /// Always false, while Android returns true after the user has denied the permission
        /// without choosing not to be asked again.
        /// </summary>
        public bool ShouldShowRequestPermissionRationale(string permission) => false;

        internal void DeliverResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);

        // The lifecycle as the activity manager drives it; fragment hosts follow each step.
        internal void PerformCreate() { LifeState = State.Created; OnCreate(null); DispatchFragments(1); }
        internal void PerformStart() { if (LifeState == State.Stopped) OnRestart(); LifeState = State.Started; OnStart(); DispatchFragments(2); }
        internal void PerformResume() { LifeState = State.Resumed; OnResume(); DispatchFragments(3); }
        internal void PerformPause() { DispatchFragments(2); LifeState = State.Paused; OnPause(); }
        internal void PerformStop() { DispatchFragments(1); LifeState = State.Stopped; OnStop(); }
        internal void PerformDestroy() { DispatchFragments(0); LifeState = State.Destroyed; OnDestroy(); }
        internal virtual void DispatchFragments(int state) { }
    }

    public class DialogClickEventArgs : EventArgs
    {
        internal DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

    public class Dialog : Java.Lang.Object
    {
        internal readonly FrameLayout Decor;
        internal string Title;
        internal object Owner;
        bool created;

        public Dialog(Context context)
        {
            Context = context;
            Decor = new FrameLayout(context);
        }

        public Context Context { get; }
        public Window Window { get; } = new Window();
        public bool IsShowing { get; private set; }
        public bool Cancelable { get; private set; } = true;
        public event EventHandler DismissEvent;

        protected virtual void OnCreate(Bundle savedInstanceState) { }

        public void SetContentView(int layoutResID)
        {
            Decor.RemoveAllViews();
            LayoutInflater.From(Context).Inflate(layoutResID, Decor, true);
        }
        public void SetContentView(View view)
        {
            Decor.RemoveAllViews();
            view.ParentGroup?.RemoveView(view);
            Decor.AddView(view);
        }
        public View FindViewById(int id) => Decor.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => Decor.FindViewById<T>(id);
        public virtual void SetTitle(string title) => Title = title;
        public void SetCancelable(bool flag) => Cancelable = flag;

        public virtual void Show()
        {
            if (!created) { created = true; OnCreate(null); }
            if (IsShowing) return;
            IsShowing = true;
            Activities.Dialogs.Add(this);
        }
        public virtual void Hide()
        {
            IsShowing = false;
            Activities.Dialogs.Remove(this);
        }
        public virtual void Dismiss()
        {
            var was = Activities.Dialogs.Contains(this) || IsShowing;
            Hide();
            if (was) DismissEvent?.Invoke(this, EventArgs.Empty);
        }
        public virtual void Cancel() => Dismiss();
    }

    public class AlertDialog : Dialog
    {
        public class Builder : Java.Lang.Object
        {
            readonly Context context;
            string title, message;
            IListAdapter adapter;
            EventHandler<DialogClickEventArgs> itemHandler;
            readonly Dictionary<int, (string, EventHandler<DialogClickEventArgs>)> buttons = new Dictionary<int, (string, EventHandler<DialogClickEventArgs>)>();
            View view;
            bool cancelable = true;

            public Builder(Context context) { this.context = context; }
            public Builder SetTitle(string title) { this.title = title; return this; }
            public Builder SetMessage(string message) { this.message = message; return this; }
            public Builder SetAdapter(IListAdapter adapter, EventHandler<DialogClickEventArgs> handler) { this.adapter = adapter; itemHandler = handler; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { buttons[-1] = (text, handler); return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { buttons[-2] = (text, handler); return this; }
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { buttons[-3] = (text, handler); return this; }
            public Builder SetView(View view) { this.view = view; return this; }
            public Builder SetCancelable(bool cancelable) { this.cancelable = cancelable; return this; }

            public AlertDialog Create()
            {
                var d = new AlertDialog(context) { message = message, adapter = adapter, itemHandler = itemHandler, custom = view };
                d.SetTitle(title);
                d.SetCancelable(cancelable);
                foreach (var b in buttons) d.buttons[b.Key] = b.Value;
                return d;
            }
            public AlertDialog Show() { var d = Create(); d.Show(); return d; }
        }

        public const int ButtonPositive = -1, ButtonNegative = -2, ButtonNeutral = -3;
        string message;
        IListAdapter adapter;
        EventHandler<DialogClickEventArgs> itemHandler;
        View custom;
        readonly Dictionary<int, (string Text, EventHandler<DialogClickEventArgs> Handler)> buttons = new Dictionary<int, (string, EventHandler<DialogClickEventArgs>)>();

        protected AlertDialog(Context context) : base(context) { }

        /// <summary>
        /// The dialog's views are built once, in OnCreate on the first Show, so a message, view or
        /// button set after that does not change what is on screen, unlike Android, where
        /// SetMessage on a showing dialog updates its message.
        /// </summary>
        public void SetMessage(string message) => this.message = message;
        public void SetView(View view) => custom = view;
        public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) => buttons[ButtonPositive] = (text, handler);
        public void SetButton2(string text, EventHandler<DialogClickEventArgs> handler) => buttons[ButtonNegative] = (text, handler);
        public void SetButton3(string text, EventHandler<DialogClickEventArgs> handler) => buttons[ButtonNeutral] = (text, handler);
        internal void SetButtonInternal(int which, string text, EventHandler<DialogClickEventArgs> handler) => buttons[which] = (text, handler);

        // The window is laid out as Android's: title, message, the custom view or the item list, then the buttons.
        protected override void OnCreate(Bundle savedInstanceState)
        {
            var panel = new LinearLayout(Context);
            if (!string.IsNullOrEmpty(Title)) panel.AddView(new TextView(Context) { IdName = "alertTitle", Text = Title });
            if (!string.IsNullOrEmpty(message)) panel.AddView(new TextView(Context) { IdName = "message", Text = message });
            if (custom != null) { custom.ParentGroup?.RemoveView(custom); panel.AddView(custom); }
            if (adapter != null)
            {
                var list = new ListView(Context) { IdName = "select_dialog_listview" };
                list.Adapter = adapter;
                for (int i = 0; i < list.Items.Count; i++)
                {
                    var which = i;
                    list.Items[i].Click += (s, e) => { itemHandler?.Invoke(this, new DialogClickEventArgs(which)); Dismiss(); };
                }
                panel.AddView(list);
            }
            foreach (var which in new[] { ButtonNeutral, ButtonNegative, ButtonPositive })
            {
                if (!buttons.TryGetValue(which, out var b) || b.Text == null) continue;
                var button = new TextView(Context) { IdName = "button" + (-which), Text = b.Text };
                button.Click += (s, e) => { b.Handler?.Invoke(this, new DialogClickEventArgs(which)); Dismiss(); };
                panel.AddView(button);
            }
            SetContentView(panel);
        }
    }

    public class DatePickerDialog : AlertDialog
    {
        public interface IOnDateSetListener
        {
            void OnDateSet(DatePicker view, int year, int month, int dayOfMonth);
        }

        public DatePickerDialog(Context context, IOnDateSetListener listener, int year, int month, int dayOfMonth) : base(context)
        {
            DatePicker = new DatePicker(context) { IdName = "datePicker" };
            DatePicker.UpdateDate(year, month, dayOfMonth);
            SetView(DatePicker);
            // The button labels are fixed Spanish words whatever the locale, where Android takes
            // them from the system's localized OK and Cancel strings.
            SetButtonInternal(ButtonPositive, "Aceptar", (s, e) => listener?.OnDateSet(DatePicker, DatePicker.Year, DatePicker.Month, DatePicker.DayOfMonth));
            SetButtonInternal(ButtonNegative, "Cancelar", null);
        }

        public DatePicker DatePicker { get; }
    }
}
