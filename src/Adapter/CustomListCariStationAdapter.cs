/*
 * Fills a ListView with station rows from a list of Kereta items, showing each item's station
 * name, code and city. Rows use the view-holder pattern: the three TextViews are looked up once
 * when a row is inflated, kept in the row's Tag, and refilled on every GetView call, whether the
 * row is new or recycled.
 */
using System.Collections.Generic;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using RenreTix.List;

namespace RenreTix.Adapter
{
    class CustomListCariStationAdapter : BaseAdapter<RenreTix.List.Kereta>
    {
        List<RenreTix.List.Kereta> items;

        public CustomListCariStationAdapter(List<RenreTix.List.Kereta> items)
        {
            this.items = items;
        } 
      
        public override RenreTix.List.Kereta this[int position]
        {
            get { return items[position]; }
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override long GetItemId(int position)
        {
            // The row's position doubles as its id, so an id follows the slot rather than the item
            // if the list is reordered.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView; // re-use an existing view, if one is available
            if (view == null)  // otherwise create a new one
            {
                // attachToRoot is false so the row is not added to parent here; the ListView adds
                // the returned view itself.
                view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ListViewCariStation, parent, false);
                var namastation = view.FindViewById<TextView>(Resource.Id.txtNamaStation);
                var kodestation = view.FindViewById<TextView>(Resource.Id.txtKodeStation);
                var kotastation = view.FindViewById<TextView>(Resource.Id.txtKotaStation);

                view.Tag = new ViewHolderKereta { NamaStation = namastation, KodeStation = kodestation, KotaStation = kotastation};
            }

            var holder = (ViewHolderKereta)view.Tag;

            holder.NamaStation.Text = items[position].NamaStation;
            holder.KodeStation.Text = items[position].KodeStation;
            holder.KotaStation.Text = items[position].KotaStation;

            return view;
        }      
    }
}
