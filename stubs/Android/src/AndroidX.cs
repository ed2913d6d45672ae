// Stands in for the AndroidX libraries (Fragment, AppCompat, Core, RecyclerView, SwipeRefreshLayout, DrawerLayout) on a machine without Android.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidStandIn;

namespace AndroidX.Fragment.App
{
    public class Fragment : Java.Lang.Object
    {
        internal int LifeState;          // 0 none, 1 created (view made), 2 started, 3 resumed
        internal FragmentManager Manager;
        internal int ContainerId;
        internal ViewGroup Container;
        internal bool Removed;
        FragmentManager child;

        public Fragment() { }

        public FragmentActivity Activity => Manager?.HostActivity;
        public Context Context => Activity;
        public View View { get; private set; }
        public Resources Resources => Resources.Instance;
        public FragmentManager FragmentManager => Manager;
        public FragmentManager ParentFragmentManager => Manager;
        public FragmentManager ChildFragmentManager => child ??= new FragmentManager(null, this);
        public Fragment ParentFragment => Manager?.ParentFragment;
        public Bundle Arguments { get; set; }
        public string Tag { get; internal set; }
        public int Id => ContainerId;
        public bool IsAdded => Manager != null && !Removed;
        public bool IsHidden { get; internal set; }
        public bool IsVisible => IsAdded && !IsHidden && View != null;
        public bool IsResumed => LifeState == 3;

        public string GetString(int resId) => Resources.GetString(resId);
        public FragmentActivity RequireActivity() => Activity ?? throw new InvalidOperationException("Fragment " + this + " not attached to an activity.");
        public Context RequireContext() => RequireActivity();

        public virtual void OnAttach(Context context) { }
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
        public virtual void OnActivityCreated(Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnDetach() { }
        public virtual void OnHiddenChanged(bool hidden) { }
        public virtual void OnActivityResult(int requestCode, int resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }

        public void StartActivity(Intent intent) => Activities.Start(intent, this, -1);
        public void StartActivityForResult(Intent intent, int requestCode) => Activities.Start(intent, this, requestCode);
        public void RequestPermissions(string[] permissions, int requestCode) =>
            UiLoop.Instance.Enqueue(() => OnRequestPermissionsResult(requestCode, permissions, DeviceRuntime.Grant(permissions)));

        internal virtual void MakeView(LayoutInflater inflater)
        {
            Activities.Inflating.Push(this);
            try { View = OnCreateView(inflater, Container, null); }
            finally { Activities.Inflating.Pop(); }
        }

        // Brings the fragment to the state of its host, one step at a time, as Android's FragmentManager does.
        internal void MoveTo(int target)
        {
            while (LifeState < target)
            {
                LifeState++;
                switch (LifeState)
                {
                    case 1:
                        OnAttach(Activity);
                        OnCreate(null);
                        MakeView(LayoutInflater.From(Activity));
                        AttachView();
                        if (View != null) OnViewCreated(View, null);
                        OnActivityCreated(null);
                        break;
                    case 2: OnStart(); Shown(); break;
                    case 3: OnResume(); break;
                }
                child?.MoveTo(LifeState);
            }
            while (LifeState > target)
            {
                child?.MoveTo(LifeState - 1);
                switch (LifeState)
                {
                    case 3: OnPause(); break;
                    case 2: OnStop(); Hidden(); break;
                    case 1:
                        OnDestroyView();
                        DetachView();
                        View = null;
                        OnDestroy();
                        OnDetach();
                        break;
                }
                LifeState--;
            }
        }

        internal virtual void AttachView()
        {
            if (View == null || Container == null) return;
            View.ParentGroup?.RemoveView(View);
            Container.AddView(View);
            if (IsHidden) View.Visibility = ViewStates.Gone;
        }
        internal virtual void DetachView() => View?.ParentGroup?.RemoveView(View);
        internal virtual void Shown() { }
        internal virtual void Hidden() { }
    }

    public class DialogFragment : Fragment
    {
        public const int StyleNormal = 0;
        public const int StyleNoTitle = 1;

        public Dialog Dialog { get; private set; }
        public bool ShowsDialog { get; set; } = true;
        public bool Cancelable { get; set; } = true;
        public int Style { get; private set; }
        public int Theme { get; private set; }

