/*
 * Binds a list of Poin records to rows of the HistoryPointItems layout. A row is inflated only
 * when no recycled view is supplied, and its five TextViews are cached in a ViewHolderHistoryPoin
 * on the row's Tag. Each bind copies the exchange date, item name and point count straight into
 * the row. It puts a dash in place of an empty handover date and turns the keterangan value into
 * one of two fixed messages.
 */
using System.Collections.Generic;
using Android.Widget;
using Android.Views;
using RenreTix.List;
using Android.Graphics;

namespace RenreTix.Adapter
{
    class CustomListALDERIXHistoryPoint : BaseAdapter<Poin> {

        private List<Poin> items;

        public CustomListALDERIXHistoryPoint(List<Poin> items)
        {
            this.items = items;
        }
        public override Poin this[int position]
        {
            get { return items[position]; }
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            if (view == null)
            { 
                view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.HistoryPointItems, parent, false);
                var tglTukar = view.FindViewById<TextView>(Resource.Id.txtTglTukar);
                var namaHadiah = view.FindViewById<TextView>(Resource.Id.txtNamaHadiah);
                var tglSerah = view.FindViewById<TextView>(Resource.Id.txtTglSerah);
                var jmlPoin = view.FindViewById<TextView>(Resource.Id.txtPoint);
                var keterangan = view.FindViewById<TextView>(Resource.Id.txtKeterangan);

                view.Tag = new ViewHolderHistoryPoin() { TglTukar = tglTukar, NamaHadiah = namaHadiah, TglSerah = tglSerah, Poin = jmlPoin, Keterangan = keterangan };
            }

            // The cast relies on every row passed back as convertView having been created by this
            // method with a ViewHolderHistoryPoin in its Tag.
            var viewHolder = (ViewHolderHistoryPoin)view.Tag;
            viewHolder.TglTukar.Text = items[position].tglTukar;
            viewHolder.NamaHadiah.Text = items[position].namaHadiah;
            viewHolder.Poin.Text = items[position].jmlPoin;

            // Only the empty string is replaced by "-". A null tglSerah goes to the else branch
            // and is assigned as is.
            if(items[position].tglSerah == "")
            {
                viewHolder.TglSerah.Text = "-";
            }else
            {
                viewHolder.TglSerah.Text = items[position].tglSerah;
            }

            // Only the value "0" gets the not-received message. Every other value gets the
            // received message and the green color.
            if(items[position].keterangan == "0")
            {
                viewHolder.Keterangan.Text = "Hadiah belum diterima";
            }else
            {
                viewHolder.Keterangan.Text = "Hadiah sudah diterima";
                viewHolder.Keterangan.SetTextColor(Color.ParseColor("#2CA749"));
            }

            return view;
        }
    }
}
