// Stands in for Android.Views and Android.Views.InputMethods of Mono.Android on a machine without Android: views hold their state in memory.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using AndroidStandIn;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3 }

    [Flags]
    public enum SoftInput { AdjustUnspecified = 0, AdjustResize = 16, AdjustPan = 32 }

    public interface IViewParent
    {
        void RequestDisallowInterceptTouchEvent(bool disallowIntercept);
    }

    public class MotionEvent : Java.Lang.Object
    {
        readonly float x, y;
        internal MotionEvent(MotionEventActions action, float x, float y, long time) { Action = action; this.x = x; this.y = y; EventTime = time; }
        public MotionEventActions Action { get; }
        public long EventTime { get; }
        public float GetX() => x;
        public float GetY() => y;
    }

    public class View : Java.Lang.Object
    {
        public interface IOnTouchListener
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; }
            public bool HasFocus { get; }
        }

        internal string IdName;
        internal string LayoutGravity;
        internal string BackgroundName;
        internal IOnTouchListener TouchListener;
        internal ViewGroup ParentGroup;
        internal static View Focused;
        ViewStates visibility;
        bool enabled = true;

        public View(Context context) { Context = context ?? Application_Context(); }
        public View(Context context, IAttributeSet attrs) : this(context) { }
        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context) { }
        public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context) { }
        protected View(IntPtr javaReference, JniHandleOwnership transfer) { Context = Application_Context(); }

        static Context Application_Context() => Activities.Top ?? (Context)Android.App.Application.Context;

        public Context Context { get; }
        public int Id { get; set; } = -1;
        public IViewParent Parent => ParentGroup;
        public Java.Lang.Object Tag { get; set; }
        public event EventHandler Click;
        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public virtual bool Enabled { get => enabled; set => enabled = value; }
        public virtual ViewStates Visibility { get => visibility; set => visibility = value; }
        public bool Focusable { get; set; } = true;
        public bool FocusableInTouchMode { get; set; } = true;
        public bool IsFocused => Focused == this;
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        // No layout pass: a view is as large as its layout parameters say, else a plain landscape size.
        public int Width => LayoutParameters != null && LayoutParameters.Width > 0 ? LayoutParameters.Width : 1080;
        public int Height => LayoutParameters != null && LayoutParameters.Height > 0 ? LayoutParameters.Height : 600;
        public IBinder WindowToken => WindowBinder.Instance;

        public View FindViewById(int id) => FindViewTraversal(id);
        public T FindViewById<T>(int id) where T : View => (T)FindViewTraversal(id);
        internal virtual View FindViewTraversal(int id) => Id == id ? this : null;

        public void SetOnTouchListener(IOnTouchListener l) => TouchListener = l;
        public void SetBackgroundResource(int resid) => BackgroundName = ResourceTable.Name("Drawable", resid) ?? ResourceTable.Name("Color", resid);

        public bool Post(Action action) { UiLoop.Instance.Enqueue(action); return true; }
        public bool PostDelayed(Action action, long delayMillis) { UiLoop.Instance.EnqueueDelayed(action, delayMillis); return true; }

        public bool RequestFocus()
        {
            if (!Focusable || visibility != ViewStates.Visible) return false;
            if (Focused == this) return true;
            var old = Focused;
            Focused = this;
            old?.FocusChange?.Invoke(old, new FocusChangeEventArgs(false));
            FocusChange?.Invoke(this, new FocusChangeEventArgs(true));
            return true;
        }
        public void ClearFocus()
        {
            if (Focused != this) return;
            Focused = null;
            FocusChange?.Invoke(this, new FocusChangeEventArgs(false));
        }

        /// <summary>
        /// These do nothing here, while Android schedules a layout pass or a redraw.
        /// </summary>
        public void RequestLayout() { }
        public void Invalidate() { }
        public void Invalidate(int l, int t, int r, int b) { }

        public virtual bool PerformClick()
        {
            if (Click == null) return false;
            Click(this, EventArgs.Empty);
            return true;
        }
        internal bool HasClickHandler => Click != null;

        public virtual bool OnTouchEvent(MotionEvent e) => false;
        /// <summary>
        /// ViewGroup does not override this, so a touch given to a group never reaches its
        /// children, and OnTouchEvent returns false even for clickable views; Android routes
        /// touches to children, and its default OnTouchEvent handles clicks.
        /// </summary>
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            if (TouchListener != null && enabled && TouchListener.OnTouch(this, e)) return true;
            return OnTouchEvent(e);
        }

        protected virtual void OnDraw(Canvas canvas) { }
        public virtual void Draw(Canvas canvas) => OnDraw(canvas);

        public static View Inflate(Context context, int resource, ViewGroup root) => LayoutInflater.From(context).Inflate(resource, root, root != null);
    }

    public class ViewGroup : View, IViewParent
    {
        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public int Width { get; set; }
            public int Height { get; set; }
        }

        internal readonly List<View> Children = new List<View>();

        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public int ChildCount => Children.Count;
        public View GetChildAt(int index) => index >= 0 && index < Children.Count ? Children[index] : null;

        public virtual void AddView(View child)
        {
            // Android throws Java.Lang.IllegalStateException with this message, while this stub
            // throws InvalidOperationException.
            if (child.ParentGroup != null) throw new InvalidOperationException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            child.ParentGroup = this;
            Children.Add(child);
        }
        public virtual void AddView(View child, LayoutParams layoutParams) { child.LayoutParameters = layoutParams; AddView(child); }
        public virtual void RemoveView(View view)
        {
            if (Children.Remove(view)) view.ParentGroup = null;
        }
        public virtual void RemoveAllViews()
        {
            foreach (var c in Children) c.ParentGroup = null;
            Children.Clear();
        }

        public virtual void RequestDisallowInterceptTouchEvent(bool disallowIntercept) { }

        internal override View FindViewTraversal(int id)
        {
            if (Id == id) return this;
            foreach (var c in Children.ToArray())
            {
                var v = c.FindViewTraversal(id);
                if (v != null) return v;
            }
            return null;
        }

        public override void Draw(Canvas canvas)
        {
            // Children draw on the same canvas without being moved to their own position, unlike
            // Android, which translates and clips the canvas for each child.
            base.Draw(canvas);
            foreach (var c in Children.ToArray())
                if (c.Visibility == ViewStates.Visible) c.Draw(canvas);
        }
    }

    public class LayoutInflater : Java.Lang.Object
    {
        readonly Context context;
        LayoutInflater(Context context) { this.context = context; }
        public static LayoutInflater From(Context context) => new LayoutInflater(context);
        public Context Context => context;
        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);
        public View Inflate(int resource, ViewGroup root, bool attachToRoot) => Inflater.Inflate(context, resource, root, attachToRoot);
    }

    public class Window : Java.Lang.Object
    {
        public int LayoutWidth { get; private set; } = ViewGroup.LayoutParams.MatchParent;
        public int LayoutHeight { get; private set; } = ViewGroup.LayoutParams.WrapContent;
        public SoftInput SoftInputMode { get; private set; }
        public void SetLayout(int width, int height) { LayoutWidth = width; LayoutHeight = height; }
        public void SetSoftInputMode(SoftInput mode) => SoftInputMode = mode;
        /// <summary>
        /// The resource is ignored, unlike Android, which sets the window background.
        /// </summary>
        public void SetBackgroundDrawableResource(int resId) { }
    }
}

namespace Android.Views.InputMethods
{
    [Flags]
    public enum ShowFlags { Implicit = 1, Forced = 2 }

    [Flags]
    public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }

    public class InputMethodManager : Java.Lang.Object
    {
        internal static readonly InputMethodManager Instance = new InputMethodManager();
        /// <summary>
        /// Both methods return true and change nothing, while Android's report whether the keyboard
        /// request was carried out.
        /// </summary>
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) => true;
        public bool ShowSoftInput(View view, ShowFlags flags) => true;
    }
}

namespace Android.Views.Animations
{
    // The namespace is imported; no member of it is used.
    public abstract class Animation : Java.Lang.Object { }
}