        /// <summary>
        /// Style and theme are only stored in this stub; Android applies them to the dialog it
        /// creates.
        /// </summary>
        public void SetStyle(int style, int theme) { Style = style; Theme = theme; }
        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity);

        public virtual void Show(FragmentManager manager, string tag) => manager.BeginTransaction().Add(this, tag).Commit();

        public virtual void Dismiss()
        {
            Dialog?.Dismiss();
            if (Manager != null && !Removed) Manager.BeginTransaction().Remove(this).Commit();
        }
        public void DismissAllowingStateLoss() => Dismiss();

        internal override void MakeView(LayoutInflater inflater)
        {
            if (ShowsDialog)
            {
                Dialog = OnCreateDialog(null);
                Dialog.Owner = this;
                Dialog.SetCancelable(Cancelable);
                Dialog.DismissEvent += (s, e) => { if (Manager != null && !Removed) Manager.BeginTransaction().Remove(this).Commit(); };
            }
            base.MakeView(inflater);
        }

        internal override void AttachView()
        {
            if (!ShowsDialog) { base.AttachView(); return; }
            if (View != null) Dialog.SetContentView(View);
        }
        internal override void DetachView() { if (!ShowsDialog) base.DetachView(); }
        internal override void Shown() { if (ShowsDialog) Dialog?.Show(); }
        internal override void Hidden() { if (ShowsDialog) Dialog?.Hide(); }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager manager;
        readonly List<Action> ops = new List<Action>();
        internal FragmentTransaction(FragmentManager manager) { this.manager = manager; }

        public FragmentTransaction Add(int containerViewId, Fragment fragment) => Op(() => manager.AddNow(fragment, containerViewId, null));
        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => Op(() => manager.AddNow(fragment, containerViewId, tag));
        public FragmentTransaction Add(Fragment fragment, string tag) => Op(() => manager.AddNow(fragment, 0, tag));
        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Op(() =>
        {
            foreach (var f in manager.Fragments.Where(f => f.ContainerId == containerViewId).ToList()) manager.RemoveNow(f);
            manager.AddNow(fragment, containerViewId, null);
        });
        public FragmentTransaction Remove(Fragment fragment) => Op(() => manager.RemoveNow(fragment));
        public FragmentTransaction Hide(Fragment fragment) => Op(() => manager.SetHidden(fragment, true));
        public FragmentTransaction Show(Fragment fragment) => Op(() => manager.SetHidden(fragment, false));
        /// <summary>
        /// Nothing is recorded in this stub; Android keeps the transaction on the back stack so
        /// Back reverses it.
        /// </summary>
        public FragmentTransaction AddToBackStack(string name) => this;

        FragmentTransaction Op(Action op) { ops.Add(op); return this; }

        // As Android, the transaction runs on the UI thread after the current work.
        public int Commit() { UiLoop.Instance.Enqueue(Run); return 0; }
        public int CommitAllowingStateLoss() => Commit();
        public void CommitNow() => Run();
        /// <summary>
        /// A transaction can be committed and run again here; Android throws IllegalStateException
        /// on a second commit.
        /// </summary>
        void Run() { foreach (var op in ops) op(); }
    }

    public class FragmentManager : Java.Lang.Object
    {
        internal readonly List<Fragment> Fragments = new List<Fragment>();
        readonly FragmentActivity hostActivity;
        internal readonly Fragment ParentFragment;
        int state;

        internal FragmentManager(FragmentActivity host, Fragment parent) { hostActivity = host; ParentFragment = parent; }

        internal FragmentActivity HostActivity => hostActivity ?? ParentFragment?.Activity;
        internal int State => hostActivity != null ? state : ParentFragment.LifeState;
        internal ViewGroup HostView => hostActivity != null ? hostActivity.Content : ParentFragment.View as ViewGroup;

        public IList<Fragment> GetFragments() => Fragments.ToList();
        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);
        public Fragment FindFragmentById(int id) =>
            Fragments.LastOrDefault(f => f.ContainerId == id || f.View?.Id == id);
        public Fragment FindFragmentByTag(string tag) => Fragments.LastOrDefault(f => f.Tag == tag);
        /// <summary>
        /// Always false and runs nothing in this stub; Android runs pending committed transactions
        /// at once and returns whether any ran.
        /// </summary>
        public bool ExecutePendingTransactions() => false;

