// Stand-in for what the Android system knows of an activity and the device asks: the fragments added to it.
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;

namespace Android.App
{
    public partial class Activity
    {
        /// <summary>The fragments added through the activity's fragment managers (the device names them on screen).</summary>
        public IEnumerable<FragmentBase> Fragments => Engines.SelectMany(e => e.Added).ToList();
    }
}
