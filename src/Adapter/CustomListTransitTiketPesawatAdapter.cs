/*
 * Builds the rows for the legs of a flight: each row shows an image loaded with Glide, the flight
 * number, class and terminal, the route, departure and arrival times, and the duration. The meal,
 * tax and baggage labels are shown or hidden per leg by exact string checks. The activity passed
 * to the constructor is used only for Glide. Each new row is inflated once and its nine child
 * views are cached in a holder on Tag, so later binds only set values and visibility.
 */
using Android.Content;
using Android.Opengl;
using Android.Renderscripts;
using Android.Views;
using Android.Widget;
using Com.Bumptech.Glide;
using Com.Bumptech.Glide.Request;
using Java.Lang;
using RenreTix.List;
using System.Collections.Generic;

namespace RenreTix.Adapter
{
    class CustomListTransitTiketPesawatAdapter : BaseAdapter<DetailPenerbangan>
    {
        List<DetailPenerbangan> items;
        /// <summary>
        /// Passing an activity to Glide.With ties the image requests to that activity's lifecycle.
        /// </summary>
        Android.App.Activity ctx;

        public CustomListTransitTiketPesawatAdapter(Android.App.Activity ctx, List<DetailPenerbangan> items) : base()
        {
            this.items = items;
            this.ctx = ctx;
        }

        public override DetailPenerbangan this[int position]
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
                // This runs only for a new row; afterwards the holder's references serve every
                // later bind of that recycled view.
                view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.listview_item_detail_penerbanganPesawat_transit, parent, false);
                ImageView Gambar = view.FindViewById<ImageView>(Resource.Id.Gambar);
                TextView desc = view.FindViewById<TextView>(Resource.Id.textInfoTiket);
                TextView ruteTransit = view.FindViewById<TextView>(Resource.Id.textRuteTransit);
                TextView tglPenerbangan = view.FindViewById<TextView>(Resource.Id.textTglTransit);
                TextView waktuPnbgn = view.FindViewById<TextView>(Resource.Id.textWktTransit);
                TextView durasi = view.FindViewById<TextView>(Resource.Id.textDurasi);
                TextView makan = view.FindViewById<TextView>(Resource.Id.textMakanTimeTransit);
                TextView Pajak = view.FindViewById<TextView>(Resource.Id.textPajakTransit);
                TextView bagasi = view.FindViewById<TextView>(Resource.Id.textBagasiTransit);

                view.Tag = new ViewHolderTransitTiketPergi
                {
                    Gambar = Gambar,
                    Keterangan = desc,
                    RuteTransit = ruteTransit,
                    TglPenerbangan = tglPenerbangan,
                    WaktuPenerbangan = waktuPnbgn,
                    DurasiPenerbangan = durasi,
                    Makan = makan,
                    Pajak= Pajak,
                    Bagasi= bagasi
                };
            }
            var holder = (ViewHolderTransitTiketPergi)view.Tag;
            // The managed wrapper for the ImageView stays alive after the Glide call.
            // The holder keeps that reference for later binds of the recycled row.
            holder.Gambar.SetScaleType(ImageView.ScaleType.FitXy);
            // Html.FromHtml turns HTML entities in the stored string, such as &amp;, into plain
            // characters, and appending an empty string turns the result into a string before it
            // goes to Glide.
            var urlimg = Android.Text.Html.FromHtml(items[position].Gambar) + "";
            // A placeholder drawable shows until the image arrives, and Glide replaces any earlier
            // request made into the same recycled ImageView.
            Glide.With(ctx)
                    .SetDefaultRequestOptions(
                            RequestOptions
                                .PlaceholderOf(Resource.Drawable.transisionief)
                               )
                    .Load(urlimg)
                    .Into(holder.Gambar);
            // With number "AB 100", class "Y" and terminal "T2", the text reads "AB 100/Y T2".
            holder.Keterangan.Text = items[position].NomorPenerbangan+"/" + items[position].Kelas+ " " + items[position].Terminal;
            holder.RuteTransit.Text = items[position].Asal + " - " + items[position].Tujuan;
            // The date view is hidden in every row of this list.
            holder.TglPenerbangan.Visibility = ViewStates.Gone;
            holder.WaktuPenerbangan.Text = "Pergi " + items[position].WaktuBerangkat + " Tiba " + items[position].WaktuTiba;
            holder.DurasiPenerbangan.Text = items[position].Durasi;
            // This is an exact match: only "0" hides the label, and any other value, including ""
            // or null, leaves it visible.
            if (items[position].Makan == "0")
            {
                holder.Makan.Visibility = ViewStates.Gone;
            }
            else
            {
                holder.Makan.Visibility = ViewStates.Visible;
            }
            // Tax follows the same exact "0" rule as meals.
            if (items[position].Pajak == "0")
            {
                holder.Pajak.Visibility = ViewStates.Gone;
            }
            else
            {
                holder.Pajak.Visibility = ViewStates.Visible;
            }
            // Baggage is also hidden when it is empty; otherwise a value of "20" reads "Bagasi 20
            // KG".
            if (items[position].Bagasi=="0"|| items[position].Bagasi == "")
            {
                holder.Bagasi.Visibility = ViewStates.Gone;
            }
            else
            {
                // Every label gets its visibility set in both branches because a recycled row
                // still holds the state left by its previous leg.
                holder.Bagasi.Visibility = ViewStates.Visible;
                holder.Bagasi.Text ="Bagasi "+ items[position].Bagasi+" KG";
            }
            
            return view;
        }
    }
}