        internal void AddNow(Fragment f, int containerId, string tag)
        {
            // Adding a fragment already in the list is ignored here; Android throws
            // IllegalStateException for a fragment already added.
            if (Fragments.Contains(f)) return;
            f.Manager = this;
            f.Removed = false;
            f.ContainerId = containerId;
            f.Tag = tag ?? f.Tag;
            f.Container = containerId == 0 ? null : HostView?.FindViewById(containerId) as ViewGroup;
            Fragments.Add(f);
            f.MoveTo(State);
        }

        // A fragment made by a <fragment> tag: its view goes into the holder the layout made for it.
        internal void AddFromLayout(Fragment f, int id, ViewGroup holder)
        {
            f.Manager = this;
            f.ContainerId = id;
            f.Container = holder;
            Fragments.Add(f);
            f.MoveTo(Math.Max(1, State));
        }

        internal void RemoveNow(Fragment f)
        {
            if (!Fragments.Remove(f)) return;
            f.Removed = true;
            f.MoveTo(0);
        }

        internal void SetHidden(Fragment f, bool hidden)
        {
            if (f.IsHidden == hidden) return;
            f.IsHidden = hidden;
            if (f is DialogFragment d && d.ShowsDialog) { if (hidden) d.Dialog?.Hide(); else d.Dialog?.Show(); }
            else if (f.View != null) f.View.Visibility = hidden ? ViewStates.Gone : ViewStates.Visible;
            f.OnHiddenChanged(hidden);
        }

        internal void MoveTo(int newState)
        {
            state = newState;
            foreach (var f in Fragments.ToList()) if (!f.Removed) f.MoveTo(newState);
        }
    }

    public class FragmentActivity : Activity
    {
        FragmentManager manager;
        public FragmentManager SupportFragmentManager => manager ??= new FragmentManager(this, null);
        internal override void DispatchFragments(int state) => SupportFragmentManager.MoveTo(state);
    }
}

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity { }

    public class AlertDialog : Dialog
    {
        protected AlertDialog(Context context) : base(context) { }
    }
}

namespace AndroidX.AppCompat.Widget
{
    public class AppCompatImageView : ImageView
    {
        public AppCompatImageView(Context context) : base(context) { }
        public AppCompatImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public AppCompatImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected AppCompatImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}

namespace AndroidX.Core.App
{
    public class ActivityCompat : Java.Lang.Object
    {
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode) => activity.RequestPermissions(permissions, requestCode);
        /// <summary>
        /// Always false in this stub; Android returns true when the user has denied the permission
        /// before.
        /// </summary>
        public static bool ShouldShowRequestPermissionRationale(Activity activity, string permission) => false;
    }
}

namespace AndroidX.Core.Content
{
    public class ContextCompat : Java.Lang.Object
    {
        public static ColorStateList GetColorStateList(Context context, int id) =>
            new ColorStateList(ResourceTable.Name("Color", id) ?? "#" + id.ToString("x"), ResourceTable.ColorValue(id));
        public static int GetColor(Context context, int id) => ResourceTable.ColorValue(id);
        // Granted unless the device host denies the permission.
        public static Permission CheckSelfPermission(Context context, string permission) => DeviceRuntime.Grant(new[] { permission })[0];
    }

    public class FileProvider : Java.Lang.Object
    {
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file) => ContentFiles.UriOf(authority, file.AbsolutePath);
    }
}

namespace AndroidX.Core.Widget
{
    public class ImageViewCompat : Java.Lang.Object
    {
        public static void SetImageTintList(ImageView view, ColorStateList tintList) => view.TintName = tintList?.Name;
    }
}

namespace AndroidX.Core.View
{
    public class ViewCompat : Java.Lang.Object
    {
        /// <summary>
        /// Does nothing in this stub; Android sets the view's elevation, which affects its shadow
        /// and drawing order.
        /// </summary>
        public static void SetElevation(Android.Views.View view, float elevation) { }
    }
}

namespace AndroidX.RecyclerView.Widget
{
    public class RecyclerView : ViewGroup
    {
        public abstract class Adapter : Java.Lang.Object
        {
            internal event Action Changed;
            public abstract int ItemCount { get; }
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
            public virtual int GetItemViewType(int position) => 0;
            public virtual long GetItemId(int position) => -1;
            public void NotifyDataSetChanged() => Changed?.Invoke();
            /// <summary>
            /// Any change notification rebinds every item here; Android rebinds only the changed
            /// position.
            /// </summary>
            public void NotifyItemChanged(int position) => Changed?.Invoke();
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            internal int ViewType;
            protected ViewHolder(Android.Views.View itemView) { ItemView = itemView; }
            public Android.Views.View ItemView { get; }
            public int LayoutPosition { get; internal set; } = -1;
            public int AdapterPosition => LayoutPosition;
            public int BindingAdapterPosition => LayoutPosition;
        }

