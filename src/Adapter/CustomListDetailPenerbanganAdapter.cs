/*
 * Shows a flight itinerary as alternating rows. Even positions are flight segments built from
 * layout_detail_penerbangan_alderix, and odd positions are layover rows from
 * layout_transit_penerbangan_alderix that show only DurasiTransit. The list must therefore hold
 * segment and transit entries interleaved, starting with a segment. GetItemViewType and
 * ViewTypeCount keep the two row kinds apart. The Activity passed in supplies both the layout
 * inflater and the Glide context for the airline logo.
 */
using System;
using Android.Widget;
using Android.App;
using RenreTix.List;
using Android.Views;
using System.Collections.Generic;
using Android.Text;
using Com.Bumptech.Glide;
using Com.Bumptech.Glide.Request;

namespace RenreTix.Adapter
{
    class CustomListDetailPenerbanganAdapter : BaseAdapter<DetailPenerbangan>
    {
        private List<DetailPenerbangan> items;
        private Activity ctx;
        private string Jenis;

        public CustomListDetailPenerbanganAdapter(List<DetailPenerbangan> items, Activity ctx, string jenis)
            : base()
        {
            this.items = items;
            this.ctx = ctx;
            this.Jenis = jenis;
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

        /// <summary>
        /// Returns 0 for segments and 1 for layovers; for example, position 3 gives 1, a layover
        /// row.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return position % 2;
        }

