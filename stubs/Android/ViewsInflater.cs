// Stand-in for Android.Views.LayoutInflater (builds views from the app's layout files, found through its
// generated Resource class) and Android.Resource (the framework ids the app uses).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Runtime;
using Android.Widget;

namespace Android
{
    public partial class Resource
    {
        public partial class Id { public const int Text1 = 0x01020014; }
        public partial class Layout { public const int SimpleListItem1 = 0x01090003, SimpleSpinnerItem = 0x01090008, SimpleSpinnerDropDownItem = 0x01090009; }
    }
}

namespace Android.Views
{
    public partial class LayoutInflater
    {
        public LayoutInflater(Context context) { Context = context; }
        public Context Context { get; }
        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);
        /// <summary>Builds the views of any xml resource (layout, or a drawable holding views) by its id.</summary>
        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            // A framework layout id (no 0x7f top byte, e.g. 0x01090003 masks to 0x01000000) always
            // becomes one TextView with the text1 id, whichever layout it names, instead of
            // Android's own layout.
            if ((resource & 0x7f000000) != 0x7f000000)
            {
                var tv = new TextView(Context) { Id = Resource.Id.Text1 };
                if (root != null && attachToRoot) { root.AddView(tv); return root; }
                return tv;
            }
            var file = ResourceFile(resource) ?? throw new InflateException("Resource ID #0x" + resource.ToString("x"));
            var xml = XElement.Load(file);
            if (xml.Name.LocalName == "merge")
            {
                if (root == null || !attachToRoot) throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                AddChildren(xml, root);
                return root;
            }
            var view = Build(xml);
            if (root != null && attachToRoot) { root.AddView(view); return root; }
            return view;
        }

        View Build(XElement e)
        {
            var name = e.Name.LocalName == "view" ? Attr(e, "class") : e.Name.LocalName;
            if (name == "include")
            {
                var included = Inflate(ResourceValue("Layout", Attr(e, "layout").Split('/').Last()), null, false);
                Apply(included, e);
                return included;
            }
            var type = ViewType(name);
            // An element naming no known class becomes a FrameLayout (if it has children or is a
            // fragment) or a plain View; Android throws an InflateException for an unknown class.
            var view = type != null ? (View)Activator.CreateInstance(type, Context)
                : e.Elements().Any() || name == "fragment" ? new FrameLayout(Context) : new View(Context);
            Apply(view, e);
            if (view is ViewGroup g) AddChildren(e, g);
            return view;
        }

        void AddChildren(XElement e, ViewGroup parent)
        {
            foreach (var c in e.Elements())
                if (c.Name.LocalName != "requestFocus") parent.AddView(Build(c));
        }

        static string Attr(XElement e, string name) => e.Attributes().FirstOrDefault(a => a.Name.LocalName == name)?.Value;

        /// <summary>
        /// Only these attributes are read; layout_width, layout_height and the rest are ignored, so
        /// views keep the default LayoutParameters instead of those the xml gives.
        /// </summary>
        void Apply(View v, XElement e)
        {
            string a;
            if ((a = Attr(e, "id")) != null) v.Id = a.StartsWith("@android:id/") ? FrameworkId(a.Substring(12)) : IdValue(a.Split('/').Last());
            if ((a = Attr(e, "visibility")) != null) v.Visibility = a == "gone" ? ViewStates.Gone : a == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            if ((a = Attr(e, "enabled")) != null) v.Enabled = a != "false";
            if ((a = Attr(e, "tag")) != null) v.Tag = new Java.Lang.String(a);
            if (v is TextView t)
            {
                if ((a = Attr(e, "text")) != null) t.Text = a;
                if ((a = Attr(e, "hint")) != null) t.Hint = a;
            }
            if (v is CompoundButton cb && Attr(e, "checked") == "true") cb.Checked = true;
            if (v is Android.Support.Design.Widget.BottomNavigationView bn && (a = Attr(e, "menu")) != null) bn.InflateMenu(a.Split('/').Last());
            if (v is ImageView iv && (a = Attr(e, "src")) != null && a.StartsWith("@drawable/")) iv.SetImageResource(ResourceValue("Drawable", a.Substring(10)));
        }

        static int FrameworkId(string name) => (int)(typeof(Resource.Id).GetField(char.ToUpperInvariant(name[0]) + name.Substring(1))?.GetRawConstantValue() ?? 0);

        /// <summary>The stand-in class for a layout element: a simple Android name, or a dotted Java name with each segment capitalised.</summary>
        static Type ViewType(string name)
        {
            var own = typeof(View).Assembly;
            if (!name.Contains('.'))
                return new[] { "Android.Widget.", "Android.Views.", "Android.Webkit." }.Select(ns => own.GetType(ns + name)).FirstOrDefault(t => t != null);
            var cs = string.Join(".", name.Split('.').Select(s => s.Length == 0 ? s : char.ToUpperInvariant(s[0]) + s.Substring(1)));
            return own.GetType(cs) ?? Host.App?.GetType(name) ?? Host.App?.GetType(cs);
        }

        static Type ResourceClass(string kind) => Host.App?.GetType(Host.App.GetName().Name + ".Resource+" + kind);

        /// <summary>Resource.Id value for an id name (0 if the app has none), and the name of an id or other resource value.</summary>
        public static int IdValue(string name) => ResourceValue("Id", name);
        public static string IdName(int id) => (ResourceClass("Id") ?? typeof(Resource.Id)).GetFields().Concat(typeof(Resource.Id).GetFields())
            .FirstOrDefault(f => f.IsLiteral && (int)f.GetRawConstantValue() == id)?.Name;
        static int ResourceValue(string kind, string name) => (int)(ResourceClass(kind)?.GetField(name)?.GetRawConstantValue() ?? 0);

        /// <summary>The xml file of a resource id: its kind's folder (layout, drawable, menu) and name; a layout missing there is looked for among the drawables.</summary>
        static string ResourceFile(int id)
        {
            foreach (var kind in new[] { "Layout", "Drawable", "Menu" })
            {
                var field = ResourceClass(kind)?.GetFields().FirstOrDefault(f => f.IsLiteral && (int)f.GetRawConstantValue() == id);
                if (field == null) continue;
                var dir = Host.ResourcesDir ?? Path.Combine(Path.GetDirectoryName(Host.App.Location), "Resources");
                foreach (var folder in kind == "Layout" ? new[] { "layout", "drawable" } : new[] { kind.ToLowerInvariant() })
                {
                    var path = Path.Combine(dir, folder);
                    var file = Directory.Exists(path) ? Directory.GetFiles(path).FirstOrDefault(f => Path.GetFileName(f).Split('.')[0] == field.Name && (f.EndsWith(".xml") || f.EndsWith(".axml"))) : null;
                    if (file != null) return file;
                }
            }
            return null;
        }
    }

    public partial class InflateException : Exception { public InflateException(string message) : base(message) { } }
}
