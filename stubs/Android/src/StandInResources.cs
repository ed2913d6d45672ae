// Stands in for Android's resource system on a machine without Android: ids from the app's Resource class, values and layouts from its Resources folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace AndroidStandIn
{
    internal static class ResourceTable
    {
        static readonly object gate = new object();
        static bool loaded;
        static readonly Dictionary<string, Dictionary<string, int>> byName = new Dictionary<string, Dictionary<string, int>>();
        static readonly Dictionary<string, Dictionary<int, string>> byId = new Dictionary<string, Dictionary<int, string>>();
        static readonly Dictionary<string, int[]> styleables = new Dictionary<string, int[]>();
        static readonly Dictionary<string, Dictionary<string, string>> values = new Dictionary<string, Dictionary<string, string>>();
        static readonly Dictionary<string, XElement> layouts = new Dictionary<string, XElement>();
        static int synthetic = 0x7E000000;
        internal static Assembly App;

        internal static string Folder => Path.Combine(AppContext.BaseDirectory, "Resources");

        static Type Designer()
        {
            foreach (var a in App != null ? new[] { App } : AppDomain.CurrentDomain.GetAssemblies())
            {
                var attr = a.GetCustomAttribute<ResourceDesignerAttribute>();
                if (attr != null) return a.GetType(attr.FullName);
            }
            return null;
        }

        static void Load()
        {
            lock (gate)
            {
                if (loaded) return;
                loaded = true;
                foreach (var nested in Designer()?.GetNestedTypes() ?? Type.EmptyTypes)
                {
                    foreach (var f in nested.GetFields(BindingFlags.Public | BindingFlags.Static))
                    {
                        if (f.FieldType == typeof(int)) Add(nested.Name, f.Name, (int)f.GetValue(null));
                        else if (f.FieldType == typeof(int[])) styleables[f.Name] = (int[])f.GetValue(null);
                    }
                }
                // Only the unqualified values folder is read, so folders such as values-night
                // never apply, whereas Android picks values by device configuration.
                var dir = Path.Combine(Folder, "values");
                if (!Directory.Exists(dir)) return;
                foreach (var file in Directory.GetFiles(dir, "*.xml").OrderBy(f => f, StringComparer.Ordinal))
                    foreach (var e in XDocument.Load(file).Root.Elements())
                    {
                        var kind = e.Name.LocalName == "item" ? (string)e.Attribute("type") : e.Name.LocalName;
                        var name = (string)e.Attribute("name");
                        if (kind == null || name == null) continue;
                        if (!values.TryGetValue(kind, out var map)) values[kind] = map = new Dictionary<string, string>();
                        map[name] = kind == "string" ? Unescape(e.Value) : e.Value.Trim();
                    }
            }
        }

        static void Add(string kind, string name, int id)
        {
            if (!byName.TryGetValue(kind, out var n)) { byName[kind] = n = new Dictionary<string, int>(); byId[kind] = new Dictionary<int, string>(); }
            n[name] = id;
            byId[kind].TryAdd(id, name);
        }

        static string Unescape(string s)
        {
            s = s.Trim();
            if (s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"') s = s.Substring(1, s.Length - 2);
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    var c = s[++i];
                    sb.Append(c == 'n' ? '\n' : c == 't' ? '\t' : c);
                }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }

        internal static string Name(string kind, int id)
        {
            Load();
            lock (gate) return byId.TryGetValue(kind, out var m) && m.TryGetValue(id, out var name) ? name : null;
        }

        internal static int Id(string kind, string name, bool create)
        {
            Load();
            lock (gate)
            {
                if (byName.TryGetValue(kind, out var m) && m.TryGetValue(name, out var id)) return id;
                if (!create) return 0;
                id = synthetic++;
                Add(kind, name, id);
                return id;
            }
        }

        static readonly Dictionary<string, (string Kind, string Values)> types = new Dictionary<string, (string, string)>
        {
            ["string"] = ("String", "string"), ["color"] = ("Color", "color"), ["dimen"] = ("Dimension", "dimen"),
            ["id"] = ("Id", null), ["layout"] = ("Layout", null), ["drawable"] = ("Drawable", null),
            ["mipmap"] = ("Mipmap", null), ["style"] = ("Style", null),
        };

        // By name: the app's Resource class first, then the values files (those get an id of their own); 0 when neither has it.
        internal static int Identifier(string name, string defType)
        {
            // Types outside this table give 0, while Android's GetIdentifier accepts any resource
            // type.
            if (name == null || defType == null || !types.TryGetValue(defType, out var t)) return 0;
            var id = Id(t.Kind, name, false);
            if (id != 0 || t.Values == null) return id;
            return Value(t.Values, name) != null ? Id(t.Kind, name, true) : 0;
        }

        static string Value(string kind, string name)
        {
            Load();
            return values.TryGetValue(kind, out var m) && m.TryGetValue(name, out var v) ? v : null;
        }

        internal static string StringValue(int id)
        {
            var name = Name("String", id);
            // An unknown id gives null, whereas Android's GetString throws
            // Resources.NotFoundException.
            return name == null ? null : Resolve(Value("string", name));
        }

        // "@string/x", "@color/x", "@dimen/x" give that value; anything else is taken as written.
        internal static string Resolve(string value)
        {
            for (int guard = 0; value != null && value.StartsWith("@", StringComparison.Ordinal) && value.Contains('/') && guard < 8; guard++)
            {
                var kind = value.Substring(1, value.IndexOf('/') - 1).Replace("+", "");
                var name = value.Substring(value.IndexOf('/') + 1);
                if (kind != "string" && kind != "color" && kind != "dimen") break;
                value = Value(kind, name);
            }
            return value;
        }

        internal static int? ParseColor(string value)
        {
            value = Resolve(value);
            if (value == null || !value.StartsWith("#", StringComparison.Ordinal)) return null;
            var hex = value.Substring(1);
            if (hex.Length == 3 || hex.Length == 4) hex = string.Concat(hex.Select(c => new string(c, 2)));
            if (hex.Length == 6) hex = "FF" + hex;
            return uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var argb) ? unchecked((int)argb) : null;
        }

        internal static int ColorValue(int id)
        {
            var name = Name("Color", id);
            // An unknown id or an unparsable color gives 0 instead of Android's
            // Resources.NotFoundException.
            return name == null ? 0 : ParseColor(Value("color", name)) ?? 0;
        }

        internal static float Dimension(int id)
        {
            // Units are dropped without scaling, so "8dp" gives 8, whereas Android's GetDimension
            // gives 16 at density 2; an unknown id gives 0 rather than an exception.
            var v = Resolve(Value("dimen", Name("Dimension", id) ?? "")) ?? "0";
            var digits = new string(v.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
            return float.TryParse(digits, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : 0;
        }

        internal static XElement Layout(string name)
        {
            lock (gate)
            {
                if (layouts.TryGetValue(name, out var x)) return x;
                var file = Path.Combine(Folder, "layout", name + ".xml");
                x = File.Exists(file) ? XDocument.Load(file).Root : null;
                layouts[name] = x;
                return x;
            }
        }

        // The styleable array is found by identity among the app's Styleable arrays; its index fields (Name_attr) give the attribute name.
        internal static string StyledAttribute(IAttributeSet set, int[] attrs, int index)
        {
            if (set == null || attrs == null) return null;
            Load();
            // Only attributes written on the element count, while Android's TypedArray also falls
            // back to the style and the theme.
            var array = styleables.FirstOrDefault(s => ReferenceEquals(s.Value, attrs) || s.Value.SequenceEqual(attrs)).Key;
            if (array == null || !byName.TryGetValue("Styleable", out var fields)) return null;
            var field = fields.FirstOrDefault(f => f.Key.StartsWith(array + "_", StringComparison.Ordinal) && f.Value == index).Key;
            if (field == null) return null;
            var attr = field.Substring(array.Length + 1);
            for (int i = 0; i < set.AttributeCount; i++)
                if (set.GetAttributeName(i) == attr) return Resolve(set.GetAttributeValue(i));
            return null;
        }
    }

    internal sealed class XmlAttributeSet : Java.Lang.Object, IAttributeSet
    {
        readonly XAttribute[] attributes;
        internal XmlAttributeSet(XElement e) { attributes = e.Attributes().Where(a => !a.IsNamespaceDeclaration).ToArray(); }
        public int AttributeCount => attributes.Length;
        public string GetAttributeName(int index) => attributes[index].Name.LocalName;
        public string GetAttributeValue(int index) => attributes[index].Value;
        public string GetAttributeValue(string namespaceUri, string name) =>
            attributes.FirstOrDefault(a => a.Name.LocalName == name && (namespaceUri == null || a.Name.NamespaceName == namespaceUri))?.Value;
    }

    // Layout XML to views, as Android's LayoutInflater.
    internal static class Inflater
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
        static readonly Dictionary<string, Type> known = new Dictionary<string, Type>();
        static readonly Dictionary<string, Type> aliases = new Dictionary<string, Type>
        {
            ["Button"] = typeof(TextView), ["ToggleButton"] = typeof(CheckBox), ["AppCompatButton"] = typeof(TextView), ["MaterialButton"] = typeof(TextView),
            ["AppCompatTextView"] = typeof(TextView), ["CheckedTextView"] = typeof(TextView), ["TextClock"] = typeof(TextView),
            ["AppCompatEditText"] = typeof(EditText), ["AutoCompleteTextView"] = typeof(EditText), ["TextInputEditText"] = typeof(EditText),
            ["RadioButton"] = typeof(CheckBox), ["Switch"] = typeof(CheckBox), ["SwitchCompat"] = typeof(CheckBox), ["AppCompatCheckBox"] = typeof(CheckBox), ["SwitchMaterial"] = typeof(CheckBox),
            ["ImageButton"] = typeof(ImageView), ["AppCompatImageButton"] = typeof(ImageView), ["FloatingActionButton"] = typeof(ImageView),
            ["View"] = typeof(View), ["ProgressBar"] = typeof(View), ["Space"] = typeof(View), ["SurfaceView"] = typeof(View), ["WebView"] = typeof(View), ["SeekBar"] = typeof(View),
            ["HorizontalScrollView"] = typeof(ScrollView), ["NestedScrollView"] = typeof(ScrollView),
            ["CardView"] = typeof(FrameLayout), ["CoordinatorLayout"] = typeof(FrameLayout), ["TextInputLayout"] = typeof(LinearLayout), ["ConstraintLayout"] = typeof(RelativeLayout),
            ["GridLayout"] = typeof(LinearLayout), ["TableLayout"] = typeof(LinearLayout), ["TableRow"] = typeof(LinearLayout), ["RadioGroup"] = typeof(LinearLayout),
            ["ListView"] = typeof(ListView), ["GridView"] = typeof(ListView),
        };

        internal static T FirstOf<T>(View v) where T : View
        {
            if (v is T t) return t;
            if (v is ViewGroup g) foreach (var c in g.Children) { var r = FirstOf<T>(c); if (r != null) return r; }
            return null;
        }

        internal static View Inflate(Context context, int layoutId, ViewGroup root, bool attach)
        {
            var name = ResourceTable.Name("Layout", layoutId) ?? throw new Resources.NotFoundException("Resource ID #0x" + layoutId.ToString("x"));
            var xml = ResourceTable.Layout(name) ?? throw new Resources.NotFoundException("File res/layout/" + name + ".xml not found");
            if (xml.Name.LocalName == "merge")
            {
                // Android throws InflateException here, while this stub throws
                // InvalidOperationException.
                if (root == null || !attach) throw new InvalidOperationException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                AddChildren(context, xml, root);
                return root;
            }
            var view = Create(context, xml);
            // With a root but attach false, Android gives the view layout parameters made by that
            // root; here the view keeps only those that Apply built.
            if (root != null && attach) { root.AddView(view); return root; }
            return view;
        }

        static void AddChildren(Context context, XElement e, ViewGroup group)
        {
            foreach (var child in e.Elements())
            {
                var tag = child.Name.LocalName;
                // These tags are skipped here, while Android makes the enclosing view request
                // focus for requestFocus and sets a keyed tag for tag.
                if (tag == "requestFocus" || tag == "tag") continue;
                if (tag != "include") { group.AddView(Create(context, child)); continue; }
                var layout = (string)child.Attribute("layout") ?? "";
                var name = layout.Substring(layout.IndexOf('/') + 1);
                var xml = ResourceTable.Layout(name) ?? throw new Resources.NotFoundException("File res/layout/" + name + ".xml not found");
                if (xml.Name.LocalName == "merge") { AddChildren(context, xml, group); continue; }
                var view = Create(context, xml);
                Apply(view, child);
                group.AddView(view);
            }
        }

        static View Create(Context context, XElement e)
        {
            var tag = e.Name.LocalName == "view" ? (string)e.Attribute("class") : e.Name.LocalName;
            if (tag == "fragment" || tag == "androidx.fragment.app.FragmentContainerView" && (e.Attribute(android + "name") ?? e.Attribute("class")) != null)
                return CreateFragment(context, e);
            var type = ViewType(tag, e.HasElements);
            var attrs = new XmlAttributeSet(e);
            View view;
            try
            {
                // Without a (Context, IAttributeSet) constructor the (Context) one is used, and
                // constructor exceptions pass through unwrapped; Android requires the two-argument
                // constructor and wraps failures in InflateException.
                var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(Context), typeof(IAttributeSet) }, null);
                view = ctor != null ? (View)ctor.Invoke(new object[] { context, attrs })
                    : (View)Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { context }, null);
            }
            catch (TargetInvocationException ex) { ExceptionDispatchInfo.Capture(ex.InnerException).Throw(); throw; }
            Apply(view, e);
            if (view is ViewGroup g) AddChildren(context, e, g);
            return view;
        }

        static View CreateFragment(Context context, XElement e)
        {
            var cls = (string)(e.Attribute(android + "name") ?? e.Attribute("class"));
            var type = cls == "com.google.android.gms.maps.SupportMapFragment" ? typeof(Android.Gms.Maps.SupportMapFragment) : AppType(cls, typeof(AndroidX.Fragment.App.Fragment))
                ?? throw new InvalidOperationException("Binary XML: error inflating class fragment " + cls);
            var fragment = (AndroidX.Fragment.App.Fragment)Activator.CreateInstance(type);
            var holder = new FrameLayout(context);
            Apply(holder, e);
            var manager = Activities.Inflating.Count > 0 ? Activities.Inflating.Peek().ChildFragmentManager
                : (context as AndroidX.Fragment.App.FragmentActivity)?.SupportFragmentManager ?? throw new InvalidOperationException("<fragment> needs a FragmentActivity");
            manager.AddFromLayout(fragment, holder.Id, holder);
            return holder;
        }

        static Type AppType(string name, Type baseType)
        {
            var assemblies = new[] { ResourceTable.App }.Concat(AppDomain.CurrentDomain.GetAssemblies()).Where(a => a != null && !a.IsDynamic).Distinct();
            foreach (var a in assemblies)
            {
                Type[] all;
                try { all = a.GetTypes(); } catch (ReflectionTypeLoadException ex) { all = ex.Types.Where(t => t != null).ToArray(); }
                var t = all.FirstOrDefault(t => baseType.IsAssignableFrom(t) &&
                    (t.GetCustomAttribute<RegisterAttribute>()?.Name == name || string.Equals(t.FullName, name, StringComparison.OrdinalIgnoreCase)));
                if (t != null) return t;
            }
            return null;
        }

        static Type ViewType(string tag, bool hasChildren)
        {
            lock (known)
            {
                if (known.Count == 0)
                    foreach (var t in typeof(View).Assembly.GetTypes().Where(t => typeof(View).IsAssignableFrom(t) && t.IsPublic || t.IsNestedPublic && typeof(View).IsAssignableFrom(t)))
                    {
                        if (t.IsAbstract || t.Namespace == null) continue;
                        known[t.Namespace.ToLowerInvariant() + "." + t.Name] = t;
                        if (t.Namespace == "Android.Widget" || t.Namespace == "Android.Views") known[t.Name] = t;
                    }
                if (known.TryGetValue(tag, out var type)) return type;
                type = AppType(tag, typeof(View));
                if (type == null)
                {
                    var last = tag.Substring(tag.LastIndexOf('.') + 1);
                    // An unmatched tag becomes an alias by its last dotted segment, or else
                    // FrameLayout or View, whereas Android throws InflateException for a class it
                    // cannot load.
                    type = aliases.TryGetValue(last, out var a) ? a : hasChildren ? typeof(FrameLayout) : typeof(View);
                }
                known[tag] = type;
                return type;
            }
        }

        /// <summary>
        /// Units are dropped without scaling, so "16dp" gives 16 here, where Android gives 48 at
        /// density 3.
        /// </summary>
        static int Size(string v) => v == "match_parent" || v == "fill_parent" ? ViewGroup.LayoutParams.MatchParent : v == "wrap_content" ? ViewGroup.LayoutParams.WrapContent
            : (int)ResourceTableNumber(ResourceTable.Resolve(v));

        static float ResourceTableNumber(string v)
        {
            var digits = new string((v ?? "").TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
            return float.TryParse(digits, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : 0;
        }

        static void Apply(View view, XElement e)
        {
            string A(string name) => (string)e.Attribute(android + name);
            var id = A("id");
            if (id != null)
            {
                var name = id.Substring(id.IndexOf('/') + 1);
                view.IdName = name;
                view.Id = id.StartsWith("@android:", StringComparison.Ordinal) ? ResourceTable.Id("AndroidId", name, true) : ResourceTable.Id("Id", name, true);
            }
            if (A("layout_width") is string w && A("layout_height") is string h) view.LayoutParameters = new ViewGroup.LayoutParams(Size(w), Size(h));
            if (A("layout_gravity") is string gravity) view.LayoutGravity = gravity;
            if (A("visibility") is string vis) view.Visibility = vis == "gone" ? ViewStates.Gone : vis == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            if (A("enabled") == "false") view.Enabled = false;
            if (A("focusable") == "false") view.Focusable = false;
            if (A("background") is string bg) view.BackgroundName = bg.Substring(bg.IndexOf('/') + 1);
            if (view is ImageView image && (A("src") ?? (string)e.Attributes().FirstOrDefault(a => a.Name.LocalName == "srcCompat")) is string src)
                image.ImageName = src.Substring(src.IndexOf('/') + 1);
            if (view is TextView text)
            {
                // Other inputType values such as textPassword leave InputType unchanged, unlike
                // Android.
                if (A("inputType") is string input && input.Contains("number"))
                    text.InputType = Android.Text.InputTypes.ClassNumber | (input.Contains("Decimal") ? Android.Text.InputTypes.NumberFlagDecimal : 0) | (input.Contains("Signed") ? Android.Text.InputTypes.NumberFlagSigned : 0);
                if (A("hint") is string hint) text.Hint = ResourceTable.Resolve(hint) ?? hint;
                if (A("text") is string t) text.Text = ResourceTable.Resolve(t) ?? t;
            }
            if (view is CheckBox check && A("checked") == "true") check.Checked = true;
        }
    }
}