        /// <summary>
        /// Must cover every value GetItemViewType returns, which here is 0 and 1.
        /// </summary>
        public override int ViewTypeCount
        {
            get { return 2; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A recycled view is always of the same row kind, because GetItemViewType
            // tells them apart.
            View view = convertView;
            DetailPenerbangan item = this[position];

            if(view == null)
            {
                // A freshly inflated layover row is filled and returned at once, skipping all the
                // segment binding below.
                if (position % 2 != 0)
                {
                    view = ctx.LayoutInflater.Inflate(Resource.Layout.layout_transit_penerbangan_alderix, parent, false);
                    var time = view.FindViewById<TextView>(Resource.Id.textView_layover_alderix);
                    time.Text = item.DurasiTransit;
                    return view;
                }
                else
                {
                    view = ctx.LayoutInflater.Inflate(Resource.Layout.layout_detail_penerbangan_alderix, parent, false);
                }
            }

            // Reached by recycled layover rows, which get the same single text and early return.
            if (position % 2 != 0)
            {
                var time = view.FindViewById<TextView>(Resource.Id.textView_layover_alderix);
                time.Text = item.DurasiTransit;
                return view;
            }

            using (var fotoView = view.FindViewById<ImageView>(Resource.Id.imageView_logo_penerbangan_alderix))
            {
                fotoView.SetScaleType(ImageView.ScaleType.FitXy);

                // FromHtml turns HTML entities in the stored address into plain characters, for
                // example "&amp;" into "&", before the result is used as the image URL.
                var urlImg = Html.FromHtml(item.Gambar).ToString();
                // The placeholder drawable shows while Glide loads the logo, and Into ties the
                // request to this ImageView.
                Glide.With(ctx).SetDefaultRequestOptions(RequestOptions.PlaceholderOf(Resource.Drawable.placeholder_image)).Load(urlImg).Into(fotoView);
            }

            var no_penerbangan = view.FindViewById<TextView>(Resource.Id.textView_no_penerbangan_alderix);
            no_penerbangan.Text = item.NamaPesawat + " " + item.NomorPenerbangan;

            // Asal and Tujuan are split on commas and parentheses. An input shaped like "A, B (C)"
            // yields "A", " B ", "C" and a trailing empty piece, so index 0 feeds the negara text,
            // index 1 feeds the tempat text as "B " after TrimStart, and index 2 feeds the kode
            // text. Each string needs at least two of these separators, or index 2 is out of
            // range.
            string[] from = item.Asal.Split(new Char[] {',','(',')'});
            string[] tempat_tujuan = item.Tujuan.Split(new Char[] { ',', '(', ')' });

            var kode_penerbangan_dari = view.FindViewById<TextView>(Resource.Id.textView_kode_bandara_dari_detail_alderix);
            kode_penerbangan_dari.Text = from[2];

            var kode_penerbangan_ke = view.FindViewById<TextView>(Resource.Id.textView_kode_bandara_ke_detail_alderix);
            kode_penerbangan_ke.Text = tempat_tujuan[2];

            var tempat_dari = view.FindViewById<TextView>(Resource.Id.textView_tempat_dari_detail_alderix);
            tempat_dari.Text = from[1].TrimStart();

            var tempat_ke = view.FindViewById<TextView>(Resource.Id.textView_tempat_menuju_detail_alderix);
            tempat_ke.Text = tempat_tujuan[1].TrimStart();

            var negara_dari = view.FindViewById<TextView>(Resource.Id.textView_negara_dari_alderix);
            negara_dari.Text = from[0];

            var negara_ke = view.FindViewById<TextView>(Resource.Id.textView_negara_menuju_alderix);
            negara_ke.Text = tempat_tujuan[0];

            var jam_dari = view.FindViewById<TextView>(Resource.Id.textView_jam_dari_alderix);
            jam_dari.Text = item.WaktuBerangkat;

            var durasi = view.FindViewById<TextView>(Resource.Id.textView_durasi_alderix);
            durasi.Text = item.Durasi;

            var jam_ke = view.FindViewById<TextView>(Resource.Id.textView_jam_tiba_alderix);
            jam_ke.Text = item.WaktuTiba;

            var imgPajak = view.FindViewById<ImageView>(Resource.Id.imageView9_alderix);
            var textViewPajak = view.FindViewById<TextView>(Resource.Id.textView_pajak_alderix);
            var imgBagasi = view.FindViewById<ImageView>(Resource.Id.imageView13_alderix);
            var textViewBagasi = view.FindViewById<TextView>(Resource.Id.textView_bagasi_alderix);
            var imgMakan = view.FindViewById<ImageView>(Resource.Id.imageView12_alderix);
            var textViewMakan = view.FindViewById<TextView>(Resource.Id.textView_makan_alderix);
            var imgTransit = view.FindViewById<TextView>(Resource.Id.textView_label_langsung_alderix);

            // The label_langsung text is hidden on every segment row, whatever the data holds.
            imgTransit.Visibility = ViewStates.Gone;

            // Pajak shows its icon and label only when the value is exactly "1". Any other value,
            // including an empty one, hides both with Gone so they take no space.
            if (item.Pajak == "1")
            {

                imgPajak.Visibility = ViewStates.Visible;
                textViewPajak.Visibility = ViewStates.Visible;
            }
            else
            {
                imgPajak.Visibility = ViewStates.Gone;
                textViewPajak.Visibility = ViewStates.Gone;
            }
            // Any non-empty Bagasi counts as included baggage; for example, "20" yields the label
            // "Bagasi 20 KG", while an empty string hides the icon and the label.
            if (item.Bagasi != "")
            {
                imgBagasi.Visibility = ViewStates.Visible;
                textViewBagasi.Text = "Bagasi " + item.Bagasi + " KG";
            }
            else
            {
                imgBagasi.Visibility = ViewStates.Gone;
                textViewBagasi.Visibility = ViewStates.Gone;
            }
            // Makan follows the same exact-"1" rule as Pajak.
            if (item.Makan == "1")
            {
                imgMakan.Visibility = ViewStates.Visible;
                textViewMakan.Visibility = ViewStates.Visible;
            }
            else
            {
                imgMakan.Visibility = ViewStates.Gone;
                textViewMakan.Visibility = ViewStates.Gone;
            }

            return view;
        }
    }
}
