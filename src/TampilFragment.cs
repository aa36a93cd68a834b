/*
 * Swaps the single container Resource.Id.layout to one of three fragments, creating a new instance
 * on every call. Home and Profile go through the framework FragmentManager of any Activity, while
 * History uses the support library's SupportFragmentManager, so TampilTRX needs a
 * FragmentActivity. Commit only schedules each replacement, which takes effect on a later pass of
 * the main thread.
 */
using System;
using Android.App;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using RenreTix;
using RenreTix.FragmentCollection;
using Com.Bumptech.Glide;
using Android.Support.V4.App;

namespace RenreTix
{
    class TampilFragment
    {
        //Home
        public static void TampilHome(Activity a)
        {
            Home home = new Home();
            Android.App.FragmentTransaction tx = a.FragmentManager.BeginTransaction();
            tx.Replace(Resource.Id.layout, home);
            tx.Commit();
        }

        //History
        public static void TampilTRX(FragmentActivity a)
        {
            Android.Support.V4.App.FragmentTransaction tx = a.SupportFragmentManager.BeginTransaction();
            History history = new History();
            tx.Replace(Resource.Id.layout, history);
            tx.Commit();
        }

        //Profile
        public static void TampilProfile(Activity a)
        {
            Profile profile = new Profile();
            Android.App.FragmentTransaction tx = a.FragmentManager.BeginTransaction();
            tx.Replace(Resource.Id.layout, profile);
            tx.Commit();
        }
    }

}
