/*
 * Binds hotel search results to rows of layout_hotel_alderix: name, star rating, region, an
 * optional promo badge, a struck-through old price, the current price and a photo that Glide loads
 * from UrlGambar. Rows are recycled but hold no view holder, so every bind looks up each view
 * again with FindViewById. The Activity given to the constructor supplies both the inflater and
 * the Glide context.
 */
using System;
using Android.Widget;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using RenreTix.List;
using Android.Text;
using Com.Bumptech.Glide;
using Com.Bumptech.Glide.Request;

namespace RenreTix.Adapter
{
    using Hotel = RenreTix.List.Hotel;
    class CustomListHotelAdapter : BaseAdapter<Hotel>
    {
        private List<Hotel> items;
        private Activity ctx;

        public CustomListHotelAdapter(List<Hotel> items, Activity ctx)
            : base()
        {
            this.items = items;
            this.ctx = ctx;
        }

        public override Hotel this[int position]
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

            if(view == null)
            {
                view = ctx.LayoutInflater.Inflate(Resource.Layout.layout_hotel_alderix, parent, false);
            }

            var item = this[position];

            view.FindViewById<TextView>(Resource.Id.textView33_alderix).Text = item.Nama;
            view.FindViewById<RatingBar>(Resource.Id.ratingBar_alderix).Rating = item.Bintang;
            view.FindViewById<TextView>(Resource.Id.textView34_alderix).Text = item.Regional;

            var promoBg = view.FindViewById<RelativeLayout>(Resource.Id.relativeLayout_promo_alderix);
            var textViewHargaWas = view.FindViewById<TextView>(Resource.Id.textView26_alderix);

            // A promo is shown only when its text contains a space. "Diskon 10%" splits into two
            // words and shows the badge, while "" or a single word yields one piece and hides it.
            // Invisible keeps the badge's space in the layout.
            string[] promo = item.Promo.Split(' ');
            if (promo.Length > 1)
            {
                promoBg.Visibility = ViewStates.Visible;
                var textViewPromo = view.FindViewById<TextView>(Resource.Id.textView_promo_alderix);
                textViewPromo.Visibility = ViewStates.Visible;
                textViewPromo.Text = item.Promo;                
            }
            else
            {
                promoBg.Visibility = ViewStates.Invisible;
                view.FindViewById<TextView>(Resource.Id.textView_promo_alderix).Visibility = ViewStates.Invisible;
            }
            
            // Assigning the flag replaces any other paint flags the view had, leaving
            // strike-through as the only one.
            textViewHargaWas.PaintFlags = Android.Graphics.PaintFlags.StrikeThruText;
            textViewHargaWas.Text = item.HargaLama;
            view.FindViewById<TextView>(Resource.Id.textView35_alderix).Text = item.Harga;

            using (var imgHotel = view.FindViewById<ImageView>(Resource.Id.imagerview31_alderix))
            {
                imgHotel.SetScaleType(ImageView.ScaleType.FitXy);

                // HTML entities in the stored URL are decoded before Glide loads it.
                var hotelImg = Html.FromHtml(item.UrlGambar).ToString();
                Glide.With(ctx).SetDefaultRequestOptions(RequestOptions.PlaceholderOf(Resource.Drawable.placeholder_image)).Load(hotelImg).Into(imgHotel);
            }

            return view;
        }
    }
}
