// Stands in for Android.Widget of Mono.Android on a machine without Android: widgets hold their state; list widgets make a view for every adapter item.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using AndroidStandIn;

namespace Android.Widget
{
    public enum ToastLength { Short = 0, Long = 1 }

    public interface IAdapter
    {
        int Count { get; }
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public interface IListAdapter : IAdapter { }

    public interface ISpinnerAdapter : IAdapter
    {
        View GetDropDownView(int position, View convertView, ViewGroup parent);
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        internal event Action Changed;
        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) => GetView(position, convertView, parent);
        public virtual void NotifyDataSetChanged() => Changed?.Invoke();
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
        public override Java.Lang.Object GetItem(int position) => null;
    }

    public class ArrayAdapter : BaseAdapter
    {
        protected ArrayAdapter() { }
        public override int Count => 0;
        /// <summary>
        /// Gives null for every position, whereas Android's ArrayAdapter returns the stored item;
        /// ArrayAdapter&lt;T&gt; only hides it, so calls through BaseAdapter still get null.
        /// </summary>
        public override Java.Lang.Object GetItem(int position) => null;
        public override long GetItemId(int position) => position;
        public override View GetView(int position, View convertView, ViewGroup parent) => null;
    }

    public class ArrayAdapter<T> : ArrayAdapter
    {
        readonly int resource;
        readonly IList<T> objects;

        public ArrayAdapter(Context context, int resource, IList<T> objects) { Context = context; this.resource = resource; this.objects = objects; }

        public Context Context { get; }
        public override int Count => objects.Count;
        public new T GetItem(int position) => objects[position];

