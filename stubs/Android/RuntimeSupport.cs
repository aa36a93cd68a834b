// Stand-in for the support libraries' app parts: V4 App (FragmentActivity, fragments, ActivityCompat), V4 Content, V7 App.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.Support.V4.App
{
    public partial class FragmentActivity : Android.App.Activity
    {
        FragmentManager supportFragmentManager;
        public FragmentManager SupportFragmentManager => supportFragmentManager ?? (supportFragmentManager = new FragmentManager(this));
        internal override IEnumerable<FragmentEngine> Engines =>
            supportFragmentManager == null ? base.Engines : base.Engines.Concat(WithChildren(supportFragmentManager.Engine));
        // A manager's engine, then the engines of its fragments' child managers.
        static IEnumerable<FragmentEngine> WithChildren(FragmentEngine engine) =>
            new[] { engine }.Concat(engine.Added.OfType<Fragment>().Where(f => f.childFragmentManager != null).SelectMany(f => WithChildren(f.childFragmentManager.Engine)));
    }

    public partial class Fragment : FragmentBase
    {
        public FragmentActivity Activity => (FragmentActivity)HostActivity;
        public FragmentManager FragmentManager { get; internal set; }
        internal FragmentManager childFragmentManager;
        // The manager of the fragments nested in this one; they go when this fragment's view goes.
        public FragmentManager ChildFragmentManager => childFragmentManager ?? (childFragmentManager = new FragmentManager(HostActivity));
        internal override void DestroyHook() { childFragmentManager?.Engine.MoveAll(None); base.DestroyHook(); }
    }

    public partial class FragmentManager : Java.Lang.Object
    {
        internal readonly FragmentEngine Engine;
        internal FragmentManager(Android.App.Activity activity) { Engine = new FragmentEngine(activity, this); }
        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);
    }

    public partial class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager manager;
        readonly List<FragmentEngine.Op> ops = new List<FragmentEngine.Op>();
        internal FragmentTransaction(FragmentManager manager) { this.manager = manager; }
        FragmentTransaction With(char kind, int id, Fragment f) { ops.Add(new FragmentEngine.Op(kind, id, f)); return this; }
        public FragmentTransaction Add(int containerViewId, Fragment fragment) => With('a', containerViewId, fragment);
        /// <summary>
        /// The tag is dropped here, so a fragment added this way can't be found by its tag, unlike
        /// Android, which keeps it for FindFragmentByTag.
        /// </summary>
        public FragmentTransaction Add(Fragment fragment, string tag) => With('a', 0, fragment);
        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => With('r', containerViewId, fragment);
        public FragmentTransaction Remove(Fragment fragment) => With('d', 0, fragment);
        /// <summary>
        /// Gives 0 always; Android gives a negative number when the transaction wasn't added to the
        /// back stack.
        /// </summary>
        public int Commit() { manager.Engine.Enqueue(ops); return 0; }
        public void CommitNow() => manager.Engine.Run(ops);
    }

    public partial class DialogFragment : Fragment { }

    public partial class ActivityCompat : Android.Support.V4.Content.ContextCompat
    {
        public partial interface IOnRequestPermissionsResultCallback
        {
            void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults);
        }
    }
}

namespace Android.Support.V4.Content
{
    public partial class ContextCompat : Java.Lang.Object { }

    public abstract partial class WakefulBroadcastReceiver : BroadcastReceiver { }

    public partial class FileProvider : Java.Lang.Object
    {
        // A content: URI for a file, as the provider with that authority hands it out.
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file) =>
            Android.Net.Uri.Parse("content://" + authority + "/" + Uri.EscapeDataString(file.Name));
    }
}

namespace Android.Support.V7.App
{
    public partial class AppCompatActivity : Android.Support.V4.App.FragmentActivity
    {
        Android.Support.V7.Widget.Toolbar actionBar;
        /// <summary>
        /// Only keeps the toolbar; Android makes it the activity's action bar, showing the title
        /// and options menu.
        /// </summary>
        public void SetSupportActionBar(Android.Support.V7.Widget.Toolbar toolbar) => actionBar = toolbar;
    }
}
