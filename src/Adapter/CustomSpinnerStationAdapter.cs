/*
 * Supplies station rows, each showing a station code and name from the entry at that position. The
 * child views are looked up once per inflated row and kept in a holder on Tag. If this adapter is
 * given to a Spinner, its drop-down uses this same row layout, because BaseAdapter's drop-down
 * view falls back to GetView.
 */
using Android.Content;
using Android.Opengl;
using Android.Renderscripts;
using Android.Views;
using Android.Widget;
using Java.Lang;
using RenreTix.List;
using System.Collections.Generic;

namespace RenreTix.Adapter
{
    class CustomSpinnerStationAdapter : BaseAdapter<Kereta>
    {
        /// <summary>
        /// The caller's list is kept by reference, so edits to it show up without building a new
        /// adapter.
        /// </summary>
        List<Kereta> items;
        string[] data;

        public CustomSpinnerStationAdapter(List<Kereta> items) : base()
        {
            this.items = items;

        }

        public override Kereta this[int position]
        {
            get { return items[position]; }
        }
        public override int Count
        {
            get { return items.Count; }
        }
        public override long GetItemId(int position)
        {
            // IDs are plain positions.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            // Only a missing convertView triggers inflation, so each holder is built once per row
            // view.
            if (view == null)
            {
                view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.listview_item_kereta, parent, false);
                TextView Kode = view.FindViewById<TextView>(Resource.Id.textKodeStation);
                TextView Nama = view.FindViewById<TextView>(Resource.Id.textNamaStation);
                view.Tag = new ViewHolderKereta { KodeStation = Kode, KotaStation = Nama };
            }
            var holder = (ViewHolderKereta)view.Tag;
            // Both fields are set on every bind, so a recycled row shows no leftover text from the
            // station it showed before.
            holder.KodeStation.Text = items[position].KodeStation;
            holder.KotaStation.Text = items[position].NamaStation;
            return view;
        }
    }
}