        public abstract class LayoutManager : Java.Lang.Object { }

        Adapter adapter;
        // One bound holder per item; holders are kept and bound again, as RecyclerView recycles them.
        internal readonly List<ViewHolder> Holders = new List<ViewHolder>();

        public RecyclerView(Context context) : base(context) { }
        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

        public LayoutManager GetLayoutManager() => layout;
        LayoutManager layout;
        public void SetLayoutManager(LayoutManager layout) => this.layout = layout;
        public Adapter GetAdapter() => adapter;
        public void SetAdapter(Adapter adapter)
        {
            if (this.adapter != null) this.adapter.Changed -= Rebind;
            this.adapter = adapter;
            foreach (var h in Holders) RemoveView(h.ItemView);
            Holders.Clear();
            if (adapter != null) adapter.Changed += Rebind;
            Rebind();
        }
        /// <summary>
        /// Does nothing in this stub; Android scrolls the list so that item is shown.
        /// </summary>
        public void ScrollToPosition(int position) { }

        /// <summary>
        /// Unlike Android, which binds only the items on screen, this binds all items on every
        /// call; a holder whose view type changed is replaced, not reused.
        /// </summary>
        internal void Rebind()
        {
            int count = adapter?.ItemCount ?? 0;
            if (Holders.Count > count) Holders.RemoveRange(count, Holders.Count - count);
            for (int i = 0; i < count; i++)
            {
                int type = adapter.GetItemViewType(i);
                if (i >= Holders.Count || Holders[i].ViewType != type)
                {
                    var h = adapter.OnCreateViewHolder(this, type);
                    h.ViewType = type;
                    if (i >= Holders.Count) Holders.Add(h); else Holders[i] = h;
                }
                Holders[i].LayoutPosition = i;
                adapter.OnBindViewHolder(Holders[i], i);
            }
            RemoveAllViews();
            foreach (var h in Holders)
            {
                h.ItemView.ParentGroup?.RemoveView(h.ItemView);
                AddView(h.ItemView);
            }
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Vertical = 1, Horizontal = 0;
        /// <summary>
        /// Orientation and reverseLayout are ignored in this stub; Android lays items out along the
        /// orientation, reversed when asked.
        /// </summary>
        public LinearLayoutManager(Context context) { }
        public LinearLayoutManager(Context context, int orientation, bool reverseLayout) { }
    }
}

namespace AndroidX.SwipeRefreshLayout.Widget
{
    public class SwipeRefreshLayout : ViewGroup
    {
        public SwipeRefreshLayout(Context context) : base(context) { }
        public SwipeRefreshLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public event EventHandler Refresh;
        public bool Refreshing { get; set; }
        // A pull down: the spinner shows and the listeners are told.
        internal void PerformRefresh() { Refreshing = true; Refresh?.Invoke(this, EventArgs.Empty); }
    }
}

namespace AndroidX.DrawerLayout.Widget
{
    public class DrawerLayout : ViewGroup
    {
        public const int LockModeUnlocked = 0, LockModeLockedClosed = 1, LockModeLockedOpen = 2;
        internal readonly HashSet<Android.Views.View> Open = new HashSet<Android.Views.View>();

        public DrawerLayout(Context context) : base(context) { }
        public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int LockMode { get; private set; }
        /// <summary>
        /// Only stores the mode here; Android also closes or opens the drawers for the locked
        /// modes.
        /// </summary>
        public void SetDrawerLockMode(int lockMode) => LockMode = lockMode;
        /// <summary>
        /// Any view is accepted here and is only recorded as open; Android throws
        /// IllegalArgumentException when the view is not a sliding drawer.
        /// </summary>
        public void OpenDrawer(Android.Views.View drawerView) => Open.Add(drawerView);
        public void CloseDrawer(Android.Views.View drawerView) => Open.Remove(drawerView);
        public bool IsDrawerOpen(Android.Views.View drawer) => Open.Contains(drawer);
    }
}