        // As Android: the row layout is inflated and its text view shows the item's ToString().
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView ?? LayoutInflater.From(Context).Inflate(resource, parent, false);
            // If the row's root is not a TextView, this uses the first TextView inside it, or
            // none; Android throws instead when no text view id was given.
            var text = view as TextView ?? Inflater.FirstOf<TextView>(view);
            // A null item shows empty text here, because the Text setter turns null into an empty
            // string; Android calls ToString on the item and fails.
            if (text != null) text.Text = objects[position]?.ToString();
            return view;
        }
    }

    public class TextView : View
    {
        readonly List<ITextWatcher> watchers = new List<ITextWatcher>();
        string text = "";
        IKeyListener keyListener;
        InputTypes inputType = InputTypes.ClassText;
        internal string TextColorName;
        internal int[] CompoundDrawables;

        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public TextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        // Never null; each assignment tells the watchers at once, and they may assign again.
        public string Text
        {
            get => text;
            set
            {
                var old = text;
                var now = value ?? "";
                var before = new CharSequence(old);
                foreach (var w in watchers.ToArray()) w.BeforeTextChanged(before, 0, old.Length, now.Length);
                text = now;
                var changed = new CharSequence(now);
                foreach (var w in watchers.ToArray()) w.OnTextChanged(changed, 0, old.Length, now.Length);
                TextChanged?.Invoke(this, new TextChangedEventArgs(changed, 0, old.Length, now.Length));
                var editable = new Editable(this);
                foreach (var w in watchers.ToArray()) w.AfterTextChanged(editable);
            }
        }

        public Java.Lang.ICharSequence TextFormatted { get => new CharSequence(text); set => Text = value?.ToString(); }
        /// <summary>
        /// Starts empty, while Android's TextView returns null until a hint is set.
        /// </summary>
        public string Hint { get; set; } = "";
        public Typeface Typeface { get; private set; }
        public TypefaceStyle TypefaceStyle { get; private set; }
        public IKeyListener KeyListener { get => keyListener; set => keyListener = value; }
        // As Android, an input type brings its own key listener: numbers take digits and, when decimal, a separator.
        public InputTypes InputType
        {
            get => inputType;
            set
            {
                inputType = value;
                // Other classes get no key listener here, while Android installs a text key
                // listener. The digits are fixed rather than taken from the locale. The phone
                // class (3) also passes this mask test, though Android gives it a dialer listener.
                if ((value & InputTypes.ClassNumber) == InputTypes.ClassNumber)
                    keyListener = DigitsKeyListener.GetInstance("0123456789" + ((value & InputTypes.NumberFlagDecimal) != 0 ? ".," : "") + ((value & InputTypes.NumberFlagSigned) != 0 ? "-" : ""));
                else
                    keyListener = null;
            }
        }

        public void SetText(int resid) => Text = Context.Resources.GetString(resid);
        public void SetTypeface(Typeface tf, TypefaceStyle style) { Typeface = tf; TypefaceStyle = style; }
        public void SetTextColor(ColorStateList colors) => TextColorName = colors?.Name;
        public void SetTextColor(Color color) => TextColorName = ((int)color).ToString("X8");
        public void SetCompoundDrawablesRelativeWithIntrinsicBounds(int start, int top, int end, int bottom) => CompoundDrawables = new[] { start, top, end, bottom };
        public void AddTextChangedListener(ITextWatcher watcher) => watchers.Add(watcher);
        public void RemoveTextChangedListener(ITextWatcher watcher) => watchers.Remove(watcher);
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public EditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected EditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public int SelectionStart { get; private set; }
        /// <summary>
        /// Stores any index; Android throws when the index lies outside the text.
        /// </summary>
        public void SetSelection(int index) => SelectionStart = index;
    }

    public class CheckBox : TextView
    {
        public CheckBox(Context context) : base(context) { }
        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public CheckBox(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        /// <summary>
        /// Setting Checked raises no checked-change event here, unlike Android. PerformClick always
        /// returns true, where Android returns whether a listener handled the click.
        /// </summary>
        public bool Checked { get; set; }
        // As Android's CompoundButton: a click toggles, then the click listeners run.
        public override bool PerformClick() { Checked = !Checked; base.PerformClick(); return true; }
    }

    public class ImageView : View
    {
        internal string ImageName;
        internal string TintName;

        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected ImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Bitmap Bitmap { get; private set; }
        public void SetImageResource(int resId) { ImageName = ResourceTable.Name("Drawable", resId) ?? ResourceTable.Name("Mipmap", resId) ?? resId.ToString(); Bitmap = null; }
        public void SetImageBitmap(Bitmap bm) { Bitmap = bm; ImageName = bm == null ? null : "bitmap " + bm.Width + "x" + bm.Height; }
        public override void Draw(Canvas canvas)
        {
            base.Draw(canvas);
            if (Bitmap != null) canvas.DrawBitmap(Bitmap, 0, 0, null);
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        public LinearLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class RelativeLayout : ViewGroup
    {
        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }

        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected RelativeLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected FrameLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ScrollView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public int ScrollX { get; private set; }
        public int ScrollY { get; private set; }
        /// <summary>
        /// Keeps the offsets as given; Android's ScrollView clamps them to what its child can
        /// scroll.
        /// </summary>
        public void ScrollTo(int x, int y) { ScrollX = x; ScrollY = y; }
    }

    public abstract class AdapterView : ViewGroup
    {
        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        // One view per adapter item, made again whenever the adapter is set or says its data changed.
        internal readonly List<View> Items = new List<View>();
        IAdapter bound;

        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        internal void Bind(IAdapter adapter)
        {
            if (bound is BaseAdapter old) old.Changed -= Rebuild;
            bound = adapter;
            if (adapter is BaseAdapter b) b.Changed += Rebuild;
            Rebuild();
        }

        /// <summary>
        /// convertView is always null, so every item gets a fresh view; Android's lists reuse
        /// scrapped views and make only the rows on screen.
        /// </summary>
        internal virtual View MakeItem(IAdapter adapter, int position) => adapter.GetView(position, null, this);

        internal void Rebuild()
        {
            foreach (var v in Items) RemoveView(v);
            Items.Clear();
            if (bound == null) return;
            for (int i = 0; i < bound.Count; i++)
            {
                var v = MakeItem(bound, i);
                if (v == null) continue;
                v.ParentGroup?.RemoveView(v);
                Items.Add(v);
                AddView(v);
            }
            AfterRebuild();
        }

        internal virtual void AfterRebuild() { }

        internal virtual void PerformItemClick(int position)
        {
            var v = Items[position];
            // The id passed is the position, here and in Spinner; Android passes the adapter's
            // GetItemId.
            if (!v.PerformClick() || ItemClick != null)
                ItemClick?.Invoke(this, new ItemClickEventArgs(this, v, position, position));
        }
    }

    public class ListView : AdapterView
    {
        IListAdapter adapter;
        public ListView(Context context) : base(context) { }
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public IListAdapter Adapter { get => adapter; set { adapter = value; Bind(value); } }
    }

    public class Spinner : AdapterView
    {
        ISpinnerAdapter adapter;
        int selected;
        int reported = -1;

        public Spinner(Context context) : base(context) { }
        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public ISpinnerAdapter Adapter { get => adapter; set { adapter = value; selected = 0; reported = -1; Bind(value); } }
        public int SelectedItemPosition => adapter == null || adapter.Count == 0 ? -1 : selected;
        // The closed spinner shows the selected item through GetView; the open list is made of drop-down views.
        public View SelectedView { get; private set; }

        internal override View MakeItem(IAdapter a, int position) => ((ISpinnerAdapter)a).GetDropDownView(position, null, this);

        internal override void AfterRebuild()
        {
            if (adapter == null || adapter.Count == 0) { SelectedView = null; return; }
            if (selected >= adapter.Count) selected = 0;
            SelectedView = adapter.GetView(selected, null, this);
            // As Android, the selection is reported after layout, once for each change.
            UiLoop.Instance.Enqueue(Report);
        }

        public void SetSelection(int position)
        {
            selected = position;
            AfterRebuild();
        }

        void Report()
        {
            if (adapter == null || selected == reported || selected >= adapter.Count) return;
            reported = selected;
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, SelectedView, selected, selected));
        }

        internal override void PerformItemClick(int position) => SetSelection(position);
    }

    public class DatePicker : FrameLayout
    {
        public DatePicker(Context context) : base(context) { }
        public DatePicker(Context context, IAttributeSet attrs) : base(context, attrs) { }
        /// <summary>
        /// Unbounded by default; Android's DatePicker starts with finite limits.
        /// </summary>
        public long MaxDate { get; set; } = long.MaxValue;
        public long MinDate { get; set; } = long.MinValue;
        public int Year { get; private set; }
        public int Month { get; private set; }
        public int DayOfMonth { get; private set; }
        /// <summary>
        /// Stores the date without Android's range clamp or change callback. Until this is called,
        /// all three fields are zero, where Android starts at today.
        /// </summary>
        public void UpdateDate(int year, int month, int dayOfMonth) { Year = year; Month = month; DayOfMonth = dayOfMonth; }
    }

    public class Toast : Java.Lang.Object
    {
        readonly string text;
        Toast(string text) { this.text = text; }
        /// <summary>
        /// Both overloads ignore the duration, and Show only writes a log line.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);
        public static Toast MakeText(Context context, int resId, ToastLength duration) => new Toast(context.Resources.GetString(resId));
        public void Show() => DeviceRuntime.Write("toast: " + text);
    }
}
